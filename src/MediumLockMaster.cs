/*
 * Runs the five-pin lockpicking minigame. Use stores the doors and starts input; pressing use_item
 * plays the Pin1 clip, and the 30–40% window of that clip calls HitPin once. HitPin rolls how deep
 * and how long the current pin is pushed, then starts PinChange. Pressing lock_pin while a strike
 * is pending blocks the pin if it sits below 0.0055; otherwise a pick breaks and every pin resets.
 * Blocking all five pins calls Unlocked, which retags the doors, may advance the story and
 * destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MediumLockMaster : MonoBehaviour
{
    public Text LockpickAm;
    public GameObject CameraObj;
    bool isOn;

    public PlayerScript PS;

    /// <summary>
    /// Both values are overwritten by every HitPin roll.
    /// </summary>
    public float stayDownTime = 0.2f;
    public float PinDownSpeed = 14f;

    public ItemID lockpick_itemID;

    public Animation PinAnim;
    public int currentPin;
    public Transform[] Pins;
    /// <summary>
    /// Filled from Pins in Start; the reset and the rest-state lerp both move pins back to these
    /// positions.
    /// </summary>
    public Vector3[] PinOriginalPos;
    /// <summary>
    /// One flag per pin; a blocked pin is held at its down position and cannot be struck again.
    /// </summary>
    public bool[] pinned_pins;
    bool canQuit = true;
    /// <summary>
    /// Length of the reset phase in seconds; starts at 2.1, and ResetAllLocks sets it to 1.25.
    /// </summary>
    float quitWait = 2.1f;

    public bool isTut;

    /// <summary>
    /// True while PinChange holds the current pin pushed down.
    /// </summary>
    bool pinDown;
    /// <summary>
    /// Set when a Pin1 strike registers, cleared when the pin rises back to 0.013 or is blocked;
    /// lock_pin only acts while it is true.
    /// </summary>
    bool pinned;
    float randomPinDownPos;
    public Vector3[] PinDownPos;
    int luckyPin;

    public Transform PinObj;
    public Vector3[] PinPositions;

    public AudioSource PinSound;
    public AudioSource BlockLock;
    public AudioSource LockHitIt;
    public AudioSource Fail;
    public AudioSource PinMove;

    public bool lockReseting;
    float resetStop;

    public Animation LockUnlock;
    public List<Door> UnlockIt;
    public Lockpick assignedLockpickScript;

    public GameObject destroyedPickObj;
    public Transform rmhPickObj;

    /// <summary>
    /// Grows by one per strike and is reset only in BlockPin, so repeated strikes on one pin raise
    /// the odds of the deep press.
    /// </summary>
    int luckyMin;
    int pins_blocked;

    public bool canBlockPinNow, currentPinPinned;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        // Needs at least five entries in both Pins and PinOriginalPos.
        PinOriginalPos[0] = Pins[0].localPosition;
        PinOriginalPos[1] = Pins[1].localPosition;
        PinOriginalPos[2] = Pins[2].localPosition;
        PinOriginalPos[3] = Pins[3].localPosition;
        PinOriginalPos[4] = Pins[4].localPosition;
    }

    public void StopLock()
    {
        PS.MedLockDisable();
        // Tells the player script the minigame ended, then destroys this whole object after 0.15
        // seconds.
        StartCoroutine(DisableIt());
        isOn = false;
        canQuit = true;
    }

    public IEnumerator DisableIt()
    {
        yield return new WaitForSeconds(0.15f);
        Destroy(gameObject);
    }

    public void Use(Door[] door1)
    {
        CameraObj.SetActive(true);
        // Replaces any doors from an earlier use with the given ones.
        if (UnlockIt.Count > 0)
        {
            UnlockIt.Clear();
        }

        foreach (Door door in door1)
        {
            UnlockIt.Add(door);
        }

        isOn = true;
    }

    public void Unlocked()
    {
        // Clearing canQuit blocks quitting, selection and new strikes until StopLock runs through
        // QuitWin.
        canQuit = false;
        pins_blocked = 0;
        PinAnim.Stop();
        PinAnim.Play("Pin_Win_Rotate");
        LockUnlock.Play("LockUnlock");

        // task completion
        if (assignedLockpickScript != null)
        {
            if (assignedLockpickScript.on_unlock_advance_story == true && // THIS LOCKPICK ADVANCES STORY UPON COMPLETION
                PS.GM.story_manager.currentStoryScript.story_description == assignedLockpickScript.story_name) // AND THE STORY IS CURRENTLY ADVANCING THIS STORY
            {
                PS.GM.story_manager.AdvanceStory();
            }
        }

        // In the tutorial the doors keep their current tag.
        if (!isTut)
        {
            foreach (Door door in UnlockIt)
            {
                door.transform.tag = "Door";
            }
        }

        StartCoroutine(QuitWin());
    }

    public IEnumerator QuitWin()
    {
        yield return new WaitForSeconds(1.25f);
        StopLock();
    }

    public void HitPin()
    {
        PinSound.pitch = Random.Range(0.9f, 1.1f);
        PinSound.Play();

        luckyMin++;
        // Integer range luckyMin to 15 inclusive. Example: the first strike has luckyMin 1, so 6
        // of the 15 rolls (10–15) are lucky, 40%; from luckyMin 10 every roll is lucky.
        luckyPin = Random.Range(luckyMin, 16);

        // A lucky strike presses to depth 0.005, below the 0.0055 blocking threshold, and holds it
        // for 0.6 to 0.75 seconds.
        if (luckyPin >= 10)
        {
            stayDownTime = Random.Range(0.6f, 0.75f);
            PinDownSpeed = 15;
            randomPinDownPos = 0.005f;

            // Rolls of 14 or 15 also play the hit sound and add 0.3 seconds of hold.
            if (luckyPin > 13)
            {
                //play blocking sound
                LockHitIt.Play();
                stayDownTime += 0.3f;
            }
        }
        else
        {
            // An unlucky strike presses only to a depth between 0.006 and 0.010, above the
            // threshold, so lock_pin during it breaks a pick.
            stayDownTime = Random.Range(0.1f, 0.3f);
            PinDownSpeed = Random.Range(12, 16);
            randomPinDownPos = Random.Range(0.010f, 0.006f);
        }

        // Only the depth changes; x and z keep the pin's current position.
        PinDownPos[currentPin] = new Vector3(Pins[currentPin].localPosition.x, randomPinDownPos, Pins[currentPin].localPosition.z);

        StartCoroutine(PinChange());
    }

    GameObject spawnedPin;

    public IEnumerator DestroySpawned()
    {
        yield return new WaitForSeconds(1f);
        Destroy(spawnedPin);
    }

    public IEnumerator PinChange()
    {
        // Holds the pin down for the rolled time plus 0.05 seconds, then lets Update lift it. It
        // polls every 0.025 seconds until the pin is back at 0.013 and then clears pinned.
        pinDown = true;
        yield return new WaitForSeconds(stayDownTime + 0.05f);
        pinDown = false;

        while (Pins[currentPin].localPosition.y < 0.013f)
        {
            yield return new WaitForSeconds(0.025f);
        }
        pinned = false;
    }

    public void ResetAllLocks()
    {
        // Failure path: clears every blocked pin and starts the reset phase, during which Update
        // eases all pins home and keeps selection on pin 0.
        lockReseting = true;
        pins_blocked = 0;
        Fail.Play();
        quitWait = 1.25f;
        for (int i = 0; i < pinned_pins.Length; i++)
        {
            pinned_pins[i] = false;
        }
        // Outside the tutorial a failure uses up one lockpick and its carried weight.
        if (!isTut)
        {
            lockpick_itemID.item_amount--;
            PS.currentWeight -= lockpick_itemID.item_weight;
        }

        // Spawns a broken-pick object matching the held pick's pose, parents it to the pick and
        // removes it after one second.
        GameObject spawnedDPO = Instantiate(destroyedPickObj, rmhPickObj.transform.position, rmhPickObj.transform.rotation);
        spawnedDPO.transform.localScale = rmhPickObj.transform.localScale;
        spawnedDPO.transform.parent = rmhPickObj.transform;
        spawnedPin = spawnedDPO;
        StartCoroutine(DestroySpawned());


        // With no picks left, canQuit is cleared and the minigame closes after QuitWin's 1.25
        // seconds.
        if (lockpick_itemID.item_amount <= 0)
        {
            StartCoroutine(QuitWin());
            canQuit = false;
            PinAnim.Stop();
            PinAnim.Play("LockpickBroke_B");
        }
        else
        {
            PinAnim.Stop();
            PinAnim.Play("LockpickBroke");
        }
    }

    public void BlockPin()
    {
        // Already blocked pins are ignored, so each pin counts once toward pins_blocked; the fifth
        // block makes the count exceed 4 and unlocks.
        if (!pinned_pins[currentPin])
        {
            // Resetting luckyMin starts the next pin from the base odds again.
            luckyMin = 0;
            // Snaps the pin to its rolled depth so it stays there.
            Pins[currentPin].localPosition = PinDownPos[currentPin];
            pinDown = false;
            pinned = false;
            BlockLock.Play();
            pins_blocked++;

            if (pins_blocked > 4)
            {
                Unlocked();

            }

            pinned_pins[currentPin] = true;
        }
    }

    void Update()
    {
        if (isOn)
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                if (!pinDown && canQuit && !lockReseting)
                {
                    // Selection stays within pins 0 to 4 and cannot move while a pin is held down,
                    // a reset runs or quitting is locked.
                    if (currentPin < 4)
                    {
                        currentPin++;
                        PinMove.Play();
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                if (!pinDown && canQuit && !lockReseting)
                {
                    if (currentPin > 0)
                    {
                        currentPin--;
                        PinMove.Play();
                    }
                }
            }
        }

        if (lockReseting)
        {
            currentPin = 0;
            // A factor of deltaTime times 12 moves each pin about 20% of the remaining distance
            // per frame at 60 frames per second.
            Pins[0].localPosition = Vector3.LerpUnclamped(Pins[0].localPosition, PinOriginalPos[0], Time.deltaTime * 12);
            Pins[1].localPosition = Vector3.LerpUnclamped(Pins[1].localPosition, PinOriginalPos[1], Time.deltaTime * 12);
            Pins[2].localPosition = Vector3.LerpUnclamped(Pins[2].localPosition, PinOriginalPos[2], Time.deltaTime * 12);
            Pins[3].localPosition = Vector3.LerpUnclamped(Pins[3].localPosition, PinOriginalPos[3], Time.deltaTime * 12);
            Pins[4].localPosition = Vector3.LerpUnclamped(Pins[4].localPosition, PinOriginalPos[4], Time.deltaTime * 12);
            resetStop += Time.deltaTime;
            // Example: after a failure quitWait is 1.25, so the reset phase lasts about 1.25
            // seconds.
            if (resetStop > quitWait)
            {
                resetStop = 0;
                lockReseting = false;
            }
        }

        // These public flags mirror the state; the same 0.0055 threshold decides blocking below.
        if (Pins[currentPin].localPosition.y < 0.0055)
        {
            canBlockPinNow = true;
        }
        else
        {
            canBlockPinNow = false;
        }

        if (pinned_pins[currentPin])
        {
            currentPinPinned = true;
        }
        else
        {
            currentPinPinned = false;
        }

        if (PS.rewiredPlayer.GetButtonDown("lock_pin"))
        {
            // lock_pin only counts after a strike registers and outside a reset; the pin must be
            // below 0.0055, or the pick breaks.
            if (!lockReseting && pinned)
            {
                if (Pins[currentPin].localPosition.y < 0.0055)
                {
                    BlockPin();
                }
                else
                {
                    ResetAllLocks();
                }
            }
        }

        // pin change
        if (!lockReseting)
        {
            // Only the selected pin is animated; the others stay where they were left.
            if (!pinned_pins[currentPin])
            {
                if (pinDown)
                {
                    // At speed 15 and 60 frames per second, each frame covers a quarter of the
                    // remaining distance toward the rolled depth.
                    Pins[currentPin].localPosition = Vector3.Lerp(Pins[currentPin].localPosition, PinDownPos[currentPin], Time.deltaTime * PinDownSpeed);
                }
                else
                {
                    Pins[currentPin].localPosition = Vector3.Lerp(Pins[currentPin].localPosition, PinOriginalPos[currentPin], Time.deltaTime * 6);
                }
            }
            else
            {
                Pins[currentPin].localPosition = PinDownPos[currentPin];
            }
        }

        if (PinAnim.isPlaying)
        {
            // The 30–40% window of the Pin1 clip triggers HitPin; the pinned guard makes it fire
            // once per play.
            if (PinAnim["Pin1"].normalizedTime >= 0.3f && PinAnim["Pin1"].normalizedTime <= 0.4f)
            {
                if (!pinned)
                {
                    pinned = true;
                    HitPin();
                }

                if (PinAnim["Pin1"].normalizedTime >= 0.99f)
                {
                    PinAnim["Pin1"].normalizedTime = 0;
                    PinAnim.Stop();
                }
            }
        }

        if (isOn)
        {
            // The pick slides toward the slot position of the selected pin.
            PinObj.localPosition = Vector3.Lerp(PinObj.localPosition, PinPositions[currentPin], Time.deltaTime * 3);

            LockpickAm.text = lockpick_itemID.item_amount.ToString();

            if (PS.rewiredPlayer.GetButtonDown("interact") || Input.GetKeyDown(KeyCode.Escape))
            {
                // Quitting is refused while a strike animation or a reset runs.
                if (!PinAnim.isPlaying && !lockReseting && canQuit == true)
                {
                    StopLock();
                }
            }

            if (PS.rewiredPlayer.GetButtonDown("use_item"))
            {
                // A new strike needs the previous animation finished and the selected pin not yet
                // blocked.
                if (!PinAnim.isPlaying && !lockReseting && canQuit == true && pinned_pins[currentPin] == false)
                {
                    PinAnim.Play("Pin1");
                }
            }
        }
    }
}
