/*
 * Runs the linear story: story indexes story_scripts and is loaded from the "Story" pref by
 * BeginStory. InitiateStory applies the current StoryScript. It may skip one step per met
 * condition, then save, show the description, place the player and car, start a phone call, accept
 * a job, unlock a tutorial and start weather. It ends by pulsing calledInitiate, which StoryObject
 * instances poll to refresh themselves. Update advances skill-gated steps after the game has been
 * paused and resumed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{

    [Header("Story missions")]
    public List<StoryScript> story_scripts;
    public Text story_txt;


    [Header("Phone call settings")]

    public Text phone_caller_ID;
    public Text accept_call_txt;
    public Text decline_call_txt;
    //narrator
    public Text textSay;
    public Text personNameTxt;

    public AudioSource speakSource;
    public AudioSource phoneVibrateSource;
    public Animation showWindow;

    public AudioSource pickUp;
    public AudioSource endCall;


    public  PlayerMotorBehavior PMB;
    public PlayerScript PS;

    public Transform player_main_car;

    public GameManager GM;
    public Tutorial tutorial_script;

    /// <summary>
    /// Entry at the index story, after any skips InitiateStory applied.
    /// </summary>
    public StoryScript currentStoryScript;

    /// <summary>
    /// True for about 0.1 real seconds after each InitiateStory, so polling objects see it on at
    /// least one frame.
    /// </summary>
    public bool calledInitiate;
    public int story;
    /// <summary>
    /// Set while time is stopped, so the skill check runs once, on the first unpaused frame.
    /// </summary>
    bool checkSkill;

    public CanvasGroup groupPoliceStars;

    void Start()
    {
        accept_call_txt.text = BridaVo.Manager.GetText("answer_call")+"\n"+"[Space]";
        decline_call_txt.text = BridaVo.Manager.GetText("decline_call")+"\n"+"[R]";
    }

    public void BeginStory()
    {
        story = SPrefs.GetInt("Story");
        InitiateStory();
    }

    public void RespawnOnDetect() {

        PS.transform.position = currentStoryScript.first_mission_location_start.position;
        PS.transform.rotation = currentStoryScript.first_mission_location_start.rotation;

    }

    public void SaveStory()
    {
        SPrefs.SetInt("Story",story);
    }

    /// <summary>
    /// Uses real time so the pulse still ends while timeScale is 0.
    /// </summary>
    public IEnumerator InitiateOff()
    {
        calledInitiate = true;
        yield return new WaitForSecondsRealtime(0.1f);
        calledInitiate = false;
    }

    void Update()
    {
        // Skill learning is checked only when play resumes from a pause, not every frame.
        if (currentStoryScript.if_learned_skill_advance) {

            if (Time.timeScale <= 0)
            {
                checkSkill = true;
                return;
            }
            if (checkSkill) {
                checkSkill = false;
                if (PS.skill_manager.Check_If_Skill_Learned(currentStoryScript.skill_name)) {
                    AdvanceStory();
                }
            }
        }
    }

    public void AdvanceStory() {
        story++;
        InitiateStory();
    }

    public IEnumerator AdvanceItem() {
        // Real-time wait, so it completes even when the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        AdvanceStory();
    }

    public void InitiateStory()
    {
        GM.CheckStory();
        currentStoryScript = story_scripts[story];

        // Each condition skips at most one step; the skill check below then applies to the step
        // reached here.
        if (currentStoryScript.advance_if_item_pref) {
            if (SPrefs.GetInt("Item_"+currentStoryScript.item_name) == 1) {
                story++;
                currentStoryScript = story_scripts[story];
            }
        }

        if (currentStoryScript.if_learned_skill_advance) {
            if (PS.skill_manager.Check_If_Skill_Learned(currentStoryScript.skill_name)) {
                story++;
                currentStoryScript = story_scripts[story];
            }
        }

        if (currentStoryScript.save_story_on_start)
        {
            SaveStory();
        }

        story_txt.text = BridaVo.Manager.GetText(currentStoryScript.story_description);

        if (currentStoryScript.first_mission)
        {

            PS.transform.position = currentStoryScript.first_mission_location_start.position ;
            PS.transform.rotation = currentStoryScript.first_mission_location_start.rotation;
            player_main_car.position = currentStoryScript.car_position.position;
            player_main_car.rotation = currentStoryScript.car_position.rotation;
        }

        if (currentStoryScript.call_only_once) {
            // A call already marked heard in prefs is removed from this StoryScript object, so it
            // stays off for the rest of the session.
            if (currentStoryScript.call_sequence != null && SPrefs.GetInt(currentStoryScript.story_description + "_Call") >= 1) {
                currentStoryScript.call_sequence = null;
            }
        }

        if (currentStoryScript.call_sequence != null)
        {
            if (currentStoryScript.on_story_begin_start_call)
            {
                if (currentStoryScript.call_only_at_home)
                {
                    // Away from location 1 this returns at once, so the job, tutorial and weather
                    // steps and the calledInitiate pulse are all skipped.
                    if (GM.current_location != 1)
                    {
                        return;
                    }
                }

                currentStoryScript.call_sequence.PhoneCall();

                if (currentStoryScript.call_only_once) {
                    // The heard key is handed to GM's list here rather than written to SPrefs
                    // directly.
                    GM.mission_strings_to_set.Add(currentStoryScript.story_description+"_Call");
                }
            }
        }

        if (currentStoryScript.accept_job_on_start) {
            // Only a job whose mission pref is not yet positive is accepted, and only then is the
            // new-task notice shown, so a repeat start adds no duplicate notice.
            if (SPrefs.GetInt(currentStoryScript.house_script.residence_missions[currentStoryScript.job_nr].mission_prefs) <= 0) {
                SPrefs.SetInt(currentStoryScript.house_script.residence_missions[currentStoryScript.job_nr].mission_prefs,1);
                GameObject.FindGameObjectWithTag("SideInfoSpawner").GetComponent<Side_Info_Spawner>().AddNew(BridaVo.Manager.GetText("new_task"), BridaVo.Manager.GetText(currentStoryScript.house_script.residence_missions[currentStoryScript.job_nr].mission_description), currentStoryScript.house_script.residence_missions[currentStoryScript.job_nr].mission_image);

            }
        }

        if (currentStoryScript.unlock_tutorial)
        {
            tutorial_script.Unlock_Tutorial(currentStoryScript.tutorial_name);
        }

        if (currentStoryScript.rain_on_start)
        {
            GM.rain_manager.BeginRain();
        }

        if (currentStoryScript.thunder_on_start)
        {
           
            GM.rain_manager.ActivateThunder();
        }

        // Starts the calledInitiate pulse that StoryObject instances watch for.
        StartCoroutine(InitiateOff());
       
    }



}
