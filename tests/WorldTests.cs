/*
 * Drives interactions with world objects on the WorldScene rig: doors tapped or held open, windows
 * cut with a knife minigame or climbed through, ivy and ladders, the blowtorch on a van door or a
 * weld door, gate switches and light switches, including a room light that an NPC triggers. Each
 * test places the object just ahead of the camera so the player targets it, runs the engine
 * briefly, then feeds keys and mouse through Engine and checks flags, transforms and noise levels
 * on the rig. Door, Window and Lamp build the shared fixtures and return the component the tests
 * inspect.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>S10: doors, windows, climbing and world switches.</summary>
public class WorldTests : EngineTest
{
    /// <summary>
    /// A door tagged Door 1.2 m ahead of the camera; the tests expect it to settle at 90 degrees of
    /// local yaw when open and at identity when shut.
    /// </summary>
    static Door Door(Rig rig) => Engine.Build(() =>
    {
        Door d = WorldScene.Ahead(rig, "Door", "Door").AddComponent<Door>();
        d.gameObject.AddComponent<AudioSource>();
        d.isWoodenDoor = d.rotateOpen = true;
        d.OpenRot = new Quaternion(0f, 90f, 0f, 0f);
        return d;
    });

    [Fact]
    public void TapSwingsADoorOpenAndShut()
    {
        Rig rig = WorldScene.Player();
        Door door = Door(rig);
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        Assert.True(door.isOpen);
        // A quick tap makes a loud noise, above 0.8.
        Assert.True(rig.PS.MakeNoise > 0.8f);
        // canUse stays false while the door swings, so the test waits for it before reading the
        // angle.
        Assert.True(Engine.RunUntil(() => door.canUse, 3f));
        Assert.Equal(90f, door.transform.localEulerAngles.y, 1);
        Engine.Tap(KeyCode.E);
        Assert.False(door.isOpen);
        Assert.True(Engine.RunUntil(() => door.canUse, 3f));
        Assert.True(door.transform.localRotation == Quaternion.identity);
    }

    [Fact]
    public void HoldCreepsADoorQuietlyAndLettingGoIsLoud()
    {
        Rig rig = WorldScene.Player();
        Door door = Door(rig);
        Engine.Run(0.5f);
        // Holding E for half a second creeps the door: movement is locked, mouse sensitivity is
        // zeroed, the fill bar rises and the quiet clip plays with noise below 0.1.
        Engine.SetKey(KeyCode.E, true);
        Engine.Run(0.5f);
        Assert.True(door.isOpen && rig.PS.opening_slowly && !rig.PMB.canMove);
        Assert.Equal(0f, rig.PCB.mouseSensitivity);
        Assert.True(rig.PS.SlowOpen.fillAmount > 0.2f);
        Assert.Equal("dooropen quiet", door.DoorSound.clip.name);
        Assert.True(rig.PS.MakeNoise < 0.1f);
        // Letting go is loud on the very next frame (noise above 0.95) and frees movement.
        Engine.SetKey(KeyCode.E, false);
        Engine.Step();
        Assert.True(rig.PS.MakeNoise > 0.95f && rig.PMB.canMove);

        Assert.True(Engine.RunUntil(() => door.canUse, 3f));
        // Holding E on the open door creeps it shut; when that ends the door is closed, the player
        // can move, canInteract is off and the noise stays low.
        Engine.SetKey(KeyCode.E, true);
        Engine.Step();
        Assert.True(rig.PS.opening_slowly);
        Assert.True(Engine.RunUntil(() => !rig.PS.opening_slowly, 3f));
        Assert.False(door.isOpen);
        Assert.True(rig.PMB.canMove && !rig.PS.canInteract);
        Assert.True(rig.PS.MakeNoise < 0.1f);
    }

    static WindowOpenMaster Window(int prompts, out Rig rig, out LockedWindow window)
    {
        // The master is built before the rig; rotation_script is left out of wiring and replaced
        // by a real Lockpick_Rotation whose cut camera sits at z -1.
        WindowOpenMaster wom = Engine.Build(() =>
        {
            GameObject m = new GameObject("WOM");
            m.tag = "WindowOpenMaster";
            WindowOpenMaster w = Wiring.Wire(m.AddComponent<WindowOpenMaster>(), "rotation_script");
            w.CamObj.SetActive(false);
            w.rotation_script = new GameObject("Knife").AddComponent<Lockpick_Rotation>();
            w.rotation_script.lockRotationTo180 = false;
            w.rotation_script.minigameCam = new GameObject("CutCam").AddComponent<Camera>();
            w.rotation_script.minigameCam.transform.position = Vector3.back;
            return w;
        });
        Rig r = rig = WorldScene.Player(x => x.PS.ControlsObjects = Rig.Objects(13));
        window = Engine.Build(() =>
        {
            // The number of met prompts controls whether cutting is allowed: 2 lets E start the
            // minigame, 1 does not.
            WorldScene.Prompts(r.PS.WindowCutInfo, prompts);
            GameObject glass = WorldScene.Ahead(r, "Window", "Window");
            // The disabled Door is what the window turns into once the glass is cut.
            glass.AddComponent<Door>().enabled = false;
            LockedWindow lw = glass.AddComponent<LockedWindow>();
            lw.Windows = Rig.Objects(1, "Pane");
            return lw;
        });
        Engine.Run(0.5f);
        return wom;
    }

    [Fact]
    public void ThreeKnifeSwingsCutTheGlassAndUnlockTheWindow()
    {
        WindowOpenMaster wom = Window(2, out Rig rig, out LockedWindow lw);
        Engine.Tap(KeyCode.E);
        Assert.True(wom.CamObj.activeSelf && rig.PS.isLockpicking && !rig.PMB.enabled);
        GameObject glass = lw.gameObject, pane = lw.Windows[0];
        Camera cam = wom.rotation_script.minigameCam;
        Engine.SetMouseButton(0, true);
        // With the button held, each move from below to above the point at x -1 counts as one
        // knife swing, so rotated_count reads 1, 2, then 3.
        for (int i = 0; i < 3; i++)
        {
            Engine.SetMousePosition(cam.WorldToScreenPoint(new Vector3(-1f, -0.05f, 0f)));
            Engine.Step(2);
            Assert.Equal(i + 1, wom.rotated_count);
            Engine.SetMousePosition(cam.WorldToScreenPoint(new Vector3(-1f, 0.05f, 0f)));
            Engine.Step(2);
        }
        Engine.SetMouseButton(0, false);
        // After 0.8 s the LockedWindow is destroyed, the Door is enabled, the tag becomes Door and
        // the pane is hidden.
        Engine.Run(0.8f);
        Assert.True(lw == null && glass.GetComponent<Door>().enabled);
        Assert.Equal("Door", glass.tag);
        Assert.False(pane.activeSelf);
        Assert.False(wom.CamObj.activeSelf);
        Assert.True(rig.PMB.enabled && !rig.PS.isLockpicking);
    }

    [Fact]
    public void CuttingNeedsBothToolsAndEscapeQuits()
    {
        WindowOpenMaster wom = Window(1, out Rig rig, out LockedWindow lw);
        Engine.Tap(KeyCode.E);
        Assert.False(wom.CamObj.activeSelf);
        // Adding a second met prompt lets the same E tap open the minigame; Escape then leaves it
        // with the window still locked.
        Engine.Build(() => WorldScene.Prompts(rig.PS.WindowCutInfo, 1));
        Engine.Tap(KeyCode.E);
        Assert.True(wom.CamObj.activeSelf);
        Engine.Tap(KeyCode.Escape);
        Engine.Run(0.3f);
        Assert.False(wom.CamObj.activeSelf);
        Assert.True(lw != null && rig.PMB.enabled);
        Assert.Equal("Window", lw.tag);
    }

    [Fact]
    public void ClimbingInThroughAWindowCarriesACrouchedPlayerInside()
    {
        Rig rig = WorldScene.Player(r =>
        {
            r.PS.EnterWindowInfo.AddComponent<UnityEngine.UI.Image>();
            // Real clips make IsPlaying report true while the climb runs.
            WorldScene.Clip(r.PS.CamAnim, "ClimbWindow");
            WorldScene.Clip(r.PS.fovAnim, "EnterWindowFOV");
        });
        // Crouches before climbing; the check at the end expects the player still crouched.
        Engine.Tap(KeyCode.LeftControl);
        Engine.Run(0.5f);
        Engine.Build(() =>
        {
            WindowUse w = WorldScene.Ahead(rig, "Sill", "WindowEnter", 0.5f).AddComponent<WindowUse>();
            // The player is carried up to Move1 (y 1.5) and then in to Move2 (z 3): above y 1.1
            // after 0.4 s and past z 2.5 after another 0.9 s.
            w.Move1 = WorldScene.Point(0f, 1.5f, 1f);
            w.Move2 = WorldScene.Point(0f, 1f, 3f);
            w.MovementSound = new AudioClip[0];
        });
        Engine.Step(2);
        Assert.True(rig.PS.EnterWindowInfo.activeSelf);
        Engine.Tap(KeyCode.E);
        Assert.False(rig.PMB.enabled || rig.PCB.enabled || rig.PMB.isCrouching);
        Assert.True(rig.PS.CamAnim.IsPlaying("ClimbWindow") && rig.PS.fovAnim.IsPlaying("EnterWindowFOV"));
        Engine.Run(0.4f);
        Assert.True(rig.PS.transform.position.y > 1.1f);
        Engine.Run(0.9f);
        Assert.True(rig.PS.transform.position.z > 2.5f);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled && rig.PMB.isCrouching);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void IvyNeedsItsToolButALadderIsAlwaysClimbable(bool ladder)
    {
        Rig rig = WorldScene.Player();
        Engine.Tap(KeyCode.LeftControl);
        Engine.Build(() =>
        {
            ClimbIvy c = WorldScene.Ahead(rig, "Ivy", "Ivy_Climb").AddComponent<ClimbIvy>();
            c.is_ladder = ladder;
            c.addToRotate = 90f;
            c.Move1 = WorldScene.Point(0f, 2f, 1f);
            c.Move2 = WorldScene.Point(0f, 3f, 1.2f);
            c.Move3 = WorldScene.Point(0f, 3f, 2.5f);
        });
        Engine.Run(0.5f);
        // The requirement panel shows for ivy but not for a ladder.
        Assert.Equal(!ladder, rig.PS.ClimbInfoReq.activeSelf);
        if (!ladder)
        {
            // Without the ivy tool prompt, E leaves movement on; adding one met prompt lets the
            // next E start climbing.
            Engine.Tap(KeyCode.E);
            Assert.True(rig.PMB.enabled);
            Engine.Build(() => WorldScene.Prompts(rig.PS.ClimbInfo, 1));
        }
        Engine.Tap(KeyCode.E);
        Assert.False(rig.PMB.enabled || rig.PCB.enabled || rig.PMB.isCrouching);
        // After 2.3 s the player is on top (y above 1.5), crouched and in control again.
        Engine.Run(2.3f);
        Assert.True(rig.PMB.enabled && rig.PCB.enabled && rig.PMB.isCrouching && !rig.PS.canInteract);
        Assert.True(rig.PS.transform.position.y > 1.5f);
        Engine.Run(0.5f);
        // The final yaw of 90 comes from addToRotate.
        Assert.Equal(90f, rig.PS.transform.eulerAngles.y, 0);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheBlowtorchWeldsOpenAVanDoorOrAWeldDoor(bool van)
    {
        Rig rig = WorldScene.Player(r =>
        {
            GameObject torch = r.PS.blowtorchObject;
            torch.SetActive(false);
            Blowtorch b = torch.AddComponent<Blowtorch>();
            b.blowtorch_light = torch.AddComponent<Light>();
            b.sparkSound = new GameObject("Sparks").AddComponent<AudioSource>();
            GameObject flame = new GameObject("Flame");
            flame.transform.SetParent(torch.transform, false);
            flame.AddComponent<AnimatedTextureUVs>();
            flame.AddComponent<AudioSource>();
        });
        CourierCar car = null;
        WeldDoor weld = null;
        GameObject door = Engine.Build(() =>
        {
            // The tag decides which kind of door the blowtorch treats this as.
            GameObject d = WorldScene.Ahead(rig, "VanDoor", van ? "CourierCarDoor" : "WeldDoor");
            if (!van)
            {
                weld = d.AddComponent<WeldDoor>();
                weld.Doors_To_Unlock = new[] { WorldScene.Point(0f, 0f, 5f) };
                weld.indicator = new GameObject("Indicator");
                return d;
            }
            // The van stands far from the player, at (60, 1, 60); only its door is ahead of the
            // camera.
            GameObject v = new GameObject("Van");
            v.transform.position = new Vector3(60f, 1f, 60f);
            v.AddComponent<Rigidbody>();
            v.AddComponent<BoxCollider>();
            v.AddComponent<TurnTheGameOn.SimpleTrafficSystem.AITrafficCar>();
            new GameObject("Icon").AddComponent<bl_MiniMapItem>().transform.SetParent(v.transform);
            car = Wiring.Wire(v.AddComponent<CourierCar>());
            d.AddComponent<CourierCarDoor>().courier_car_script = car;
            d.AddComponent<Door>();
            return d;
        });
        rig.PS.SelectBlowtorch();
        Engine.Run(0.5f);
        Engine.SetMouseButton(0, true);
        Engine.Run(1f);
        // After one second of blowing, the player counts as doing something illegal and is lit up.
        Assert.True(rig.PS.blowtorch_blowing && rig.PS.illegal && rig.PS.isHitByLight);
        // The progress text reads between 12 and 14 percent after that first second.
        Assert.Matches(@"^use_blowtorch \[1[234]%\]$", rig.PS.weldProgressTxt.text);
        Assert.NotNull(GameObject.Find(rig.PS.spark_blowtorch_object.name + "(Clone)"));
        // A further 6.5 s, 7.5 s in all, completes the weld.
        Engine.Run(6.5f);
        if (van)
        {
            Assert.True(car.wasWeldedOpen);
            Assert.False(car.weldIcon.activeSelf);
            Assert.Equal("Door", door.tag);
        }
        else
        {
            // The destroyed WeldDoor compares equal to null through Unity's == operator, but its
            // fields are still readable; the indicator is off and the linked door is retagged
            // Door.
            Assert.True(weld == null && !weld.indicator.activeSelf);
            Assert.Equal("Door", weld.Doors_To_Unlock[0].tag);
        }
    }

    [Fact]
    public void AGateSwitchOpensAndClosesEveryGate()
    {
        Rig rig = WorldScene.Player();
        Gate swing = null, slide = null;
        GateSwitch sw = Engine.Build(() =>
        {
            // One switch drives both gates: the swing gate rotates to 90 degrees of yaw and the
            // slide gate moves from x 10 to 14.
            GateSwitch g = WorldScene.Ahead(rig, "Switch", "GateSwitch").AddComponent<GateSwitch>();
            g.switchSound = g.gameObject.AddComponent<AudioSource>();
            swing = new GameObject("Swing").AddComponent<Gate>();
            swing.rotateIfOpen = true;
            swing.RotationOpen = new Vector3(0f, 90f, 0f);
            slide = WorldScene.Point(10f, 0f, 0f).gameObject.AddComponent<Gate>();
            slide.moveIfOpen = true;
            slide.PositionOpen = new Vector3(14f, 0f, 0f);
            g.GateScripts = new[] { swing, slide };
            return g;
        });
        Engine.Run(0.5f);
        Assert.Equal("gate_switch", rig.PS.InteractObjectNameTxt.text);
        Engine.Tap(KeyCode.E);
        Assert.True(swing.isOpen && slide.isOpen);
        // The switch sound plays at pitch 1.05 when opening and 0.9 when closing.
        Assert.Equal(1.05f, sw.switchSound.pitch);
        Engine.Run(3f);
        Assert.Equal(90f, swing.transform.eulerAngles.y, 0);
        Assert.Equal(14f, slide.transform.position.x, 1);
        Engine.Tap(KeyCode.E);
        Assert.False(swing.isOpen || slide.isOpen);
        Assert.Equal(0.9f, sw.switchSound.pitch);
        Engine.Run(3f);
        Assert.Equal(10f, slide.transform.position.x, 1);
    }

    /// <summary>
    /// A switch ahead of the player for a lamp that starts inactive with intensity 3 and has a
    /// single bulb renderer whose material it swaps.
    /// </summary>
    static LightSwitch Lamp(Rig rig, out Light light)
    {
        Light l = null;
        LightSwitch s = Engine.Build(() =>
        {
            LightSwitch ls = Wiring.Wire(WorldScene.Ahead(rig, "LightSwitch").AddComponent<LightSwitch>());
            ls.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("Click", 4410, 1, 44100, false);
            l = new GameObject("Lamp").AddComponent<Light>();
            l.intensity = 3f;
            ls.lightObject = l.gameObject;
            ls.rendererLamp = new[] { new GameObject("Bulb").AddComponent<MeshRenderer>() };
            return ls;
        });
        light = l;
        Engine.Run(0.5f);
        return s;
    }

    /// <summary>
    /// At night (car_lights_on true) the lamp keeps intensity 3; by day it is set to 1.
    /// </summary>
    [Theory]
    [InlineData(true, 3f)]
    [InlineData(false, 1f)]
    public void ALightSwitchLightsTheRoomBrighterAtNight(bool night, float intensity)
    {
        Rig rig = WorldScene.Player();
        rig.GM.car_lights_on = night;
        LightSwitch sw = Lamp(rig, out Light light);
        Assert.False(light.gameObject.activeSelf);
        Assert.Equal("Light switch", rig.PS.InteractObjectNameTxt.text);
        // Holding E for one frame switches the light on and plays the click; the intensity is
        // checked after release.
        Engine.SetKey(KeyCode.E, true);
        Engine.Step();
        Assert.True(light.gameObject.activeSelf && sw.GetComponent<AudioSource>().isPlaying);
        Engine.SetKey(KeyCode.E, false);
        Engine.Step();
        Assert.Equal(intensity, light.intensity);
        Assert.Same(sw.lightOnMat, sw.rendererLamp[0].material);
        Engine.Tap(KeyCode.E);
        Assert.False(light.gameObject.activeSelf);
        Assert.Same(sw.lightOffMat, sw.rendererLamp[0].material);
    }

    [Fact]
    public void AnAwakeNpcLightsTheRoomAtNightUntilThePowerGoesOut()
    {
        Rig rig = WorldScene.Player();
        rig.GM.car_lights_on = true;
        LightSwitch sw = Lamp(rig, out Light light);
        GameObject npc = Engine.Build(() =>
        {
            // The room trigger is at (20, 1, 20) and the NPC starts outside it at (30, 1, 30); its
            // kinematic Rigidbody lets trigger events fire when it is moved.
            GameObject room = WorldScene.Point(20f, 1f, 20f).gameObject;
            room.AddComponent<BoxCollider>().isTrigger = true;
            room.AddComponent<Light_Trigger>().ai_list = new System.Collections.Generic.List<AI>();
            room.GetComponent<Light_Trigger>().switch_script = sw;
            GameObject n = WorldScene.Point(30f, 1f, 30f).gameObject;
            n.tag = "NPC";
            n.AddComponent<BoxCollider>();
            n.AddComponent<Rigidbody>().isKinematic = true;
            n.AddComponent<AI>().enabled = false;
            return n;
        });
        Engine.Run(0.2f);
        // The NPC entering the room lights it and leaving turns it off.
        npc.transform.position = new Vector3(20f, 1f, 20f);
        Engine.Run(0.2f);
        Assert.True(light.gameObject.activeSelf);
        npc.transform.position = new Vector3(30f, 1f, 30f);
        Engine.Run(0.2f);
        Assert.False(light.gameObject.activeSelf);
        // After a power cut, neither the NPC entering nor the player's E tap turns the light on.
        sw.PowerOut();
        npc.transform.position = new Vector3(20f, 1f, 20f);
        Engine.Run(0.2f);
        Engine.Tap(KeyCode.E);
        Assert.False(light.gameObject.activeSelf);
    }
}
