/*
 * Drives the tutorial and note viewer. Start gives each tutorial a saved-preference key based on
 * its list index and restores a pending "new tutorial" popup. Unlock_Tutorial sets a tutorial's
 * key and records it as the pending popup. On the open_tutorial button, Update rebuilds
 * tutorials_unlocked from those keys, jumps to the pending tutorial and displays it through
 * CheckTutorial. The SPrefs keys Tutorial_Popup and Tutorial_Info carry the popup state, and is_on
 * tracks whether the panel is open.
 */
using System.Collections.Generic;
using BridaVo;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class Tutorial : MonoBehaviour
{
    public Player rewiredPlayer;
    public GameObject main_obj;
    public Text tutorialName;
    public Text tutorialDesc;
    public Image tutorialImg;
    public List<Tutorial_Object> all_tutorials;
    /// <summary>
    /// This list is rebuilt from all_tutorials each time the panel opens and keeps their order.
    /// tutorialNr indexes into this list, not into all_tutorials.
    /// </summary>
    public List<Tutorial_Object> tutorials_unlocked;
    public Button next, prev;
    public int tutorialNr;
    public AudioSource button;
    public Inventory invScript;
    public PlayerScript PS;

    public GameObject tutorial_popup;
    public Text tutorial_popup_name;
    public Text new_tutorial_txt;
    public Image tutImage;

    public GameObject mainTutorialObj;
    public GameObject noteObj;

    public AudioSource readNoteSound;

    public Text noteText;
    public bool is_on = false;

    void OnEnable()
    {
    }
    
    void Start()
    {
        rewiredPlayer = ReInput.players.GetPlayer(0);
        // Keys come from list position, so the third entry gets "Tutorial_2". Reordering
        // all_tutorials therefore changes which saved unlock maps to which tutorial.
        for (int i = 0; i < all_tutorials.Count; i++)
        {
            all_tutorials[i].tutorial_pref = "Tutorial_" + i.ToString();
        }

        if (SPrefs.GetInt("Tutorial_Popup") == 1)
        {
            tutorial_popup.SetActive(true);
        }
        
        tutorial_popup_name.text = Manager.GetText(SPrefs.GetString("Tutorial_Info"));
        GetTutorialImage();
        
        // The name of the bound input element is shown in the hint. If no map has the action, the
        // null-conditional leaves tutorial_key null and the brackets appear empty.
        var tutorial_key = ReInput.players.GetPlayer(0).controllers.maps.GetFirstElementMapWithAction("open_tutorial",true)?.elementIdentifierName;
        new_tutorial_txt.text = Manager.GetText("new_tutorial") + " ["+tutorial_key+"]" ;
    }

    /// <summary>
    /// Shows the image of the tutorial whose name matches the pending popup. If several match, the
    /// last one wins. With no match, the sprite is left unchanged.
    /// </summary>
    public void GetTutorialImage()
    {
        string tut_name = SPrefs.GetString("Tutorial_Info");
        for (int i = 0; i < all_tutorials.Count; i++)
        {
            if (all_tutorials[i].tutorial_name == tut_name)
            {
                tutImage.sprite = all_tutorials[i].tutorial_image;
            }
        }
    }
    
    public void Hide()
    {
        button.Play();
    }

    public void Next()
    {
        // Next and Prev rely on CheckTutorial disabling the buttons at the ends of the list, which
        // keeps tutorialNr inside the list.
        tutorialNr += 1;
        CheckTutorial();
        button.Play();
    }

    public void Prev()
    {
        tutorialNr -= 1;
        CheckTutorial();
        button.Play();
    }

    public void GoBack()
    {
        button.Play();
        invScript.ButtonsUp.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first unlock shows the popup. A repeat call finds the key already at 1 and changes
    /// nothing.
    /// </summary>
    public void Unlock_Tutorial(string tutorial_name)
    {
        for (int i = 0; i < all_tutorials.Count; i++)
        {
            if (all_tutorials[i].tutorial_name == tutorial_name)
            {
                if (SPrefs.GetInt(all_tutorials[i].tutorial_pref) != 1)
                {
                    SPrefs.SetInt(all_tutorials[i].tutorial_pref, 1);
                    
                    //popup tut
                    SPrefs.SetInt("Tutorial_Popup",1);
                    SPrefs.SetString("Tutorial_Info",tutorial_name);
                    tutorial_popup.SetActive(true);
                    tutorial_popup_name.text = Manager.GetText(SPrefs.GetString("Tutorial_Info"));
                    GetTutorialImage();
                }
            }
        }
    }

    public void CheckTutorial()
    {
        tutorialName.text = Manager.GetText(tutorials_unlocked[tutorialNr].tutorial_name);
        tutorialDesc.text = Manager.GetText(tutorials_unlocked[tutorialNr].tutorial_desc);
        tutorialImg.sprite = tutorials_unlocked[tutorialNr].tutorial_image;
        
        // prev is enabled past the first entry and next before the last. For example, with 3
        // unlocked tutorials and tutorialNr 2, prev is on and next is off.
        if (tutorialNr > 0)
        {
            prev.interactable = true;
        }
        else
        {
            prev.interactable = false;
        }
        
        if(tutorialNr < tutorials_unlocked.Count - 1)
        {
            next.interactable = true;
        }
        else
        {
            next.interactable = false;
        }
    }

    public void Disable_Tutorial_Button()
    {
        is_on = false;
        main_obj.SetActive(false);
        PS.DisableTutorial();
    }

    /// <summary>
    /// The note reuses the same panel by swapping the tutorial page for the note page. TurnOff
    /// hides the note page again.
    /// </summary>
    public void OpenNote(string noteTxt)
    {
        mainTutorialObj.SetActive(false);
        noteObj.SetActive(true);
        noteText.text = Manager.GetText(noteTxt);
        main_obj.SetActive(true);
        PS.EnableTutorial();
        readNoteSound.PlayOneShot(readNoteSound.clip);
        is_on = true;
    }

    public void TurnOff()
    {
        is_on = false;
        main_obj.SetActive(false);
        noteObj.SetActive(false);
        PS.DisableTutorial();
    }
    
    void Update()
    {
        // Escape closes whichever view is open.
        if (Input.GetKeyDown(KeyCode.Escape) && is_on)
        {
            TurnOff();
        }
        
        // The button only toggles the panel when the inventory is shut, movement is enabled, and
        // the player is not lockpicking, hacking, dismantling a car or using the drone.
        if (rewiredPlayer.GetButtonDown("open_tutorial") && invScript.isEnabled == false && PS.PMB.enabled == true && PS.isLockpicking == false && PS.isHacking == false && PS.isDismantlingCar == false && PS.droneManager.activated == false)
        {
            
            if (!is_on)
            {
                mainTutorialObj.SetActive(true);
                noteObj.SetActive(false);
                tutorials_unlocked.Clear();
                for (int i = 0; i < all_tutorials.Count; i++)
                {
                    if (SPrefs.GetInt(all_tutorials[i].tutorial_pref) == 1)
                    {
                        tutorials_unlocked.Add(all_tutorials[i]);
                    }
                }

                // With nothing unlocked, the panel stays closed and is_on stays false.
                if (tutorials_unlocked.Count > 0)
                {
                    //check if there is a new tutorial popup
                    if (SPrefs.GetInt("Tutorial_Popup") == 1)
                    {
                        //we open the new tutorial
                        string tut_name = SPrefs.GetString("Tutorial_Info");
                        // If the pending name is found, the panel opens on it. Otherwise
                        // tutorialNr keeps its previous value.
                        for (int i = 0; i < tutorials_unlocked.Count; i++)
                        {
                            if (tutorials_unlocked[i].tutorial_name == tut_name)
                            {
                                tutorialNr = i;
                            }
                        }
                    }
                    
                    
                    // Opening the panel consumes the pending popup, so Start will not show it
                    // again.
                    SPrefs.SetInt("Tutorial_Popup",0);
                    tutorial_popup.SetActive(false);
                    
                    is_on = true;
                    main_obj.SetActive(true);
                    CheckTutorial();
                    PS.EnableTutorial();
                }
            }
            else
            {
                TurnOff();
                return;
            }
        }    
    }
}
