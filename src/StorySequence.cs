/*
 * Plays one spoken line of a phone conversation and chains to nextSequence for the next line.
 * PhoneCall only requests a call; Update polls every half second until the player is free. It then
 * rings, waiting for Space to answer or the cancel action to decline, or it answers at once when
 * bypassCall is set. Beginn shows the narrator window and plays the clip. When the clip ends, the
 * next sequence begins or the call closes. Every sequence shares the UI and audio sources owned by
 * StoryManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorySequence : MonoBehaviour
{
    public string whatToSay;

    public string personName;

    public AudioClip speakClip;

    bool showing;

    bool isCalling;

    public float delayShow;

    /// <summary>
    /// Begun directly when this clip ends, without ringing or a pick-up prompt; null ends the
    /// conversation.
    /// </summary>
    public StorySequence nextSequence;

    bool tryToCall;
    PlayerMotorBehavior PMB;

    PlayerScript PS;

    float checkCall;

    GameManager GM;

    /// <summary>
    /// Skips ringing and answering; the line starts as soon as the player is free.
    /// </summary>
    public bool bypassCall;

    public StoryManager Manager;

    bool paused;
    float originalVolume;

    void Start()
    {
        // Manager must be assigned in the inspector, since the player, game manager and motor are
        // all taken from it.
        PS = Manager.PS;
        GM= Manager.GM;
        PMB = Manager.PMB;
        originalVolume = Manager.speakSource.volume;
    }

    public void PhoneCall()
    {
        tryToCall = true;
    }

    /// <summary>
    /// Starts the ring: shows the caller, plays the vibration and sets isCalling so Update listens
    /// for answer or decline.
    /// </summary>
    public void PhoneCall1()
    {
       

        Manager.phone_caller_ID.text =  BridaVo.Manager.GetText(personName);

        Manager.phoneVibrateSource.Play();
        isCalling = true;
        PS.StartPhoneCall();
    }


    public IEnumerator CallDelayLittle()
    {
        yield return new WaitForSeconds(0.5f);
        Manager.showWindow.gameObject.SetActive(true);
        Manager.showWindow.Play("ShowNarrator");
        Manager.textSay.text = BridaVo.Manager.GetText(whatToSay);
        Manager.personNameTxt.text =  BridaVo.Manager.GetText(personName);
        Manager.speakSource.clip = speakClip;
        Manager.speakSource.loop = false;
        Manager.speakSource.Play();
        showing = true;
    }

    public void Beginn()
    {
        // Marks the conversation active, which also blocks any other sequence's pending call in
        // Update, and hides the police stars until the call ends.
        PS.having_phone_convo = true;
        Manager.groupPoliceStars.alpha = 0;
        StartCoroutine(CallDelayLittle());
    }
    /// <summary>
    /// Resets every call flag and stops ringing and speech, whatever stage this sequence is in.
    /// </summary>
    public void ForceStop()
    {
        
       Manager.showWindow.gameObject.SetActive(false);
        showing = false;
        tryToCall = false;
        PS.having_phone_convo = false;
      
        PS.callIncoming = false;

        isCalling = false;

        Manager.phoneVibrateSource.Stop();
        Manager.groupPoliceStars.alpha = 1;

        Manager.speakSource.Stop();
}

    /// <summary>
    /// Stops every sequence listed in GM first, so the shared window and audio serve only this one.
    /// </summary>
    public void SequenceBegin()
    {
        foreach (StorySequence s in GM.StorySequences)
        {
            s.ForceStop();
        }
  
                StartCoroutine(Showw());
       
    }

    /// <summary>
    /// Both waits use scaled time, so the delay stretches or halts with timeScale.
    /// </summary>
    public IEnumerator Showw() {

        yield return new WaitForSeconds(0.1f);
       
        yield return new WaitForSeconds(delayShow);

        
            PhoneCall();

    }

    void Update()
    {


        if (tryToCall)
        {
            checkCall += Time.deltaTime;
            // Throttles the availability check to about twice per second.
            if (checkCall > 0.5f)
            {
                checkCall = 0;
                // The call waits while the player motor is disabled, the game is paused, or the
                // player is in a vehicle, hiding, lockpicking or already on a call.
                if (PMB.enabled == true && Time.timeScale > 0 && !PS.is_in_vehicle && !PS.isHiding && !PS.isLockpicking && !PS.having_phone_convo)
                {
                    tryToCall = false;
                    if (!bypassCall)
                    {
                        PhoneCall1();
                    }
                    else
                    {
                        isCalling = false;
                        Manager.pickUp.Play();

                        Beginn();

                    }
                }

            }
        }

        if (showing)
        {

            // Losing focus or pausing pauses the clip and hides the window; on return the clip
            // resumes and the show animation replays.
            if (!Application.isFocused || Time.timeScale <= 0)
            {
                paused = true;
               Manager.speakSource.Pause();
                Manager.showWindow.gameObject.SetActive(false);
            }
            else
            {
                if (paused)
                {
                    paused = false;
                    Manager.speakSource.UnPause();
                    Manager.showWindow.Play("ShowNarrator");
                    Manager.showWindow.gameObject.SetActive(true);
                }
            }

            // A paused AudioSource reports not playing, so the focus and timeScale tests keep a
            // paused clip from being taken as finished.
            if (!Manager.speakSource.isPlaying && Application.isFocused && Time.timeScale > 0)
            {

                showing = false;
                Manager.showWindow.Play("HideNarrator");
                if (nextSequence != null)
                {
                    // The next line reuses the open conversation, so having_phone_convo stays true
                    // and the stars stay hidden.
                    nextSequence.Beginn();
                }
                else
                {
                    Manager.endCall.Play();

                    Manager.groupPoliceStars.alpha =1;
                    PS.having_phone_convo = false;
                }
            }
        }

        if (isCalling)
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                isCalling = false;
                Manager.pickUp.Play();

                Beginn();
                Manager.phoneVibrateSource.Stop();
                PS.StopPhoneCall();
            }

            // While ringing during a pause, both sources are disabled and are enabled again on
            // resume.
            if (Time.timeScale <= 0)
            {
                Manager.speakSource.enabled = false;
                Manager.phoneVibrateSource.enabled = false;
            }
            else
            {
                Manager.speakSource.enabled = true;
                Manager.phoneVibrateSource.enabled = true;
            }
            // Declining runs the same full reset as ForceStop.
            if (PS.rewiredPlayer.GetButtonUp("cancel_phone"))
            {
                ForceStop();
                isCalling = false;
                PS.StopPhoneCall();
            }
        }
    }
}
