/*
 * Switches between a searching view and a found view for one SecurityPanel. FoundPanel stores the
 * panel and its difficulty; Update then shows the distance and, on the use_item button, records
 * the difficulty and item index through SPrefs and starts the hacking puzzle. It returns to
 * searching when the panel is more than maxDistance+1 away or its working flag clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class HackingLaptop : MonoBehaviour
{
    public bool searching;

    public GameObject SearchingObj;
    public GameObject FoundObj;

    public Text foundPanelDistance;

    public float maxDistance = 15;

    public SecurityPanel panelScript;

    PlayerScript PS;

    public AudioSource found_panel_sound;

    bool working = true;
    float delayWork;

    private void OnEnable()
    {
        searching = true;
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void Panel_Deactivate()
    {
        panelScript.PanelDeactivate();
    }

    public void FoundPanel(SecurityPanel panelS)
    {
        found_panel_sound.Play();
        panelScript = panelS;
        searching = false;
        SearchingObj.SetActive(false);
        FoundObj.SetActive(true);

        // Difficulty is stored both when the panel is found and again on use, so the puzzle always
        // reads the current panel's value.
        SPrefs.SetInt("HackingDifficulty", panelS.difficulty);
    }

    // Update is called once per frame
    void Update()
    {
        // While the radial menu is open, delayWork is held at 1, so use presses are ignored until
        // one second after it closes.
        if (PS.radial_menu.RadialMenuActive)
        {
            delayWork = 1;
        }

        if(delayWork > 0)
        {
            working = false;
            delayWork -= Time.deltaTime;
        }
        else
        {
            working = true;
        }

        if (!searching)
        {
            if(panelScript != null)
            {
                float dist = Vector3.Distance(transform.position, panelScript.transform.position);
                foundPanelDistance.text = Mathf.RoundToInt(dist).ToString() + "m";

                if (PS.rewiredPlayer.GetButtonDown("use_item"))
                {
                    if (working)
                    {
                        if (PS.PMB.enabled)
                        {
                            PS.current_hacked_object = gameObject;
                            SPrefs.SetInt("HackingDifficulty", panelScript.difficulty);
                            // HackingPuzzleLoadLevel reads this as an index into its
                            // electronic_objects array.
                            SPrefs.SetInt("Hacking_Puzzle_Item", 1);
                            PS.HackingPuzzleEnable();
                        }
                    }
                }

                // With maxDistance 15, the view reverts once the panel is more than 16 m away.
                if (dist > maxDistance + 1 || !panelScript.working)
                {
                    searching = true;
                    SearchingObj.SetActive(true);
                    FoundObj.SetActive(false);
                }
            }
        }

    }
}
