/*
 * A left-side button in the voltage minigame that holds a number value and a list of connection
 * lines. Voltage_Minigame sets the number, shows one line through SelectionActivate, and hides
 * lines through ConnectionsOff, which does nothing once ConnectionPicked is set, so a committed
 * line stays visible.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Voltage_Button : MonoBehaviour
{
    public int number;
    public List<GameObject> connections;
    public Text voltageTxt;
    public Image selectedImg;
    public bool ConnectionPicked;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetButtonNumber(int nr)
    {
        number = nr;
        voltageTxt.text = nr.ToString();
    }
    public void ConnectionsOff()
    {
        if (!ConnectionPicked)
        {
            for (int i = 0; i < connections.Count; i++)
            {
                connections[i].SetActive(false);
            }
        }
    }

    public void SelectionActivate(int selectionNr)
    {
        for (int i = 0; i < connections.Count; i++)
        {
            connections[i].SetActive(false);
        }
        // selectionNr must be a valid index into connections.
        connections[selectionNr].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
