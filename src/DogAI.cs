/*
 * Keeps track of whether the dog has been spotted and highlighted. SpotDog marks and highlights it
 * only once until the mark is cleared. Update clears both at once when the player is 50 or more
 * units away. When the player is farther than the inventory's detect distance plus 10 and not in
 * close-up, Update clears them after that state has added up to timeDetect seconds.
 */
using Pathfinding;
using UnityEngine;

public class DogAI : MonoBehaviour
{
    [HideInInspector]
    public RichAI richAI;
    Animation dog_anim;
    [HideInInspector]
    public HighlightPlus.HighlightEffect highlight;
    PlayerScript PS;
    bool spotted;
    float timeReset;
    public int[] behaviours;
    // Start is called before the first frame update
    void Start()
    {
        richAI = this.gameObject.GetComponent<RichAI>();
        dog_anim = this.gameObject.GetComponent<Animation>();
        highlight = this.gameObject.GetComponent<HighlightPlus.HighlightEffect>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }
    public void SpotDog()
    {
        if (!spotted)
        {
            spotted = true;
            highlight.highlighted = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, PS.transform.position);
        if (spotted)
        {
            if (distance < 50)
            {
                // For example, a detectNPCDistance of 20 means the timer runs only beyond 30
                // units, and only while closer than 50.
                if (distance > PS.invScript.detectNPCDistance + 10 && PS.closeUp == false)
                {
                    // timeReset is not zeroed when the player comes back into range, so time spent
                    // out of range adds up across separate stretches.
                    timeReset += Time.deltaTime;
                    if (timeReset > PS.invScript.timeDetect)
                    {
                        highlight.highlighted = false;
                        spotted = false;
                        timeReset = 0;
                    }
                }
            }
            else
            {
                highlight.highlighted = false;
                spotted = false;
                timeReset = 0;
            }
        }
    }
}
