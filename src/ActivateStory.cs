/*
 * Keeps this object only while the saved Story value equals storyNumber. It can also remove the
 * object once the player's money reaches a threshold, which is checked about ten times a second
 * instead of every frame.
 */
using UnityEngine;

public class ActivateStory : MonoBehaviour
{
    public int storyNumber;
    public int destroyAfterMoneyEquals;
    PlayerScript PS;
    float checkTime;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        if (SPrefs.GetInt("Story") != storyNumber)
        {
            Destroy(this.gameObject);
        }
    }
    void Update()
    {
        // A threshold of zero or less turns the money check off entirely.
        if(destroyAfterMoneyEquals>0)
        {
            checkTime += Time.deltaTime;
            if (checkTime > 0.1f)
            {
                checkTime = 0;
                if(PS.moneyAm >= destroyAfterMoneyEquals)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
