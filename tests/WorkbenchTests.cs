/*
 * Exercises three minigames that turn one item into another, all on the player rig that LootScene
 * builds: the jewellery bench cuts gems out of a bracelet, the cardboard box spawns the item
 * inside it once its tapes are cut, and the laptop hands a hackable phone to a puzzle scene. Each
 * test builds its objects inside a build callback, runs the engine for 0.6 s so the player is
 * facing the interact target, then taps E and drives mouse, key and axis input through Engine.
 * JewelleryBench fills the fields the bench tests later read, so those tests call it first.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The jewellery bench, the cardboard box and the electronics hacking laptop.</summary>
public class WorkbenchTests : EngineTest
{
    /// <summary>
    /// The bench's source and result items, kept so the tests can check the amounts after cutting
    /// (bracelet 1 to 0, gems 0 to 1).
    /// </summary>
    ItemID bracelet, gems;
    Jewelery_Minigame_Manager bench;
    /// <summary>
    /// The two gem models on the bracelet, indexed by their x offset (10 and 11); their was_cut
    /// flags show how far the cutting has got.
    /// </summary>
    Jewelery_Gem[] cut;

    /// <summary>The jewellery bench (two gems, a cutter prompt) opened with E.</summary>
    Rig JewelleryBench()
    {
        Rig rig = LootScene.Build(r =>
        {
            LootScene.Item(r, 4, "cutter", 1f, 10f, 1);
            bracelet = LootScene.Item(r, 1, "bracelet", 0.3f, 500f, 1);
            gems = LootScene.Item(r, 2, "gems", 0.1f, 900f, 0);
            LootScene.Item(r, 3, "ring", 0.1f, 100f, 1);
            bracelet.gameObject.AddComponent<Jewelery_Item>().final_item_script = gems;
            // The prompt references item id 4, the cutter added above, so the bench requirement is
            // met.
            LootScene.Prompt(r.PS.Jewelery_Cut_Info, 4);
            LootScene.Target(r, "Jewelery_Table");
            // Wiring gives the manager blank objects for free_cam, ActivateObj and its other
            // references, so the lines below can add components to them.
            bench = Wiring.Wire(new GameObject("Jewelery Minigame").AddComponent<Jewelery_Minigame_Manager>());
            bench.free_cam.gameObject.AddComponent<FreelookCamera>();
            bench.free_cam.gameObject.AddComponent<BeautifyEffect.Beautify>();
            // The camera sits at (10, 1, 0) with gem 0 one metre straight ahead at (10, 1, 1), so
            // holding the mouse button cuts it with no turning needed.
            bench.free_cam.position = new Vector3(10f, 1f, 0f);
            GameObject model = new GameObject("Bracelet");
            bench.bracelet_objects = new[] { model };
            // Bracelet model 0 needs two cuts, one for each gem made below; the bench stops
            // working only after the second cut.
            bench.bracelet_gems_to_cut = new[] { 2 };
            cut = new Jewelery_Gem[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject gem = new GameObject("Gem" + i);
                gem.transform.SetParent(model.transform, false);
                gem.transform.position = new Vector3(10f + i, 1f, 1f);
                gem.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
                gem.AddComponent<MeshRenderer>();
                gem.AddComponent<HighlightPlus.HighlightEffect>();
                cut[i] = gem.AddComponent<Jewelery_Gem>();
            }
        });
        // Lets the player settle facing the jewellery table before E opens the inventory in
        // jewellery-picking mode.
        Engine.Run(0.6f);
        Engine.Tap(KeyCode.E);
        return rig;
    }

    [Fact]
    public void CuttingEveryGemTurnsTheJewelIntoGems()
    {
        Rig rig = JewelleryBench();
        Inventory inv = rig.PS.invScript;
        Assert.True(inv.is_picking_jewelery);
        Assert.Equal("bracelet", Assert.Single(inv.buttons).itemScript.item_name);
        Assert.True(inv.Prepare_Jewelery_Button.activeSelf);
        // Starting the bench locks the player's movement script until the bench closes.
        inv.PrepareJewelery();
        Assert.True(bench.isWorking);
        Assert.False(rig.PMB.enabled);

        Engine.SetMouseButton(0, true);
        Assert.True(Engine.RunUntil(() => cut[0].was_cut, 2f));
        Engine.SetMouseButton(0, false);
        // A cut gem hides its renderer, but one cut of two leaves the bench running.
        Assert.False(cut[0].GetComponent<MeshRenderer>().enabled);
        Assert.True(bench.isWorking);
        // One frame of horizontal mouse input turns the free camera toward gem 1, one metre to the
        // right, before the second cut.
        Engine.SetAxis("Mouse X", 22.5f);
        Engine.Step();
        Engine.SetAxis("Mouse X", 0f);
        Engine.SetMouseButton(0, true);
        Assert.True(Engine.RunUntil(() => !bench.isWorking, 2f));
        Engine.SetMouseButton(0, false);
        Assert.Equal(0, bracelet.item_amount);
        Assert.Equal(1, gems.item_amount);
        Assert.True(rig.Save.save_when_player_enabled);
        // The bench closes and movement returns about a second after the last cut, not on the same
        // frame.
        Engine.Run(1.1f);
        Assert.False(bench.ActivateObj.activeSelf);
        Assert.True(rig.PMB.enabled);
    }

    [Fact]
    public void PressingEQuitsTheBenchWithoutReward()
    {
        Rig rig = JewelleryBench();
        // Starts the bench, then tapping E again half a second later leaves it; the bracelet is
        // kept and no gems are added.
        rig.PS.invScript.PrepareJewelery();
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        Assert.False(bench.isWorking);
        Assert.True(rig.PMB.enabled);
        Assert.Equal(1, bracelet.item_amount);
        Assert.Equal(0, gems.item_amount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CuttingTheTapesOpensACarriedCardboardBox(bool cardboard)
    {
        // Assigned inside the build callback and read once the scene is running.
        ItemID tv = null;
        Pickupable box = null;
        CardboardMinigame knife = null;
        PlaceCardboard table = null;
        Tape[] tapes = new Tape[2];
        Rig rig = LootScene.Build(r =>
        {
            tv = LootScene.Item(r, 2, "tv", 5f, 400f);
            ItemID boxed = LootScene.Item(r, 1, "box", 0f, 0f, 1);
            // The boxed item's cardboard flag decides whether the table accepts it; each Theory
            // case checks one side.
            boxed.is_cardboard = cardboard;
            boxed.cardboard_spawn_item_ID = tv;
            box = LootScene.Heavy(r, 1);
            // spawnedObj1 and current_box stay null for the minigame to set; the test later reads
            // spawnedObj1.
            knife = Wiring.Wire(new GameObject("Knife").AddComponent<CardboardMinigame>(), "spawnedObj1", "current_box");
            r.PS.cardboard_minigame_script = knife;
            knife.activateObj.SetActive(false);
            // The knife camera sits under the inactive activateObj, so it is only active while the
            // minigame shows that object.
            knife.free_cam.SetParent(knife.activateObj.transform, false);
            knife.free_cam.gameObject.AddComponent<Camera>().tag = "MainCamera";
            knife.spawn_pos.position = new Vector3(0f, 1f, 5f);
            for (int i = 0; i < 2; i++)
            {
                Tape tape = new GameObject("Tape" + i).AddComponent<Tape>();
                tape.transform.SetParent(knife.transform, false);
                // The two tapes sit at x -0.5 and 0.5, two metres ahead, each needing its own
                // click.
                tape.transform.position = new Vector3(i - 0.5f, 0f, 2f);
                tape.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
                tape.gameObject.AddComponent<HighlightPlus.HighlightEffect>();
                tape.mainScript = knife;
                tapes[i] = Wiring.Wire(tape);
                // Offsets the knife's second position 0.1 m to the right so its travel has a
                // length.
                tape.knifePos2.position = tape.knifePos1.position + Vector3.right * 0.1f;
                tape.knifeObj.gameObject.AddComponent<AudioSource>();
            }
            table = LootScene.Trigger<PlaceCardboard>("placedObj");
            GameObject slot = LootScene.Target(r, "CardboardTrigger");
            table.knifeTrigger = slot;
            table.placePos.position = new Vector3(0f, 0.3f, 1.5f);
        });
        Engine.Run(0.6f);
        box.PickUpHeavy();
        // Moving the table's trigger onto the player brings the carried box into it.
        table.transform.position = rig.PS.transform.position;
        Engine.Step(3);
        Assert.Equal(cardboard, table.knifeTrigger.activeSelf);
        Assert.Equal(!cardboard, LootScene.Warned("needs_to_be_cardboard"));
        if (!cardboard) return;

        Engine.Run(1f);
        Engine.Tap(KeyCode.E);
        Assert.True(knife.isWorking);
        Assert.True(rig.PS.isDismantlingCar);
        foreach (Tape tape in tapes)
        {
            // Clicks each tape at the point where it appears on screen, as seen by the camera
            // tagged MainCamera.
            Engine.SetMousePosition(Camera.main.WorldToScreenPoint(tape.transform.position));
            Engine.SetMouseButton(0, true);
            Engine.Step();
            Engine.SetMouseButton(0, false);
            Assert.True(Engine.RunUntil(() => tape.wasCut, 1f));
        }
        Assert.False(knife.isWorking);
        Assert.True(knife.cardboard_open_obj.activeSelf);
        Assert.Equal(knife.spawn_pos.position, knife.spawnedObj1.transform.position);
        Assert.Equal("tvDrop", knife.spawnedObj1.name);
        Assert.True(box == null);
        // Saves the spawned item; the stored value 2 is the tv's item id.
        knife.TrySaveItem();
        Assert.Equal(2, SPrefs.GetInt("ItemCardboard"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void TheLaptopHacksAnElectronicItemOnlyWithItsToolHeld(int laptops)
    {
        ItemID phone = null, unlocked = null;
        bool puzzle = false;
        // The callback only records that the puzzle scene was requested.
        Engine.RegisterScene("HackingPuzzle", 7, () => puzzle = true);
        Rig rig = LootScene.Build(r =>
        {
            // The laptop amount is the Theory parameter; with 0 the E tap does not start hacking.
            LootScene.Item(r, 4, "laptop", 2f, 10f, laptops);
            phone = LootScene.Item(r, 1, "phone", 0.2f, 0f, 1);
            phone.is_hackable = true;
            unlocked = LootScene.Item(r, 2, "phone_unlocked", 0.2f, 300f);
            phone.unhacked_item_ID = unlocked;
            LootScene.Item(r, 3, "ring", 0.1f, 100f, 1);
            LootScene.Prompt(r.PS.Hack_Electronics_Info, 4);
            LootScene.Target(r, "HackLaptopTrigger");
        });
        Inventory inv = rig.PS.invScript;
        Engine.Run(0.6f);
        Engine.Tap(KeyCode.E);
        Assert.Equal(laptops == 1, inv.is_hacking_electronics);
        Assert.Equal(laptops == 1, rig.PS.PauseMenuObj.activeSelf);
        if (laptops == 0) return;

        Assert.Equal("phone", Assert.Single(inv.buttons).itemScript.item_name);
        Assert.True(inv.Hack_Electronic_Button.activeSelf);
        inv.HackElectronic();
        Engine.Step();
        // Stores the phone's id (1) and a difficulty of 1 for the puzzle scene to read.
        Assert.Equal(1, SPrefs.GetInt("Hacking_Puzzle_Item"));
        Assert.Equal(1, SPrefs.GetInt("HackingDifficulty"));
        Assert.Same(phone.gameObject, rig.PS.current_hacked_object);
        Assert.True(puzzle);
        // Finishing the puzzle swaps the phone for its unlocked version, 1 to 0 and 0 to 1.
        rig.PS.Hacking_Complete();
        Assert.Equal(0, phone.item_amount);
        Assert.Equal(1, unlocked.item_amount);
        Engine.Run(0.5f);
        Assert.False(inv.is_hacking_electronics);
    }
}
