/*
 * Renders one AI's daily schedule as a row of hour icons plus a text line for the current hour.
 * Display redraws the icons, then the text, then a portrait picked by isDog. Both the icons and
 * the text read the AI's per-hour arrays BehaviourNumber and discoveredHabits, with GM.currentHour
 * selecting the current slot. GM is looked up by tag in Start, so Display relies on Start having
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Habit_Displayer_Box : MonoBehaviour
{
    GameManager GM;
    public Text habit_text;
    Color32 saveColor;
    public RawImage[] Habit_Icons;
    public Transform Time_Arrow;

    [HideInInspector]
    public AI assignedAI;
    bool is_Displaying;

    public Image display_image;
    public Sprite human_image, dog_image;

    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Neutral color for undiscovered hours, with alpha 130 of 255.
        saveColor = new Color32(164, 164, 164, 130);
    }
    public void Display()
    {
        // With no AI assigned nothing is redrawn, and the previous contents stay on screen.
        if(assignedAI != null)
        {
            Display_Cubes();
            Display_Text();

            if (assignedAI.isDog)
            {
                display_image.sprite = dog_image;
            }
            else
            {
                display_image.sprite = human_image;
            }
        }
    }
    public void Display_Text()
    {
        // Any nonzero discoveredHabits value counts as known here, whereas Display_Cubes colors an
        // hour as known only when the value is exactly 1.
        if(assignedAI.discoveredHabits[GM.currentHour] != 0)
        {
            if (!assignedAI.feel_asleep)
            {
                if(assignedAI.BehaviourNumber[GM.currentHour] == 997)
                {
                    habit_text.text = assignedAI.BedPoint.transform.name + " [" + BridaVo.Manager.GetText("sleeping") + "]";
                }
                else if(assignedAI.BehaviourNumber[GM.currentHour] == 998)
                {
                    habit_text.text = BridaVo.Manager.GetText("outofhouse");
                }
                else if(assignedAI.BehaviourNumber[GM.currentHour] == 999)
                {
                    // For 999 the sit point is looked up through the AI's per-hour sitNrs index
                    // rather than through the behaviour number itself.
                    habit_text.text = assignedAI.SitPoints[assignedAI.sitNrs[GM.currentHour]].transform.name;
                }
                else
                {
                    // Any other behaviour number is used directly as an index into
                    // walkDestinations, so it must be below that array's length.
                    habit_text.text = assignedAI.walkDestinations[assignedAI.BehaviourNumber[GM.currentHour]].transform.name;
                }
            }
            else
            {
                habit_text.text = "Zzz";
            }
        }
        else
        {
            habit_text.text = BridaVo.Manager.GetText("unknown");
        }
    }
    public void Display_Cubes()
    {
        // Only x follows the current hour's icon; the arrow keeps its own y and z.
        Time_Arrow.transform.position = new Vector3(Habit_Icons[GM.currentHour].transform.position.x, Time_Arrow.transform.position.y, Time_Arrow.transform.position.z);

        // Icon i stands for hour i, so BehaviourNumber and discoveredHabits need at least
        // Habit_Icons.Length entries.
        for (int i = 0; i < Habit_Icons.Length; i++)
        {
            if (assignedAI.BehaviourNumber[i] == 998)
            {
                if (assignedAI.discoveredHabits[i] == 1)
                {
                    Habit_Icons[i].color = new Color32(145, 255, 109, 223);
                }
                else
                {
                    Habit_Icons[i].color = saveColor;
                    Habit_Icons[i].texture = null;
                }
            }
            else if (assignedAI.BehaviourNumber[i] == 997)
            {
                if (assignedAI.discoveredHabits[i] == 1)
                {
                    Habit_Icons[i].color = new Color32(97, 162, 255, 255);
                }
                else
                {
                    Habit_Icons[i].texture = null;
                    Habit_Icons[i].color = saveColor;
                }
            }
            else
            {
                if (assignedAI.discoveredHabits[i] == 1)
                {
                    // Discovered hours of any other behaviour get this color and have their
                    // texture cleared, unlike discovered 997 and 998 hours, which keep theirs.
                    Habit_Icons[i].color = new Color32(255, 97, 106, 255);
                    Habit_Icons[i].texture = null;
                }
                else
                {
                    Habit_Icons[i].texture = null;
                    Habit_Icons[i].color = saveColor;
                }

                
            }
        }
    }
}
