/*
 * Drives the inventory menu through the scripted engine and checks what each action shows. Each
 * test builds a LootScene rig and seeds item types with held counts. It then runs the scene, taps
 * keys or calls menu methods, and checks UI text, time scale and item counts. Opening the menu
 * freezes time and disables PCB; closing restores both at once, while the menu object hides only
 * later. The storage test reaches a CarBox through E and moves items between backpack and box
 * buttons, checking both weight totals.
 */
using System;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The inventory menu, dropping items and the storage box / locker.</summary>
public class InventoryTests : EngineTest
{
    [Fact]
    public void TabOpensTheInventoryListsHeldItemsAndClosesIt()
    {
        ItemID key = null;
        Rig rig = LootScene.Build(r =>
        {
            LootScene.Item(r, 1, "ring", 0.5f, 300f, 2);
            key = LootScene.Item(r, 2, "key", 0.1f, 0f, 1);
            LootScene.Item(r, 3, "vase", 2f, 50f, 0);
        });
        // Turning isLoot off and isKey on puts the key in the Keys list, so the buttons come out
        // tagged Loot then Keys; the vase, held 0 times, gets no button.
        key.isLoot = false;
        key.isKey = true;
        Engine.Run(0.6f);
        rig.PS.moneyAm = 120;
        Inventory inv = rig.PS.invScript;

        Engine.Tap(KeyCode.Tab);
        Assert.True(rig.PS.PauseMenuObj.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(rig.PCB.enabled);
        Assert.Equal(new[] { "Loot", "Keys" }, inv.buttons.ConvertAll(b => b.tag));
        Assert.Equal("ring", inv.ItemName.text);
        Assert.Equal("weight: 0.5kg", inv.weightTxt.text);
        // canSeeValue is left at its default here, and the selected ring's price reads ?.
        Assert.Equal("value: ?", inv.itemWorthText.text);
        // Carried weight is ring 2 × 0.5 + key 1 × 0.1 + vase 0 × 2 = 1.1 kg, shown against 15.
        Assert.Equal("1.1/15kg", inv.WeightInfo0.text);
        Assert.Equal("120$", inv.WeightInfo.text);

        // SelectKeys filters to the Keys list: the key becomes the shown item, the Loot button
        // fades to alpha 0 and the key's button stays at 1.
        inv.SelectKeys();
        Assert.Equal("key", inv.ItemName.text);
        Assert.Equal(0f, inv.buttons[0].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, inv.buttons[1].GetComponent<CanvasGroup>().alpha);

        // Closing restores time and PCB at once, but the menu object is still active until 0.6 s
        // have run.
        Engine.Tap(KeyCode.Tab);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(rig.PCB.enabled);
        Engine.Run(0.6f);
        Assert.False(rig.PS.PauseMenuObj.activeSelf);
    }

    [Fact]
    public void TheMenuIsRefusedWhileBusyAndShowsWhenItIsEmpty()
    {
        Rig rig = LootScene.Build(r => LootScene.Item(r, 1, "ring"));
        Inventory inv = rig.PS.invScript;
        Engine.Run(0.6f);
        // Each blocker sets or clears one busy state: key binding, radial menu, key-bind panel,
        // tutorial or car dismantling. While it is set, Tab must not open the menu.
        Action<bool>[] blockers =
        {
            b => inv.isBinding = b,
            b => { if (b) rig.PS.radial_menu.EnableRadialMenu(); else rig.PS.radial_menu.DisableRadialMenu(); },
            b => { if (b) inv.KeyBindObject.Open(); else inv.KeyBindObject.Close(false); },
            b => inv.tutorial_script.is_on = b,
            b => rig.PS.isDismantlingCar = b,
        };
        foreach (Action<bool> block in blockers)
        {
            block(true);
            Engine.Step();
            Engine.Tap(KeyCode.Tab);
            Assert.False(rig.PS.PauseMenuObj.activeSelf);
            block(false);
            Engine.Run(0.4f);
        }

        // With every blocker cleared the menu opens; the ring was created with amount 0, so no
        // buttons exist and the empty text shows.
        Engine.Tap(KeyCode.Tab);
        Assert.True(rig.PS.PauseMenuObj.activeSelf);
        Assert.Empty(inv.buttons);
        Assert.True(inv.no_items_text.enabled);
    }

    /// <summary>
    /// tenfold decides how the spawned object is found: a plain drop under the name dropped, a
    /// tenfold one under Ring_01, the name given to its pickup record.
    /// </summary>
    [Theory]
    [InlineData(false, "dropped")]
    [InlineData(true, "Ring_01")]
    public void DroppingAnItemSpawnsItAndForgetsItsPickupRecord(bool tenfold, string droppedName)
    {
        ItemID ring = null;
        Rig rig = LootScene.Build(r => ring = LootScene.Item(r, 1, "ring", 0.5f, 300f, 2));
        Inventory inv = rig.PS.invScript;
        inv.dropPos.position = new Vector3(0f, 1f, 1f);
        Engine.Run(0.6f);
        if (tenfold) ring.x10xp_amount_of = 1;
        // This record is what the drop must remove, so picked_items ends empty in both cases; the
        // tenfold flag carries over to the spawned Pickupable's x10XP.
        ring.items_list_script.AddNewItem("Ring_01", tenfold ? 10 : 1, 1, tenfold, "ring");
        Engine.Tap(KeyCode.Tab);
        Assert.True(inv.DropButton.activeSelf);

        inv.DropItemNewSystem();
        GameObject dropped = GameObject.Find(droppedName);
        Assert.Equal(inv.dropPos.position, dropped.transform.position);
        Assert.True(dropped.GetComponent<Pickupable>().wasDropped);
        Assert.Equal(tenfold, dropped.GetComponent<Pickupable>().x10XP);
        // Two rings were held and one dropped: 1 left, carrying 1 × 0.5 = 0.5 kg.
        Assert.Equal(1, ring.item_amount);
        Assert.Equal(0.5f, rig.PS.currentWeight, 3);
        Assert.Empty(ring.items_list_script.picked_items);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void StoryItemsAndItemsInAVehicleCannotBeDropped(bool story, bool inVehicle)
    {
        ItemID ring = null;
        Rig rig = LootScene.Build(r => ring = LootScene.Item(r, 1, "ring", 0.5f, 300f, 1));
        ring.isStoryItem = story;
        rig.PS.is_in_vehicle = inVehicle;
        Engine.Run(0.6f);
        // EnableInventory opens the menu directly; the item panel shows, but the drop button stays
        // hidden for a story item or while in a vehicle.
        rig.PS.EnableInventory();
        Assert.True(rig.PS.invScript.ItemInfo.activeSelf);
        Assert.False(rig.PS.invScript.DropButton.activeSelf);
    }

    [Theory]
    [InlineData(0, "15")]
    [InlineData(1, "99")]
    public void InteractWithABoxMovesItemsInAndOutWithinItsCapacity(int type, string max)
    {
        ItemID ring = null, safe = null;
        Rig rig = LootScene.Build(r =>
        {
            ring = LootScene.Item(r, 1, "ring", 0.5f, 300f, 2);
            safe = LootScene.Item(r, 2, "safe", 100f, 50f, 1);
            GameObject box = LootScene.Target(r, "CarBox");
            box.AddComponent<HighlightPlus.HighlightEffect>();
            box.AddComponent<CarBox>().storage_type = type;
        });
        Inventory inv = rig.PS.invScript;
        Engine.Run(0.6f);
        rig.PS.droneManager.assigned_drone_script = ring;

        Engine.Tap(KeyCode.E);
        Assert.True(inv.isStorage);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(max, inv.max_storage_txt.text);
        // buttons[1] is the 100 kg safe, over either capacity, so its count stays 1.
        inv.buttons[1].Select();
        inv.buttons[1].PointerClicked();
        Engine.Run(0.1f);
        Assert.Equal(1, safe.item_amount);

        // Storing moves one of the two rings into the box and clears the drone assignment that
        // pointed at it. Totals then read 0.5 in the box and 100 + 0.5 = 100.5 in the backpack.
        inv.buttons[0].Select();
        inv.buttons[0].PointerClicked();
        Engine.Run(0.1f);
        Assert.Equal(1, ring.item_amount);
        Assert.Equal(1, type == 0 ? ring.item_amount_storage : ring.item_amount_locker);
        Assert.Null(rig.PS.droneManager.assigned_drone_script);
        Assert.Equal("0.5", inv.total_storage_txt.text);
        Assert.Equal("100.5", inv.total_backpack_txt.text);

        // Taking the ring back fails at the default weight limit with 100.5 kg already carried;
        // raising maxWeight to 200 lets the second click return it and empties the box.
        inv.buttons_storage[0].Select();
        inv.buttons_storage[0].PointerClicked();
        Engine.Run(0.1f);
        Assert.Equal(1, ring.item_amount);
        rig.PS.maxWeight = 200f;
        inv.buttons_storage[0].Select();
        inv.buttons_storage[0].PointerClicked();
        Engine.Run(0.1f);
        Assert.Equal(2, ring.item_amount);
        Assert.Equal("0", inv.total_storage_txt.text);
    }
}
