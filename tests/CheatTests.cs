/*
 * Exercises the hidden cheat console and the invisibility toggle through the player's Inventory
 * and player-script fields, stepping the engine between inputs. Each console code is applied by
 * writing it into cheatsField and then calling EndCheatEdit. The results are read back from money,
 * the resident's AI, the log text under the field, the picked-items list and the active scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The hidden cheat console and the invisibility toggle.</summary>
public class CheatTests : EngineTest
{
    [Fact]
    public void CheatConsoleGivesMoneyHighlightsResidentsAndLevelsUp()
    {
        Rig rig = SettingsScene.Game(r =>
        {
            new GameObject("Resident").AddComponent<AI>().enabled = false;
            Wiring.Wire(new GameObject("Jobs") { tag = "JobManager" }.AddComponent<JobManager>());
            r.GM.load_random_BGs = new Sprite[1];
            r.GM.tips.TipNames = r.GM.tips.TipContents = new[] { "" };
            r.GM.tips.TipImages = new Sprite[1];
            // Parenting the log Text under cheatsField is what lets GetComponentInChildren find it
            // when the applied-cheat list is checked.
            new GameObject("Log").AddComponent<Text>().transform.SetParent(r.PS.invScript.cheatsField.transform);
        });
        Engine.Step();
        Inventory inv = rig.PS.invScript;
        inv.isEnabled = true;
        // Control is held only around the E tap, so Ctrl+E is the chord that opens the console.
        Engine.SetKey(KeyCode.LeftControl, true);
        Engine.Tap(KeyCode.E);
        Engine.SetKey(KeyCode.LeftControl, false);
        Assert.True(inv.cheatsField.gameObject.activeSelf);

        int money = rig.PS.moneyAm;
        // The log gains one line per cheat, in the order the cheats are applied.
        foreach (string code in new[] { "Rich Boi", "Highlight" })
        {
            inv.cheatsField.text = code;
            inv.EndCheatEdit();
        }
        Assert.Equal(money + 25000, rig.PS.moneyAm);
        Assert.True(Object.FindObjectOfType<AI>().alwaysHighlighted);
        Assert.Equal("- Money cheat (25k$) \n- Tenants highlight 24/7 \n", inv.cheatsField.GetComponentInChildren<Text>().text);
        Assert.Contains("Money cheat!", Engine.Logs);
        Assert.Contains("Tenants highlighted!", Engine.Logs);

        // With 120 of 200 XP, the level-up cheat queues the shortfall, 200 - 120 = 80, as a single
        // mission item.
        rig.PS.currentXPPoints = 120f;
        rig.PS.nextLevelPoints = 200f;
        inv.cheatsField.text = "Level Me Up";
        inv.EndCheatEdit();
        Assert.Equal(("mission", 80), Object.FindObjectOfType<Picked_Items_List>().picked_items.Select(p => (p.item_name, p.add_xp)).Single());
        Assert.Equal(0, SPrefs.GetInt("CurrentLocation"));
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 5f));
    }

    [Fact]
    public void InvisibilityZeroesNoiseAndSightEachFrame()
    {
        Rig rig = Rig.Player();
        Engine.Step();
        rig.PS.InvisibleOnOff();
        Assert.Equal("Tryb niewidzialności <color=green>(Wł.)</color>", rig.PS.invisibleButtonTxt.text);
        // Setting noise and sight after the toggle and then stepping shows that invisibility
        // forces these values to zero every frame, not only at the moment it is switched on.
        rig.PS.MakeNoise = 2f;
        rig.PS.isSeenByNPC = true;
        Engine.Step();
        Assert.Equal((0f, false, 0f, 0f), (rig.PS.MakeNoise, rig.PS.isSeenByNPC, rig.PS.detectDistance, rig.PS.addConcernNPC));

        rig.PS.InvisibleOnOff();
        Assert.Equal((false, "Tryb niewidzialności <color=red>(Wył.)</color>"), (rig.PS.isInvisible, rig.PS.invisibleButtonTxt.text));
        rig.PS.MakeNoise = 2f;
        rig.PS.isSeenByNPC = true;
        Engine.Step();
        // Once visible again, the same values survive a step unchanged.
        Assert.True(rig.PS.MakeNoise > 1f && rig.PS.isSeenByNPC);
    }
}
