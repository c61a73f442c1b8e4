/*
 * Exercises held-tool selection and the view tools: the radial menu and scroll wheel, flashlight,
 * binoculars, peeking round corners, hiding the HUD, night vision and the controls help. Each test
 * sets up a player with Rig.Player and gives items through HandsRig.Items and SPrefs. It then
 * drives keys, mouse buttons, mouse position and axes through Engine and checks the resulting
 * flags, active objects and camera settings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Choose the held tool, flashlight, binoculars, peeking, hiding the HUD, night vision, controls help.</summary>
public class ToolsTests : EngineTest
{
    /// <summary>
    /// Adds a named radial button with its own icon Image and wires select to its unityEvent.
    /// Buttons are appended, so call order sets their list index: hand 0, crowbar 1, binoculars 2,
    /// respirator 3.
    /// </summary>
    static UltimateRadialButton Button(UltimateRadialMenu menu, string name, UnityAction select)
    {
        UltimateRadialButton b = new UltimateRadialButton { name = name, icon = new GameObject(name).AddComponent<Image>() };
        b.unityEvent.AddListener(select);
        menu.UltimateRadialButtonList.Add(b);
        return b;
    }

    [Fact]
    public void RadialMenuAndScrollWheelChooseTheTool()
    {
        UltimateRadialButton bino = null;
        Rig rig = Rig.Player(r =>
        {
            HandsRig.Items(r, 10, 11);
            SPrefs.SetInt("Item_10", 1);
            UltimateRadialMenu menu = r.PS.radial_menu = new GameObject("Radial").AddComponent<UltimateRadialMenu>();
            menu.gameObject.AddComponent<CanvasGroup>();
            Button(menu, "hand", r.PS.SelectHand);
            Button(menu, "crowbar", r.PS.SelectCrowbar);
            bino = Button(menu, "bino", r.PS.SelectBino);
            Button(menu, "respirator", r.PS.SelectRespirator);
            for (int i = 1; i <= 2; i++)
            {
                Quick_Select_Item q = new GameObject("QS" + i).AddComponent<Quick_Select_Item>();
                q.transform.SetParent(r.PS.quick_select_parent.transform);
                // Quick-select entries 1 and 2 tie items 10 and 11 to button indices 1 and 2, the
                // crowbar and binocular buttons. Only item 10 is given, so the binocular button is
                // expected to be disabled with its icon hidden.
                q.item_ID = 9 + i;
                q.button_ID = i;
                q.radial_menu = menu;
            }
            HandsRig.Long(r.PS.Boop);
            HandsRig.Long(r.PS.SwitchWepSound);
        });
        Engine.Run(0.6f);

        // Holding Q opens the menu and the click at mouse position (100, 0) picks the crowbar.
        // Releasing Q then closes the menu with item 1 chosen.
        Engine.SetKey(KeyCode.Q, true);
        Engine.Step();
        Assert.True(rig.PS.radial_menu.RadialMenuActive);
        Assert.False(rig.PCB.enabled);
        Assert.True(bino.buttonDisabled);
        Assert.False(bino.icon.enabled);
        Engine.SetMousePosition(new Vector3(100f, 0f, 0f));
        Engine.Tap(KeyCode.Mouse0);
        Engine.SetKey(KeyCode.Q, false);
        Engine.Step();
        Assert.False(rig.PS.radial_menu.RadialMenuActive);
        Assert.Equal(1, rig.PS.currentItem);
        Engine.Run(0.6f);
        Assert.True(rig.PS.currentCrowbar);
        Assert.True(rig.PS.CrowbarObject.activeSelf);
        Assert.False(rig.PS.Binoculars.activeSelf);
        Assert.True(rig.PS.SwitchWepSound.isPlaying);

        rig.PS.SelectBrick();
        Engine.Run(0.6f);
        // One frame of upward scroll from the brick is expected to return to the empty hand (item
        // 0) and log the four-button count. It should also drop a brick prefab copy at the
        // inventory drop position.
        Engine.SetAxis("Mouse ScrollWheel", 1f);
        Engine.Step();
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        Engine.Run(0.6f);
        Assert.Contains("Button count: 4", Engine.Logs);
        Assert.Equal(0, rig.PS.currentItem);
        Assert.False(rig.PS.CrowbarObject.activeSelf);
        Assert.False(rig.PS.respirator_on);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "brick_prefab(Clone)" && t.position == rig.PS.invScript.dropPos.position);
    }

    [Fact]
    public void FlashlightNeedsTheItemAndSwitchesBeam()
    {
        ItemID[] items = null;
        Light beam = null;
        Rig rig = Rig.Player(r =>
        {
            // items[3] is item 4. F does nothing until its amount is set to 1.
            items = HandsRig.Items(r, 1, 2, 3, 4);
            beam = r.PS.LightObj.AddComponent<Light>();
            r.PS.LightObj.SetActive(false);
            HandsRig.Long(r.PS.switchSound);
        });
        Engine.Run(0.1f);
        Engine.Tap(KeyCode.F);
        Assert.False(rig.PS.torch);

        items[3].item_amount = 1;
        Engine.Tap(KeyCode.F);
        Assert.True(rig.PS.torch);
        Assert.True(rig.PS.LightObj.activeSelf);
        Assert.True(rig.PS.switchSound.isPlaying);
        // Each V switches the beam between intensity 2 / range 50 and intensity 1.25 / range 25.
        Engine.Tap(KeyCode.V);
        Assert.Equal((2f, 50f), (beam.intensity, beam.range));
        Engine.Tap(KeyCode.V);
        Assert.Equal((1.25f, 25f), (beam.intensity, beam.range));
        Engine.Tap(KeyCode.F);
        Assert.False(rig.PS.LightObj.activeSelf);

        // The light is switched on again before hasFlashlight is cleared, so the step shows it
        // being forced off when the flashlight is lost.
        Engine.Tap(KeyCode.F);
        rig.PS.invScript.hasFlashlight = false;
        Engine.Step();
        Assert.False(rig.PS.torch);
        Assert.False(rig.PS.LightObj.activeSelf);
    }

    [Fact]
    public void BinocularsZoomAndReachFarther()
    {
        Rig rig = Rig.Player(r =>
        {
            // ~0 sets every bit, so the spotting mask covers all layers.
            r.PS.SpotNPCMask = ~0;
            r.PS.mouseSensitivityOriginal = 4f;
            r.PS.invScript.fovSlider.value = 70f;
            r.Cam.fieldOfView = 70f;
        });
        // A box 100 units ahead is expected to be out of reach without zoom and spotted only while
        // zoomed.
        GameObject far = HandsRig.Thing<BoxCollider>("Far", new Vector3(0f, 1.7f, 100f)).gameObject;
        rig.PS.SelectBino();
        Engine.Run(0.6f);
        Assert.Null(rig.PS.detected_NPC_object);

        // Holding the left button for 1 s should zoom to FOV 10 with a hand-camera near clip of 1
        // and sensitivity halved from 4 to 2. Releasing it should restore 70, 0.1 and 4.
        Engine.SetMouseButton(0, true);
        Engine.Run(1f);
        Assert.True(rig.PS.closeUp);
        Assert.Equal(10f, rig.Cam.fieldOfView, 0);
        Assert.Equal(1f, rig.PS.HandCamera.nearClipPlane);
        Assert.True(rig.PS.CrosshairBC.activeSelf);
        Assert.Equal(2f, rig.PCB.mouseSensitivity);
        Assert.Same(far, rig.PS.detected_NPC_object);

        Engine.SetMouseButton(0, false);
        Engine.Run(1f);
        Assert.False(rig.PS.closeUp);
        Assert.Equal(70f, rig.Cam.fieldOfView, 0);
        Assert.Equal(0.1f, rig.PS.HandCamera.nearClipPlane);
        Assert.Equal(4f, rig.PCB.mouseSensitivity);
        Assert.Null(rig.PS.detected_NPC_object);
    }

    [Fact]
    public void PeekLeansOnlyToAClearSide()
    {
        HeadTilt tilt = null;
        Rig rig = Rig.Player(r =>
        {
            r.PS.mask = ~0;
            r.PS.CarLiftInfo.SetActive(false);
            r.PS.peakImgs = new[] { new GameObject("L").AddComponent<Image>(), new GameObject("R").AddComponent<Image>() };
            tilt = new GameObject("Head").AddComponent<HeadTilt>();
            tilt.headT = tilt.transform;
            tilt.PS = r.PS;
            tilt.PMB = r.PMB;
            tilt.normal_rot = Quaternion.identity;
        });
        // The wall stands 0.8 units to the left, so a left lean is blocked and a right lean is
        // clear.
        HandsRig.Thing<BoxCollider>("Wall", new Vector3(-0.8f, 1f, 0f)).transform.localScale = new Vector3(0.2f, 2f, 2f);
        Engine.Run(0.2f);

        Engine.SetKey(KeyCode.LeftAlt, true);
        Engine.SetKey(KeyCode.Z, true);
        Engine.Run(0.5f);
        Assert.True(rig.PS.leaning);
        Assert.False(rig.PMB.canMove);
        Assert.True(rig.PS.PeakInfo.activeSelf);
        // Z asks for the left peek: its indicator turns red and the head stays level.
        Assert.Equal(Color.red, rig.PS.peakImgs[0].color);
        Assert.Equal(Color.white, rig.PS.peakImgs[1].color);
        Assert.Equal(0f, tilt.headT.localEulerAngles.z, 0);

        Engine.SetKey(KeyCode.Z, false);
        Engine.SetKey(KeyCode.X, true);
        Engine.Run(1f);
        // X leans right, rolling the head to 352 degrees, which is 8 degrees short of a full turn.
        Assert.Equal(352f, tilt.headT.localEulerAngles.z, 0);

        Engine.SetKey(KeyCode.X, false);
        Engine.SetKey(KeyCode.LeftAlt, false);
        Engine.Step();
        Assert.False(rig.PS.leaning);
        Assert.True(rig.PMB.canMove);
        Assert.False(rig.PS.PeakInfo.activeSelf);
    }

    [Fact]
    public void F1HidesAndShowsTheHud()
    {
        Rig rig = Rig.Player();
        // Each F1 switches the HUD canvas group's alpha between 0 and 1.
        Engine.Tap(KeyCode.F1);
        Assert.Equal(0f, rig.PS.hideCanvasObject.alpha);
        Engine.Tap(KeyCode.F1);
        Assert.Equal(1f, rig.PS.hideCanvasObject.alpha);
    }

    [Fact]
    public void NightVisionTogglesWhileTheItemLasts()
    {
        Night_Vision_Script nv = null;
        Rig rig = Rig.Player(r =>
        {
            nv = new GameObject("NightVision").AddComponent<Night_Vision_Script>();
            nv.item_ID_Script = HandsRig.Items(r, 30)[0];
            nv.night_vision_script = nv.gameObject.AddComponent<Nephasto.AdvancedNightVisionAsset.AdvancedNightVision>();
            nv.night_vision_Sound = HandsRig.Long(nv.gameObject.AddComponent<AudioSource>());
        });
        // While item 30's amount is zero, R does nothing. After one is given, R toggles the effect
        // and plays the sound.
        Engine.Tap(KeyCode.R);
        Assert.False(nv.night_vision_script.On);

        nv.item_ID_Script.item_amount = 1;
        Engine.Tap(KeyCode.R);
        Assert.True(nv.night_vision_script.On);
        Assert.True(nv.night_vision_Sound.isPlaying);
        Engine.Tap(KeyCode.R);
        Assert.False(nv.night_vision_script.On);

        // Turning the effect on and then removing the item should switch it off on the next frame.
        Engine.Tap(KeyCode.R);
        nv.item_ID_Script.item_amount = 0;
        Engine.Step();
        Assert.False(nv.night_vision_script.On);
    }

    [Fact]
    public void HShowsAndHidesTheControlsHelp()
    {
        Rig rig = Rig.Player(HandsRig.Boot);
        Animation anim = rig.GM.controls_animation;
        HandsRig.Press(KeyCode.H);
        Assert.True(anim.IsPlaying("controls_show"));
        // Two H presses a frame apart should play the show clip and then the hide clip.
        Engine.Step();
        HandsRig.Press(KeyCode.H);
        Assert.True(anim.IsPlaying("controls_hide"));
    }
}
