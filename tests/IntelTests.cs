/*
 * Tests how the player gathers intel on a town: spotting and marking residents, diamond markers,
 * mailbox cameras, the residence casing screen, property triggers, alerts and bought tips. Most
 * tests build a Town scene, then add a resident and, through HouseWithResident, a residence number
 * 5 that owns it. After that they drive input or time through Engine and check the resident's
 * discoveredHabits array, saved prefs, texts and tags. OnSite adds two trigger boxes with
 * NPCHabits, so tests can walk the player across property boundaries by setting its z position.
 */
using System.Collections.Generic;
using System.Linq;
using JoshH.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Spotting and marking residents, mailbox cameras, casing residences, property triggers and tips.</summary>
public class IntelTests : EngineTest
{
    /// <summary>
    /// Spotting is limited to layer 9 and needs 1 s of aim (timeDetect). That is why the tests run
    /// 1.2 s before checking.
    /// </summary>
    static Rig Watching(System.Action<Rig> setup = null) => Town.Scene(r =>
    {
        r.PS.SpotNPCMask = 1 << 9;
        r.PS.invScript.timeDetect = 1f;
        r.PS.DisposableAudio.clip = Town.Clip();
        setup?.Invoke(r);
    });

    /// <summary>
    /// The resident stands 10 units straight ahead of the player. Its capsule radius is widened to
    /// 1 so the spotting ray hits it.
    /// </summary>
    static AI InSight(System.Action<AI> setup = null) => Town.Resident(new Vector3(0f, 1f, 10f), a =>
    {
        a.GetComponent<CapsuleCollider>().radius = 1f;
        setup?.Invoke(a);
    });

    [Fact]
    public void AimingAtAResidentOutlinesItUntilThePlayerIsFarAway()
    {
        Rig rig = Watching(r => r.PS.SpotNPC = Town.Clip());
        AI ai = InSight();
        // 1.2 s is past the 1 s detection time.
        Engine.Run(1.2f);
        Assert.True(ai.highlight.highlighted);
        Assert.Equal(40f, ai.minimapItem.Size);
        Assert.True(rig.PS.markNPC.alpha > 0f);

        // Moving the player to z = −80 puts it 90 units from the resident. Within two frames the
        // outline and minimap icon are gone.
        rig.PS.transform.position = new Vector3(0f, 1f, -80f);
        Engine.Step(2);
        Assert.False(ai.highlight.highlighted);
        Assert.Equal(0f, ai.minimapItem.Size);
    }

    [Theory]
    [InlineData(1, 1f)]
    [InlineData(0, 0f)]
    public void ADiamondMarkerShowsItsHintOnceUnlocked(int unlocked, float alpha)
    {
        // The pref named in the marker's require_pref decides whether the hint shows. With 0 the
        // hint text stays fully transparent.
        SPrefs.SetInt("vault_seen", unlocked);
        Rig rig = Town.Scene(r =>
        {
            // The marker is on layer 10, the only layer in the marker mask.
            r.PS.diamond_marker_mask = 1 << 10;
            GameObject go = new GameObject("Marker") { tag = "DiamondMarker", layer = 10 };
            go.transform.position = new Vector3(0f, 1.7f, 10f);
            go.AddComponent<BoxCollider>();
            go.AddComponent<SpriteRenderer>();
            Diamond_Marker marker = go.AddComponent<Diamond_Marker>();
            marker.what_to_say = "vault_hint";
            marker.require_pref = "vault_seen";
        });
        Engine.Run(1f);
        Assert.Equal(alpha, rig.PS.diamond_marker_txt.canvasRenderer.GetAlpha(), 1);
        if (unlocked == 1) Assert.Equal("vault_hint", rig.PS.diamond_marker_txt.text);
    }

    [Theory]
    [InlineData(false, new[] { 22, 23, 0, 1, 2 })]
    [InlineData(true, new int[0])]
    public void MarkingAResidentLearnsItsNextFiveHours(bool blocked, int[] learned)
    {
        Rig rig = Watching(r =>
        {
            r.GM.currentHour = 22;
            // With habit learning blocked by the story script, nothing is learned, saved or
            // animated.
            r.GM.story_manager.currentStoryScript.block_habit_learning = blocked;
            r.PS.isInPossesionRange = true;
        });
        AI ai = InSight(a => a.discoveredHabits = new int[24]);
        Engine.Run(1.2f);
        // Holding the middle mouse button for two frames marks the resident already spotted in the
        // previous 1.2 s.
        Engine.SetMouseButton(2, true);
        Engine.Step(2);
        Engine.SetMouseButton(2, false);
        // Builds the expected 24-hour array: 1 at each learned hour, else 0.
        int[] expected = Enumerable.Range(0, 24).Select(h => learned.Contains(h) ? 1 : 0).ToArray();
        Assert.Equal(expected, ai.discoveredHabits);
        // The learned hours are also saved as an int array under "NPC1".
        Assert.Equal(blocked ? new int[0] : expected, PlayerPrefsX.GetIntArray("NPC1"));
        Assert.Equal(!blocked, rig.PS.habitScript.DiscoverAnim.IsPlaying("SideAnim"));
    }

    /// <summary>
    /// Adds residence `house` owning one resident. Hours 0–2 are already discovered, and hours 1
    /// and 5 share one behaviour value. The residence is built after the resident so `home.AIs` can
    /// refer to it. `setup` runs before wiring.
    /// </summary>
    static AI HouseWithResident(Rig r, int house, System.Action<SelectResidence> setup = null)
    {
        AI ai = Town.Resident(new Vector3(6f, 1f, 10f), a =>
        {
            a.BehaviourNumber[0] = 997;
            a.BehaviourNumber[1] = a.BehaviourNumber[5] = 998;
            a.discoveredHabits = new int[24];
            a.discoveredHabits[0] = a.discoveredHabits[1] = a.discoveredHabits[2] = 1;
        });
        Engine.Build(() =>
        {
            SelectResidence home = new GameObject("House") { tag = "Residence_Script" }.AddComponent<SelectResidence>();
            home.houseNumber = house;
            home.AIs = new[] { ai };
            home.LocationName = "Maple";
            setup?.Invoke(home);
            Wiring.Wire(home, "FBS");
        });
        return ai;
    }

    [Fact]
    public void APlacedMailboxCameraRevealsWhenTheResidentsAreAway()
    {
        MailBox box = null;
        Prompt_Color prompt = null;
        ItemID camera = null;
        Rig rig = Town.Scene(r =>
        {
            r.PS.mask = 1 << 8;
            r.PS.totalHoursPassed = 10;
            new GameObject("Skills") { tag = "SkillManager" };
            prompt = new GameObject("Needs camera").AddComponent<Prompt_Color>();
            prompt.transform.SetParent(r.PS.micro_camera_prompt.transform, false);
            Wiring.Wire(prompt);
            camera = new GameObject("Camera item").AddComponent<ItemID>();
            camera.item_ID = 51;
            camera.transform.SetParent(r.PS.itemIDsHolder, false);
            Wiring.Wire(camera);
            GameObject go = new GameObject("Mailbox") { layer = 8 };
            go.transform.position = new Vector3(0f, 1.7f, 1.5f);
            go.AddComponent<BoxCollider>();
            box = go.AddComponent<MailBox>();
            box.residence_number = 5;
            Wiring.Wire(box);
        });
        AI ai = HouseWithResident(rig, 5);
        Engine.Run(0.6f);
        // The camera item's amount is set only after the scene has run 0.6 s.
        camera.item_amount = 1;
        Assert.Equal("MailBox", box.tag);

        // The first E fails because the camera requirement prompt cannot be used. No placement
        // time is saved.
        Engine.Tap(KeyCode.E);
        Assert.Equal(0, SPrefs.GetInt("Mailbox_5"));
        prompt.can_use = true;
        Engine.Tap(KeyCode.E);
        // Placement saves the hour of retrieval: 34 is 24 hours after the player's
        // totalHoursPassed of 10. The camera item is spent and the box untagged.
        Assert.Equal(34, SPrefs.GetInt("Mailbox_5"));
        Assert.Equal(0, camera.item_amount);
        Assert.Equal("Untagged", box.tag);

        // Once 34 hours have passed, the box is tagged for retrieval.
        rig.PS.totalHoursPassed = 34;
        Engine.Step();
        Assert.Equal("MailBox_Retrieve", box.tag);
        Engine.Tap(KeyCode.E);
        Assert.Equal(0, SPrefs.GetInt("Mailbox_5"));
        Assert.Equal(1, camera.item_amount);
        Assert.Equal("MailBox", box.tag);
        // Retrieval adds only hour 5. Hours 0–2 were known, and hour 1, which shares hour 5's
        // behaviour value, was already set.
        Assert.Equal(new[] { 1, 1, 1, 0, 0, 1 }, ai.discoveredHabits.Take(6));
        Assert.True(rig.PS.habitScript.DiscoverAnim.IsPlaying("SideAnim"));
    }

    [Fact]
    public void CasingAResidenceShowsItsResidentsLootAndMissions()
    {
        // "disc_5" marks house 5 as discovered and house 6 not, which sets the buttons'
        // interactable states. "hint_a", "loot_a_disp" and "Item_gem" show one hint and the two
        // loot states.
        foreach (string key in new[] { "disc_5", "hint_a", "loot_a_disp", "Item_gem", "5_mission_0" }) SPrefs.SetInt(key, 1);
        // Only mission 0 holds 1, and the screen counts one mission of two.
        SPrefs.SetInt("5_mission_1", 2);
        Button[] buttons = null;
        Inventory inv = null;
        Rig rig = Town.Scene(r =>
        {
            inv = r.PS.invScript;
            inv.PS = r.PS;
            inv.ResidenceSelect = new GameObject("ResidentsTab");
            inv.GradientsNotesButtons = Rig.Objects(3, "Tab").Select(o => o.AddComponent<UIGradient>()).ToArray();
            r.GM.timeOfDayReal = "21:30";
            Transform list = new GameObject("Residences").transform;
            // One selection button per house (5 and 6), each wired to its discovery pref and
            // clicking through to Selectt.
            buttons = new[] { 5, 6 }.Select(h =>
            {
                Button b = new GameObject("House" + h).AddComponent<Button>();
                b.transform.SetParent(list, false);
                Select_Residence_Button pick = b.gameObject.AddComponent<Select_Residence_Button>();
                pick.house_number = h;
                pick.discoverPref = "disc_" + h;
                Wiring.Wire(pick);
                b.onClick.AddListener(pick.Selectt);
                return b;
            }).ToArray();
        });
        Habit_NPC_Holder row = null;
        GameObject hint = null;
        Loot_Display_Box[] boxes = null;
        AI ai = HouseWithResident(rig, 5, h =>
        {
            h.inv = inv;
            h.Hints = new[] { "hint_a" };
            h.loot_items = new List<Loot_Item_Inventory> { new Loot_Item_Inventory { loot_prefs = "a", display_loot_prefs = "loot_a_disp" }, new Loot_Item_Inventory { loot_prefs = "gem", display_loot_prefs = "loot_b_disp" } };
            h.residence_missions = new List<Mission_Inventory> { new Mission_Inventory(), new Mission_Inventory() };
            row = new GameObject("Row").AddComponent<LayoutElement>().gameObject.AddComponent<Habit_NPC_Holder>();
            // One image per hour of the day, each with a ShowAction carrying that hour's action
            // name.
            row.habits_images = Rig.Objects(24, "Hour").Select(o => { o.AddComponent<ShowAction>(); return o.AddComponent<Image>(); }).ToArray();
            row.GM = rig.GM;
            h.habit_manager = new GameObject("Habits").AddComponent<Habit_Manager_Inventory>();
            h.habit_manager.habit_objects = new List<Habit_NPC_Holder> { Wiring.Wire(row) };
            h.hint_holder = new GameObject("Hints").AddComponent<Hint_Holder>();
            h.hint_holder.hintObjects = new[] { hint = Town.Labelled<Transform>("Hint").gameObject };
            h.loot_manager = new GameObject("Loot").AddComponent<Loot_Manager>();
            boxes = Rig.Objects(2, "LootBox").Select(o => Wiring.Wire(o.AddComponent<Loot_Display_Box>())).ToArray();
            h.loot_manager.loot_display_boxes = boxes.ToList();
        });
        Engine.Run(0.6f);
        Assert.True(buttons[0].interactable);
        Assert.False(buttons[1].interactable);
        Assert.Contains("RESIDENCES FOUND: 1", Engine.Logs);

        Assert.True(Engine.Click(buttons[0].gameObject));
        // "Loot (1/2)" counts only the first item, whose display pref is set.
        Assert.Equal("Loot (1/2)", inv.LootButtonText.text);
        Assert.Equal("Missions (1/2)", inv.MissionButtonText.text);
        Assert.Equal("21:30", inv.timeTxt.text);
        // The first of the three note tabs is highlighted. OpenLoot later moves the 0.6 intensity
        // to the second tab.
        Assert.Equal(0.6f, inv.GradientsNotesButtons[0].Intensity);
        Assert.Same(ai, row.assigned_AI);
        Color[] colours = row.habits_images.Take(4).Select(i => i.color).ToArray();
        // Hours 0–2 are discovered and coloured by their behaviour value. Hour 3 is undiscovered
        // and stays gray.
        Assert.Equal(new Color[] { new Color32(97, 162, 255, 255), new Color32(145, 255, 109, 223), new Color32(255, 97, 106, 255), Color.gray }, colours);
        Assert.Equal("Spot", row.habits_images[2].GetComponent<ShowAction>().actionName);
        Assert.Equal("hint_a", hint.GetComponentInChildren<Text>().text);

        inv.OpenLoot();
        Assert.Equal(new[] { 0f, 0.6f, 0f }, inv.GradientsNotesButtons.Select(g => g.Intensity));
        Assert.Equal("loot_a_disp", boxes[0].loot_desc_txt.text);
        // The second loot box is checked because "Item_gem" is set for its loot prefs "gem".
        Assert.True(boxes[1].checkmark.enabled);
    }

    [Theory]
    [InlineData("Verwood", false, true)]
    [InlineData("Hideout", false, false)]
    [InlineData("Verwood", true, false)]
    public void AResidencesPeopleAppearOnlyOnItsOwnMap(string map, bool demoBlocked, bool shown)
    {
        Rig rig = Town.Scene(r => r.GM.loaded_map_name = map);
        AI ai = HouseWithResident(rig, 5, h => { h.scene_name = "Verwood"; h.unavailable_in_demo = demoBlocked; });
        Engine.Run(0.6f);
        Assert.Equal(shown, ai.gameObject.activeSelf);
        Assert.Equal(shown ? 5 : 0, ai.possesion_number);
    }

    /// <summary>
    /// `info` picks the wider info range, tied to discovery pref "disc_5". Otherwise it makes the
    /// property itself. Both respawn blocked players at z = 4.
    /// </summary>
    static OnPossesion Trigger(bool info, float z, float depth)
    {
        GameObject go = new GameObject(info ? "InfoRange" : "Property");
        go.transform.position = new Vector3(0f, 1f, z);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Box depth spans z ± depth/2. The info trigger at z = 8 with depth 12 covers 2–14, and
        // the property at z = 9 with depth 6 covers 6–12. So z = 4 is inside only the info range,
        // and z = 9 is inside both.
        box.size = new Vector3(6f, 4f, depth);
        OnPossesion p = go.AddComponent<OnPossesion>();
        p.house_number = 5;
        p.isInfo = info;
        p.prefDiscover = info ? "disc_5" : "";
        p.StealthClip = new[] { Town.Clip() };
        p.unavaiableRespawn = new GameObject("Respawn").transform;
        p.unavaiableRespawn.position = new Vector3(0f, 1f, 4f);
        return Wiring.Wire(p);
    }

    static Rig OnSite(out AI ai, out NPCHabits habits, System.Action<SelectResidence> house = null)
    {
        NPCHabits h = null;
        Rig rig = Town.Scene(r =>
        {
            r.PS.ThemeMusic.volume = 0f;
            // The player's trigger collider gets a kinematic Rigidbody, because Unity reports
            // trigger contacts only when one side has a Rigidbody.
            GameObject collider = new GameObject("PossesionCollider") { tag = "PossesionCollider" };
            collider.transform.SetParent(r.PS.transform, false);
            collider.AddComponent<BoxCollider>().isTrigger = true;
            collider.AddComponent<Rigidbody>().isKinematic = true;
            h = new GameObject("Habits") { tag = "Habit_Script" }.AddComponent<NPCHabits>();
            Habit_Displayer_Box display = new GameObject("Display").AddComponent<Habit_Displayer_Box>();
            display.Habit_Icons = Rig.Objects(24, "Icon").Select(o => o.AddComponent<RawImage>()).ToArray();
            h.NPC_Display_Objects = new[] { Wiring.Wire(display).gameObject };
            Wiring.Wire(h);
            Trigger(true, 8f, 12f);
            Trigger(false, 9f, 6f);
        });
        ai = HouseWithResident(rig, 5, house);
        habits = h;
        // z = −20 lies outside both triggers, so the test begins off the property.
        rig.PS.transform.position = new Vector3(0f, 1f, -20f);
        Engine.Run(1.2f);
        return rig;
    }

    [Fact]
    public void EnteringAPropertyShowsItsInfoAndMarksTheResidentsAndPlayer()
    {
        foreach (string key in new[] { "hint_a", "loot_a_disp", "5_mission_0" }) SPrefs.SetInt(key, 1);
        Rig rig = OnSite(out AI ai, out NPCHabits habits, h =>
        {
            h.Hints = new[] { "hint_a", "hint_b" };
            h.loot_items = new List<Loot_Item_Inventory> { new Loot_Item_Inventory { loot_prefs = "a", display_loot_prefs = "loot_a_disp" } };
            h.residence_missions = new List<Mission_Inventory> { new Mission_Inventory { mission_description = "steal_tv", mission_pay = 100, mission_add_XP = 5 } };
            h.interior_object_name = "Interior";
            new GameObject("Interior");
        });
        // The interior object is hidden until the player enters the info range.
        Assert.False(GameObject.Find("Interior") != null);
        rig.PS.transform.position = new Vector3(0f, 1f, 4f);
        Engine.Run(1.2f);
        Assert.True(rig.PS.isInPossesionRange);
        Assert.True(ai.isOnPossesionRange);
        Assert.Equal("5 - Maple", rig.PS.PossesionName.text);
        // Only items whose prefs are set appear, so "hint_b" is left out. The loot line gets a
        // yellow tag, and the mission line shows pay and XP in green.
        Assert.Equal("> hint_a\n> loot_a_disp <color=#fff940>(Loot)</color>\n<color=#40ff89>» steal_tv (100$; 5XP)\n </color>", habits.Tips);
        Assert.Equal(habits.Tips, habits.TipText.text);
        Assert.True(habits.NPC_Display_Objects[0].activeSelf);
        // Entering the info range marks the house as discovered and saves the position.
        Assert.Equal(1, SPrefs.GetInt("disc_5"));
        Assert.NotNull(GameObject.Find("Interior"));
        Assert.Equal(1, SPrefs.GetInt("Saved_Pos"));

        // At z = 9 the player is inside the property itself, which starts the stealth music from
        // StealthClip.
        rig.PS.transform.position = new Vector3(0f, 1f, 9f);
        Engine.Run(0.5f);
        Assert.True(rig.PS.isOnPossesion);
        Assert.True(ai.isOnPossesion);
        Assert.True(rig.PS.ThemeMusic.isPlaying);
        Assert.Equal("clip", rig.PS.ThemeMusic.clip.name);

        // Back at z = 4 the player leaves the property but stays in the info range.
        rig.PS.transform.position = new Vector3(0f, 1f, 4f);
        Engine.Run(0.2f);
        Assert.False(rig.PS.isOnPossesion);
        Assert.False(ai.isOnPossesion);
    }

    [Fact]
    public void ADemoBlockedPropertyPushesThePlayerBack()
    {
        // For a demo-blocked residence, stepping onto the property sends the player to the respawn
        // at z = 4 and shows one "residence_unavailable" warning.
        Rig rig = OnSite(out AI ai, out NPCHabits habits, h => h.unavailable_in_demo = true);
        rig.PS.transform.position = new Vector3(0f, 1f, 4f);
        Engine.Run(0.2f);
        rig.PS.transform.position = new Vector3(0f, 1f, 9f);
        Engine.Run(0.2f);
        Assert.False(rig.PS.isOnPossesion);
        Assert.Equal(4f, rig.PS.transform.position.z, 1);
        Assert.Equal(1, Town.Count("residence_unavailable"));
    }

    [Theory]
    [InlineData(0, 248f, false)]
    [InlineData(1, 48f, true)]
    [InlineData(2, 148f, false)]
    public void AlertsReachTheResidentsOfTheCurrentProperty(int severity, float peace, bool police)
    {
        Rig rig = OnSite(out AI ai, out NPCHabits habits);
        rig.PS.transform.position = new Vector3(0f, 1f, 9f);
        Engine.Run(0.5f);
        rig.PS.AlertNPCsOnPossesion(severity, null);
        Assert.Equal(peace, ai.peace_amount, 0);
        Assert.True(ai.checkItOut);
        Assert.Equal(1, Town.Count("tenant_heard_player"));
        Assert.Equal(police, Engine.RunUntil(() => rig.PS.isPoliceChase, 2.2f));
    }

    [Theory]
    [InlineData(500, 2, true)]
    [InlineData(100, 2, false)]
    [InlineData(500, 1, false)]
    public void BuyingATipRevealsItAndTheResidentsAwayHours(int money, int level, bool bought)
    {
        BuyTip tip = null;
        AI ai = null;
        Rig rig = Town.Scene(r =>
        {
            r.PS.moneyAm = money;
            r.PS.currentLvl = level;
            Side_Info_Spawner side = new GameObject("SideInfo") { tag = "SideInfoSpawner" }.AddComponent<Side_Info_Spawner>();
            side.side_object = Wiring.Wire(new GameObject("Notice").AddComponent<Animation>().gameObject.AddComponent<Side_Info_Object>());
            Wiring.Wire(side);
            tip = new GameObject("Tip").AddComponent<BuyTip>();
            tip.TipPref = "tip_house5";
            tip.price = 300;
            tip.level_required = 2;
            tip.learnHabits = true;
            tip.unlock_cameras = new[] { "cam_5" };
            tip.buySound = Town.Sound(tip.gameObject);
            Wiring.Wire(tip);
            tip.button.onClick.AddListener(tip.BuyTipp);
        });
        // The tip's resident is the house-5 resident, whose away hour 5 the purchase reveals.
        ai = tip.npc_to_learn = HouseWithResident(rig, 5);
        Engine.Run(0.6f);
        Assert.Equal(level >= 2, tip.button.gameObject.activeSelf);
        Assert.Equal("tenant_info_buy", tip.tipTxt.text);
        Engine.Click(tip.button.gameObject);
        Engine.Run(0.2f);
        Assert.Equal(bought ? 1 : 0, SPrefs.GetInt("tip_house5"));
        Assert.Equal(bought ? 200 : money, rig.PS.moneyAm);
        Assert.Equal(bought ? 200 : 0, SPrefs.GetInt("Money"));
        Assert.Equal(bought ? "tip_house5" : "tenant_info_buy", tip.tipTxt.text);
        Assert.Equal(bought ? 1 : 0, Town.Count("new_tip"));
        Assert.Equal(bought ? 1 : 0, SPrefs.GetInt("cam_5"));
        // A bought tip learns hour 5 as the mailbox camera does, and saves the resident's hours
        // under "NPC1".
        Assert.Equal(bought ? 1 : 0, ai.discoveredHabits[5]);
        Assert.Equal(bought ? new[] { 1, 1, 1, 0, 0, 1 } : new int[0], PlayerPrefsX.GetIntArray("NPC1").Take(6));
    }
}
