/*
 * Runs the in-world computer. UsePC takes control away from the player's movement and camera
 * scripts, frees the cursor and hides the HUD. ComputerStart shows the screen canvas after 1.5
 * seconds, and StopUsing reverses all of these steps. Update eases the player toward SitPoint
 * while sitDown is set, and toward standUpT for half a second after leaving. It then re-enables
 * the character controller and movement. ActivateWebsite keeps one site page and its matching
 * gradient button active at a time.
 */
using System.Collections;
using System.Collections.Generic;
using BridaVo;
using HighlightPlus;
using JoshH.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UseComputer : MonoBehaviour
{
    public TextMeshPro timeTxt;

    public HighlightEffect highlight;
    GameManager GM;
    
    public PlayerScript PS;
    public Transform SitPoint;
    public bool sitDown;
    public GameObject ComputerCanv;
    public bool isUsing;

    public Transform standUpT;
    bool standUp;

    public AudioSource button;
    public GameObject LeaveButton;
    public AudioSource BuySound;
    public LockpickSounds LS;
    public Text Required;
    public GameObject ActivateAfter2Lvl;
    public Text bought;

    public Animation itemAnim;

    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        highlight.enabled = true;
        highlight.highlighted = false;
        highlight.fadeInDuration = 0.3f;
        highlight.fadeOutDuration = 0.3f;
    }

    public Button acceptName;
    public InputField GroupNameField;
    public Text whatsWrongText;

    public Text balanceRobTips;
    Color32 saveColorTxt;
    public Animation buyAnim;
    public Text buyTxt;
    
    /// <summary>
    /// Websites and gradient_buttons are parallel arrays, and number must be a valid index into
    /// both. For example, 0 shows the first site and highlights the first button.
    /// </summary>
    public void ActivateWebsite(int number)
    {
        foreach (var website in Websites)
        {
            website.SetActive(false);
        }
        
        foreach (var dd in gradient_buttons)
        {
            dd.enabled = false;
        }
        gradient_buttons[number].enabled = true;
        Websites[number].SetActive(true);
    }

    /// <summary>
    /// Enables accept only for names of at least four characters that do not exactly match the one
    /// rejected name, comparing case-sensitively. On success the error text is cleared.
    /// </summary>
    public void CheckIfCanAccept()
    {
        if (string.IsNullOrEmpty(GroupNameField.text) || GroupNameField.text.Length < 4)
        {
            acceptName.interactable = false;
            whatsWrongText.text = Manager.GetText("name_error1");
            return;
        }
        
        if (GroupNameField.text == "Fuckboys")
        {
            acceptName.interactable = false;
            whatsWrongText.text = Manager.GetText("name_error2");
            return;
        }
        
        whatsWrongText.text = "";
        acceptName.interactable = true;
    }
    
    public void UsePC()
    {
        standUp = false;
        PS.PMB.enabled = false;
        PS.PCB.enabled = false;
        PS.isOnPC = true; 
        PS.StartCameraStraight();
        PS.HideWeapons();
        PS.cursorLock = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        
        // The HUD is hidden through its CanvasGroup, and blocksRaycasts is turned off so the HUD
        // does not catch clicks meant for the computer screen.
        PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        
        sitDown = true;
        PC_on = true;
        GM.StoryObject.gameObject.SetActive(false);
        ActivateWebsite(0);
        // isUsing stays false until ComputerStart finishes, so Tab or Escape cannot leave during
        // the 1.5-second sit-down.
        StartCoroutine(ComputerStart());
        
    }

    public IEnumerator ComputerStart()
    {
        yield return new WaitForSeconds(1.5f);
        isUsing = true;
        ComputerCanv.SetActive(true);
    }

    public void StopUsing()
    {
        PS.InteractDelayed();
        isUsing = false;
        sitDown = false;
        // While the stand-up lerp moves the transform directly, the character controller is off
        // and canMove is false. Update restores both once standUpOff reaches 0.5 seconds.
        PS.GetComponent<CharacterController>().enabled = false;
        PS.straightenCamera = false;
        PS.isOnPC = false;
        PS.PCB.enabled = true;
        PS.PMB.enabled = true;
        PS.PMB.canMove = false;
        GM.StoryObject.gameObject.SetActive(true);
        PC_on = false;
        PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;

        standUp = true;
        PS.cursorLock = true;
        ComputerCanv.SetActive(false);
        
        // Resets the screen to the first site for the next visit.
        ActivateWebsite(0);
    }

    float highlightOff;
    
    void Update()
    {
        // Once highlighted has stayed true for more than 0.15 seconds, it is switched off and the
        // timer is reset.
        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            
            if (highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }
        
        timeTxt.text = GM.timeOfDayReal;
        
        if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (isUsing)
            {
                StopUsing();
            }
        }

        if (Input.GetMouseButtonDown(0) && isUsing)
        {
            button.Play();
        }

        if (sitDown)
        {
            // Each frame covers a fraction of the remaining gap. At 60 fps the position moves
            // about 3/60, or 5%, closer per frame, so it approaches SitPoint without exactly
            // arriving. This continues until StopUsing clears sitDown.
            PS.transform.localRotation = Quaternion.Lerp(PS.transform.localRotation, SitPoint.transform.localRotation, Time.deltaTime * 4);
            PS.transform.position = Vector3.Lerp(PS.transform.position, SitPoint.transform.position, Time.deltaTime * 3);
        }

        if (standUp)
        {
            standUpOff += Time.deltaTime;
            // After 0.5 seconds the easing stops wherever the player has reached, and normal
            // movement resumes from there.
            PS.transform.position = Vector3.Lerp(PS.transform.position, standUpT.transform.position, Time.deltaTime * 4);

            if (standUpOff >= 0.5f)
            {
                standUp = false;
                standUpOff = 0;
                PS.GetComponent<CharacterController>().enabled = true;
                PS.PMB.canMove = true;
            }
        }
    }

    public bool PC_on;
    float standUpOff;
    public GameObject[] Websites;
    public UIGradient[] gradient_buttons;
}
