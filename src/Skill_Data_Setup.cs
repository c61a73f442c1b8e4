/*
 * Holds the skill list and records learned skills in SPrefs. Each Skill_Instance carries display
 * and cost data. At Start every skill gets the key Skill_ followed by its list index, so keys
 * follow list order and the lookups below depend on Start having run. A skill counts as learned
 * when its stored value is at least 1.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Skill_Instance
{
    [SerializeField]
    public string skill_name;
    [SerializeField]
    public string skill_desc_translation;
    [SerializeField]
    public int required_points;
    [SerializeField]
    public int required_level;
    [HideInInspector]
    public string skill_pref;
}

public class Skill_Manager : MonoBehaviour
{
    public List<Skill_Instance> skills;

    void Start()
    {
        for (int i = 0; i < skills.Count; i++)
        {
            skills[i].skill_pref = "Skill_" + i;
        }
    }

    public void Learn_Skill(int skill_int)
    {
        SPrefs.SetInt(skills[skill_int].skill_pref, 1);
    }


    /// <summary>
    /// Looks up a skill by index; an index outside the list throws.
    /// </summary>
    public bool Check_If_Skill_Learned_Array(int skill_array)
    {
        bool learned = false;

        if (SPrefs.GetInt(skills[skill_array].skill_pref) >= 1)
        {
            learned = true;
        }

        return learned;
    }


    /// <summary>
    /// Scans every skill by name. With duplicate names the last match decides, and an unknown name
    /// returns false.
    /// </summary>
    public bool Check_If_Skill_Learned(string skill_name)
    {
        bool learned = false;

        for (int i = 0; i < skills.Count; i++)
        {
            if (skill_name == skills[i].skill_name)
            {
                if (SPrefs.GetInt(skills[i].skill_pref) >= 1)
                {
                    learned = true;
                }
                    
                else
                {
                    learned = false;
                }
            }
        }

        return learned;
    }
}
