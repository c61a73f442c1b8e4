/*
 * Plays looting through the scripted engine. Each test builds a player rig with HandsRig item
 * types and aim, places pickups on the camera's line at growing distances, and presses E to take
 * the nearest. Checks follow item counts, carried weight, movement speeds and the
 * Picked_Items_List records each pickup leaves. Heavy items go through carrying, a blocked drop, a
 * throw and a trunk trigger. Pickpocketing runs a bar minigame against a resident, and approaching
 * too close ends in a police chase.
 */
using System.Linq;
using HighlightPlus;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Pick up loot and money, carry and stow heavy items, pickpocket a resident.</summary>
public class LootTests : EngineTest
{
    /// <summary>
    /// Adds the text and audio objects that pickups write to on top of the HandsRig items and aim;
    /// call it inside the player setup.
    /// </summary>
    static ItemID[] LootScene(Rig r, params int[] ids)
    {
        ItemID[] items = HandsRig.Items(r, ids);
        HandsRig.Aim(r);
        r.GM.TextItem3d.AddComponent<TextMesh>();
        new GameObject("Label").AddComponent<TextMeshPro>().transform.SetParent(r.GM.valueDroneTextObj.transform);
        r.PS.InstantiateTxt.AddComponent<Text>();
        new GameObject("EMPTY_AUDIOSOURCE").AddComponent<AudioSource>();
        return items;
    }

    /// <summary>
    /// Places a 0.4 m loot box at eye height 1.7, z metres ahead, so a nearer box is reached first.
    /// </summary>
    static Pickupable Loot(string name, int id, float z)
    {
        Pickupable p = HandsRig.Thing<Pickupable>(name, new Vector3(0f, 1.7f, z));
        p.gameObject.AddComponent<HighlightEffect>();
        p.GetComponent<BoxCollider>().size = Vector3.one * 0.4f;
        p.item_ID = id;
        return p;
    }

    [Fact]
    public void PickUpLootAndMoneyWithinTheWeightLimit()
    {
        ItemID watch = null;
        Pickupable first = null, cash = null, second = null;
        Rig rig = Rig.Player(r =>
        {
            watch = LootScene(r, 20)[0];
            watch.item_name = "watch";
            watch.item_weight = 2f;
            watch.item_value = 50f;
            // canSeeValue 1 puts the price in the pick info; maxWeight 3 fits one 2 kg watch but
            // not two.
            r.PS.canSeeValue = 1;
            r.PS.maxWeight = 3f;
            first = Loot("Watch1", 20, 1f);
            cash = Loot("Cash1", 20, 1.4f);
            cash.is_money = true;
            cash.add_money = 100;
            second = Loot("Watch2", 20, 1.8f);
        });
        Engine.Run(0.6f);
        Assert.Equal("watch\n50$\n2kg", rig.PS.PickInfoTxt.text);

        // PMB is off while the pickup plays. After 0.6 s the first watch is destroyed and counted,
        // and its record carries 10 XP with the tenfold flag.
        HandsRig.Press(KeyCode.E);
        Assert.False(rig.PMB.enabled);
        Engine.Run(0.6f);
        Assert.True(first == null);
        Assert.Equal(1, watch.item_amount);
        Assert.Equal(2f, rig.PS.currentWeight);
        PickedItemScript record = Object.FindObjectOfType<Picked_Items_List>().picked_items.Single();
        Assert.Equal(("Watch1", 10, true), (record.item_name, record.add_xp, record.is10XP));

        // Movement returns after 0.4 s more, and the ray then reaches the cash at 1.4 m.
        Engine.Run(0.4f);
        Assert.True(rig.PMB.enabled);
        Assert.Equal("100$", rig.PS.PickInfoTxt.text);
        HandsRig.Press(KeyCode.E);
        Engine.Run(0.9f);
        Assert.Equal(100, rig.PS.moneyAm);
        Assert.Contains("Cash1", Object.FindObjectOfType<Picked_Items_List>().picked_money.Select(m => m.item_name));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "cash register");

        // The second watch would make 2 + 2 = 4 kg, over the 3 kg limit, so it stays, the count
        // stays 1 and inventory_full is shown.
        HandsRig.Press(KeyCode.E);
        Engine.Run(0.9f);
        Assert.True(second != null);
        Assert.Equal(1, watch.item_amount);
        Assert.True(HandsRig.Shown("inventory_full"));
    }

    [Fact]
    public void CarryDropAndStowAHeavyItem()
    {
        ItemID tvType = null;
        Pickupable tv = null, safe = null;
        CarController car = null;
        Rig rig = Rig.Player(r =>
        {
            tvType = LootScene(r, 40)[0];
            // Both heavy pickups share item type 40. The hold point is 1 m ahead of the camera,
            // and the sensor, 1 m long and blocked by every layer, checks the path to it.
            tvType.is_heavy = true;
            r.PS.carryPos = new[] { new GameObject("Hold").transform };
            r.PS.carryPos[0].SetParent(r.Cam.transform, false);
            r.PS.carryPos[0].localPosition = Vector3.forward;
            r.PS.ControlsObjects = Rig.Objects(1);
            r.PS.heavy_item_sensor.transform.SetParent(r.Cam.transform, false);
            r.PS.heavy_item_sensor.ObstructedByLayers = ~0;
            r.PS.heavy_item_sensor.Length = 1f;
            tv = Loot("Tv", 40, 1f);
            safe = Loot("Safe", 40, 1.6f);
            foreach (Pickupable p in new[] { tv, safe })
            {
                p.is_heavy_item = true;
                p.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            }
            car = new GameObject("Car").AddComponent<CarController>();
            car.enabled = false;
            car.is_player_car = true;
        });
        Engine.Run(0.6f);
        // Carrying cuts walking to 2.25 and crouching to 1.25 and forbids running.
        HandsRig.Press(KeyCode.E);
        Engine.Step();
        Assert.True(rig.PS.isCarrying);
        Assert.Equal((2.25f, 1.25f, false), (rig.PMB.moveSpeed, rig.PMB.crouchSpeed, rig.PMB.canRun));

        // A wall 0.7 m ahead blocks the sensor: E does not drop, and the tv shows the cannot-drop
        // highlight.
        GameObject wall = HandsRig.Thing<BoxCollider>("Wall", new Vector3(0f, 1.7f, 0.7f)).gameObject;
        Engine.Run(0.1f);
        HandsRig.Press(KeyCode.E);
        Assert.True(rig.PS.isCarrying);
        Assert.Equal(rig.GM.item_cannotdrop_profile, tv.highlight.profile);

        // Destroy takes effect at the end of the frame, hence the step before E. The drop then
        // restores 3.5 and 1.75 and sends the tv forward at about 2 m/s.
        Object.Destroy(wall);
        Engine.Step();
        HandsRig.Press(KeyCode.E);
        Assert.False(rig.PS.isCarrying);
        Assert.Equal((3.5f, 1.75f), (rig.PMB.moveSpeed, rig.PMB.crouchSpeed));
        Assert.False(tv.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(2f, tv.GetComponent<Rigidbody>().velocity.z, 1);

        Engine.Run(0.6f);
        HandsRig.Press(KeyCode.E);
        Engine.Step();
        Assert.Same(safe.transform, rig.PS.CarryItem);
        // A trunk trigger at the player's position takes the carried safe into car.heavyItem and
        // turns its collider into a trigger.
        Place_Heavy_Trigger trunk = HandsRig.Thing<Place_Heavy_Trigger>("Trunk", rig.PS.transform.position);
        trunk.GetComponent<BoxCollider>().isTrigger = true;
        trunk.car_controller = car;
        Engine.Run(0.1f);
        Assert.False(rig.PS.isCarrying);
        Assert.Same(safe.transform, car.heavyItem);
        Assert.True(safe.GetComponent<BoxCollider>().isTrigger);

        rig.PS.current_vehicle = car;
        // With the car as current vehicle, saving stores the trunk item's type, 40, under
        // TrunkItem.
        rig.PS.TrySaveTrunkItem();
        Assert.Equal(40, SPrefs.GetInt("TrunkItem"));
        Assert.Equal(1, tvType.item_amount);
    }

    /// <summary>
    /// C# lambdas cannot use out parameters, so setup fills the locals t and w, which are copied to
    /// target and wallet once the rig is built.
    /// </summary>
    static Rig PickpocketScene(int difficulty, out Pickpocket_Object target, out ItemID wallet)
    {
        Pickpocket_Object t = null;
        ItemID w = null;
        Rig rig = Rig.Player(r =>
        {
            w = HandsRig.Items(r, 20)[0];
            w.item_weight = 1f;
            w.inventory_showcase_object = new GameObject("WalletPreview");
            // Six skills with Skill_5 set to 1. The manager is found under Pickpocket, renamed,
            // enabled and wired except bar_collider, which is added on the bar image just below.
            Skill_Manager skills = new GameObject("Skills").AddComponent<Skill_Manager>();
            skills.skills = Enumerable.Range(0, 6).Select(i => new Skill_Instance()).ToList();
            SPrefs.SetInt("Skill_5", 1);
            Pickpocket_Manager pm = GameObject.Find("Pickpocket").GetComponent<Pickpocket_Manager>();
            pm.name = "PICKPOCKET";
            pm.enabled = true;
            Wiring.Wire(pm, "bar_collider");
            // The bar's trigger and the arrow's body, on the minigame's images.
            pm.bar_collider = pm.bar_image.gameObject.AddComponent<BoxCollider>();
            pm.bar_collider.isTrigger = true;
            Arrow_Pickpocket arrow = pm.arrow_image.gameObject.AddComponent<Arrow_Pickpocket>();
            arrow.gameObject.AddComponent<CanvasGroup>();
            arrow.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 25f, 10f);
            arrow.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            arrow.PM = pm;
            r.PS.SpotNPCMask = ~0;
            HandsRig.Police(r);
            // Bob stands 2 m ahead with item 20 as the only possible catch, at the given
            // difficulty.
            t = HandsRig.Resident("Bob", new Vector3(0f, 1f, 2f)).gameObject.AddComponent<Pickpocket_Object>();
            t.random_Item_IDs = new[] { 20 };
            t.difficulty = difficulty;
        });
        Engine.Run(1.2f);
        HandsRig.Press(KeyCode.E);
        Engine.Step();
        target = t;
        wallet = w;
        return rig;
    }

    [Fact]
    public void PickpocketOnTheBarTakesAnItemOnce()
    {
        Rig rig = PickpocketScene(0, out Pickpocket_Object bob, out ItemID wallet);
        Pickpocket_Manager pm = Object.FindObjectOfType<Pickpocket_Manager>();
        // While the minigame runs, the player walks at 2.1.
        Assert.True(pm.isOn);
        Assert.Equal(2.1f, rig.PMB.moveSpeed);

        Engine.Run(1.5f);
        Assert.False(pm.is_on_bar);
        // LMB pushes the arrow right, letting go lets it fall back: keep it on the sweeping bar.
        for (int i = 0; i < 600 && pm.isOn; i++)
        {
            Engine.SetMouseButton(0, pm.arrow_image.transform.position.x < pm.bar_image.transform.position.x);
            Engine.Step();
        }
        Engine.SetMouseButton(0, false);
        // One 1 kg wallet is taken and recorded under Bob with 10 XP. Bob is added to the mission
        // strings and the wallet's showcase object is previewed; speed returns to 3.5.
        Assert.Equal(1, wallet.item_amount);
        Assert.Equal(1f, rig.PS.currentWeight);
        PickedItemScript record = Object.FindObjectOfType<Picked_Items_List>().picked_items.Single();
        Assert.Equal(("Bob", 10, true), (record.item_name, record.add_xp, record.is10XP));
        Assert.Contains("Bob", rig.GM.mission_strings_to_set);
        Assert.Same(wallet.inventory_showcase_object, pm.preview_script.objectProperties.gameObjectToPreview);
        Assert.Equal(3.5f, rig.PMB.moveSpeed);

        Engine.Run(0.5f);
        // A second try finds nothing: the minigame stays off and empty_pockets shows.
        HandsRig.Press(KeyCode.E);
        Assert.False(pm.isOn);
        Assert.True(HandsRig.Shown("empty_pockets"));
    }

    [Fact]
    public void PickpocketTooCloseAngersTheResidentWhoCallsThePolice()
    {
        Rig rig = PickpocketScene(3, out Pickpocket_Object bob, out ItemID wallet);
        // At difficulty 3, standing 1 m from Bob ends the minigame within 3 s. Bob heads home, a
        // police chase starts and nothing is taken.
        rig.PS.transform.position = new Vector3(0f, 1f, 1f);
        Engine.Run(3f);
        Assert.False(Object.FindObjectOfType<Pickpocket_Manager>().isOn);
        Assert.True(bob.GetComponent<AI>().Escape_Home);
        Assert.True(rig.PS.isPoliceChase);
        Assert.Contains("POLICE CHASE", Engine.Logs);
        Assert.Equal(0, wallet.item_amount);
    }
}
