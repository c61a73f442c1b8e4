/*
 * This drives an automatic lock-pick view for one door at a time. Begin resets the dial, remembers
 * the door and shows the UI. While the left mouse button is held, Update turns the lock and fades
 * the turn sound in, and fades it out on release. At 90 degrees, Win_Timed plays the win sound
 * and, after half a second, tags the door "Door" and hands control back through
 * PS.AutoPickDisable. Pressing E leaves early without unlocking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoLockpick_Manager : MonoBehaviour
{
    bool isOn;
    public GameObject to_activate;
    public Transform lock_T;
    public AudioSource turn_sound;
    public AudioSource win_sound;
    GameObject door_to_unlock;
    float rotZ;
    PlayerScript PS;
    /// <summary>
    /// This acts as a one-shot guard. It goes false when winning starts, which blocks E and stops
    /// Win_Timed from starting again; Begin sets it back to true.
    /// </summary>
    bool canQuit = true;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {
            lock_T.transform.localRotation = Quaternion.Euler(0,90,rotZ);
            if(Input.GetKeyDown(KeyCode.E) && canQuit)
            {
                isOn = false;
                to_activate.SetActive(false);
                PS.AutoPickDisable();
            }
            if (Input.GetMouseButton(0))
            {
                if(turn_sound.volume < 0.9f)
                {
                    // Volume rises at 4 per second, so it reaches 0.9 in about 0.23 s. The last
                    // step can pass 0.9 slightly.
                    turn_sound.volume += Time.deltaTime * 4;
                }
                // The dial turns at 20 degrees per second, so holding the button reaches 90
                // degrees in 4.5 s.
                rotZ += Time.deltaTime * 20f;
            }else
            {
                if (turn_sound.volume > 0)
                {
                    turn_sound.volume -= Time.deltaTime * 6;
                }
            }
            if(rotZ >= 90f && canQuit == true)
            {              
               StartCoroutine(Win_Timed());             
            }
        }
    }

    public IEnumerator Win_Timed()
    {
        canQuit = false;
        // isOn is cleared at once so Update stops turning the dial and reading input during the
        // half-second wait.
        isOn = false;
        win_sound.Play();
        turn_sound.volume = 0;
        yield return new WaitForSeconds(0.5f);
        door_to_unlock.transform.tag = "Door";
        to_activate.SetActive(false);
        PS.AutoPickDisable();
    }

    public void Begin(GameObject doorUnlock)
    {
        canQuit = true;
        rotZ = 0;
        isOn = true;
        door_to_unlock = doorUnlock;
        to_activate.SetActive(true);
    }
}
