/*
 * Shows or hides a GameObject based on story progress. After the first frame ends it finds the
 * StoryManager and applies the state once. After that it reapplies it once per calledInitiate
 * pulse. In the default mode the object is active only while the current step's description
 * matches story_desc_to_activate. With disableAfterStoryNumber it is deactivated once the saved
 * step reaches storyNr and never turned back on here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryObject : MonoBehaviour
{
    StoryManager story_manager;
    public string story_desc_to_activate;
    public GameObject obj_to_activate;
    public bool take_this_obj;

    public bool disableAfterStoryNumber;
    public int storyNr;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        if (take_this_obj)
        {
            obj_to_activate = this.gameObject;
        }

        story_manager = FindObjectOfType<StoryManager>();
        UpdateObject();
    }

    public void UpdateObject()
    {
        if (!disableAfterStoryNumber)
        {
            if (story_manager.currentStoryScript.story_description == story_desc_to_activate)
            {
                obj_to_activate.SetActive(true);
            }
            else
            {
                obj_to_activate.SetActive(false);
            }
        }
        else
        {
            // Reads the saved pref, not the live index, so unsaved progress does not count. For
            // example, storyNr 3 hides the object once "Story" is 3 or more.
            if (SPrefs.GetInt("Story") >= storyNr) {
                obj_to_activate.SetActive(false);
            }
        }
    }

    bool updated;

    void Update()
    {
        if (story_manager != null)
        {
            if (story_manager.calledInitiate)
            {
                // updated latches so each pulse triggers one refresh even though the pulse lasts
                // several frames.
                if (!updated)
                {
                    updated = true;
                    UpdateObject();
                }
            }
            else
            {
                updated = false;
            }
        }
        else
        {
            updated = false;
        }
    }
}
