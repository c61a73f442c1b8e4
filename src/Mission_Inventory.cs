/*
 * Serializable description of one mission: its text key, pay, XP, level requirement, required and
 * current completion counts, image and story-advance options.
 */
using UnityEngine;
using System;

[Serializable]
public class Mission_Inventory
{
    [SerializeField]
    public string mission_description;
    [SerializeField]
    public int mission_pay;
    /// <summary>
    /// Hidden in the inspector, so this value cannot be edited there.
    /// </summary>
    [HideInInspector]
    public string mission_prefs;
    [SerializeField]
    public int mission_add_XP;
    [SerializeField]
    public int required_level;
    [SerializeField]
    public int required_number_complete;
    [SerializeField]
    public bool on_complete_advance_story;
    [SerializeField]
    public string story_desc;
    public int current_number;
    [SerializeField]
    public Sprite mission_image;
    [SerializeField]
    public bool display_as_complete;

    public Mission_Inventory()
    {
    }
}
