/*
 * Builds a loot scene holding a ring and a drone item, wires the DroneManager, drone object and
 * drone camera, and drives them with key taps and timed engine runs. The drone and dm fields are
 * set inside the Scene builder and read by every test afterwards. The tests cover launching and
 * landing with B, forced landings and launch refusals, equipping from the Tab inventory, and the
 * DroneTech workshop restoring a lost drone and selling upgrades.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Flying the scout drone, equipping it and the drone workshop.</summary>
public class DroneTests : EngineTest
{
    ItemID drone;
    DroneManager dm;

    /// <summary>The loot scene with a drone item (ID 1, at index 1) and a running DroneManager on the "Demo Map".</summary>
    Rig Scene(int held, System.Action<Rig> setup = null)
    {
        // held is the drone's starting item_amount, and 0 is how the workshop test makes the drone
        // count as lost. The 0.6-second run after building lets the scene start before any input.
        Rig rig = LootScene.Build(r =>
        {
            LootScene.Item(r, 0, "ring", 0.1f, 100f, 1);
            drone = LootScene.Item(r, 1, "drone", 1.5f, 800f, held);
            // Marking it a non-loot drone tool is what makes the inventory offer the equip button
            // for index 1 but not for the ring.
            drone.isLoot = false;
            drone.isTool = drone.isDrone = true;
            drone.droneObject = new GameObject("Drone");
            drone.droneObject.AddComponent<Rigidbody>();
            drone.droneObject.AddComponent<DroneMovement>();
            drone.droneObject.SetActive(false);
            drone.drop_object.GetComponent<Pickupable>().drone_icon = new GameObject("Icon");
            dm = Object.FindObjectOfType<DroneManager>(true);
            dm.droneCam.AddComponent<DroneCamera>();
            dm.droneCam.SetActive(false);
            dm.enabled = true;
            // Demo Map allows a launch, while the refusal case swaps in Hideout.
            r.GM.loaded_map_name = "Demo Map";
            setup?.Invoke(r);
        });
        Engine.Run(0.6f);
        return rig;
    }

    [Theory]
    [InlineData(0.3f, 1)]
    [InlineData(2f, 0)]
    public void BLaunchesTheDroneAndLandingNearbyPutsItBack(float flight, int back)
    {
        // With the Drone pref saved before building, the manager assigns the drone at start,
        // unlike the equip test, where nothing is assigned yet.
        SPrefs.SetInt("Drone", 1);
        Rig rig = Scene(1);
        Assert.Same(drone, dm.assigned_drone_script);
        Assert.Equal("drone [B]", dm.activateDroneTxt.text);

        Engine.Tap(KeyCode.B);
        Assert.True(dm.activated);
        Assert.False(rig.PMB.enabled || rig.PCB.enabled || rig.Cam.gameObject.activeSelf);
        Assert.True(dm.joystick_character.activeSelf);
        // Launching takes the drone out of the inventory, so the weight falls from 1.6 to the
        // ring's 0.1.
        Assert.Equal(0, drone.item_amount);
        Assert.Equal(0.1f, rig.PS.currentWeight, 3);
        Assert.StartsWith("distance: 4m\nmax_distance: 25m\nbattery: 100%", dm.mainInfoTxt.text);
        Engine.SetKey(KeyCode.W, true);
        // W is held for the theory's flight time: 0.3 seconds keeps the drone close enough to
        // return, 2 seconds does not.
        Engine.Run(flight);
        Engine.SetKey(KeyCode.W, false);
        Engine.Run(1f);
        Assert.True(dm.battery < 100f);

        Engine.Tap(KeyCode.B);
        Assert.False(dm.activated);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled && rig.Cam.gameObject.activeSelf);
        // A near landing returns the item and keeps it assigned. A far one leaves the amount at 0,
        // clears the assignment and logs Spawned drone.
        Assert.Equal(back, drone.item_amount);
        Assert.Equal(back == 1, dm.assigned_drone_script == drone);
        Assert.Equal(back == 0, Engine.Logs.Contains("Spawned drone"));
    }

    [Theory]
    [InlineData(0, 0.1f, "drone_battery_dead")]
    [InlineData(1, 0.1f, "drone_police")]
    [InlineData(2, 1.2f, "youwereseen")]
    [InlineData(3, 10.5f, "lost_drone_signal")]
    [InlineData(4, 0.1f, "cant_launch_drone_location")]
    public void TheDroneLandsOrStaysDownWhenItMust(int cause, float seconds, string warning)
    {
        SPrefs.SetInt("Drone", 1);
        Rig rig = Scene(1);
        // Hideout is set before launch because it refuses the launch itself. The other causes
        // follow the launch: an almost empty battery, a police chase, being seen, or moving 30m
        // forward past the 25m range. seconds is how long each case runs before the checks.
        if (cause == 4) rig.GM.loaded_map_name = "Hideout";
        Engine.Tap(KeyCode.B);
        if (cause == 0) dm.battery = 0.01f;
        if (cause == 1) rig.PS.isPoliceChase = true;
        if (cause == 2) dm.JoystickCharacterSeen(true);
        if (cause == 3) dm.droneObj.transform.position += Vector3.forward * 30f;
        Engine.Run(seconds);
        Assert.False(dm.activated);
        Assert.True(LootScene.Warned(warning));
        Assert.True(rig.PMB.enabled);
    }

    [Fact]
    public void EquippingADroneFromTheInventoryAssignsIt()
    {
        // Without the Drone pref, nothing is assigned until EquipDrone is called.
        Rig rig = Scene(1);
        Inventory inv = rig.PS.invScript;
        Assert.Null(dm.assigned_drone_script);
        Engine.Tap(KeyCode.Tab);
        inv.buttons[0].Select();
        Assert.False(inv.EquipDroneButton.activeSelf);
        inv.buttons[1].Select();
        Assert.True(inv.EquipDroneButton.activeSelf);
        inv.EquipDrone();
        Assert.Same(drone, dm.assigned_drone_script);
        Assert.True(inv.equippedInfo.activeSelf);
        Assert.True(dm.activateDroneObj.activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(5, false)]
    public void TheWorkshopRestoresALostDroneAndSellsUpgrades(int level, bool buyable)
    {
        DroneTech tech = null;
        DroneUpgrade upgrade = new DroneUpgrade { upgrade_cost = 200, required_level = level, distance_upgrade = 10, move_speed_upgrade = 5 };
        // Scene(0) leaves no drone in the inventory, so the workshop lists it as lost.
        Rig rig = Scene(0, r =>
        {
            tech = Wiring.Wire(new GameObject("DroneTech").AddComponent<DroneTech>(), "PS");
            tech.gameObject.SetActive(false);
            tech.drone_scripts.Add(Wiring.Wire(new DroneShopScript { drone_name = "Scout", item_ID = 1 }, "assigned_item_ID", "assigned_showcase_object"));
            tech.drone_scripts[0].drone_upgrades.Add(upgrade);
            Wiring.Wire(tech.droneUpgradeObj.AddComponent<DroneUpgradePanel>());
            tech.droneUpgradeInfoObj.AddComponent<UnityEngine.UI.Text>();
            tech.buttonRestore.AddComponent<UnityEngine.UI.Text>();
            dm.droneTech = tech;
        });
        // The workshop stays inactive until money is set. Selecting drone 0 then shows the lost
        // tag and a 500$ restore price.
        rig.PS.moneyAm = 1000;
        tech.gameObject.SetActive(true);
        tech.SelectDrone(0);
        Assert.Equal("Scout<color=red> [lost]</color>", tech.droneNameText.text);
        Assert.Equal("restore (500$)", tech.buttonRestore.GetComponent<UnityEngine.UI.Text>().text);
        // Restoring charges 1000 - 500 = 500, returns the item and raises the weight to 0.1 + 1.5
        // = 1.6.
        tech.RestoreDrone();
        Assert.Equal(1, drone.item_amount);
        Assert.Equal(1.6f, rig.PS.currentWeight, 3);
        Assert.Equal(500, SPrefs.GetInt("Money"));
        Assert.Equal(1, SPrefs.GetInt("Item_1"));
        Assert.True(tech.buttonUpgrades.activeSelf);

        DroneUpgradePanel row = Assert.Single(tech.created_upgrades).GetComponent<DroneUpgradePanel>();
        Assert.Equal(buyable, row.buyButton.activeSelf);
        Assert.Equal(!buyable, row.lockedObject.activeSelf);
        if (!buyable) return;
        // Buying the 200$ upgrade leaves 500 - 200 = 300 and saves it under Drone1_Upgrade1.
        row.BuyUpgrade();
        Assert.Equal(300, SPrefs.GetInt("Money"));
        Assert.Equal(1, SPrefs.GetInt("Drone1_Upgrade1"));
        Assert.Single(tech.created_upgrades_2);
        // After two assignments the range is 25 + 10 = 35. That is one application of the distance
        // upgrade over the 25m shown in flight, so assigning the drone again does not stack it.
        dm.AssignDrone(drone);
        dm.AssignDrone(drone);
        Assert.Equal(35f, tech.drone_scripts[0].max_distance);
        Assert.Equal(15f, drone.droneObject.GetComponent<DroneMovement>().profiles[2].maxForwardSpeed);
    }
}
