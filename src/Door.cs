/*
 * Moves a door-like object (door, drawer, window, gate, cabinet, car door) between a closed pose
 * saved in Start and an open pose set in the inspector, and plays sounds chosen by type flags. A
 * quick Use toggles it at high speed. Holding past 0.15 s, counted through TimeAdd or the
 * load_slow flag, starts a quiet slow move that zeroes PS.PCB.mouseSensitivity and fills the
 * SlowOpen image until the hold completes or SlowFailed turns it into a normal, noisier move.
 * isOpen is flipped when each move starts, and Update then ramps openSpeed2 toward the cap
 * openSpeed and calls Resett on arrival to make the object usable again. NPCUse runs a timed
 * open-then-close sequence, and ResetLock closes the object and relocks any Lockpick component.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    public string objName = "Door";
    /// <summary>
    /// Update checks the motion modes in the order rotateOpen, useVectorRotation, moveOpen, and the
    /// first one set wins; with none set the object never arrives, so Resett is never called and
    /// opening stays true.
    /// </summary>
    public bool rotateOpen;
    /// <summary>
    /// Only the x, y and z components are used, read as Euler angles in degrees for the open local
    /// rotation; w is ignored.
    /// </summary>
    public Quaternion OpenRot;
    public bool useVectorRotation;
    /// <summary>
    /// Open local rotation in Euler degrees, used only when rotateOpen is false.
    /// </summary>
    public Vector3 openRotation;
    public bool moveOpen;
    /// <summary>
    /// Open local position; the closed position is whatever localPosition was at Start.
    /// </summary>
    public Vector3 OpenMove;
    /// <summary>
    /// Closed pose captured in Start; every closing move returns here, for both rotation modes.
    /// </summary>
    private Quaternion SaveRot;
    private Vector3 SavePos;
    /// <summary>
    /// Holds the target state rather than the current pose: it flips as soon as a move starts, so
    /// during motion it already names the pose being approached.
    /// </summary>
    public bool isOpen = false;
    public bool opening = false;
    /// <summary>
    /// False while a move is running, so Use and SlowFailed do nothing until Resett sets it back.
    /// </summary>
    public bool canUse = false;
    private GameObject OpenInfo;
    /// <summary>
    /// Cap for openSpeed2, set per move: 150 for a player tap or failed slow move, 125 for NPC,
    /// start-up and relock moves, 15 during the slow hold and 40 once the hold completes, each
    /// times speedMultiplier.
    /// </summary>
    float openSpeed = 3f;
    public AudioSource DoorSound;
    [Header("REQUIRES KEY?")]
    public bool requires_key;
    public int key_item_ID;
    private AudioClip DoorOpen;
    private AudioClip DoorSqueak;
    private AudioClip DoorClose;
    [HideInInspector]
    public bool openingSlowly;
    /// <summary>
    /// Seconds of hold; 0.15 s separates a tap, handled by Use, from a slow open.
    /// </summary>
    float useTim;
    public float speedMultiplier = 1f;
    /// <summary>
    /// Slow-open progress, rising 0.85 per second; the hold completes once it passes 1, after about
    /// 1.18 s.
    /// </summary>
    float slowMoving;
    Image DoorOpenButton;
    CalsaTia.GalmeNixLockpickable lockpickScript;
    /// <summary>
    /// Makes the squeak start only once per slow open.
    /// </summary>
    bool playedSlow;

    public bool isWoodenDoor;
    public bool isCarDoor;
    public bool isDrawer;
    public bool isWindow;
    public bool isGate;
    public bool isCupboard;
    public bool isFridge;
    public bool isFileCabinet;
    public bool isGlassCabinet;
    public bool isContainer;

    public GameObject WindowUse;
    /// <summary>
    /// Stays set for the whole NPC sequence so the player can't toggle the object even after Resett
    /// re-enables canUse at the open pose.
    /// </summary>
    public bool npcUsing;

    PlayerScript PS;
    float highlightOff;

    public bool OpenOnStart;
    public bool was_locked;

    /// <summary>
    /// Current speed in degrees per second, or in units per second after dividing by 80 for
    /// moveOpen; it ramps toward openSpeed and Resett zeroes it.
    /// </summary>
    float openSpeed2;
    public bool hadKey;

    public bool load_slow;

    private AudioClip unlockSound;

    void Start()
    {
        // Only car doors keep a Rigidbody; every other type is moved by setting its transform
        // directly.
        if (gameObject.GetComponent<Rigidbody>() && !isCarDoor)
        {
            Destroy(gameObject.GetComponent<Rigidbody>());
        }
        // The pose at start-up becomes the closed pose that every closing move returns to.
        SaveRot = transform.localRotation;
        SavePos = transform.localPosition;
        canUse = true;
        // Needs an object tagged Player with a PlayerScript; its SlowOpen image becomes the
        // progress bar for slow opens.
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        OpenInfo = Player.GetComponent<PlayerScript>().DoorOpenInfo;
        PS = Player.GetComponent<PlayerScript>();
        DoorOpenButton = PS.SlowOpen;
        DoorSound = gameObject.GetComponent<AudioSource>();
        unlockSound = Resources.Load<AudioClip>("Door_Sounds/unlock door");
        // The type flags are checked one after another, so if several are set the last matching
        // block's clips win; with no type flag all three clips stay null, and the open, squeak and
        // close plays skip null clips.
        if (isWoodenDoor)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/dooropen normal");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/doorclose");
            DoorClose = DoorClosee;
        }
        if(isContainer)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/container door open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/container door slow");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/container door close");
            DoorClose = DoorClosee;
        }
        if (isGlassCabinet)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/glass cabinet open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/glass cabinet close");
            DoorClose = DoorClosee;
        }
        if (isFileCabinet)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/file cabinet open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/file cabinet slow");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/file cabinet close");
            DoorClose = DoorClosee;
            // Layer 11 goes on this object and, through SetChildren, on its direct children.
            gameObject.layer = 11;
            SetChildren();
        }
        if (isDrawer)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/drawer open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/drawer close");
            DoorClose = DoorClosee;
            gameObject.layer = 11;
            SetChildren();
        }
        if (isFridge)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/fridge open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/fridge close");
            DoorClose = DoorClosee;
        }
        if (isCupboard)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/cupboard open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/cupboard close");
            DoorClose = DoorClosee;
            gameObject.layer = 11;
            SetChildren();
        }
        if (isWindow)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/window open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/doorclose");
            DoorClose = DoorClosee;
        }
        if (isGate)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/gate open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/gate close");
            DoorClose = DoorClosee;
        }
        if (isCarDoor)
        {
            AudioClip DoorOpenn = Resources.Load<AudioClip>("Door_Sounds/car door open");
            this.DoorOpen = DoorOpenn;
            AudioClip DoorSqueakk = Resources.Load<AudioClip>("Door_Sounds/dooropen2 quiet");
            DoorSqueak = DoorSqueakk;
            AudioClip DoorClosee = Resources.Load<AudioClip>("Door_Sounds/car door close");
            DoorClose = DoorClosee;
        }
        if (gameObject.GetComponent<HighlightPlus.HighlightEffect>())
        {
            Destroy(gameObject.GetComponent<HighlightPlus.HighlightEffect>());
        }
        if (gameObject.GetComponent<AudioSource>())
        {
            DoorSound = gameObject.GetComponent<AudioSource>();
            // Sets the source to fully 3D sound with a 5 to 15 unit falloff and no Doppler shift.
            DoorSound.spatialBlend = 1f;
            DoorSound.volume = 0.6f;
            DoorSound.minDistance = 5f;
            DoorSound.maxDistance = 15f;
            DoorSound.dopplerLevel = 0f;
            DoorSound.spread = 120f;
        }
        // OpenOnStartt only flips the target state and starts a move at 125, so the object swings
        // open over the first frames rather than appearing open.
        if(OpenOnStart)
        {
            OpenOnStartt();
        }
    }
    

    /// <summary>
    /// Visits direct children only; grandchildren keep their layer.
    /// </summary>
    public void SetChildren()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.layer = 11;
        }
    }

    /// <summary>
    /// When open, closes at the same 125 speed as NPC moves and plays the close clip; in every case
    /// it then relocks an attached Lockpick and clears hadKey.
    /// </summary>
    public void ResetLock()
    {
        if (isOpen == true)
        {
            canUse = false;
            DoorSound.volume = 0.6f;
            DoorSound.pitch = 1f;
            if (DoorClose != null)
            {
                DoorSound.PlayOneShot(DoorClose);
            }
            isOpen = false;
            openSpeed = 125f * speedMultiplier;
            opening = true;
        }
        if (GetComponent<Lockpick>())
        {
            GetComponent<Lockpick>().RelockDoor();
        }
        hadKey = false;
    }

    /// <summary>
    /// Clears the key requirement and plays the unlock sound. The tag is removed at once and set to
    /// Door by DelayKey 0.5 s later, so lookups by the Door tag miss this object for that half
    /// second.
    /// </summary>
    public void Unlock_Key()
    {
        transform.tag = "Untagged";
        StartCoroutine(DelayKey());
        requires_key = false;
        DoorSound.PlayOneShot(unlockSound);
    }

    public IEnumerator DelayKey()
    {
        yield return new WaitForSeconds(0.5f);
        transform.tag = "Door";
    }

    /// <summary>
    /// Adds this call's deltaTime to the hold. When the hold reaches 0.15 s and no slow open is
    /// running, it stops any playing sound, flips the target state and starts a slow move capped at
    /// 15 times speedMultiplier with openSpeed2 from 0. At 60 fps about nine or ten calls reach the
    /// threshold.
    /// </summary>
    public void TimeAdd()
    {
        useTim += Time.deltaTime;
        if (useTim >= 0.15f && openingSlowly == false)
        {
            DoorSound.Stop();
            openSpeed = 15f * speedMultiplier;
            openSpeed2 = 0f;
            openingSlowly = true;
            opening = true;
            isOpen = !isOpen;
        }
    }

    

    public void NPCUse(bool makeSound)
    {
        // Ignored while a move is running or canUse is false.
        if (opening == false && canUse)
        {
            StartCoroutine(CloseAfterNPC(makeSound));
        }
    }

    /// <summary>
    /// Runs only when the object is closed: it opens at 125, waits 0.6 s, closes, then waits 0.75 s
    /// before releasing npcUsing and canUse. An object that is already open is left as it is.
    /// </summary>
    public IEnumerator CloseAfterNPC(bool doesMakeSound)
    {
        if (!isOpen)
        {
            npcUsing = true;
            isOpen = true;
            openSpeed = 125f * speedMultiplier;
            canUse = false;
            DoorSound.volume = 0.6f;
            DoorSound.pitch = 1f;
            opening = true;
            if (doesMakeSound && DoorOpen != null)
            {
                DoorSound.PlayOneShot(DoorOpen);
            }
            yield return new WaitForSeconds(0.6f);
            // Resett sets canUse true if the open pose was reached during the wait, so it is
            // cleared again before closing.
            canUse = false;
            DoorSound.volume = 0.6f;
            DoorSound.pitch = 1f;
            if (doesMakeSound && DoorClose != null)
            {
                DoorSound.PlayOneShot(DoorClose);
            }
            isOpen = false;
            openSpeed = 125f * speedMultiplier;
            opening = true;
            // After Resett at the closed pose, npcUsing still blocks the player until this delay
            // ends.
            yield return new WaitForSeconds(0.75f);
            npcUsing = false;
            canUse = true;
        }
    }

    public void OpenOnStartt()
    {
        isOpen = !isOpen;
        openSpeed = 125f * speedMultiplier;
        opening = true;
    }

    /// <summary>
    /// Acts only on a tap: once the hold has reached 0.15 s the slow path owns the move and this
    /// call is ignored. Otherwise it flips the target state, restores PS mouse sensitivity and
    /// movement, starts a fast move capped at 150 times speedMultiplier, adds 0.9 to PS.MakeNoise
    /// and plays the open or close clip.
    /// </summary>
    public void Use()
    {
        if (useTim < 0.15f)
        {
            // Zeroed even when the move below is refused, so the next hold starts from nothing.
            useTim = 0f;
            if (canUse && !npcUsing)
            {
                isOpen = !isOpen;
                opening = true;
                PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;
                PS.PMB.canMove = true;
                openSpeed = 150f * speedMultiplier;
                canUse = false;
                DoorSound.volume = 0.6f;
                DoorSound.pitch = 1f;
                if (isOpen == true)
                {
                    PS.MakeNoise += 0.9f;
                    if (DoorOpen != null)
                    {
                        DoorSound.PlayOneShot(DoorOpen);
                    }
                }
                else
                {
                    PS.MakeNoise += 0.9f;
                    if (DoorClose != null)
                    {
                        DoorSound.PlayOneShot(DoorClose);
                    }
                }
            }
        }
    }

    /// <summary>
    /// During a slow open, turns it into a normal move. The target state flipped at the slow start
    /// is kept, but the squeak stops, the cap rises to 150 times speedMultiplier, the full clip
    /// plays and PS.MakeNoise grows by 1 rather than 0.9. After the hold has completed canUse is
    /// already false and nothing happens. Outside a slow open it behaves as Use.
    /// </summary>
    public void SlowFailed()
    {
        if (openingSlowly == true)
        {
            if (canUse && !npcUsing)
            {
                load_slow = false;
                PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;
                PS.PMB.canMove = true;
                DoorOpenButton.fillAmount = 0f;
                openingSlowly = false;
                canUse = false;
                // openSpeed2 keeps its current value and, with openingSlowly cleared, now ramps at
                // the fast rate.
                openSpeed = 150f*speedMultiplier;
                DoorSound.volume = 0.6f;
                DoorSound.pitch = 1f;
                DoorSound.Stop();
                playedSlow = false;
                if (isOpen == true)
                {
                    PS.MakeNoise++;
                    if (DoorOpen != null)
                    {
                        DoorSound.PlayOneShot(DoorOpen);
                    }
                }
                else
                {
                    PS.MakeNoise++;
                    if (DoorClose != null)
                    {
                        DoorSound.PlayOneShot(DoorClose);
                    }
                }
            }
        }
        else
        {
            Use();
        }
    }

    /// <summary>
    /// Update calls this when the target pose is reached. It ends the move, clears every slow-open
    /// counter and makes the object usable again; WindowUse, if set, is shown only while the object
    /// rests open.
    /// </summary>
    public void Resett()
    {
        openingSlowly = false;
        opening = false;
        canUse = true;
        useTim = 0f;
        slowMoving = 0f;
        openSpeed2 = 0f;
        playedSlow = false;
        if(WindowUse != null)
        {
            if(isOpen)
            {
                WindowUse.SetActive(true);
            }
            else
            {
                WindowUse.SetActive(false);
            }
        }
    }

    void Update()
    {
        // While load_slow is set, the hold accumulates here each frame just as in TimeAdd; the
        // flag is cleared when the slow open starts.
        if (load_slow)
        {
            useTim += Time.deltaTime;
            if (useTim >= 0.15f && openingSlowly == false)
            {
                load_slow = false;
                DoorSound.Stop();
                openSpeed = 15f * speedMultiplier;
                openSpeed2 = 0f;
                openingSlowly = true;
                opening = true;
                isOpen = !isOpen;
            }
        }
        // WindowUse is hidden during any move and shown again by Resett only at the open pose.
        if (isWindow)
        {
            if (openingSlowly || opening)
            {
                WindowUse.SetActive(false);
            }
        }
        if (openingSlowly == true)
        {           
            slowMoving += Time.deltaTime * 0.85f;
            if (!playedSlow)
            {
                // The squeak starts on the first slow frame at half volume and a random pitch from
                // 0.9 to 1.1.
                playedSlow = true;
                DoorSound.volume = 0.3f;
                DoorSound.pitch = Random.Range(0.9f, 1.1f);
                if (DoorSqueak != null)
                {
                    DoorSound.clip = DoorSqueak;
                    DoorSound.Play();
                }
            }
            // Past 1 the hold is complete: controls return and the cap rises to 40. Setting canUse
            // false makes this run once and blocks Use until Resett.
            if (slowMoving > 1f)
            {
                if (canUse == true)
                {
                    DoorOpenButton.fillAmount = 0f;
                    PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;
                    PS.PMB.canMove = true;
                    canUse = false;
                    openSpeed = 40f * speedMultiplier;
                }
            }
            else
            {
                // While holding, mouse sensitivity stays 0 and the fill shows slowMoving directly
                // as a 0 to 1 fraction.
                PS.PCB.mouseSensitivity = 0f;
                DoorOpenButton.fillAmount = slowMoving;
            }
        }
        if (opening == true)
        {
            // The speed grows only while it is below the cap, so it can overshoot by one frame's
            // step. Slow moves gain 15 per second; fast moves gain 350 per second up to 70, then
            // 100. For a tap with multiplier 1, 0 to 70 takes 0.2 s and 70 to 150 takes another
            // 0.8 s.
            if (openSpeed2 < openSpeed)
            {
                if (openingSlowly)
                {
                    openSpeed2 += Time.deltaTime * 15f;
                }
                else
                {
                    if (openSpeed2 < 70f)
                    {
                        openSpeed2 += Time.deltaTime * 250f;
                    }
                    openSpeed2 += Time.deltaTime * 100f;
                }
            }
            if (isOpen == true)
            {
                if (rotateOpen == true)
                {
                    // Turns at openSpeed2 degrees per second; RotateTowards lands exactly on the
                    // target, so the equality check ends the move.
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(OpenRot.x, OpenRot.y, OpenRot.z), Time.deltaTime * openSpeed2);
                    if (transform.localRotation == Quaternion.Euler(OpenRot.x, OpenRot.y, OpenRot.z))
                    {
                        Resett();
                    }
                }
                else if (useVectorRotation == true)
                {
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(openRotation.x, openRotation.y, openRotation.z), Time.deltaTime * openSpeed2);
                    if (transform.localRotation == Quaternion.Euler(openRotation.x, openRotation.y, openRotation.z))
                    {
                        Resett();
                    }
                }
                else if (moveOpen == true)
                {
                    // Moves at openSpeed2 / 80 units per second, for example 1.875 at a speed of
                    // 150.
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(OpenMove.x, OpenMove.y, OpenMove.z), Time.deltaTime * (openSpeed2/80f));
                    if (transform.localPosition == new Vector3(OpenMove.x, OpenMove.y, OpenMove.z))
                    {
                        Resett();
                    }
                }
            }
            else
            {
                // Both rotation modes close back to SaveRot.
                if (rotateOpen == true)
                {
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, SaveRot, Time.deltaTime * openSpeed2);
                    if (transform.localRotation == SaveRot)
                    {
                        Resett();
                    }
                }
                else if (useVectorRotation == true)
                {
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, SaveRot, Time.deltaTime * openSpeed2);
                    if (transform.localRotation == SaveRot)
                    {
                        Resett();
                    }
                }
                else if (moveOpen == true)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, SavePos, Time.deltaTime * (openSpeed2/80f));
                    if (transform.localPosition == SavePos)
                    {
                        Resett();
                    }
                }
            }
        }
    }

}
