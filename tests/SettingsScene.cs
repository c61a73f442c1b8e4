/*
 * Builds the options page's Inventory for the settings tests in two forms. Menu builds a
 * settings-only Inventory inside Engine.Build and returns it. Game builds on Rig.Player, adds a
 * skill manager with ten skills and a picked-items list, and swaps the new Inventory in as the
 * player's. Both go through Make, which wires the Inventory and fills what its settings code
 * reads: post-processing settings, slider ranges, vsync options, and the page, pause and tab
 * arrays. Each setup callback runs last, so a test's changes override these defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>The options page's Inventory: settings-only as in the main menu, or in game on the Rig's player.</summary>
public static class SettingsScene
{
    public static Inventory Menu(System.Action<Inventory> setup = null)
    {
        return Engine.Build(() =>
        {
            Inventory inv = Make(true);
            setup?.Invoke(inv);
            return inv;
        });
    }

    public static Rig Game(System.Action<Rig> setup = null)
    {
        return Rig.Player(r =>
        {
            GameObject skills = new GameObject("Skills") { tag = "SkillManager" };
            skills.AddComponent<Skill_Manager>().skills = Enumerable.Range(0, 10).Select(i => new Skill_Instance()).ToList();
            new GameObject("Picked") { tag = "Picked_Items_List" }.AddComponent<Picked_Items_List>();
            // Game passes false, so only_settings_working is off and the Inventory acts as the
            // in-game one, pointed back at the player below.
            Inventory inv = Make(false);
            inv.PS = r.PS;
            r.PS.invScript = inv;
            // Rig.Player leaves the SaveGame disabled; it is switched on here for the in-game
            // page.
            r.Save.enabled = true;
            setup?.Invoke(r);
        });
    }

    static Inventory Make(bool menu)
    {
        GameObject go = new GameObject("Inventory") { tag = "Inventory" };
        go.AddComponent<CanvasScaler>();
        Inventory inv = go.AddComponent<Inventory>();
        inv.only_settings_working = menu;
        Wiring.Wire(inv);
        // Each profile gets its effects added so the effect toggles, and the tests' GetSetting
        // calls, find a setting to read and switch.
        inv.SSR_volume.profile.AddSettings<ScreenSpaceReflections>();
        inv.General_Volume.profile.AddSettings<ChromaticAberration>();
        inv.General_Volume.profile.AddSettings<Bloom>();
        inv.General_Volume.profile.AddSettings<MotionBlur>();
        Range(inv.fovSlider, 40, 100);
        Range(inv.UISlider, 1, 10);
        Range(inv.shadowSlider, 0, 150);
        Range(inv.LODSlider, 0, 2);
        foreach (Slider s in new[] { inv.mainVolSlider, inv.musicVolSlider, inv.carRadioVolSlider }) Range(s, -80, 0);
        inv.vsyncDropdown.options = new[] { "1", "2", "off" }.Select(t => new Dropdown.OptionData(t)).ToList();
        inv.OptionButtons = Rig.Objects(6, "Page");
        inv.PauseObjects = Rig.Objects(4, "Pause");
        inv.GameButtons = Rig.Objects(6, "Tab").Select(o => o.AddComponent<Image>()).ToArray();
        return inv;
    }

    static void Range(Slider s, float min, float max)
    {
        s.maxValue = max;
        s.minValue = min;
    }
}
