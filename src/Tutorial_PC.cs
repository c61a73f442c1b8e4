/*
 * Runs a guided tutorial on an in-game computer screen while the current story step is story5_pc.
 * It has four stages in order: buy the crowbar, buy four tips, open Blackbay, and accept a task,
 * each marked by one bool. Update watches for the current stage's goal; when it is met, Update
 * clears that bool, sets the next one and calls Check. Check rebuilds the screen: which top
 * buttons are clickable, which outlines show, and the instruction text and voice clip. Accepting
 * the task advances the story and turns on the leave highlight. Outside that step the component
 * stays idle and the computer panel is centered.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_PC : MonoBehaviour
{
    public AudioSource voiceSource;
    public GameObject tutorialTextObj;
    public StorySequence[] sequencesStop;
    public Button ok_button;
    public Text tutObjTxt;

    public AudioClip buyCrowbarClip;
    public Image select_crowbar;
    public Image buy_crowbar;
    public ItemID crowbar_item_script;
    public string buyCrowbarTutString;
    public StoryManager story_manager;
    public Button[] allButtonsUp;
    public bool buyCrowbar = true;
    /// <summary>
    /// Gates Update; it starts true, and only OnEnable changes it, to false, when the story step
    /// does not match.
    /// </summary>
    bool working = true;

    public bool buyTips;
    public AudioClip buyTipsClip;
    public Image select_tips;
    public Image tips_outline;
    float updateTime;
    public BuyTip[] buyTipsTut;
    public string buyTipsTutString;

    public bool checkBlackbay;
    public GameObject blackbayObj;
    float updateTime2;
    public AudioClip checkBlackbayClip;
    public Image blackbayOutline;
    public string CheckBlackBayString;

    public bool acceptTask;
    public Image HNoutline;
    public Image acceptOutline;
    public AudioClip acceptTaskClip;
    public Mission_UI_Object missionObject;
    public string acceptTaskString;

    public Image leaveImg;
    public bool leave;

    public RectTransform transform_computer;

    private void OnEnable()
    {
        // Compares against a fixed description, so the story step must be named exactly story5_pc.
        if(story_manager.currentStoryScript.story_description == "story5_pc")
        {
            Check();
        }
        else
        {
            working = false;
        }

        if(working == true)
        {
            // The panel sits 85 units to the right while the tutorial is active and is centered
            // otherwise.
            transform_computer.anchoredPosition = new Vector2(85, 0);
        }
        else
        {
            transform_computer.anchoredPosition = new Vector2(0, 0);
        }
    }

    void Update()
    {
        if(working == false)
        {
            return;
        }
        if(buyCrowbar == true)
        {
            // Polled every frame; owning a single crowbar is enough to move on.
            if(crowbar_item_script.item_amount >= 1)
            {
                buyCrowbar = false;
                buyTips = true;
                Check();
            }
        }
        if(buyTips == true)
        {
            updateTime += Time.deltaTime;
            // Tips are counted once a second rather than every frame; any four bought entries in
            // buyTipsTut end the stage.
            if (updateTime > 1f)
            {
                updateTime = 0;
                int amounts = 0;
                for (int i = 0; i < buyTipsTut.Length; i++)
                {
                    if (buyTipsTut[i].tipBought == true)
                    {
                        amounts++;
                    }
                }
                if (amounts >= 4)
                {
                    buyTips = false;
                    checkBlackbay = true;
                    Check();
                }
            }

        }

        if(checkBlackbay == true)
        {
            if (blackbayObj.activeInHierarchy == true)
            {
                updateTime2 += Time.deltaTime;
                if (updateTime2 > 1f)
                {
                    updateTime2 = 0;
                    if (voiceSource.isPlaying == true)
                    {
                        // Leaving the timer at -1 puts the next check about 2 seconds away, so the
                        // stage waits until the voice clip has finished.
                        updateTime2 -= 1;
                    }
                    else
                    {
                        checkBlackbay = false;
                        acceptTask = true;
                        Check();
                    }
                }
            }
        }
        if(acceptTask == true)
        {
            // updateTime2 carries over from the Blackbay stage; here it polls job_accepted every
            // 0.1 seconds.
            updateTime2 += Time.deltaTime;
            if (updateTime2 > 0.1f)
            {
                updateTime2 = 0;
                if (missionObject.job_accepted == true)
                {
                    acceptTask = false;
                    leave = true;
                    // The flags are updated before Check runs, so Check sees leave set and
                    // acceptTask cleared.
                    story_manager.AdvanceStory();
                    Check();
                }
            }
        }

    }
    public void Check()
    {
        // Hidden first and shown again only during the story5_pc step.
        tutorialTextObj.SetActive(false);
        if(story_manager.currentStoryScript.story_description == "story5_pc")
        {
            tutorialTextObj.SetActive(true);
            foreach(StorySequence seq in sequencesStop)
            {
                // During this story step every listed sequence is force-stopped on each refresh.
                seq.ForceStop();
            }
            if (buyCrowbar == true)
            {
                foreach(Button bt in allButtonsUp)
                {
                    bt.interactable = false;
                }
                tutObjTxt.text = BridaVo.Manager.GetText(buyCrowbarTutString);

                voiceSource.Stop();
                voiceSource.clip = buyCrowbarClip;
                voiceSource.Play();
                // After all top buttons are disabled, only the first is re-enabled. The tips stage
                // opens the first two and Blackbay the first three, so allButtonsUp needs at least
                // three buttons in that order.
                allButtonsUp[0].interactable = true;
                select_crowbar.enabled = true;
                buy_crowbar.enabled = true;

            }
            else
            {
                select_crowbar.enabled = false;
                buy_crowbar.enabled = false;
            }
            if (buyTips == true)
            {
                foreach (Button bt in allButtonsUp)
                {
                    bt.interactable = false;
                }
                tutObjTxt.text = BridaVo.Manager.GetText(buyTipsTutString);

                voiceSource.Stop();
                voiceSource.clip = buyTipsClip;
                voiceSource.Play();
                allButtonsUp[0].interactable = true;
                allButtonsUp[1].interactable = true;
                select_tips.enabled = true;
                tips_outline.enabled = true;
            }
            else
            {
                select_tips.enabled = false;
                tips_outline.enabled = false;
            }
        }
        else
        {
            voiceSource.Stop();
        }

        // These last blocks sit outside the story5_pc branch, so their outlines follow the stage
        // flags whatever the story step.
        if(checkBlackbay == true)
        {
            foreach(Button bt in allButtonsUp)
            {
                bt.interactable = false;
            }
            tutObjTxt.text = BridaVo.Manager.GetText(CheckBlackBayString);
            voiceSource.Stop();
            voiceSource.clip = checkBlackbayClip;
            voiceSource.Play();
            allButtonsUp[0].interactable = true;
            allButtonsUp[1].interactable = true;
            allButtonsUp[2].interactable = true;
            blackbayOutline.enabled = true;
        }
        else
        {
            blackbayOutline.enabled = false;
        }

        if(acceptTask == true)
        {
            foreach(Button bt in allButtonsUp)
            {
                // The accept stage makes every top button clickable.
                bt.interactable = true;
            }
            HNoutline.enabled = true;
            acceptOutline.enabled = true;
            tutObjTxt.text = BridaVo.Manager.GetText(acceptTaskString);
            voiceSource.Stop();
            voiceSource.clip = acceptTaskClip;
            voiceSource.Play();
        }
        else
        {
            acceptOutline.enabled = false;
            HNoutline.enabled = false;
        }
        if(leave == true)
        {
            leaveImg.enabled = true;
        }
        else
        {
            leaveImg.enabled = false;
        }
    }
}
