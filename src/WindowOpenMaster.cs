/*
 * Runs the glass-cutting minigame. BeginCutting resets the state and shows the cutting camera.
 * While isOn, holding use_item lets the knife turn, and one rotation is counted each time
 * rotation_z passes below -170 after having been above 170. Three counted rotations win: DelayWin
 * plays a sound, unlocks the LockedWindow unless in tutorial mode, and closes the view. QuitCut
 * closes the view early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowOpenMaster : MonoBehaviour
{
    public GameObject CamObj;
    bool isOn;
    PlayerScript PS;
    public AudioSource winSound;
    public GameObject window_circle_sprite;
    public Lockpick_Rotation rotation_script;

    public GameObject tutorialObject;
    public GameObject press_LMB,rotateImg;
    bool rotate_first, rotate_two;
    public int rotated_count;
    public Transform glassKnifeObj;
    Vector3 normalScale;
    public Vector3 pressedScale;

    bool won;
    bool isTut;
    public LockedWindow LW;
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void BeginCutting(LockedWindow ww, bool tut)
    {
        isTut = tut;
        // normalScale is captured on each start, so releasing the button eases the knife back to
        // its resting size.
        normalScale = glassKnifeObj.localScale;
        LW = ww;
        won = false;
        rotated_count = 0;
        rotation_script.working = true;
        // circle_scale starts at 15 and drops by 5 per counted rotation, and the sprite is scaled
        // to circle_scale/100. The scale goes 0.15, 0.10, 0.05 and then 0, after which the win
        // sets it to 20, or 0.2.
        circle_scale = 15;
        rotate_first = true;
        CamObj.SetActive(true);
        
        if (isTut)
        {
            tutorialObject.SetActive(true);
        }
        else
        {
            tutorialObject.SetActive(false);
        }

        isOn = true;
    }

    public void QuitCut()
    {
        if (isOn)
        {
            isOn = false;
            // The isOn guard keeps a repeated quit from calling CutDisable and scheduling
            // DisableIt a second time.
            PS.CutDisable();
            StartCoroutine(DisableIt());
        }
    }

    public IEnumerator DisableIt()
    {
        yield return new WaitForSeconds(0.15f);
        CamObj.SetActive(false);
        won = false;
    }

    /// <summary>
    /// isOn is cleared only after the half-second delay, so until then the won branch keeps the
    /// knife relaxed and the circle visible.
    /// </summary>
    public IEnumerator DelayWin()
    {
        winSound.Play();
        yield return new WaitForSeconds(0.5f);
        if (!isTut)
        {
            LW.UnlockWindow();
        }
        isOn = false;
        PS.CutDisable();
        StartCoroutine(DisableIt());
    }
    
    float circle_scale = 15;
    public void Update()
    {
        if (isOn)
        {
            Vector3 targetS = new Vector3(circle_scale / 100, circle_scale / 100, 1);
            window_circle_sprite.transform.localScale = Vector3.Lerp(window_circle_sprite.transform.localScale, targetS, Time.deltaTime * 10);

            // won prevents a second DelayWin from starting while the first is pending. Clearing
            // working stops the knife from turning.
            if (rotated_count >= 3 && !won)
            {
                won = true;
                rotated_count = 0;
                rotation_script.working = false;
                StartCoroutine(DelayWin());
            }

            if (!won)
            {
                if (PS.rewiredPlayer.GetButton("use_item"))
                {
                    window_circle_sprite.SetActive(true);
                    press_LMB.SetActive(false);
                    rotateImg.SetActive(true);
                    glassKnifeObj.localScale = Vector3.Lerp(glassKnifeObj.localScale, pressedScale, Time.deltaTime * 7);

                    // rotate_first alternates between the two thresholds. A rotation counts below
                    // -170 and is re-armed only above 170, so lingering past -170 adds no extra
                    // counts.
                    if (rotate_first)
                    {
                        if (rotation_script.rotation_z < -170)
                        {
                            rotate_first = false;
                            circle_scale -= 5;
                            rotated_count += 1;
                        }
                    }
                    else
                    {
                        if (rotation_script.rotation_z > 170)
                        {
                            rotate_first = true;
                        }
                    }
                }
                else
                {
                    glassKnifeObj.localScale = Vector3.Lerp(glassKnifeObj.localScale, normalScale, Time.deltaTime * 7);
                    press_LMB.SetActive(true);
                    rotateImg.SetActive(false);
                    window_circle_sprite.SetActive(false);
                }
            }
            else
            {
                glassKnifeObj.localScale = Vector3.Lerp(glassKnifeObj.localScale, normalScale, Time.deltaTime * 7);
                press_LMB.SetActive(false);
                rotateImg.SetActive(false);
                circle_scale = 20;
                window_circle_sprite.SetActive(true);
            }
            
            // Interact or Escape quits through QuitCut, which does nothing once isOn is false.
            if (PS.rewiredPlayer.GetButtonDown("interact") || Input.GetKeyDown(KeyCode.Escape))
            {
                QuitCut();
            }
        }
    }
}
