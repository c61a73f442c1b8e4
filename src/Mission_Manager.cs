/*
 * Shows the missions of a chosen residence in a fixed set of display boxes. Load_Mission_Info
 * first hides every box, then fills and shows a box for each mission whose saved value under its
 * mission_prefs key is at least 1.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using ControlFreak2;
using TMPro;
using TMPro.Examples;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using DR;

public class Mission_Manager : MonoBehaviour
{
    public List<Mission_Display_Box> mission_boxes;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Load_Mission_Info(SelectResidence residence_script)
    {
        // Hiding every box first stops boxes from a previously loaded residence staying visible
        // when this one unlocks fewer missions.
        foreach (Mission_Display_Box b in mission_boxes)
        {
            b.gameObject.SetActive(false);
        }

        // Box index equals mission index, so a locked mission leaves a hidden gap, and
        // mission_boxes needs at least as many entries as residence_missions.
        for (int i = 0; i<residence_script.residence_missions.Count; i++)
        {
            if (SPrefs.GetInt(residence_script.residence_missions[i].mission_prefs) >= 1)
            {
                mission_boxes[i].gameObject.SetActive(true);
                mission_boxes[i].Display_Mission(residence_script.residence_missions[i].mission_description, residence_script.residence_missions[i].mission_prefs, residence_script.residence_missions[i].mission_image, residence_script.residence_missions[i].display_as_complete, residence_script.residence_missions[i].mission_pay, residence_script.residence_missions[i].mission_add_XP);
            }
        }
    }
}
