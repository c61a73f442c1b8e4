/*
 * A security device the player can disable with a hacking laptop. Each frame it reports itself to
 * the laptop when the player is hacking and searching within 15 units. PanelDeactivate switches
 * off the linked cameras, window shutters and gas detectors, and can complete a mission. The
 * shuffled randomColors list and the stored random_activate layout are shared with
 * Security_Panel_Minigame, so every attempt on this panel uses the same colours and cable layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecurityPanel : MonoBehaviour
{

    PlayerScript PS;
    float distMin;
    public string security_panel_name = "Security panel - Cameras";
    public int difficulty;
    public bool working;
    /// <summary>
    /// Devices turned off by PanelDeactivate. Which arrays are non-empty also sets the localization
    /// key in security_panel_name.
    /// </summary>
    public SecurityCamera[] CamerasOff;
    public Window_Blinds [] WindowBlindsOff;
    public GasDetector[] GasDetectorsOff;
    int tempGO;
    /// <summary>
    /// Colour indices 0 to 5 in shuffled order. The minigame uses them to pick a material for each
    /// slot.
    /// </summary>
    public List<int> randomColors;
    /// <summary>
    /// Stores which slots are powered once the minigame first makes a valid layout. An empty list
    /// means no layout yet.
    /// </summary>
    public List<bool> random_activate;

    public bool complete_mission;

    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        working = true;
        // When several arrays are filled, the last check wins, so gas detectors take priority over
        // shutters and shutters over cameras.
        if (CamerasOff.Length != 0)
        {
            security_panel_name = "cameras";
        }
        if (WindowBlindsOff.Length != 0)
        {
            security_panel_name = "window_shutters";
        }
        if (GasDetectorsOff.Length != 0)
        {
            security_panel_name = "gas_detectors";
        }

        // Adds six entries, 0 through 5, before shuffling.
        for (int i = 0; i <= 5; i++)
        {
            randomColors.Add(i);
        }
        Shuffle();
    }

    /// <summary>
    /// For each position, swaps its value with the value at a random index anywhere in the list.
    /// The list keeps the same six values in a new order.
    /// </summary>
    public void Shuffle()
    {
        for (int i = 0; i < randomColors.Count; i++)
        {
            int random = UnityEngine.Random.Range(0, randomColors.Count);
            tempGO = (randomColors[random]);
            randomColors[random] = randomColors[i];
            randomColors[i] = tempGO;
        }
    }

    /// <summary>
    /// Setting working to false stops Update from reporting this panel again. A mission is
    /// completed only if complete_mission is set, and that step uses the Mission_Item on the same
    /// object.
    /// </summary>
    public void PanelDeactivate()
    {
        working = false;
        if (complete_mission)
        {
            gameObject.GetComponent<Mission_Item>().Mission_Complete();
        }
        if (CamerasOff.Length != 0)
        {
            foreach (SecurityCamera item in CamerasOff)
            {
                item.DisablePermamently();
            }
        }
        if (WindowBlindsOff.Length != 0)
        {
            foreach (Window_Blinds item in WindowBlindsOff)
            {
                item.SetOff();
            }
        }
        if (GasDetectorsOff.Length != 0)
        {
            foreach (GasDetector item in GasDetectorsOff)
            {
                item.DisableAlarm();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The laptop is told about the panel only while all four conditions hold.
        distMin = Vector3.Distance(transform.position, PS.transform.position);
        if (working && PS.isHackingLaptop && distMin < 15f && PS.hackerLaptopObj.GetComponent<HackingLaptop>().searching)
        {
            PS.hackerLaptopObj.GetComponent<HackingLaptop>().FoundPanel(this);
        }

    }

}
