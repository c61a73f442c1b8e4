/*
 * Companion to the lockpick minigame. It remembers the Lockpick being picked, forwards the unlock
 * to it, plays break animations and flashes a tutorial stop hint.
 */
using UnityEngine.UI;
using CalsaTia;
using UnityEngine;

public class LockpickSounds : MonoBehaviour {

    public AudioSource Turning;
    public AudioSource Unlocked;
    public AudioSource TurnScrew;
    public Text AmTxt;
    public Lockpick_Rotation wrench_rotation;
    public Animation[] break_anim;
    public ItemID blt_itemID_script;

    public Lockpick lockpick_script;

    public GameObject lockpick_tutorial_object;

    public GameObject tutorial_rotate_button;

    public GameObject tutorial_stop;
    private float stopOff;
    private bool stopTrigger;
    void Start () 
    {
       
    }

    /// <summary>
    /// Restarts the hint timer, so repeated calls keep the hint up until 0.75 seconds after the
    /// latest one.
    /// </summary>
    public void TriggerStop()
    {
        stopOff = 0;
        stopTrigger = true;
    }

    public void NewLockpickScript(Lockpick lockpickScr)
    {
        lockpick_script = lockpickScr;

        if (lockpickScr.is_tutorial)
        {
            lockpick_tutorial_object.SetActive(true);
        }
    }

    public void UnlockDoors()
    {
        lockpick_script.DoorUnlock();
    }

    // Update is called once per frame
    void Update () 
    {
        // Every frame exactly one of the two tutorial objects is shown: the stop hint while the
        // timer runs, the rotate button otherwise.
        if (stopTrigger)
        {
            tutorial_stop.SetActive(true);
            tutorial_rotate_button.SetActive(false);

            stopOff += Time.deltaTime;

            if (stopOff > 0.75f)
            {
                stopOff = 0;
                stopTrigger = false;
            }
        }
        else
        {
            tutorial_stop.SetActive(false);
            tutorial_rotate_button.SetActive(true);
        }
    }

    public void Play_Break_Anims()
    {
        foreach (Animation printVal in break_anim)
        {
            printVal.Play();
        }
    }
}
