/*
 * Fills the habit panel for the residence currently shown. Begin hides every display box, shows
 * the tip text, and gives box x the AI at index x after reloading its habits, so
 * NPC_Display_Objects must hold at least as many boxes as there are AIs. UpdateBehaviour then asks
 * each visible box that has an AI to display. Update repeats this whenever the game hour changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NPCHabits : MonoBehaviour
{
    [HideInInspector]
    public List<AI> AIs;

    public string Tips;
    public Text TipText;
    private GameManager GM;
    private PlayerScript PS;
    public int previousHour;

    public Animation DiscoverAnim;

    public Texture Pattern1;
    public Texture Pattern2;
    public GameObject[] NPC_Display_Objects;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void Begin ()
    {
        foreach(GameObject display in NPC_Display_Objects)
        {
            display.SetActive(false);
        }

        if(Tips != null)
        {
            TipText.text = Tips;
        }


        if(AIs.Count > 0)
        {
            for (int x = 0; x < AIs.Count;x++)
            {
                AIs[x].ReloadHabits();
                NPC_Display_Objects[x].SetActive(true);

                NPC_Display_Objects[x].GetComponent<Habit_Displayer_Box>().assignedAI = AIs[x];

            }

            StartCoroutine(UpdateBehaviour());
        }
    }

    public void SHOW_HABITS ()
    {
        StartCoroutine(UpdateBehaviour());
    }


    public IEnumerator UpdateBehaviour()
    {
        // The hour is recorded before the wait, so Update sees no change on the following frames
        // and starts only one refresh per hour change.
        previousHour = GM.currentHour;
        yield return new WaitForSeconds(0.1f);
        for (int x = 0; x < NPC_Display_Objects.Length; x++)
        {
            // Boxes left over from an earlier Begin may still hold an AI, but Begin hid them, so
            // the active check skips them.
            if (NPC_Display_Objects[x].activeInHierarchy  && NPC_Display_Objects[x].GetComponent<Habit_Displayer_Box>().assignedAI != null)
            {
                NPC_Display_Objects[x].GetComponent<Habit_Displayer_Box>().Display();
            }
        }

    }
   
    // Update is called once per frame
    void Update()
    {
        if (GM.currentHour != previousHour)
        {
            SHOW_HABITS();
        }
    }
}
