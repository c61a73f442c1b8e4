/*
 * Drives the player's attack and throwing tools through the engine loop and checks what they do to
 * props, residents, guards, dogs and windows. Each test builds its scene in the setup callback
 * passed to Rig.Player and keeps the objects it makes in captured locals. It then presses keys and
 * advances time with Engine before asserting. The static helpers place props on the line straight
 * ahead of the player, assemble a breakable window tied to a house and its residents, aim the
 * melee sensor from the camera, and give Animation components clips of known length.
 */
using System.Linq;
using HighlightPlus;
using RayFire;
using SensorToolkit;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Melee, sleeping gas, knocking out residents, meat for dogs, throwing bricks.</summary>
public class TakedownTests : EngineTest
{
    /// <summary>
    /// Puts a component of type T on a new object at x = 0, height 1.7 and distance z ahead, shrunk
    /// to 0.4 units so several props fit in a row along the view axis without overlapping. For
    /// example, props at z 0.8 and 1.4 leave a 0.2 gap between their faces.
    /// </summary>
    static T Ahead<T>(string name, float z, string tag = "Untagged") where T : Component
    {
        T thing = HandsRig.Thing<T>(name, new Vector3(0f, 1.7f, z), tag);
        thing.transform.localScale = Vector3.one * 0.4f;
        return thing;
    }

    static LockedWindow Window(float z, params AI[] residents)
    {
        new GameObject("WindowMaster") { tag = "WindowOpenMaster" }.AddComponent<WindowOpenMaster>();
        LockedWindow w = Ahead<LockedWindow>("Window", z, "Window");
        w.transform.localScale = new Vector3(2f, 3f, 0.2f);
        // The Door starts disabled. The brick test expects it to be enabled and tagged "Door" once
        // the window breaks.
        w.gameObject.AddComponent<Door>().enabled = false;
        // Index 0 is the intact pane, which is moved onto the window below. Index 1 is the
        // "Broken" prefab, and after a break the brick test finds a "Broken(Clone)" at the door's
        // position.
        w.Windows = new[] { new GameObject("Pane"), HandsRig.Prefab("Broken") };
        w.Windows[0].transform.position = w.transform.position;
        // The residence component is disabled so its own update never runs. It only carries the
        // residents that a break is expected to alert.
        w.assigned_residence = new GameObject("House").AddComponent<SelectResidence>();
        w.assigned_residence.enabled = false;
        w.assigned_residence.AIs = residents;
        return w;
    }

    /// <summary>
    /// Re-parents the crowbar sensor to the camera so it points where the player looks, and sets
    /// its length to 4 units. That length reaches every prop the crowbar test places between z 0.8
    /// and 3.2. The right hand gets an AudioSource for the swing to play through.
    /// </summary>
    static void Swing(Rig r)
    {
        r.PS.crowbar_attack_sensor.transform.SetParent(r.Cam.transform, false);
        r.PS.crowbar_attack_sensor.Length = 4f;
        r.PS.R_Hand.gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Adds a named clip whose flat curve lasts `seconds`, so Animation.IsPlaying has a clip of
    /// known length to report on.
    /// </summary>
    static void ClipOf(Animation anim, string name, float seconds)
    {
        AnimationClip clip = new AnimationClip();
        clip.SetCurve("", typeof(Transform), "x", AnimationCurve.Linear(0f, 0f, seconds, 0f));
        anim.AddClip(clip, name);
    }

    [Fact]
    public void CrowbarSwingPushesSmashesAndBreaks()
    {
        Rigidbody crate = null;
        DestroyObject vase = null;
        LockedWindow window = null;
        RayfireRigid statue = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r);
            HandsRig.Boot(r);
            Swing(r);
            crate = Ahead<Rigidbody>("Crate", 0.8f);
            // Without gravity the crate stays in the sensor's path through the 0.6 s wait, and its
            // velocity after the hit lies purely along z.
            crate.useGravity = false;
            vase = Ahead<DestroyObject>("Vase", 1.4f, "Destructible");
            vase.normal_objects = Rig.Objects(1);
            vase.destroyed_objects = Rig.Objects(1);
            vase.destroyed_objects[0].SetActive(false);
            window = Window(2f);
            statue = Ahead<RayfireRigid>("Statue", 2.6f, "RayfireObject");
            // The test expects hitting this SidewalkNPC-tagged box to end the run with the caught
            // text "ran_over".
            Ahead<BoxCollider>("Walker", 3.2f, "SidewalkNPC");
        });
        HandsRig.Continue();
        rig.PS.SelectCrowbar();
        // The wait lets the crowbar selection finish before the click. The same wait comes before
        // each selected tool is used in these tests.
        Engine.Run(0.6f);
        Engine.Tap(KeyCode.Mouse0);
        // Every target's effect is checked only after brokeLoud turns true, which must happen
        // within one second of the click.
        Assert.True(Engine.RunUntil(() => rig.PS.brokeLoud, 1f));
        // The crate is expected to move off at 4 units per second along z, checked to one decimal
        // place.
        Assert.Equal(4f, crate.velocity.z, 1);
        Assert.False(vase.normal_objects[0].activeSelf);
        Assert.True(vase.destroyed_objects[0].activeSelf);
        // Object.Destroy takes effect at the end of the frame, so one more step is needed before
        // the window compares equal to null.
        Engine.Step();
        Assert.True(window == null);
        Assert.Equal("ran_over", rig.GM.caughtTxt.text);
        Assert.Equal(125f, statue.currentDamage);
        Assert.True(rig.PS.MakeNoise > 1f);
    }

    [Fact]
    public void BatonKnocksOutResidentsAndGuards()
    {
        AI bob = null, ann = null;
        GuardAI guard = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r);
            HandsRig.Boot(r);
            Swing(r);
            // The 1 s expand clip should still be playing when checked 0.5 s after the click.
            ClipOf(r.PS.batonObj.AddComponent<Animation>(), "baton_expand", 1f);
            bob = HandsRig.Resident("Bob", new Vector3(0f, 1f, 1f));
            bob.can_be_attacked = true;
            ann = HandsRig.Resident("Ann", new Vector3(0f, 1f, 2.2f));
            guard = Ahead<GuardAI>("Guard", 3.2f, "Guard");
            // Disabling the guard stops its own update, so isDown reflects only the baton hit.
            guard.enabled = false;
        });
        HandsRig.Continue();
        rig.PS.SelectBaton();
        Engine.Run(0.6f);
        Engine.Tap(KeyCode.Mouse0);
        Engine.Run(0.5f);
        Assert.True(rig.PS.batonObj.GetComponent<Animation>().IsPlaying("baton_expand"));
        Assert.True(bob.feel_asleep && ann.feel_asleep);
        // A sleeping resident's capsule collider is switched off and the choke clip is loaded into
        // its voice source.
        Assert.False(bob.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal("choke", bob.VoiceSource.clip.name);
        Assert.True(guard.isDown);
        Assert.Equal("only_guards", rig.GM.caughtTxt.text);
    }

    [Fact]
    public void SleepingGasDrainsTheTankAndFellsAPlayerWithoutRespirator()
    {
        SleepingGas gas = null;
        GasDetector detector = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r);
            HandsRig.Boot(r);
            gas = Wiring.Wire(r.PS.gasTankObject.AddComponent<SleepingGas>());
            gas.gas_sensor = new GameObject("GasSensor").AddComponent<RangeSensor>();
            gas.Gas_Prefab = HandsRig.Prefab("Gas");
            gas.Gas_Prefab.AddComponent<ParticleSystem>();
            gas.gas_fog_prefab = HandsRig.Prefab("Fog");
            gas.gas_fog_prefab.AddComponent<RangeSensor>().gameObject.AddComponent<SleepGasCloud>();
            HandsRig.Long(gas.air_release);
            r.PS.respirator_hand.AddComponent<Animation>();
            // Starting from a full tank of 100 lets gasLeft read directly as a percentage in the
            // checks below.
            r.PS.gasLeft = 100f;
            detector = HandsRig.Thing<GasDetector>("Detector", new Vector3(0f, 0f, 1f), "Gas_Detector");
            detector.isArmed = true;
            detector.alarm_sound = HandsRig.Long(detector.gameObject.AddComponent<AudioSource>());
        });
        HandsRig.Continue();
        rig.PS.Set_IsInside(true);
        rig.PS.SelectGasTank();
        Engine.Run(0.6f);
        // The respirator goes on before the gas is released, which is why inhaled_gas is still 0
        // afterwards.
        rig.PS.SelectRespirator();
        Engine.Run(1.2f);
        Engine.Tap(KeyCode.Mouse0);
        Engine.Run(1.5f);
        Assert.True(gas.is_released);
        Assert.True(gas.air_release.isPlaying);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Gas(Clone)");

        Engine.Run(2f);
        // Over 2 more seconds the tank should drop by 3 to 6 units. The fill image mirrors gasLeft
        // / 100, so a tank at 95 shows 0.95.
        Assert.InRange(rig.PS.gasLeft, 94f, 97f);
        Assert.Equal(rig.PS.gasLeft / 100f, rig.PS.gas_fill_image.fillAmount, 2);
        Assert.Equal(0f, rig.PS.inhaled_gas);
        Assert.True(detector.alarm_sound.isPlaying);

        // Selecting the respirator again takes it off. inhaled_gas should then climb past 1.5, the
        // dither effect should turn on, and within 10 s the run should end with
        // "collapsed_from_gas".
        rig.PS.SelectRespirator();
        Assert.True(Engine.RunUntil(() => rig.PS.inhaled_gas > 1.5f, 5f));
        Assert.True(rig.PS.dither_effect.enabled);
        Assert.True(Engine.RunUntil(() => rig.GM.caughtTxt.text == "collapsed_from_gas", 10f));
    }

    [Fact]
    public void GassedResidentSleepsThenWakesAndCallsThePolice()
    {
        AI bob = null;
        GameObject cloud = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r);
            HandsRig.Police(r);
            bob = HandsRig.Resident("Bob", new Vector3(0f, 1f, 5f));
            cloud = new GameObject("Cloud");
            cloud.transform.position = bob.transform.position;
            // A 1 unit sensor range centred on Bob covers only him.
            cloud.AddComponent<RangeSensor>().SensorRange = 1f;
            cloud.AddComponent<SleepGasCloud>();
        });
        Engine.Run(3.5f);
        Assert.True(bob.feel_asleep);
        Assert.False(bob.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal("choke", bob.VoiceSource.clip.name);
        Assert.True(bob.zzz_sprite.enabled);
        // Bob's recovery is tracked through the zzz sprite's green channel. It reads 250–254 while
        // he is gassed and falls once the cloud is gone.
        Assert.InRange(((Color32)bob.zzz_sprite.color).g, 250, 254);

        Object.Destroy(cloud);
        Engine.Run(5f);
        Assert.InRange(((Color32)bob.zzz_sprite.color).g, 200, 253);
        // Time.timeScale is global engine state. It is raised only to fast-forward the fade below
        // 20 and is set back to 1 before the next checks and the next test.
        Time.timeScale = 20f;
        Engine.RunUntil(() => ((Color32)bob.zzz_sprite.color).g < 20, 5f);
        Time.timeScale = 1f;
        Assert.True(bob.feel_asleep);
        // Bob is still asleep when the sprite has faded. Waking then shows as Escape_Home within 6
        // s, followed by the scream clip and a police chase.
        Assert.True(Engine.RunUntil(() => bob.Escape_Home, 6f));
        Assert.False(bob.feel_asleep);
        Assert.True(bob.GetComponent<CapsuleCollider>().enabled);
        Assert.InRange(bob.peace_amount, 1f, 5f);
        Assert.Equal("scream", bob.VoiceSource.clip.name);
        Assert.True(Engine.RunUntil(() => rig.PS.isPoliceChase, 3f));
    }

    [Fact]
    public void ThrownMeatFeedsTheDog()
    {
        ItemID meat = null;
        AI dog = null, far = null;
        Rig rig = Rig.Player(r =>
        {
            // Items returns the ItemID for item 50. Setting SPrefs "Item_50" to 2 gives two pieces
            // at 0.5 each, hence a currentWeight of 1 after the start-up run.
            meat = HandsRig.Items(r, 50)[0];
            meat.item_weight = 0.5f;
            SPrefs.SetInt("Item_50", 2);
            r.PS.brick_throw_position.SetParent(r.Cam.transform, false);
            r.PS.brick_throw_position.localPosition = Vector3.forward * 0.6f;
            r.PS.brick_throw_position.gameObject.AddComponent<AudioSource>();
            GameObject prefab = r.PS.meat_prefab = HandsRig.Prefab("Meat");
            prefab.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            prefab.AddComponent<Rigidbody>().mass = 3f;
            Dog_Meat bait = Wiring.Wire(prefab.AddComponent<Dog_Meat>());
            bait.durability = 1f;
            bait.range_sensor = new GameObject("Nose").AddComponent<RangeSensor>();
            bait.range_sensor.transform.SetParent(prefab.transform, false);
            // The nose starts inactive. The test waits for the thrown copy to switch it on, which
            // it takes as the meat having landed.
            bait.range_sensor.gameObject.SetActive(false);
            bait.range_sensor.SensorRange = 20f;
            // 1 << 9 is mask 512, which matches layer 9, where both dogs are put.
            bait.range_sensor.DetectsOnLayers = 1 << 9;
            bait.range_sensor.OnDetected.AddListener(bait.DetectedDogs);
            dog = HandsRig.Resident("Rex", new Vector3(3f, 1f, 3f));
            dog.isDog = true;
            dog.gameObject.layer = 9;
            // Max, at x -14, is more than 14 units from where the meat lands but still inside the
            // 20 unit nose range, so both dogs are expected to take the bait.
            far = HandsRig.Resident("Max", new Vector3(-14f, 1f, 4f));
            far.isDog = true;
            far.gameObject.layer = 9;
        });
        Engine.Run(1.2f);
        Assert.Equal(1f, rig.PS.currentWeight);
        rig.PS.SelectMeat();
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.Mouse0);
        Engine.Run(1f);
        Assert.Equal(1, meat.item_amount);
        Assert.Equal(0.5f, rig.PS.currentWeight);
        // The throw should leave one piece in stock, halve the weight to 0.5 and return the hand
        // to item 0.
        Assert.Equal(0, rig.PS.currentItem);

        Dog_Meat thrown = Object.FindObjectsOfType<Dog_Meat>().Single();
        Assert.True(Engine.RunUntil(() => thrown.range_sensor.gameObject.activeSelf, 6f));
        Assert.True(thrown.transform.position.z > 3f);
        Engine.Step();
        Assert.True(dog.eat_meat);
        Assert.True(Engine.RunUntil(() => dog.NPCAnim.IsPlaying("Dog_Eat"), 5f));
        Assert.True(far.eat_meat);
        // The bait has durability 1. The test expects it to be destroyed within 2 s and, one frame
        // later, neither dog to be eating.
        Assert.True(Engine.RunUntil(() => thrown == null, 2f));
        Engine.Step();
        Assert.False(dog.eat_meat || far.eat_meat);
    }

    [Fact]
    public void ThrownBrickBreaksAWindowAndDrawsResidents()
    {
        LockedWindow window = null;
        GameObject pane = null;
        AI bob = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r);
            HandsRig.Aim(r);
            // The pickup brick sits 1 unit ahead, where pressing E grabs it and selects item 102.
            Ahead<Brick>("Brick", 1f).gameObject.AddComponent<HighlightEffect>();
            r.PS.brick_throw_position.SetParent(r.Cam.transform, false);
            r.PS.brick_throw_position.localPosition = Vector3.forward * 0.6f;
            r.PS.brick_throw_position.gameObject.AddComponent<AudioSource>();
            GameObject prefab = r.PS.brick_prefab = HandsRig.Prefab("Thrown");
            prefab.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<HighlightEffect>();
            prefab.AddComponent<AudioSource>();
            // The thud clip is 4410 samples at 44100 Hz, or 0.1 s.
            prefab.AddComponent<Brick>().impact_sounds = new[] { AudioClip.Create("thud", 4410, 1, 44100, false) };
            bob = HandsRig.Resident("Bob", new Vector3(5f, 1f, 5f));
            window = Window(3f, bob);
            window.GetComponent<BoxCollider>().isTrigger = true;
            pane = window.Windows[0];
        });
        Engine.Run(1.2f);
        HandsRig.Press(KeyCode.E);
        Engine.Run(0.6f);
        Assert.Equal(102, rig.PS.currentItem);
        Assert.True(rig.PS.brick_obj.activeSelf);

        Engine.Tap(KeyCode.Mouse0);
        // The throw must break the window within 3 s, and the intact pane goes with it. A single
        // Door then remains, enabled and tagged "Door", with the broken prefab copy at its
        // position.
        Assert.True(Engine.RunUntil(() => window == null, 3f));
        Assert.True(pane == null);
        Door door = Object.FindObjectsOfType<Door>().Single();
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Broken(Clone)" && t.position == door.transform.position);
        Assert.Equal("Door", door.tag);
        Assert.True(door.enabled);
        Assert.True(bob.checkItOut);
        Engine.Run(1f);
        Assert.Equal(0, rig.PS.currentItem);
        // One second later the hand is empty and exactly one Brick component is left in the scene.
        Assert.Single(Object.FindObjectsOfType<Brick>());
    }
}
