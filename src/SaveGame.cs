/*
 * Writes and reads player progress through the SPrefs key-value store. Start loads saved values
 * into PlayerScript. When save_when_player_enabled is set, Update waits until player movement has
 * been enabled for one unbroken second of unpaused time, then saves story, trunk, cardboard item,
 * money and item counts once. SaveGameNewSystem is the main save: with a position it stores player
 * and car coordinates, without one it stores item data and mission flags instead. Quitting records
 * the stolen item count and clears the picked item list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BridaVo;
using EasyRoads3Dv3;

public class SaveGame : MonoBehaviour
{
    public int trunkItem;
    Inventory invScript;
	public PlayerScript PS;
	public Transform PlayerCar;
    Vector3 playerPosSave;
    Vector3 carPosSave;
	public Animation SaveAnim;
	bool saveDelay;
    float delayTime;
	public float XPtoAdd;
	public string itemList;
	public List<string> saveItemXPPrefs;
	public List<SelectItem> pickedItemList;
	public int bltamount;
    public CarBox carBoxScript;

    public bool save_when_player_enabled;
    float saveTimer;

    void Start()
    {
        invScript = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
        LoadAllLoot();
        LoadGame();
        float saveX = SPrefs.GetFloat("XPlayer");
    }

    void Update()
    {
        if (save_when_player_enabled)
        {
            // The timer restarts whenever movement is off or time is stopped, so the one-second
            // wait must be continuous.
            if (PS.PMB.enabled && Time.timeScale > 0)
            {
                saveTimer += Time.deltaTime;
                if (saveTimer > 1f)
                {
                    PlaySaveAnim();
                    saveTimer = 0f;
                    // Clearing the flag makes this save run once per request.
                    save_when_player_enabled = false;
                    //save additional stuff on save screen
                    PS.GM.story_manager.SaveStory();
                    PS.TrySaveTrunkItem();
                    PS.cardboard_minigame_script.TrySaveItem();
                    SPrefs.SetInt("Money", PS.moneyAm);
                    foreach(ItemID item in PS.item_IDs) {
                        item.Save_Item_Amount();
                    }
                }
            }else
            {
                saveTimer = 0f;
            }
        }
    }

    void PlaySaveAnim()
    {
        SaveAnim.Play("Saved");
    }

    /// <summary>
    /// Builds a rich-text list of picked items and sums their XP: an item with addXP 10 adds its
    /// looked-up name with a cyan "(10XP)" and 10 to XPtoAdd; an item with 0 adds just its name.
    /// When PS.otherCarScript is set, that car's name is added in magenta along with its XP.
    /// </summary>
    public void PickedItemsCheck()
    {
        XPtoAdd = 0;
        itemList = "";

        foreach (SelectItem item in pickedItemList)
        {
            if (item.addXP > 0)
            {
                itemList += BridaVo.Manager.GetText(item.itemName) + " <color=cyan>(" + item.addXP.ToString() + "XP)</color>\n";
            }else
            {
                itemList += BridaVo.Manager.GetText(item.itemName) + "\n";
            }

            XPtoAdd += item.addXP;
        }

        if (PS.otherCarScript != null)
        {
            XPtoAdd += PS.otherCarScript.AddXP;
            itemList += "<color=magenta>" + PS.otherCarScript.car_name + "</color> <color=cyan>(" + PS.otherCarScript.AddXP.ToString() + "XP)</color>\n";
        }
    }

    /// <summary>
    /// savePos true stores coordinates and sets Saved_Pos to 1; false sets it to 0 and saves trunk,
    /// story, items, money and mission flags.
    /// </summary>
    public void SaveGameNewSystem(bool savePos)
    {
        //save Position
        if (savePos)
        {
            SavePlayerPosition();
            SaveCarPosition();
            SPrefs.SetInt("Saved_Pos", 1);
        }else
        {
            SPrefs.SetInt("Saved_Pos", 0);
        }

        SPrefs.SetFloat("TimeOfDay", PS.GM.sky_module.timeOfDay);

        // Car damages are charged on every call and the result is clamped: money 100 with damages
        // 150 leaves 0. Money is written to SPrefs only in the branch without position.
        PS.moneyAm -= PS.GM.carDamagesValue;
        if (PS.moneyAm < 0)
        {
            PS.moneyAm = 0;
        }

        // Each stealth mark lowers a rating of 5: being heard and being seen cost one each, police
        // two, so all three save 1 and none saves 5.
        int rating = 0;

        if (PS.GM.was_heard_stealth)
        {
            rating++;
        }
        if (PS.GM.was_seen_stealth)
        {
            rating++;
        }
        if (PS.GM.was_police_stealth)
        {
            rating += 2;
        }
        SPrefs.SetInt("StealthRating", 5 - rating);

        // The Drone key is written only when a drone is assigned, so any earlier value stays
        // otherwise.
        if (PS.droneManager.assigned_drone_script != null)
        {
            SPrefs.SetInt("Drone", PS.droneManager.assigned_drone_script.item_ID);
        }

        SPrefs.SetInt("TotalHoursPassed", PS.totalHoursPassed);


        if (!savePos)
        {
            PS.TrySaveTrunkItem();

            // Dropped items are moved to storage only at location 1.
            if (PS.GM.current_location == 1)
            {
                PS.GM.TryToMoveDroppedItemsToStorage();
            }
            PS.GM.story_manager.SaveStory();
            PS.cardboard_minigame_script.TrySaveItem();

            SPrefs.SetInt("Money", PS.moneyAm);

            foreach (ItemID item in PS.item_IDs)
            {
                item.Save_Item_Amount();
            }

            // Each queued mission key is stored with the value 2.
            for (int i = 0; i < PS.GM.mission_strings_to_set.Count; i++)
            {
                SPrefs.SetInt(PS.GM.mission_strings_to_set[i], 2);
            }
        }
    }

    public void Save_XP_And_Level()
    {
        //save XP & Level
        SPrefs.SetInt("Lvl", PS.currentLvl);
        SPrefs.SetInt("XPPoints", PS.skillXP);
        SPrefs.SetFloat("XP", PS.currentXPPoints);
        SPrefs.SetFloat("MaxXP", PS.nextLevelPoints);
    }

    /// <summary>
    /// saveDelay is private and only ever set to true, so only the first call on this instance
    /// saves; during a police chase the call does nothing and a later call may still save.
    /// </summary>
    public void SaveGame1()
    {
        if (!saveDelay)
        {
            if (!PS.isPoliceChase)
            {
                saveDelay = true;

                PlaySaveAnim();

                SaveGameNewSystem(true);
            }
        }


    }

    public void LoadGame()
    {
        // Lvl 0 means no level was saved, so defaults (level 1, 100 XP cap, no money, hour 21) are
        // written before the reads below.
        if (SPrefs.GetInt("Lvl") == 0)
        {
            SPrefs.SetInt("Lvl", 1);
            SPrefs.SetFloat("MaxXP", 100f);
            SPrefs.SetInt("Money", 0);
            SPrefs.SetInt("Hours", 21);
        }

        // Location 0 counts as home.
        if (SPrefs.GetInt("CurrentLocation") != 0)
        {
            PS.isHome = false;
        }else
        {
            PS.isHome = true;
        }

        PS.totalHoursPassed = SPrefs.GetInt("TotalHoursPassed");

        PS.moneyAm = SPrefs.GetInt("Money");

        PS.currentXPPoints = SPrefs.GetFloat("XP");

        PS.nextLevelPoints = SPrefs.GetFloat("MaxXP");

        PS.currentLvl = SPrefs.GetInt("Lvl");

        PS.skillXP = SPrefs.GetInt("XPPoints");

        PS.gasLeft = SPrefs.GetFloat("GasAmount");

        // The value saved from timeOfDay is read back into skyTime.
        PS.GM.sky_module.skyTime = SPrefs.GetFloat("TimeOfDay");
    }

    public void LoseGame()
    {
        SPrefs.SetInt("StolenItems", invScript.stolenSave);
        GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>().ClearList();
    }

    public void SavePlayerPosition()
    {
        playerPosSave = PS.transform.position;
        SPrefs.SetFloat("XPlayer", playerPosSave.x);
        SPrefs.SetFloat("YPlayer", playerPosSave.y);
        SPrefs.SetFloat("ZPlayer", playerPosSave.z);
    }

    public void SaveCarPosition()
    {
        carPosSave = PlayerCar.position;
        SPrefs.SetFloat("XCar", carPosSave.x);
        // Car height is stored half a unit above where the car stood.
        SPrefs.SetFloat("YCar", carPosSave.y + 0.5f);
        SPrefs.SetFloat("ZCar", carPosSave.z);
    }

    /// <summary>
    /// Zeros are written, so a later LoadPlayerPosition puts the player at the world origin;
    /// ResetCarPosition does the same for the car.
    /// </summary>
    public void ResetPlayerPosition()
    {
        SPrefs.SetFloat("XPlayer", 0f);
        SPrefs.SetFloat("YPlayer", 0f);
        SPrefs.SetFloat("ZPlayer", 0f);
    }

    public void ResetCarPosition()
    {
        SPrefs.SetFloat("XCar", 0f);
        SPrefs.SetFloat("YCar", 0f);
        SPrefs.SetFloat("ZCar", 0f);
    }

    /// <summary>
    /// Reads coordinates written by SavePlayerPosition, SaveCarPosition or the reset methods.
    /// </summary>
    public void LoadPlayerPosition()
    {
        //player position
        PS.transform.position = new Vector3(SPrefs.GetFloat("XPlayer"), SPrefs.GetFloat("YPlayer"), SPrefs.GetFloat("ZPlayer"));

        //player car
        PlayerCar.position = new Vector3(SPrefs.GetFloat("XCar"), SPrefs.GetFloat("YCar"), SPrefs.GetFloat("ZCar"));
    }

    /// <summary>
    /// Quitting calls LoseGame, so the stolen count is stored and the picked list cleared on every
    /// exit.
    /// </summary>
    public void OnApplicationQuit()
    {
        Debug.Log("Quit Game");
        LoseGame();
    }

    public void LoadAllLoot()
    {
    }
}
