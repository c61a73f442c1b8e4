/*
 * Tests the options page through the Inventory's handler methods, called the way the UI would call
 * them after a control changes. Each test sets a slider, toggle or dropdown, calls its handler,
 * and checks both the stored EpicPrefs or SPrefs value and the engine state it drives:
 * QualitySettings, Screen, the audio mixers, the camera, canvases or the player rig. Many tests
 * then build a fresh menu and step it once to show the stored value is read back. EffectKeys,
 * Effects and Applied list the five post effects in one order so their entries line up by index.
 * The last test drives a KeyAxisEntry's rebind, invert and sensitivity controls.
 */
using System.Linq;
using BrisaRio.InputManager;
using BrisaRio.InputManager.UI;
using HotTotem.EpicPrefs;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The options page (graphics, controls, audio, language, stats, quit) and the axis rebind entry.</summary>
public class SettingsTests : EngineTest
{
    /// <summary>
    /// Pref keys for SSR, bloom, chromatic aberration, motion blur and SSAO, in the same order as
    /// Effects and Applied.
    /// </summary>
    static readonly string[] EffectKeys = { "SSR", "Bloom", "CA", "MB", "SSAO" };

    static Toggle[] Effects(Inventory m) { return new[] { m.SSRToggle, m.BloomToggle, m.AbberationToggle, m.MotionBlurToggle, m.SSAOToggle }; }

    static bool[] Applied(Inventory m)
    {
        PostProcessProfile g = m.General_Volume.profile;
        // SSAO has no setting in either profile, so its applied state is taken from its toggle.
        return new[] { m.SSR_volume.profile.GetSetting<ScreenSpaceReflections>().enabled.value, g.GetSetting<Bloom>().enabled.value,
            g.GetSetting<ChromaticAberration>().enabled.value, g.GetSetting<MotionBlur>().enabled.value, m.SSAOToggle.isOn };
    }

    /// <summary>
    /// Steps the engine once so the newly built Inventory has started before a test reads what it
    /// applied.
    /// </summary>
    static Inventory Started(Inventory inv) { Engine.Step(); return inv; }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PostEffectTogglesAreSavedAndAppliedOnTheNextStart(bool on)
    {
        // Prefs are saved as the opposite of the case's value, so the first start must apply !on.
        // For on = true every key holds 0 and all five effects start off; the toggles then turn
        // on, every key becomes 1, and a second menu applies that.
        foreach (string key in EffectKeys) EpicPrefs.SetInt(key, on ? 0 : 1);
        Inventory menu = Started(SettingsScene.Menu());
        Assert.All(Applied(menu), v => Assert.Equal(!on, v));
        foreach (Toggle t in Effects(menu)) t.isOn = on;
        menu.SSRToggle1(); menu.BloomToggle1(); menu.AbberationToggle1(); menu.MotionBlurToggle1(); menu.SSAOToggle1();
        Assert.All(EffectKeys, key => Assert.Equal(on ? 1 : 0, EpicPrefs.GetInt(key)));
        Assert.All(Applied(Started(SettingsScene.Menu())), v => Assert.Equal(on, v));
    }

    [Fact]
    public void QualityButtonsAndSlidersSaveAndApply()
    {
        Inventory menu = Started(SettingsScene.Menu());
        Assert.Equal((60f, 6f, 1.25f), (EpicPrefs.GetFloat("FoV"), EpicPrefs.GetFloat("UIScale"), QualitySettings.lodBias));
        Assert.Equal("FoV (60)", menu.fovText.text);

        // From the start value, one ShadowDown reads low and four ShadowUp presses reach pref 3
        // with VeryHigh resolution. Three TextureDown presses leave masterTextureLimit at 2, and
        // two TextureUp presses store TextureQuality 1.
        menu.ShadowDown();
        Assert.Equal("shadow_quality (low)", menu.ShadowSettingsText.text);
        for (int i = 0; i < 4; i++) menu.ShadowUp();
        Assert.Equal((3, ShadowResolution.VeryHigh), (EpicPrefs.GetInt("ShadowQuality"), QualitySettings.shadowResolution));
        Assert.Equal("shadow_quality (ultra)", menu.ShadowSettingsText.text);
        for (int i = 0; i < 3; i++) menu.TextureDown();
        Assert.Equal((2, "texture_quality (low)"), (QualitySettings.masterTextureLimit, menu.GraphicSettingsText.text));
        for (int i = 0; i < 2; i++) menu.TextureUp();
        Assert.Equal((1, "texture_quality (high)"), (EpicPrefs.GetInt("TextureQuality"), menu.GraphicSettingsText.text));

        // Each slider handler stores its slider's value under its own float key and applies it;
        // the aniso slider at 0 turns anisotropic filtering off.
        menu.LODSlider.value = 0.5f; menu.LODSliderChange();
        menu.AnisoSlider.value = 0f; menu.SliderValueAniso();
        menu.shadowSlider.value = 80f; menu.SliderValueShadow();
        menu.fovSlider.value = 75f; menu.SliderValueFoV();
        menu.UISlider.value = 8f; menu.SliderValueUI();
        Assert.Equal((0.5f, AnisotropicFiltering.Disable, 80f), (QualitySettings.lodBias, QualitySettings.anisotropicFiltering, QualitySettings.shadowDistance));
        Assert.Equal(new[] { 0.5f, 0f, 80f, 75f, 8f }, new[] { "LOD", "Aniso", "ShadowDistance", "FoV", "UIScale" }.Select(k => EpicPrefs.GetFloat(k)));
        Assert.Equal(("shadow_distance (80m)", "FoV (75)"), (menu.shadowDText.text, menu.fovText.text));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 2)]
    [InlineData(2, 0)]
    public void VSyncDropdownPicksTheSyncCount(int option, int count)
    {
        Inventory menu = Started(SettingsScene.Menu());
        // vSyncCount is set to -1 first so a leftover value can't pass. Option 0 ("1") gives 1,
        // option 1 ("2") gives 2 and option 2 ("off") gives 0, while the pref keeps the option
        // index.
        QualitySettings.vSyncCount = -1;
        menu.vsyncDropdown.value = option;
        menu.DropdownVSync();
        Assert.Equal((option, count), (EpicPrefs.GetInt("VSync"), QualitySettings.vSyncCount));
    }

    [Fact]
    public void InGameSettingsReachTheCameraCanvasAndEffects()
    {
        Rig rig = SettingsScene.Game();
        Engine.Step();
        Inventory inv = rig.PS.invScript;
        // The in-game page scales the Inventory's CanvasScaler: 800 by 660 after start, and 800 by
        // 760 once the UI slider reaches 1.
        Assert.Equal(new Vector2(800, 660), inv.GetComponent<CanvasScaler>().referenceResolution);
        inv.UISlider.value = 1f; inv.SliderValueUI();
        Assert.Equal(new Vector2(800, 760), inv.CanvasScale.referenceResolution);
        inv.fovSlider.value = 75f; inv.SliderValueFoV();
        Assert.Equal(75f, rig.Cam.fieldOfView);
        inv.BloomToggle.isOn = true; inv.BloomToggle1();
        Assert.True(inv.General_Volume.profile.GetSetting<Bloom>().enabled.value);
        // The SSAOPro sits on an inactive object, yet switching the toggle off still disables it.
        SSAOPro ssao = new GameObject("OtherCam").AddComponent<SSAOPro>();
        ssao.gameObject.SetActive(false);
        inv.SSAOToggle.isOn = false; inv.SSAOToggle1();
        Assert.False(ssao.enabled);
    }

    [Fact]
    public void ResolutionButtonsSetTheScreenAndAreKeptForTheNextStart()
    {
        Inventory menu = Started(SettingsScene.Menu(m =>
        {
            // The resolution buttons are made from this prefab, so it gets a ResolutionButton and
            // a child Text that carries each label. The listener makes a click on the full-screen
            // toggle call its handler.
            m.resButtonPrefab.AddComponent<ResolutionButton>();
            new GameObject("Label").AddComponent<Text>().transform.SetParent(m.resButtonPrefab.transform);
            m.fullScreen.onValueChanged.AddListener(v => m.FullScreenToggle());
        }));
        Assert.True(Screen.fullScreen);
        Assert.Equal(new[] { "1280x720", "1366x768", "1600x900", "1920x1080" },
            menu.resolutionGridLayout.Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text));
        Assert.True(Engine.Click("fullScreen"));
        Assert.False(Screen.fullScreen);
        menu.resolutionGridLayout.GetChild(1).GetComponent<ResolutionButton>().SetRes();
        Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
        // The screen is changed without going through the page; a fresh menu restores the 1366 by
        // 768 picked above.
        Screen.SetResolution(800, 600, false);
        Started(SettingsScene.Menu());
        Assert.Equal((1366, 768), (Screen.width, Screen.height));
    }

    [Fact]
    public void MouseAndCameraSettingsReachThePlayer()
    {
        Rig rig = SettingsScene.Game();
        Engine.Step();
        Inventory inv = rig.PS.invScript;
        Assert.Equal(0.5f, rig.PCB.mouseSensitivity);
        inv.mouseSensitivitySlider.value = 0.8f; inv.MouseSChange();
        inv.mouseSmoothSlider.value = 0.05f; inv.MouseSmoothChange();
        inv.invertYToggle.isOn = true; inv.InvertYClick();
        inv.show_controls_panel_toggle.isOn = false; inv.ShowControlsPanelToggle();
        Engine.Step();
        // After a step, the sensitivity has reached the pref, PlayerScript's stored original and
        // the camera. The smooth label shows ten times the stored 0.05, and the controls panel
        // pref is 1 when the panel is hidden.
        Assert.Equal((0.8f, 0.8f, 0.8f), (EpicPrefs.GetFloat("MouseSensitivity"), rig.PS.mouseSensitivityOriginal, rig.PCB.mouseSensitivity));
        Assert.Equal((0.05f, 0.05f, 1), (EpicPrefs.GetFloat("MouseSmooth"), rig.PCB.mouseSmoothScale, rig.PCB.invertPref));
        Assert.Equal(("mouse_sensitivity (0.8)", "mouse_smooth (0.5)"), (inv.mouseStxt.text, inv.mouseSmoothTxt.text));
        Assert.Equal((false, 1), (inv.controls_panel_object.activeSelf, EpicPrefs.GetInt("ControlsPanelShow")));

        inv.OpenKeybind();
        Assert.True(inv.KeyBindObject.isOpen);
        inv.CloseKeybind();
        Assert.False(inv.KeyBindObject.isOpen);
        // isBinding stays true for one step. isBindingX is still true 0.2 s after it clears and
        // false 0.2 s later, so it trails isBinding by a delay inside that window.
        inv.isBinding = true;
        Engine.Step();
        inv.isBinding = false;
        Engine.Run(0.2f);
        Assert.True(inv.isBindingX);
        Engine.Run(0.2f);
        Assert.False(inv.isBindingX);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ControlTogglesComeBackAfterARestart(bool on)
    {
        Toggle[] Toggles(Inventory m) => new[] { m.headbobToggle, m.cameraSwayToggle, m.invertYToggle, m.show_controls_panel_toggle };
        Inventory menu = Started(SettingsScene.Menu());
        foreach (Toggle t in Toggles(menu)) t.isOn = on;
        menu.HeadbobClick(); menu.CameraSwayClick(); menu.InvertYClick(); menu.ShowControlsPanelToggle();
        // Headbob, sway and the controls panel save 0 when their toggle is on, while invert Y
        // saves 1; the second menu must turn all four back to the case's value.
        Assert.Equal(new[] { on ? 0 : 1, on ? 0 : 1, on ? 1 : 0, on ? 0 : 1 },
            new[] { "Headbob", "Sway", "InvertY", "ControlsPanelShow" }.Select(k => EpicPrefs.GetInt(k)));
        Assert.All(Toggles(Started(SettingsScene.Menu())), t => Assert.Equal(on, t.isOn));
    }

    static float Mixer(AudioMixer mixer, string name) { mixer.GetFloat(name, out float v); return v; }

    [Fact]
    public void VolumeSlidersSetTheMixerAndMuteFromMinus20()
    {
        Inventory menu = Started(SettingsScene.Menu());
        Assert.Equal((0f, -10f), (Mixer(menu.mixerMain, "Main"), Mixer(menu.mixerMusic, "CarRadio")));
        menu.mainVolSlider.value = -5f; menu.SetMasterVolume(menu.mainVolSlider);
        // A music slider at -20 mutes the mixer at -80 while the pref keeps -20. The car radio at
        // -19.5 passes through unchanged, so the cut starts at -20, and a restart mutes music
        // again from the stored pref.
        menu.musicVolSlider.value = -20f; menu.SetMusicVolume(menu.musicVolSlider);
        menu.carRadioVolSlider.value = -19.5f; menu.SetCarRadioVolume(menu.carRadioVolSlider);
        Assert.Equal(new[] { -5f, -80f, -19.5f }, new[] { Mixer(menu.mixerMain, "Main"), Mixer(menu.mixerMusic, "Music"), Mixer(menu.mixerMusic, "CarRadio") });
        Assert.Equal(new[] { -5f, -20f, -19.5f }, new[] { "MainVol", "MusicVol", "CarRadioVol" }.Select(k => EpicPrefs.GetFloat(k)));
        Assert.Equal(-80f, Mixer(Started(SettingsScene.Menu()).mixerMusic, "Music"));
    }

    [Theory]
    [InlineData("polish", SupportedLanguages.Polish)]
    [InlineData("chinese", SupportedLanguages.ChineseSimplified)]
    [InlineData("english", SupportedLanguages.English)]
    public void SetLanguageSwitchesAndRereadsTheLabels(string name, SupportedLanguages language)
    {
        // German is set first so every case must switch language. The label is cleared so only
        // SetLanguage can refill it, with the 50 m distance the page starts with.
        BridaVo.Manager.SetCurrentLanguage(SupportedLanguages.German);
        Inventory menu = Started(SettingsScene.Menu());
        menu.shadowDText.text = "";
        menu.SetLanguage(name);
        Assert.Equal(language, BridaVo.Manager.GetCurrentLanguage());
        Assert.Equal("shadow_distance (50m)", menu.shadowDText.text);
    }

    [Fact]
    public void StatsPageShowsTheSavedCounts()
    {
        SPrefs.SetInt("StolenItems", 7);
        SPrefs.SetInt("LocksOpened", 3);
        SPrefs.SetInt("TotalEarned", 1200);
        Rig rig = SettingsScene.Game();
        Engine.Step();
        Inventory inv = rig.PS.invScript;
        inv.OpenStats();
        Assert.Equal(new[] { "stolen_items: 7", "locks_opened: 3", "total_earned: 1200$" }, new[] { inv.stolenItemsTxt.text, inv.locksOpenedTxt.text, inv.totalEarnedTxt.text });
        // Showing stats leaves only the fifth of the six option pages active.
        Assert.Equal(new[] { false, false, false, false, true, false }, inv.OptionButtons.Select(o => o.activeSelf));
    }

    [Fact]
    public void QuitToMenuDropsTheSessionsStolenCountAndPickedList()
    {
        // The session starts with 4 stolen items. Raising it to 9 during play and then quitting
        // puts it back to 4 and empties the picked list before the main menu scene loads.
        SPrefs.SetInt("StolenItems", 4);
        Rig rig = SettingsScene.Game();
        Engine.Step();
        Inventory inv = rig.PS.invScript;
        inv.QuitAskk();
        Assert.True(inv.QuitAsk.activeSelf);
        inv.RefuseQuit();
        Assert.False(inv.QuitAsk.activeSelf);
        Picked_Items_List picked = Object.FindObjectOfType<Picked_Items_List>();
        picked.AddNewItem("ring", 10, 3, false, "ring");
        SPrefs.SetInt("StolenItems", 9);
        inv.QuitGame();
        Engine.Step();
        Assert.Equal(4, SPrefs.GetInt("StolenItems"));
        Assert.Empty(picked.picked_items);
        Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitToDesktopAndRestart()
    {
        // The main menu scene is registered at build index 0, so ResetLvl has a scene to load
        // after the quit-to-desktop request is flagged.
        Engine.RegisterScene("MainMenuNew", 0, () => { });
        Rig rig = SettingsScene.Game();
        Engine.Step();
        rig.PS.invScript.QuitGameDesktop();
        Assert.True(Engine.QuitRequested);
        rig.PS.invScript.ResetLvl();
        Engine.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AxisEntryShowsTheActionAndRebindsInvertsAndTunesIt()
    {
        KeyAxisEntry entry = Engine.Build(() =>
        {
            new GameObject("Controls").AddComponent<ControlsSettings>();
            return Wiring.Wire(new GameObject("Entry").AddComponent<KeyAxisEntry>());
        });
        // Every Selectable, inactive ones included, is switched on so the entry's key buttons,
        // invert toggle and sliders can be found and clicked.
        foreach (Selectable s in Object.FindObjectsOfType<Selectable>(true)) s.gameObject.SetActive(true);
        KeyAxisAction action = new KeyAxisAction();
        action.SetPositiveKey(KeyCode.D);
        action.SetNegativeKey(KeyCode.A);
        action.SetSensivity(0.5f);
        entry.SetupByAxisAction(action);
        // Ordered by name, the buttons read A then D, so keys[1] is the positive key; the second
        // slider holds the 0.5 sensitivity.
        KeyButton[] keys = Object.FindObjectsOfType<KeyButton>().OrderBy(b => b.name).ToArray();
        Assert.Equal(new[] { "A", "D" }, keys.Select(b => b.keyText.text));
        AxisSlider[] sliders = Object.FindObjectsOfType<AxisSlider>().OrderBy(s => s.name).ToArray();
        Assert.Equal(new[] { 0.1f, 0.5f }, sliders.Select(s => s.Value));

        // Clicking the positive button and stepping puts it into listening, and the next key
        // tapped becomes the action's positive key.
        Assert.True(Engine.Click(keys[1].gameObject));
        Engine.Step();
        Engine.Tap(KeyCode.L);
        Assert.Equal((KeyCode.L, "L"), (action.PositiveKey, keys[1].keyText.text));
        Assert.True(Engine.Click("invertToggle"));
        Assert.True(action.IsInverted);
        sliders[1].Value = 0.9f;
        Assert.Equal(0.9f, action.Sensivity);
    }
}
