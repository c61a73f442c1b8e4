/*
 * Holds the data for one story step, set in the inspector and read by StoryManager when the step
 * starts.
 */
using UnityEngine;

[System.Serializable]
public class StoryScript 
{
    [SerializeField]
    public bool can_use_PC=true;

    /// <summary>
    /// Used as the localization key, as the prefix of the "_Call" heard pref, and as the match key
    /// for StoryObject.
    /// </summary>
    [SerializeField]
    public string story_description;

    [SerializeField]
    public bool on_story_begin_start_call;
    [SerializeField]
    public bool call_only_at_home;

    [SerializeField]
    public bool can_only_leave_in_car;

    [SerializeField]
    public bool call_only_once;
    [SerializeField]
    public bool first_mission;



    [SerializeField]
    public bool rain_on_start;
    [SerializeField]
    public bool thunder_on_start;


    [SerializeField]
    public bool cant_be_heard;


    [SerializeField]
    public bool accept_job_on_start;
    [SerializeField]
    public SelectResidence house_script;
    /// <summary>
    /// Index into house_script.residence_missions for the job accepted on start.
    /// </summary>
    [SerializeField]
    public int job_nr;



    [SerializeField]
    public bool block_habit_learning;


    [SerializeField]
    public bool block_home_button;
    [SerializeField]
    public bool block_pawn_shop_button;
    [SerializeField]
    public bool block_all_buttons;
    [SerializeField]
    public bool block_heavy_from_car;



    /// <summary>
    /// If the "Item_" + item_name pref is 1, InitiateStory skips past this step.
    /// </summary>
    [SerializeField]
    public bool advance_if_item_pref;


    [SerializeField]
    public bool unlock_tutorial;
    [SerializeField]
    public string tutorial_name;

    [SerializeField]
    public string item_name;


    [SerializeField]
    public bool if_detected_respawn;


    /// <summary>
    /// If skill_name is already learned, the step is skipped on start; otherwise it advances after
    /// a later pause and resume.
    /// </summary>
    [SerializeField]
    public bool if_learned_skill_advance;
    [SerializeField]
    public string skill_name;


    [SerializeField]
    public bool save_story_on_start;


    /// <summary>
    /// Also the respawn point used by StoryManager.RespawnOnDetect.
    /// </summary>
    [SerializeField]
    public Transform first_mission_location_start;
    [SerializeField]
    public Transform car_position;

    /// <summary>
    /// Set to null at runtime by StoryManager when a call_only_once call was already heard.
    /// </summary>
    [SerializeField]
    public StorySequence call_sequence;
}
