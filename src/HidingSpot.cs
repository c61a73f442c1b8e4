/*
 * Moves the player into and out of a hiding place by blending positions over time. GetIn records
 * the player's position and crouch state, disables PS.PMB, halves mouse sensitivity and starts
 * GetInn, which passes this spot to PS.HidePlayer and slides the player to move1 and then toward
 * move2. Unhide runs UnhideIE, which slides the player back to the recorded position and then
 * restores everything GetIn changed. The coroutines only set the moving1/2/3 flags, and Update
 * does the actual movement, clears the highlight, and once a second tags the spot as a hiding spot
 * only while every listed door is open.
 */
using UnityEngine;
using System.Collections;
using HighlightPlus;

public class HidingSpot : MonoBehaviour
{
    public HighlightPlus.HighlightEffect highlightt;
    float highlightOff;
    PlayerScript PS;
    Transform playerTransform;

    public AudioClip[] MovementSound;

    bool wasCrouch;
    public float time1 = 0.2f;
    public float time2 = 0.5f;

    public float moveTime1 = 2f;
    public float moveTime2 = 2f;

    public Transform move1;
    public Transform move2;
    bool moving1, moving2, moving3;
    /// <summary>
    /// Player position captured in GetIn; UnhideIE blends the player back to this point.
    /// </summary>
    Vector3 posMove1;

    public Animation anim;
    public string animGetIn, animGetOut;

    public GameObject indicatorObj;

    [Header("Doors required opened to work")]
    public Door[] doors;

    float timerCheck;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        playerTransform = PS.transform;

        if(highlightt != null)
        {
            highlightt.enabled = true;
            highlightt.highlighted = false;
            highlightt.fadeInDuration = 0.3f;
            highlightt.fadeOutDuration = 0.3f;
        }

    }

    public void GetIn(bool compromised)
    {
        indicatorObj.SetActive(false);

        posMove1 = PS.transform.position;

        if (animGetIn != "")
        {
            anim.Play(animGetIn);
        }

        // Crouch is saved and cleared here, and UnhideIE sets it again only if it was on.
        wasCrouch = PS.PMB.isCrouching;
        PS.PMB.isCrouching = false;

        PS.PMB.enabled = false;
        PS.DisposableAudio.volume = 0.6f;
        // Example: an original sensitivity of 4 becomes 2 while hidden and is restored at the end
        // of UnhideIE.
        PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal / 2f;

        if(MovementSound.Length > 0)
        {
            PS.DisposableAudio.clip = MovementSound[Random.Range(0, MovementSound.Length)];
            PS.DisposableAudio.Play();
        }
        
        StartCoroutine(GetInn(compromised));
    }
    public void Unhide()
    {
        StartCoroutine(UnhideIE());
    }
    public void WasFoundOpen()
    {
        if(animGetOut != "")
        {
            anim.Play(animGetOut);
        }
    }
    public IEnumerator UnhideIE()
    {
        if (animGetOut != "")
        {
            anim.Play(animGetOut);
        }

        yield return new WaitForSeconds(0.05f);
        moving1 = true;
        moving2 = false;

        yield return new WaitForSeconds(0.3f);
        
        PS.UnhidePlayer();

        moving1 = false;
        moving3 = true;

        // moving3 blends the player back to posMove1 for 0.5 s, and PS.PMB is re-enabled only
        // after that.
        yield return new WaitForSeconds(0.5f);
        moving3 = false;

        PS.PMB.enabled = true;

        if (wasCrouch)
        {
            PS.PMB.isCrouching = true;
        }

        PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;

        indicatorObj.SetActive(true);
    }
    public IEnumerator GetInn(bool was_compromised)
    {

        PS.HidePlayer(this);
        
        if (was_compromised)
        {
            PS.Player_Hideout_Compromised();

            PS.PoliceManager.Update_Last_Location();
        }

        
        moving1 = true;

        yield return new WaitForSeconds(time1);
        // After time1 (0.2 s by default) the approach to move1 stops and the slide toward move2
        // begins; moving2 stays set until UnhideIE clears it.
        moving1 = false;
        moving2 = true;

        yield return new WaitForSeconds(time2);
    }


    private void Update()
    {
        if (highlightt != null)
        {
            if (highlightt.highlighted)
            {
                highlightOff += Time.deltaTime;

                // Clears the highlight after a little over 0.15 s of accumulated highlighted time.
                if (highlightOff > 0.15f)
                {
                    highlightOff = 0f;
                    highlightt.highlighted = false;
                }
            }
        }

        if(doors.Length > 0)
        {
            timerCheck += Time.deltaTime;
            if (timerCheck > 1f)
            {
                timerCheck = 0f;
                int doorNr = 0;

                for (int i = 0; i < doors.Length; i++)
                {
                    if (doors[i].isOpen)
                    {
                        doorNr++;
                    }
                }
                
                // doorNr counts the open doors, so the tag is HidingSpot only when all listed
                // doors are open; with an empty array the tag is never changed.
                if(doorNr >= doors.Length)
                {
                    transform.tag = "HidingSpot";
                }
                else
                {
                    transform.tag = "Untagged";
                }
            }
        }

        if (moving1)
        {
            // Lerp by deltaTime*moveTime1 covers a fraction of the remaining distance each frame
            // and so eases in, whereas the MoveTowards below moves at a constant moveTime2 units
            // per second.
            playerTransform.position = Vector3.Lerp(playerTransform.position, move1.transform.position, Time.deltaTime * moveTime1);
        }
        if (moving2)
        {
            playerTransform.position = Vector3.MoveTowards(playerTransform.position, move2.transform.position, Time.deltaTime * moveTime2);
        }
        if (moving3)
        {
            playerTransform.position = Vector3.Lerp(playerTransform.position, posMove1, Time.deltaTime * 3f);
        } 
    }

}
