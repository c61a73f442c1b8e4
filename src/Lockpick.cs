/*
 * Lock on one or more doors, or a padlock, opened through a minigame chosen by LockpickDifficulty.
 * Difficulty 0 uses the shared GalmeNixLockpickMaster and LockpickSounds, 1 uses the MediumLock on
 * this object, and 2 the player's automatic pick. Start caches the master, the player, and
 * localized lock and equipment names. Completion arrives through DoorUnlock, which enables the
 * doors and counts the opened lock; for difficulty 0 it is called via LockpickSounds.UnlockDoors.
 * RelockDoor reverses the tags and collider, and BreakPadlock frees a padlock physically.
 */
using UnityEngine;
using CalsaTia;

public class Lockpick : MonoBehaviour
{
    private GameObject ActivateUI;
    [HideInInspector]
    public GalmeNixLockpickMaster lockpickScript;
    [HideInInspector]
    public PlayerScript PS;

    public Door[] unlockDoor;
    public int LockType;
    public bool isPadlock;
    public GameObject PadlockDestroy;

    public bool is_tutorial;
    public bool Disable_This_Collider;
    public bool on_unlock_advance_story;
    public string story_name;

    public int LockpickDifficulty;

    [HideInInspector]
    public string lockName;

    [HideInInspector]
    public string reqEq;

    public GameObject SpawnDust;

    private ColorInfo CI;

    [HideInInspector]
    public float highlightOff;
    public bool highlightWork;
    [HideInInspector]
    public HighlightPlus.HighlightEffect highlightt;

    // Use this for initialization
    void Start()
    {
        lockpickScript = GameObject.FindGameObjectWithTag("LockpickMaster").GetComponent<GalmeNixLockpickMaster>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        ActivateUI = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ImportantObjectsLocate[0];

        // Values other than 0, 1 or 2 leave lockName and reqEq unset.
        if (LockpickDifficulty == 0)
        {
            lockName = BridaVo.Manager.GetText("simplelock");
            reqEq = BridaVo.Manager.GetText("blt");
        }

        else if (LockpickDifficulty == 1)
        {
            lockName = BridaVo.Manager.GetText("mediumlock");
            reqEq = BridaVo.Manager.GetText("lockpick");
        }

        else if (LockpickDifficulty == 2)
        {
            lockName = BridaVo.Manager.GetText("advancedlock");
            reqEq = BridaVo.Manager.GetText("automatic_lockpick");
        }

        CI = PS.ColorI;

        if (highlightWork)
        {
            highlightt = this.gameObject.GetComponent<HighlightPlus.HighlightEffect>();
        }
    }

    public void DoorUnlockKey()
    {
        foreach (Door printValue in unlockDoor)
        {
            printValue.Unlock_Key();
        }
    }

    public void CheckInventory()
    {
        CI.CheckIt(LockpickDifficulty);
    }

    // Update is called once per frame
    void Update()
    {
        // highlightWork is tested first, so highlightt is only read when Start fetched it. The
        // highlight is switched off once it has been on for more than 0.15 seconds.
        if (highlightWork && highlightt.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlightt.highlighted = false;
            }
        }
    }

    public void BreakPadlock()
    {
        this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
        Instantiate(SpawnDust, this.transform.position, this.transform.rotation);
        this.gameObject.tag = "Untagged";

        foreach (Door printValue in unlockDoor)
        {
            printValue.transform.tag = "Door";
        }

        // Breaking a padlock adds 5 to the player's noise.
        PS.MakeNoise += 5f;

    }

    public void RelockDoor()
    {
        foreach (Door printValue in unlockDoor)
        {
            printValue.enabled = true;  
            // was_locked is cleared here and set in DoorUnlock, while the lock itself is tagged
            // "Lock1" again.
            printValue.was_locked = false;
            printValue.transform.tag = "Untagged";
        }

        this.transform.tag = "Lock1";

        if (Disable_This_Collider)
        {
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void DoorUnlock()
    {
        // The story advances only when its current description equals story_name, so unlocking out
        // of order leaves it unchanged.
        if(on_unlock_advance_story)
        {
            if (PS.GM.story_manager.currentStoryScript.story_description == story_name)
            {
                PS.GM.story_manager.AdvanceStory();
            }
        }

        // Tutorial locks stop after the story check and leave the doors and counters untouched.
        if (is_tutorial)
        {
            return;
        }

        this.transform.tag = "Untagged";

        foreach (Door printValue in unlockDoor)
        {
            printValue.enabled = true;
            printValue.was_locked = true;
            printValue.transform.tag = "Door";
            printValue.requires_key = false;
        }

        if (Disable_This_Collider)
        {
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        // The running count is saved under "LocksOpened" on every unlock.
        PS.invScript.locksOpenedNr++;
        SPrefs.SetInt("LocksOpened", PS.invScript.locksOpenedNr);
    }

    public void StartLockpicking()
    {
        // Tutorial locks always start. Otherwise there must be at least one door and the first
        // must not be in use by an NPC. The length check keeps unlockDoor[0] from being read on an
        // empty array.
        if (is_tutorial || (unlockDoor.Length != 0 && !unlockDoor[0].npcUsing))
        {
            if (LockpickDifficulty == 0)
            {
                PS.chooseType = LockType;
                PS.LockpickEnable();
                // Registering this lock lets LockpickSounds route the unlock back to DoorUnlock.
                GameObject.FindGameObjectWithTag("LockpickMaster").GetComponent<LockpickSounds>().NewLockpickScript(this);
                GameObject.FindGameObjectWithTag("LockpickMaster").GetComponent<GalmeNixLockpickable>().Interact();
            }
            else if (LockpickDifficulty == 1)
            {
                PS.LockpickMediumEnable();
                this.GetComponent<MediumLock>().BeginLockpicking(unlockDoor, is_tutorial, this);
            }
            else if (LockpickDifficulty == 2)
            {
                PS.AutoPickEnable(this.gameObject);
            }
        }
    }
}
