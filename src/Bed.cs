/*
 * Lets the player lie on the bed to pass time and then get back up. Sleep hides the main UI and
 * runs LayDown, which freezes movement, waits for any crouch to clear, and calls SleepB to free
 * the cursor and set lay1. While lay1 is set, Update eases the player into the first lying pose
 * and then the second, and two seconds later PassTime starts from the bed's camera point. Stand
 * clears lay1 and sets standUp, so Update moves the player to StandPoint and after half a second
 * gives back movement, cursor lock and UI. A highlight that has been switched on is turned off
 * again after about 0.15 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Bed : MonoBehaviour
{
    public HighlightPlus.HighlightEffect highlight;
    Transform Player;
    public Transform pass_time_camera_position;
    PlayerScript PS;
    public Transform StandPoint;
    PassTime pass_time_script;
    public bool lay1;
    float layTimer;
    public Transform Lay1Pos;
    public Transform Lay2Pos;
    public bool standUp;
    float highlightOff;
    float standUpTimer;

    void Start()
    {
        highlight.enabled = true;
        highlight.highlighted = false;
        highlight.fadeInDuration = 0.3f;
        highlight.fadeOutDuration = 0.3f;
        pass_time_script = FindObjectOfType<PassTime>();
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        PS = Player.GetComponent<PlayerScript>();
    }
    /// <summary>
    /// The camera behaviour comes back at once, but movement, cursor lock and UI return only when
    /// the stand-up ease in Update finishes.
    /// </summary>
    public void Stand()
    {
        standUpTimer = 0;
        lay1 = false;
        PS.straightenCamera = false;
        PS.PCB.enabled = true;
        standUp = true;
    }
    public void Sleep()
    {
        PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
        PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        StartCoroutine(LayDown());
    }
    /// <summary>
    /// Turns off both the movement and camera behaviours, and frees and shows the cursor.
    /// </summary>
    public void SleepB()
    {
        PS.PMB.isCrouching = false;
        PS.StartCameraStraight();
        PS.HideWeapons();
        PS.cursorLock = false;
        Cursor.visible = true;
        PS.PMB.enabled = false;
        PS.PCB.enabled = false;
        // These flags undo what LayDown set, but the motor itself stays disabled until the
        // stand-up sequence finishes.
        PS.PMB.canMove = true;
        PS.PMB.canCrouch = true;
        Cursor.lockState = CursorLockMode.None;
        layTimer = 0;
        lay1 = true;
    }
    public IEnumerator LayDown()
    {
        PS.PCB.enabled = false;
        PS.PMB.canMove = false;
        PS.PMB.canCrouch = false;
        // Crouching is cleared first and given 0.3 s before the lying sequence starts.
        if (PS.PMB.isCrouching)
        {
            PS.PMB.isCrouching = false;
            yield return new WaitForSeconds(0.3f);
            SleepB();
        }
        else
        {
            SleepB();
        }
        // The pass-time sequence begins two seconds after lay1 is set, while the lying ease is
        // still running.
        yield return new WaitForSeconds(2f);
        pass_time_script.Begin(pass_time_camera_position);
    }
    void Update()
    {
        if(highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            if(highlightOff>0.15f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }
        if (lay1)
        {
            layTimer += Time.deltaTime;
            // For the first 0.8 s the player eases toward Lay1Pos, then toward Lay2Pos. Each Lerp
            // covers a frame-scaled share of the remaining gap, so the player approaches the pose
            // rather than snapping to it.
            if (layTimer < 0.8f)
            {
                Player.transform.localRotation = Quaternion.Lerp(Player.transform.localRotation, Lay1Pos.transform.localRotation, Time.deltaTime * 3.5f);
                Player.transform.position = Vector3.Lerp(Player.transform.position, Lay1Pos.transform.position, Time.deltaTime * 3);
            }
            else
            {
                Player.transform.localRotation = Quaternion.Lerp(Player.transform.localRotation, Lay2Pos.transform.localRotation, Time.deltaTime * 3);
                Player.transform.position = Vector3.Lerp(Player.transform.position, Lay2Pos.transform.position, Time.deltaTime * 4);
            }
        }
        if(standUp)
        {
            standUpTimer += Time.deltaTime;
            Player.transform.position = Vector3.Lerp(Player.transform.position, StandPoint.transform.position, Time.deltaTime * 4);
            // After 0.5 s, control and UI come back even if the player has not fully reached
            // StandPoint.
            if (standUpTimer > 0.5f)
            {
                standUpTimer = 0;
                standUp = false;
                PS.PMB.enabled = true;
                PS.cursorLock = true;
                PS.MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
                PS.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }
}
