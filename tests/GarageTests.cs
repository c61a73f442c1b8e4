/*
 * Builds garage scenes from a player rig plus hand-made lift, car, engine bay, dismantling rig,
 * car parts and locker entries, then drives them with E, Tab, Escape, held keys and mouse axes.
 * The lift test parents a car onto the lift platform and checks the lift carrying it 1.8 units up
 * and back down, with the bay and suspension colliders switching by hood and lift state. The
 * dismantling tests share fields filled by Garage, which ends already inside dismantling mode.
 * There, holding E moves a part into the locker save keys unless the lift state or the 50kg locker
 * limit refuses it. The last test opens the locker, shows and sells a stored part, and closes it.
 */
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>S15: the garage workshop (car lift, dismantling for parts, the parts locker).</summary>
public class GarageTests : EngineTest
{
    [Fact]
    public void PutACarOnTheLiftThenRaiseAndLowerIt()
    {
        // The lift starts raised with its platform 1.8 above it, and the car's place point is 0.5
        // up. The bay and suspension plane are children of the car, 3 units to either side, so
        // they move with it.
        Rig rig = WorldScene.Player();
        Moveliftcar lift = null;
        PutOnLift car = null;
        CarEngine bay = null;
        Engine.Build(() =>
        {
            lift = WorldScene.Ahead(rig, "Lift", "CarLift", 2f).AddComponent<Moveliftcar>();
            lift.platform = WorldScene.Point(0f, 1.8f, 0f, lift.transform);
            lift.isLifted = true;
            car = WorldScene.Ahead(rig, "Car", "PutOnLift").AddComponent<PutOnLift>();
            car.highlightt = car.gameObject.AddComponent<HighlightEffect>();
            car.carName = "Sedan";
            car.thisMain = car.transform;
            car.newParent = lift.platform;
            car.placePoint = WorldScene.Point(0f, 0.5f, 0f);
            car.liftScript = lift;
            car.maskDoor = new GameObject("Hood").AddComponent<Door>();
            bay = WorldScene.Point(3f, 0f, 0f, car.transform).gameObject.AddComponent<CarEngine>();
            bay.gameObject.AddComponent<BoxCollider>();
            bay.gameObject.AddComponent<HighlightEffect>();
            bay.doorScript = car.maskDoor;
            bay.liftScript = lift;
            bay.suspensionPlane = WorldScene.Point(-3f, 0f, 0f, car.transform).gameObject.AddComponent<BoxCollider>();
        });
        // Half a second lets the player's aim settle on the car, which the interact text confirms,
        // before the first E.
        Engine.Run(0.5f);
        Assert.Equal("Sedan", rig.PS.InteractObjectNameTxt.text);
        Assert.True(bay.suspensionPlane.enabled);
        Engine.Tap(KeyCode.E);
        Assert.Equal("Door", car.maskDoor.tag);
        Assert.False(car.GetComponent<BoxCollider>().enabled);
        Assert.Same(lift.platform, car.transform.parent);
        Assert.True(lift.goingDown && !bay.suspensionPlane.enabled);
        // RunUntil returns true once its condition holds within the time limit, here five seconds.
        Assert.True(Engine.RunUntil(() => !lift.goingDown, 5f));
        Assert.False(lift.isLifted);
        float down = car.transform.position.y;
        // When lowered, the car rests 0.5 above the lift, the height of its place point.
        Assert.Equal(lift.transform.position.y + 0.5f, down, 3);
        // The bay collider stays off while the hood is closed and turns on one step after the hood
        // opens.
        Assert.False(bay.GetComponent<BoxCollider>().enabled);
        car.maskDoor.isOpen = true;
        Engine.Step();
        Assert.True(bay.GetComponent<BoxCollider>().enabled);

        Engine.Tap(KeyCode.E);
        Assert.True(lift.goingUp && !bay.GetComponent<BoxCollider>().enabled);
        Assert.True(Engine.RunUntil(() => lift.isLifted, 5f));
        Assert.False(lift.goingUp);
        // Raising carries the car the platform's 1.8 above its lowered height, and a raised car
        // exposes the suspension plane instead of the bay.
        Assert.Equal(down + 1.8f, car.transform.position.y, 3);
        Assert.True(bay.suspensionPlane.enabled && !bay.GetComponent<BoxCollider>().enabled);
        Engine.Tap(KeyCode.E);
        Assert.True(lift.goingDown);
        Assert.True(Engine.RunUntil(() => !lift.isLifted && !lift.goingDown, 5f));
        Assert.Equal(down, car.transform.position.y, 3);
    }

    /// <summary>
    /// These fields are filled by Garage and shared by the dismantling tests.
    /// </summary>
    Rig rig;
    Moveliftcar lift;
    CarDisassembly shop;
    CarPart wheel, hub;

    /// <summary>
    /// Adds a named child without keeping world position. The names matter because the locker
    /// window looks its texts up by name.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>The wheel's entry in the garage locker: its pref, weight and list button.</summary>
    static CarPartItem LockerItem()
    {
        GameObject button = new GameObject("WheelButton");
        button.SetActive(false);
        SelectGarageItem s = button.AddComponent<SelectGarageItem>();
        s.itemName = "wheel";
        s.itemWeight = 12f;
        s.itemValue = 300;
        s.ToDisplayObj = new GameObject("WheelModel");
        Child<Image>(button, "selected");
        Child<Text>(button, "Name");
        Child<Text>(button, "weight");
        CarPartItem item = new GameObject("WheelItem").AddComponent<CarPartItem>();
        item.item_pref = "carpart_wheel_2";
        item.item_button = button;
        item.add_weight = 12f;
        return item;
    }

    /// <summary>
    /// Parts sit at x 10 and height 1, near the free camera, with a 0.2-unit mesh box to hit, and z
    /// sets how far along they are.
    /// </summary>
    static CarPart Part(string name, float z, bool unlocked)
    {
        GameObject go = WorldScene.Point(10f, 1f, z).gameObject;
        go.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one * 0.2f) };
        go.AddComponent<HighlightEffect>();
        CarPart p = Wiring.Wire(go.AddComponent<CarPart>());
        p.item_name = name;
        p.isUnlocked = unlocked;
        return p;
    }

    /// <summary>A car on the lift (engine bay or suspension ahead), the dismantling rig, a valuable wheel before the free camera and the hub it frees; enters dismantling.</summary>
    void Garage(bool lifted, bool needLifted = false, float weight = 12f)
    {
        rig = WorldScene.Player(r =>
        {
            r.GM.garageContentHolder.gameObject.AddComponent<VerticalLayoutGroup>();
            r.GM.carPartItemScripts.Add(LockerItem());
        }, session: true);
        Engine.Build(() =>
        {
            lift = new GameObject("Lift").AddComponent<Moveliftcar>();
            lift.isLifted = lifted;
            CarEngine bay = WorldScene.Ahead(rig, "Bay", "DismantleCar").AddComponent<CarEngine>();
            bay.gameObject.AddComponent<HighlightEffect>();
            bay.engineName = "engine";
            bay.doorScript = new GameObject("Hood").AddComponent<Door>();
            bay.doorScript.isOpen = true;
            bay.liftScript = lift;
            bay.suspensionPlane = WorldScene.Ahead(rig, "Suspension", "CarSuspension").GetComponent<BoxCollider>();
            shop = new GameObject("Dismantle").AddComponent<CarDisassembly>();
            shop.FreeCam = new GameObject("FreeCam");
            shop.FreeCam.SetActive(false);
            shop.FreeCam.transform.position = new Vector3(10f, 1f, 0f);
            shop.FreeCam.AddComponent<Rigidbody>();
            shop.FreeCam.AddComponent<SphereCollider>().radius = 0.1f;
            shop.FreeCam.AddComponent<FreelookCamera>();
            shop.liftScript = lift;
            // ~0 sets every bit, so the mask covers all layers.
            shop.mask = ~0;
            shop.clipsUnscrew = new AudioClip[1];
            Wiring.Wire(shop);
            wheel = Part("wheel", 0.5f, true);
            wheel.isValueable = true;
            wheel.item_array = 2;
            wheel.item_weight = weight;
            wheel.item_value = 300;
            wheel.needCarLifted = needLifted;
            hub = Part("hub", 0.8f, false);
            wheel.PartsToUnlock = new[] { hub };
        });
        Engine.Run(0.7f);
        Engine.Tap(KeyCode.E);
    }

    [Fact]
    public void HoldingInteractOnAPartDismantlesItIntoTheLocker()
    {
        Garage(false);
        Assert.True(rig.PS.isDismantlingCar && shop.FreeCam.activeSelf && !rig.PS.cam.gameObject.activeSelf);
        Assert.Equal("wheel", shop.partName.text);
        // The line shows the wheel's added 12kg and the total it would make against the 50kg
        // locker.
        Assert.Equal("<color=cyan>+</color>12kg (12/50kg)", shop.partWeight.text);
        // The value reads ? until canSeeValue is set, as the locker test shows.
        Assert.Equal("?", shop.valueTxt.text);
        Engine.SetKey(KeyCode.E, true);
        Engine.Run(0.7f);
        // After 0.7 seconds of holding E the progress is a two-digit percentage, so the part is
        // not yet off.
        Assert.Matches(@"^[1-9]\d%$", shop.dismantleTxt.text);
        Assert.True(Engine.RunUntil(() => !wheel.gameObject.activeSelf, 1.5f));
        Engine.SetKey(KeyCode.E, false);
        // Removal counts one under the wheel's save key, unlocks and enables the hub, and adds one
        // locker button.
        Assert.Equal(1, SPrefs.GetInt("carpart_wheel_2"));
        Assert.True(hub.isUnlocked && hub.GetComponent<MeshCollider>().enabled);
        Assert.Single(rig.GM.GarageLockerButtons);
        Assert.Equal("12/50kg", rig.GM.currentWeightTxt.text);

        // A fresh valuable wheel with the same item_array hides itself on its first step once one
        // is already stored.
        CarPart reloaded = Engine.Build(() => Part("wheel", 3f, true));
        reloaded.isValueable = true;
        reloaded.item_array = 2;
        Engine.Step();
        Assert.False(reloaded.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false, true, 12f, "need_lifted")]
    [InlineData(true, false, 12f, "need_unlifted")]
    [InlineData(false, false, 50f, "no_place_in_locker")]
    public void APartIsRefusedOnTheWrongLiftOrAFullLocker(bool lifted, bool needLifted, float weight, string refusal)
    {
        Garage(lifted, needLifted, weight);
        Assert.True(rig.PS.isDismantlingCar);
        Assert.Equal(refusal, shop.buttonTxt.text);
        // Two seconds of holding E removes nothing and saves nothing.
        Engine.SetKey(KeyCode.E, true);
        Engine.Run(2f);
        Assert.True(wheel.gameObject.activeSelf);
        Assert.Equal(0, SPrefs.GetInt("carpart_wheel_2"));
    }

    [Fact]
    public void TheFreeCameraFliesAndTurnsUntilDismantlingEnds()
    {
        Garage(false);
        Transform cam = shop.FreeCam.transform;
        // D moves the camera along +x and Mouse X turns it. After half a second it is past x 10.5
        // and yawed more than 20 degrees.
        Engine.SetKey(KeyCode.D, true);
        Engine.SetAxis("Mouse X", 1f);
        Engine.Run(0.5f);
        Assert.True(cam.position.x > 10.5f);
        Assert.True(cam.eulerAngles.y > 20f);
        Engine.SetAxis("Mouse X", 0f);
        // Tab ends dismantling, and although D is still held, the camera no longer moves.
        Engine.Tap(KeyCode.Tab);
        Vector3 stopped = cam.position;
        Engine.Run(0.5f);
        Assert.Equal(stopped, cam.position);
        Assert.False(rig.PS.isDismantlingCar || shop.FreeCam.activeSelf);
        Assert.True(rig.PS.cam.gameObject.activeSelf && rig.PMB.enabled);
    }

    [Fact]
    public void TheLockerListsStoredPartsAndSellsThem()
    {
        // One wheel stored before the scene gives the locker one button and 12/50kg.
        SPrefs.SetInt("carpart_wheel_2", 1);
        rig = WorldScene.Player(r =>
        {
            r.GM.garageContentHolder.gameObject.AddComponent<VerticalLayoutGroup>();
            r.GM.carPartItemScripts.Add(LockerItem());
            // The Animator lets the test check the fade-in state, and the three window texts are
            // named as the selection code finds them.
            r.PS.GarageLockerCanvas.AddComponent<Animator>();
            foreach (string n in new[] { "item_name", "Weight", "Value" }) Child<Text>(r.GM.SelectedGarageWindow, n);
            WorldScene.Ahead(r, "Locker", "GarageLocker").AddComponent<GarageLocker>().gameObject.AddComponent<HighlightEffect>();
        }, session: true);
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        Assert.True(rig.PS.GarageLockerCanvas.activeSelf && rig.PS.blur.enabled && !rig.PMB.enabled && !rig.PCB.enabled);
        Assert.True(rig.PS.GarageLockerCanvas.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FadeInCanvas"));
        Assert.Equal(0f, rig.PS.MainCanvas.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("12/50kg", rig.GM.currentWeightTxt.text);
        GameObject button = Assert.Single(rig.GM.GarageLockerButtons);

        Transform window = rig.GM.SelectedGarageWindow.transform;
        button.GetComponent<SelectGarageItem>().SelectNewItem();
        Assert.Equal("wheel", window.Find("item_name").GetComponent<Text>().text);
        Assert.Equal("weight: 12kg", window.Find("Weight").GetComponent<Text>().text);
        Assert.Equal("value: ?", window.Find("Value").GetComponent<Text>().text);
        Assert.True(button.GetComponent<SelectGarageItem>().SelectedGradient.enabled);
        // Selecting again after canSeeValue is set redraws the value as 300$.
        rig.PS.canSeeValue = 1;
        button.GetComponent<SelectGarageItem>().SelectNewItem();
        Assert.Equal("value: 300$", window.Find("Value").GetComponent<Text>().text);

        rig.GM.SellGarageItem();
        // One step after the sale, money, lifetime earnings and the Money pref all read 300, and
        // the weight falls back to 0/50kg.
        Engine.Step();
        Assert.Equal(300, rig.PS.moneyAm);
        Assert.Equal(300, rig.PS.invScript.totalEarnedNr);
        Assert.Equal(300, SPrefs.GetInt("Money"));
        Assert.Equal(2, SPrefs.GetInt("carpart_wheel_2"));
        Assert.Equal("sold: wheel<color=yellow> (300$)</color>", rig.PS.invScript.soldPanelTxt.text);
        // Unity's overloaded equality reports a destroyed object as null, which is how the removed
        // button is detected.
        Assert.True(button == null);
        Assert.Empty(rig.GM.GarageLockerButtons);
        Assert.Equal("300$", rig.GM.cashAmGarage.text);
        Assert.Equal("0/50kg", rig.GM.currentWeightTxt.text);

        // Escape closes the locker and restores time and player control.
        Engine.Tap(KeyCode.Escape);
        Assert.False(rig.PS.GarageLockerCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled);
    }
}
