/*
 * Creates a medium lockpicking minigame from a prefab and drives its tutorial hints. Spawn_New
 * instantiates the prefab, wires it to the calling Lockpick, the doors and the lockpick item, and
 * keeps the spawned MediumLockMaster. Update then reads that master's pin state each frame to show
 * one of three hint objects.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class Medium_Lock_Spawner : MonoBehaviour
{
    public GameObject mediumLockpickMain;
    public Text lockpick_amount_txt;
    public ItemID lockpick_itemID;
    public GameObject tut_object;
    public GameObject tut_drop_pin;
    public GameObject tut_block_now;
    public GameObject tut_move;

    MediumLockMaster spawnedMaster;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Does nothing until Spawn_New has run. While the current pin is pinned, the move hint
        // shows; otherwise the block hint or the drop hint shows, depending on canBlockPinNow.
        if (spawnedMaster != null)
        {
            if (!spawnedMaster.currentPinPinned)
            {
                tut_move.SetActive(false);
                if (spawnedMaster.canBlockPinNow)
                {
                    tut_drop_pin.SetActive(false);
                    tut_block_now.SetActive(true);
                }
                else
                {
                    tut_drop_pin.SetActive(true);
                    tut_block_now.SetActive(false);
                }
            }
            else
            {
                tut_move.SetActive(true);
                tut_drop_pin.SetActive(false);
                tut_block_now.SetActive(false);
            }
        }
    }

    public void Spawn_New(Door[] door_objects, bool is_tutorial, Lockpick lockpickScr)
    {
        if (is_tutorial)
        {
            tut_object.SetActive(true);
        } else {
            tut_object.SetActive(false);
        }
        GameObject spawned = Instantiate(mediumLockpickMain, Vector3.zero, Quaternion.identity);
        spawnedMaster = spawned.GetComponent<MediumLockMaster>();
        spawnedMaster.assignedLockpickScript = lockpickScr;
        // Use receives the doors before isTut, LockpickAm and lockpick_itemID are assigned, so
        // anything Use reads from those fields still holds the prefab's values.
        spawnedMaster.Use(door_objects);
        spawnedMaster.isTut = is_tutorial;
        spawnedMaster.LockpickAm = lockpick_amount_txt;
        spawnedMaster.lockpick_itemID = lockpick_itemID;
    }
}
