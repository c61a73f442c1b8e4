/*
 * Keeps a list of AI-bearing NPCs inside this trigger and tells the linked LightSwitch whether any
 * of them is awake while the GameManager's car_lights_on flag is set. The check runs on every
 * enter and exit, and every 2.5 s while the list is not empty, so NPCs that fall asleep or wake up
 * inside are picked up.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Light_Trigger : MonoBehaviour
{
    GameManager GM;
    public LightSwitch switch_script;
    float timerCheck;
    public List<AI> ai_list;
    void Start()
    {
        GM = FindObjectOfType<GameManager>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "NPC")
        {
            if (other.GetComponent<AI>())
            {
                ai_list.Add(other.GetComponent<AI>());
                CheckNPCAmount();
            }
        }
    }
    void Update ()
    {
        if(ai_list.Count>0)
        {
            timerCheck += Time.deltaTime;
            if(timerCheck>2.5f)
            {
                timerCheck = 0;
                CheckNPCAmount();
            }
        }
    }
    public void CheckNPCAmount()
    {
        // An empty list always reports false to the switch.
        if (ai_list.Count > 0)
        {
            int aiAwake = 0;
            for (int i = 0; i < ai_list.Count; i++)
            {
                if(ai_list[i].isSleeping==false)
                {
                    aiAwake++;
                }
            }
            // True needs both car_lights_on and at least one listed NPC with isSleeping false.
            if (GM.car_lights_on && aiAwake>0)
            {
                switch_script.NPC_Entered_Room(true);
            }
            else
            {
                switch_script.NPC_Entered_Room(false);
            }
        }
        else
        {
            switch_script.NPC_Entered_Room(false);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "NPC")
        {
            if (other.GetComponent<AI>())
            {
                ai_list.Remove(other.GetComponent<AI>());
                CheckNPCAmount();
            }
        }
    }
}
