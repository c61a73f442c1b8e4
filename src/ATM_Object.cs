/*
 * This is an ATM object that hands the player off to a separate minigame and pays out once it has
 * been hacked. Begin_Minigame locks the player and passes this object to the spawner found by
 * name. SpawnMoney is the payout path: it swaps ToDisable and ToEnable, clears the tag, queues
 * prefs_to_set on the game manager, can advance the story, and starts the timed money drop. Start
 * repeats the same swap when the saved pref is already set, so a hacked ATM loads as hacked.
 * Update clears the highlight once it has been on for more than 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
public class ATM_Object : MonoBehaviour
{ 
   public HighlightEffect highlight;
    /// <summary>
    /// Counts the seconds the highlight has been on. It resets to 0 each time Update clears the
    /// highlight.
    /// </summary>
    float highlightOff;
    public int max_number = 9;
    public int max_buttons = 5;   
    public int max_time = 75;

    PlayerScript PS;
    public GameObject money_prefab;
    public Transform money_spawn_pos;
    public GameObject ToDisable;
    public GameObject ToEnable;
    public string prefs_to_set;
    public int max_times_spawn;
    public GameObject clankSound;
    bool spawning;
    public bool advance_story_on_hack;
    public string story_name;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        // A value of 1 or more means this ATM was hacked in an earlier session, so the post-hack
        // state is restored without paying out again.
        if (SPrefs.GetInt(prefs_to_set) >= 1)
        {
            ToDisable.SetActive(false);
            ToEnable.SetActive(true);
            transform.tag = "Untagged";
        }    
    }

   public IEnumerator SpawnMoneyE()
    {
        GameObject sound;      
        // The first coin drops 2 s after the hack. With max_times_spawn = 5, coins drop at 2.0,
        // 2.4, 2.8, 3.2 and 3.6 s.
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < max_times_spawn;i++){
            sound = Instantiate(clankSound, money_spawn_pos.position, money_spawn_pos.rotation);
            // A random pitch between 0.9 and 1.1 keeps the repeated clank sounds from being
            // identical.
            sound.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
            sound.SetActive(true);
            GameObject go = Instantiate(money_prefab, money_spawn_pos.position, money_spawn_pos.rotation);
            go.GetComponent<Rigidbody>().AddForce(go.transform.forward * 50f);
            yield return new WaitForSeconds(0.4f);
        }           
    }
    
    public void Begin_Minigame()
    {     
            PS.Lock_Player_Minigame(0);
            GameObject.Find("ATM MINIGAME").GetComponent<ATM_Minigame_Spawner>().Spawn_Minigame(this);    
    }

    public void SpawnMoney()
    {
        ToDisable.SetActive(false);
        ToEnable.SetActive(true);
        transform.tag = "Untagged";
        // The pref name is handed to the game manager's list here instead of being written to
        // SPrefs directly.
        PS.GM.mission_strings_to_set.Add(prefs_to_set);

        if (advance_story_on_hack)
        {
            // The story only advances when its current step matches story_name, so hacking at
            // another point in the story changes nothing.
            if (PS.GM.story_manager.currentStoryScript.story_description == story_name)
            {
                PS.GM.story_manager.AdvanceStory();
            }
        }

        StartCoroutine(SpawnMoneyE());
    }
    // Update is called once per frame
    void Update()
    {
        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            if(highlightOff > 0.25f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }
    }
}
