/*
 * Checks booting at the saved location, travel through the map border and the GameManager's Select
 * handlers, and saving and loading. SPrefs values are written before each rig is built, since the
 * checks expect the built scene to act on them. The Travel and Saving helpers each build a session
 * scene with a different component switched on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

/// <summary>Boot at the saved location, travel, save and load.</summary>
public class SessionTests : EngineTest
{
    /// <summary>
    /// Each row gives the saved location, the scene expected to load, the index of the light that
    /// should be on (-1 for none) and the player's expected x. An x of 0 marks locations with no
    /// spawn point, where the player stays at the origin.
    /// </summary>
    [Theory]
    [InlineData(0, "HideoutNew2", 0, 2f)]
    [InlineData(2, "PawnShop", 2, 3f)]
    [InlineData(99, "Demo Map", -1, 0f)]
    [InlineData(1, "Verwood", 1, 4f)]
    [InlineData(3, "DisassemblyCar", -1, 5f)]
    [InlineData(-1, "GalleryIntro", -1, 0f)]
    [InlineData(98, "Office", -1, 6f)]
    public void BootLoadsTheSavedLocationAndEContinues(int loc, string scene, int light, float x)
    {
        SPrefs.SetInt("CurrentLocation", loc);
        Rig rig = SessionScene.Session(r =>
        {
            r.GM.SpawnHideoutPlayer.position = new Vector3(2f, 1f, 0f);
            r.GM.SpawnPawnShopPlayer.position = new Vector3(3f, 1f, 0f);
            r.GM.SpawnVerwoodPlayer.position = new Vector3(4f, 1f, 0f);
            r.GM.SpawnGaragePlayer.position = new Vector3(5f, 1f, 0f);
            r.GM.SpawnOfficePlayer.position = new Vector3(6f, 1f, 0f);
            r.GM.pressEtoContinue.SetActive(false);
            // The spawn points are turned 180°, so the player's facing after boot shows whether a
            // spawn point was used.
            foreach (Transform t in new[] { r.GM.SpawnHideoutPlayer, r.GM.SpawnPawnShopPlayer, r.GM.SpawnVerwoodPlayer, r.GM.SpawnGaragePlayer, r.GM.SpawnOfficePlayer }) t.Rotate(0f, 180f, 0f);
        });
        Engine.Step();
        Assert.Equal(x, rig.PS.transform.position.x);
        // Boot holds the game paused with Time.timeScale 0 until E is pressed. Meanwhile the scene
        // loads and the volume stays near 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByName(scene).isLoaded, 1f));
        Engine.Step(60);
        Assert.True(AudioListener.volume < 0.05f);
        for (int i = 0; i < 3; i++) Assert.Equal(i == light, rig.GM.LightObjects[i].activeSelf);
        Assert.True(rig.GM.pressEtoContinue.activeSelf);
        Engine.Tap(KeyCode.E);
        Engine.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled);
        Assert.True(AudioListener.volume > 0.9f);
        Engine.SetKey(KeyCode.W, true);
        Engine.Run(1f);
        // Spawned players face 180° and walk toward negative z. The others face 0° and walk toward
        // positive z. Either way they cover more than one unit in 1 s of holding W.
        Assert.Equal(x == 0f ? 0f : 180f, rig.PS.transform.eulerAngles.y, 1);
        Assert.True((x == 0f ? 1f : -1f) * rig.PS.transform.position.z > 1f);
    }

    /// <summary>
    /// Builds a session scene for travel tests, with six selection objects (object 4 carrying a
    /// Button), one tip, two loading backgrounds and a JobManager, after saving the location.
    /// </summary>
    static Rig Travel(int loc, System.Action<Rig> setup = null)
    {
        SPrefs.SetInt("CurrentLocation", loc);
        return SessionScene.Session(r =>
        {
            r.GM.enabled = false;
            SessionScene.Hud(r);
            r.PS.SelectionObjects = Rig.Objects(6, "Way");
            r.PS.SelectionObjects[4].AddComponent<UnityEngine.UI.Button>();
            r.GM.tips.TipNames = new[] { "n" };
            r.GM.tips.TipContents = new[] { "c" };
            r.GM.tips.TipImages = new Sprite[1];
            r.GM.load_random_BGs = new Sprite[2];
            Wiring.Wire(new GameObject("Jobs") { tag = "JobManager" }.AddComponent<JobManager>());
            setup?.Invoke(r);
        });
    }

    /// <summary>
    /// The shown string lists which of the six selection objects must be active; for example, "235"
    /// means objects 2, 3 and 5 are on and the rest are off. At location 2 with story 1, money 100
    /// shows only 3 and money 300 shows only 2.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, "135")]
    [InlineData(2, 1, 100, "3")]
    [InlineData(2, 1, 300, "2")]
    [InlineData(2, 4, 0, "235")]
    [InlineData(3, 0, 0, "1235")]
    [InlineData(99, 0, 0, "123")]
    public void TheMapBorderOpensTownSelection(int loc, int story, int money, string shown)
    {
        SPrefs.SetInt("Story", story);
        Rig rig = Travel(loc);
        rig.PS.moneyAm = money;
        BoxCollider border = new GameObject("Border").AddComponent<BoxCollider>();
        border.isTrigger = true;
        border.gameObject.AddComponent<MapBorder>();
        Engine.Step(3);
        // The border trigger opens town selection within three frames and pauses the game.
        Assert.True(rig.PS.TownSelection.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        for (int i = 0; i < 6; i++) Assert.Equal(shown.Contains(i.ToString()), rig.PS.SelectionObjects[i].activeSelf);
    }

    [Theory]
    [InlineData("SelectHideout", 0, 0f)]
    [InlineData("SelectVerwood", 1, 0f)]
    [InlineData("SelectParking", 2, 0f)]
    [InlineData("SelectGarage", 3, 0f)]
    [InlineData("SelectTestMap", 99, 7f)]
    [InlineData("SelectOffice", 98, 0f)]
    public void EachDestinationSavesAndReloadsTheMainScene(string handler, int loc, float x)
    {
        SPrefs.SetFloat("XPlayer", 7f);
        Rig rig = Travel(5, r => { r.GM.enabled = true; r.PS.moneyAm = 120; r.GM.carDamagesValue = 20; r.PS.invScript.totalEarnedNr = 900; r.GM.mission_strings_to_set.Add("House_mission_0"); });
        Engine.Step();
        // The handler is called by its public name through reflection, one row per destination.
        typeof(GameManager).GetMethod(handler).Invoke(rig.GM, null);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 5f));
        Assert.Equal(loc, SPrefs.GetInt("CurrentLocation"));
        // The saved 100 matches 120 money less the 20 car damage.
        Assert.Equal(100, SPrefs.GetInt("Money"));
        Assert.Equal(900, SPrefs.GetInt("TotalEarned"));
        Assert.Equal(0, SPrefs.GetInt("Saved_Pos"));
        Assert.Equal(2, SPrefs.GetInt("House_mission_0"));
        // XPlayer is reset to 0 for every destination except the test map, which keeps the 7
        // written earlier.
        Assert.Equal(x, SPrefs.GetFloat("XPlayer"));
        Assert.InRange(SPrefs.GetInt("Random_BG"), 0, 1);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DrivingOutOfTheDemoMap(bool ownCar)
    {
        CarController car = null;
        Rig rig = Travel(99, r =>
        {
            r.GM.enabled = true;
            car = SessionScene.Off<CarController>();
            car.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            car.is_player_car = ownCar;
            car.car_pref = "Car7";
            r.PS.current_vehicle = car;
            new GameObject("Centre") { tag = "MapCenter" }.transform.position = new Vector3(20f, 0f, 0f);
        });
        Engine.Run(0.5f);
        rig.PS.OpenTownSelectionNoDelay();
        Engine.Step(2);
        // Without the player's own car, leaving the demo map records the car's pref "Car7" as a
        // picked item and saves location 0 without showing town selection.
        if (!ownCar)
        {
            Assert.Equal("Car7", Object.FindObjectOfType<Picked_Items_List>().picked_items[0].item_name);
            Assert.Equal(0, SPrefs.GetInt("CurrentLocation"));
            return;
        }
        Assert.True(rig.PS.TownSelection.activeSelf);
        // Going back in the player's car closes selection, resumes time and leaves the car turned
        // to 180° at x 5.
        rig.PS.GoBack_InCar();
        Assert.False(rig.PS.TownSelection.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(180f, car.transform.eulerAngles.y, 2);
        Assert.Equal(5f, car.transform.position.x, 1);
    }

    [Fact]
    public void GoingBackOnFootOutsideTheDemoMapGivesBackTheControls()
    {
        Rig rig = Travel(1);
        rig.PS.OpenTownSelectionNoDelay();
        Engine.Step(2);
        Assert.True(rig.PS.TownSelection.activeSelf);
        // Controls are switched off by hand so the check shows GoBack_InCar turning them back on.
        rig.PMB.enabled = rig.PCB.enabled = false;
        rig.PS.GoBack_InCar();
        Assert.False(rig.PS.TownSelection.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled);
    }

    /// <summary>
    /// Builds a session scene with saving switched on, the GameManager off and the inventory
    /// findable by tag.
    /// </summary>
    static Rig Saving(System.Action<Rig> setup = null)
    {
        return SessionScene.Session(r =>
        {
            r.GM.enabled = false;
            r.Save.enabled = true;
            r.Save.PlayerCar = r.GM.Car.transform;
            SessionScene.Inventory(r);
            setup?.Invoke(r);
        });
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LoadingReadsTheSaveOrWritesTheDefaults(bool saved)
    {
        if (saved)
        {
            SPrefs.SetInt("Lvl", 4);
            SPrefs.SetInt("Money", 300);
            SPrefs.SetFloat("XP", 50f);
            SPrefs.SetFloat("MaxXP", 200f);
            SPrefs.SetInt("XPPoints", 2);
            SPrefs.SetFloat("TimeOfDay", 0.3f);
            SPrefs.SetInt("TotalHoursPassed", 30);
        }
        else SPrefs.SetInt("CurrentLocation", 2);
        Rig rig = Saving();
        Engine.Step();
        Assert.Equal(saved ? 4 : 1, rig.PS.currentLvl);
        Assert.Equal(saved ? 300 : 0, rig.PS.moneyAm);
        Assert.Equal(saved ? 50f : 0f, rig.PS.currentXPPoints);
        Assert.Equal(saved ? 200f : 100f, rig.PS.nextLevelPoints);
        Assert.Equal(saved ? 2 : 0, rig.PS.skillXP);
        Assert.Equal(saved ? 30 : 0, rig.PS.totalHoursPassed);
        Assert.Equal(saved ? 0.3f : 0f, rig.GM.sky_module.skyTime);
        Assert.Equal(saved, rig.PS.isHome);
        Assert.Equal(saved ? 0 : 21, SPrefs.GetInt("Hours"));
        Assert.Equal(saved ? 200f : 100f, SPrefs.GetFloat("MaxXP"));
    }

    [Fact]
    public void ACheckpointSavesPositionsAndStatsOnceOutsideAChase()
    {
        Rig rig = Saving();
        Engine.Step();
        rig.PS.transform.position = new Vector3(3f, 1f, 4f);
        rig.GM.Car.transform.position = new Vector3(6f, 0f, 2f);
        rig.GM.sky_module.skyTime = 0.4f;
        rig.GM.was_heard_stealth = rig.GM.was_police_stealth = true;
        rig.GM.carDamagesValue = 30;
        rig.PS.moneyAm = 100;
        rig.PS.totalHoursPassed = 7;
        rig.PS.droneManager.assigned_drone_script = SessionScene.Off<ItemID>();
        rig.PS.droneManager.assigned_drone_script.item_ID = 12;
        rig.PS.isPoliceChase = true;
        // A save during a police chase writes nothing, so Saved_Pos stays 0.
        rig.Save.SaveGame1();
        Assert.Equal(0, SPrefs.GetInt("Saved_Pos"));
        rig.PS.isPoliceChase = false;
        rig.Save.SaveGame1();
        Assert.True(rig.Save.SaveAnim.IsPlaying("Saved"));
        rig.PS.transform.position = Vector3.zero;
        // The third call saves nothing new: the stored position stays (3, 1, 4) from the second
        // call, even though the player has moved to the origin.
        rig.Save.SaveGame1();
        Assert.Equal(1, SPrefs.GetInt("Saved_Pos"));
        Assert.Equal(new Vector3(3f, 1f, 4f), new Vector3(SPrefs.GetFloat("XPlayer"), SPrefs.GetFloat("YPlayer"), SPrefs.GetFloat("ZPlayer")));
        // The car's y is stored as 0.5 although it was placed at 0.
        Assert.Equal(new Vector3(6f, 0.5f, 2f), new Vector3(SPrefs.GetFloat("XCar"), SPrefs.GetFloat("YCar"), SPrefs.GetFloat("ZCar")));
        Assert.Equal(0.4f, SPrefs.GetFloat("TimeOfDay"));
        Assert.Equal(2, SPrefs.GetInt("StealthRating"));
        Assert.Equal(12, SPrefs.GetInt("Drone"));
        Assert.Equal(7, SPrefs.GetInt("TotalHoursPassed"));
        // The 30 car damage comes off the 100 money, leaving 70, while the saved Money stays 0.
        Assert.Equal(70, rig.PS.moneyAm);
        Assert.Equal(0, SPrefs.GetInt("Money"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheAutosaveCommitsMoneyStoryAndTrunk(bool heavy)
    {
        CarController car = null;
        Rig rig = Saving(r =>
        {
            r.Save.save_when_player_enabled = true;
            car = SessionScene.Off<CarController>();
            car.is_player_car = true;
            r.PS.current_vehicle = car;
            // Only the heavy case puts a "Safe" item with ID 21 in the car's trunk.
            if (!heavy) return;
            Pickupable item = SessionScene.Off<Pickupable>("Safe");
            item.item_ID = 21;
            item.itemScript = SessionScene.Off<ItemID>();
            item.itemScript.is_heavy = true;
            item.itemScript.items_list_script = Object.FindObjectOfType<Picked_Items_List>();
            car.heavyItem = item.transform;
        });
        Engine.Step();
        rig.PS.moneyAm = 250;
        rig.GM.story_manager.story = 3;
        Engine.Run(0.5f);
        // Nothing is written after 0.5 s. By 1.5 s, money, story and trunk item are saved and the
        // autosave flag is cleared.
        Assert.Equal(0, SPrefs.GetInt("Money"));
        Engine.Run(1f);
        Assert.Equal(250, SPrefs.GetInt("Money"));
        Assert.Equal(3, SPrefs.GetInt("Story"));
        Assert.Equal(heavy ? 21 : -1, SPrefs.GetInt("TrunkItem"));
        Assert.Contains(heavy ? "CURRENT TRUNK ITEM ID: 21" : "NO TRUNK ITEM!", Engine.Logs);
        Assert.False(rig.Save.save_when_player_enabled);
        if (heavy) Assert.Equal("Safe", Object.FindObjectOfType<Picked_Items_List>().picked_items[0].item_name);
    }
}
