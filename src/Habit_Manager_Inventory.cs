/*
 * Show_Habits hides every habit holder, then gives the AIs in order to the first holders and
 * refreshes them; the remaining holders stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Habit_Manager_Inventory : MonoBehaviour
{
    public List<Habit_NPC_Holder> habit_objects;
    void Start()
    {
        
    }

    public void Show_Habits (AI[] AIs)
    {
        for(int x = 0;x<habit_objects.Count; x++)
        {
            habit_objects[x].Hide();
        }
        for(int i =0;i<AIs.Length;i++)
        {
            habit_objects[i].assigned_AI = AIs[i];
            habit_objects[i].Refresh();
        }
    }

    void Update()
    {
        
    }
}
