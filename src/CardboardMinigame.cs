/*
 * This runs the box-opening minigame and remembers the item that came out of the box.
 * PlaceCardboard supplies current_box, and ActivateMinigame moves the player to MovePlayerPos,
 * switches to the free camera and collects the active child Tape objects. Each Tape calls
 * CheckTapes when it is cut. Once all are cut, MinigameWon restores the player, shows the open
 * box, spawns the box's item and destroys the box. The item's ID is saved under "ItemCardboard"
 * through TrySaveItem and respawned in Start. A 0.5 s canEnable window keeps one press from both
 * opening and closing the minigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardboardMinigame : MonoBehaviour
{
    public GameObject activateObj;
    public Transform free_cam;
    Camera cam;
    public bool isWorking;
    PlayerScript PS;
    public GameObject current_box;
    public GameObject cardboard_open_obj;
    public Transform spawn_pos;
    public List<Tape> list_of_tapes;
    public Transform MovePlayerPos;
    public int currentItemID;

    public GameObject spawnedObj1;
    Vector3 savePlayerPos;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        cam = free_cam.GetComponent<Camera>();
        currentItemID = SPrefs.GetInt("ItemCardboard");
        // A stored -1 (nothing out) or 0 skips the respawn.
        if(currentItemID > 0)
        {
            SpawnItemOnStart();
        }
    }

    public void TrySaveItem()
    {
        // Unity treats a destroyed object as null here, so once the item is gone -1 is saved
        // instead of its ID.
        if (spawnedObj1 != null)
        {
            SPrefs.SetInt("ItemCardboard", currentItemID);
        }else
        {
            SPrefs.SetInt("ItemCardboard", -1);
        }
    }
    public bool canEnable = true;

    public IEnumerator CanEnableDelay()
    {
        canEnable = false;
        yield return new WaitForSeconds(0.5f);
        canEnable = true;
    }

    public void SpawnItemOnStart()
    {
        GameObject objToSpawn = null;
        GameObject spawnedObj;
        // This requires the saved ID to be present in PS.item_IDs; without a match objToSpawn
        // stays null when it reaches Instantiate.
        for (int i = 0; i < PS.item_IDs.Count; i++)
        {
          
            if(PS.item_IDs[i].item_ID == currentItemID)
            {
                objToSpawn = PS.item_IDs[i].drop_object;
                currentItemID = PS.item_IDs[i].item_ID;
                break;            
            }          
        }
        spawnedObj = Instantiate(objToSpawn, spawn_pos.position, spawn_pos.rotation);
        spawnedObj.SetActive(true);
        spawnedObj.GetComponent<Rigidbody>().isKinematic = false;
        // Instantiate adds "(Clone)" to the name; copying the prefab's name keeps the spawned item
        // named like the original.
        spawnedObj.transform.name = objToSpawn.transform.name;
        spawnedObj1 = spawnedObj;
    }
    public void SpawnItem()
    {
       
        // The item to spawn comes from the box's own item data, read through
        // cardboard_spawn_item_ID.
        GameObject objToSpawn = current_box.GetComponent<Pickupable>().itemScript.cardboard_spawn_item_ID.drop_object;
        currentItemID = current_box.GetComponent<Pickupable>().itemScript.cardboard_spawn_item_ID.item_ID;

        GameObject spawnedObj = Instantiate(objToSpawn, spawn_pos.position, spawn_pos.rotation);
        spawnedObj.SetActive(true);
        spawnedObj.GetComponent<Rigidbody>().isKinematic = false;
        spawnedObj.transform.name = objToSpawn.transform.name;
        spawnedObj1 = spawnedObj;
    }

    public void MinigameWon()
    {
        // The player is restored before the item spawns and before the box is destroyed.
        // Destroying current_box also clears PlaceCardboard's slot on its next Update.
        End_Minigame();
        cardboard_open_obj.SetActive(true);
        SpawnItem();
        Destroy(current_box);
    }

    public void CheckTapes()
    {
        int counter = 0;
        for(int i = 0; i < list_of_tapes.Count; i++)
        {
            if (list_of_tapes[i].wasCut)
            {
                counter++;
            }
        }
        if(counter >= list_of_tapes.Count)
        {
            MinigameWon();
        }
    }

    public void ActivateMinigame()
    {
        if (canEnable)
        {
            activateObj.SetActive(true);
            // The position is saved here so End_Minigame can put the player back where they stood.
            savePlayerPos = PS.transform.position;
            PS.transform.position = MovePlayerPos.position;
            PS.CarEditMode(true, free_cam);
            StartCoroutine(CanEnableDelay());
            isWorking = true;
            PS.cursorLock = false;
            PS.carDismantleCrosshair.SetActive(false);
            // The tape list is rebuilt on every activation from active children only, so hidden
            // tapes never block a win. ResetTape then clears their cut state.
            list_of_tapes.Clear();
            PS.ActivateControls(12);
            Tape[] tape_scripts;
            tape_scripts = gameObject.GetComponentsInChildren<Tape>();
            for (int i = 0; i < tape_scripts.Length; i++)
            {
                if (tape_scripts[i].gameObject.activeInHierarchy)
                {
                    list_of_tapes.Add(tape_scripts[i]);
                }
            }
            for(int i = 0; i < list_of_tapes.Count; i++)
            {
                list_of_tapes[i].ResetTape();
            }
        }
    }

    public void End_Minigame()
    {
        StartCoroutine(CanEnableDelay());
        activateObj.SetActive(false);
        isWorking = false;
        PS.CarEditMode(false, null);
        PS.transform.position = savePlayerPos;
        PS.cursorLock = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isWorking)
        {
            // The cursor is forced unlocked every frame while the minigame runs, overriding
            // anything that relocks it.
            PS.cursorLock = false;      
        }

        if (PS.rewiredPlayer.GetButtonDown("interact") || Input.GetKeyDown(KeyCode.Escape))
        {
            // canEnable is false for 0.5 s after ActivateMinigame, so the interact press that
            // opened the minigame cannot close it on the same frame.
            if (isWorking && canEnable)
            {
                End_Minigame();
            }
        }
    }

}
