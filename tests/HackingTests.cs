/*
 * Builds the hacking puzzle scene in code and drives it through a player rig to check both ways a
 * hack starts: pressing E at an electric lock, and clicking with the laptop once it has found a
 * security panel. RegisterPuzzle's builder fills the level and puzzle fields, so they can be read
 * only after a hack has loaded the scene. Each set holds three tiles in a row, and the tests solve
 * a set by rotating tiles until the powered first tile connects to the goal tile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The hacking puzzle scene, started from an electric lock or the laptop at a security panel.</summary>
public class HackingTests : EngineTest
{
    /// <summary>
    /// Set by the scene builder on each load. Once the loaded scene is torn down, `level` compares
    /// equal to null through Unity's object equality.
    /// </summary>
    HackingPuzzleLoadLevel level;
    GameManagerPuzzle puzzle;

    /// <summary>The scene "HackingPuzzle": an easy and a medium puzzle of three tiles each (source, middle across, goal).</summary>
    void RegisterPuzzle()
    {
        // The builder runs when a hack loads the scene, which is why the second test finds fresh
        // sets after its second click.
        Engine.RegisterScene("HackingPuzzle", 5, () =>
        {
            GameObject manager = new GameObject("PuzzleManager");
            // The manager is created inactive, so GameManagerPuzzle does not start before the
            // level script has set it up.
            manager.SetActive(false);
            puzzle = manager.AddComponent<GameManagerPuzzle>();
            GameObject dialog = new GameObject("GenericDialog");
            dialog.AddComponent<RectTransform>();
            dialog.transform.SetParent(manager.transform, false);
            dialog.AddComponent<GenericDialog>();
            // Both result dialogs exist under GenericDialog and share the "dialog" tag. After a
            // win, Find shows which of them is active.
            foreach (string name in new[] { "Win", "Lose" })
                new GameObject(name) { tag = "dialog" }.transform.SetParent(dialog.transform, false);
            Wiring.Wire(new GameObject("SoundManager").AddComponent<SoundManager>());

            level = new GameObject("Level").AddComponent<HackingPuzzleLoadLevel>();
            level.PuzzleManager = manager;
            level.electronic_objects = Rig.Objects(2, "Electronic");
            level.puzzlesEasy = new[] { Tiles("Easy") };
            level.puzzlesMedium = new[] { Tiles("Medium") };
            // Both electronic objects start hidden, so the one a hack activates shows which entry
            // point was used: index 0 for the lock, 1 for the laptop.
            foreach (GameObject go in level.electronic_objects) go.SetActive(false);
            // The goal of each difficulty is the last tile (index 2) of its set.
            puzzle.goalTiles = new[] { Tiles(level.puzzlesEasy[0])[2], Tiles(level.puzzlesMedium[0])[2] };
        });
    }

    /// <summary>
    /// Passes true so that tiles under inactive sets are still returned.
    /// </summary>
    static RotatePath[] Tiles(GameObject set) => set.GetComponentsInChildren<RotatePath>(true);

    static GameObject Tiles(string name)
    {
        GameObject set = new GameObject(name);
        set.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            RotatePath tile = new GameObject(name + i).AddComponent<RotatePath>();
            tile.transform.SetParent(set.transform, false);
            // Tiles sit 4 units apart on x (0, 4, 8), and each tile's two ends lie 2 units either
            // side along its local x. Tile 1 starts turned 90°, so its ends are vertical and do
            // not meet tile 0's end at x = 2.
            tile.transform.localPosition = new Vector3(4f * i, 100f, 0f);
            tile.transform.Rotate(0f, 0f, i == 1 ? 90f : 0f);
            tile.isPowered = i == 0;
            tile.click = tile.gameObject.AddComponent<AudioSource>();
            // 4410 samples at 44100 Hz is a 0.1 s click, so the sound is still playing right after
            // a rotation.
            tile.click.clip = AudioClip.Create("click", 4410, 1, 44100, false);
            tile.images = new[] { tile.gameObject.AddComponent<Image>() };
            Transform path = new GameObject("Path").transform;
            path.SetParent(tile.transform, false);
            tile.RandomPaths = new[] { path.gameObject };
            tile.ColliderObj = new Transform[2];
            for (int e = 0; e < 2; e++)
            {
                tile.ColliderObj[e] = new GameObject("End").transform;
                tile.ColliderObj[e].SetParent(path, false);
                tile.ColliderObj[e].localPosition = new Vector3(e == 0 ? -2f : 2f, 0f, 0f);
            }
        }
        return set;
    }

    [Fact]
    public void HackingAnElectricLockSolvesThePuzzleAndOpensItsDoors()
    {
        ElectricLock elock = null;
        Rig rig = Heist.Player(r =>
        {
            Heist.HackPrompts(r);
            elock = Heist.Box("ElectricLock", "ElectricLock", Heist.Front).AddComponent<ElectricLock>();
            elock.doorsToUnlock = new[] { new GameObject("Door").AddComponent<Door>() };
        });
        RegisterPuzzle();
        // Difficulty 1 chooses the easy set, as the following asserts confirm.
        SPrefs.SetInt("HackingDifficulty", 1);
        SPrefs.SetInt("Hacking_Puzzle_Item", 1);
        Heist.Press(KeyCode.E);
        Assert.Same(elock.gameObject, rig.PS.current_hacked_object);
        Assert.False(rig.PMB.enabled);
        Assert.True(level.electronic_objects[0].activeSelf);
        Assert.False(level.puzzlesMedium[0].activeSelf);

        RotatePath[] t = Tiles(level.puzzlesEasy[0]);
        // Each click adds 90°. Tile 2 goes 0→90 and is now vertical. Tile 1 goes 90→180 and is
        // horizontal with ends at x = 2 and 6, so it joins powered tile 0 and turns green.
        t[2].RotateOnClick();
        t[1].RotateOnClick();
        Assert.True(t[1].click.isPlaying);
        Assert.Equal(180f, t[1].transform.eulerAngles.z, 1);
        Engine.Run(0.2f);
        Assert.Equal(Color.green, t[1].images[0].color);
        // Tile 2 is still vertical, so the goal is off and the lock stays locked.
        Assert.False(t[2].isOn);
        Assert.True(elock.locked);

        // Tile 2 reaches 180°, putting its ends at x = 6 and 10 to close the chain, so the Win
        // dialog appears.
        t[2].RotateOnClick();
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Win"));
        Assert.Null(GameObject.Find("Lose"));
        Assert.True(Engine.RunUntil(() => !elock.locked, 2f));
        Assert.Equal("Door", elock.doorsToUnlock[0].tag);
        Assert.True(rig.PMB.enabled);
        Engine.Step();
        // One frame after the win, the puzzle scene's level object has been destroyed.
        Assert.True(level == null);
    }

    [Fact]
    public void TheLaptopFindsAPanelAndItsHackDeactivatesThePanel()
    {
        SecurityPanel panel = null;
        HackingLaptop laptop = null;
        Rig rig = Heist.Player(r =>
        {
            panel = Heist.Box("Panel", "Security_Panel", new Vector3(6f, 1.7f, 8f)).AddComponent<SecurityPanel>();
            panel.difficulty = 1;
            panel.CamerasOff = new[] { Heist.Camera(new Vector3(5f, 3f, 5f)) };
            Wiring.Wire(panel);
            laptop = Wiring.Wire(new GameObject("Laptop").AddComponent<HackingLaptop>());
            laptop.FoundObj.SetActive(false);
            laptop.transform.SetParent(r.Cam.transform, false);
            r.PS.hackerLaptopObj = laptop.gameObject;
            r.PS.isHackingLaptop = true;
        });
        RegisterPuzzle();
        Assert.Same(panel, laptop.panelScript);
        Assert.True(laptop.FoundObj.activeSelf && !laptop.SearchingObj.activeSelf);
        Assert.Equal("10m", laptop.foundPanelDistance.text);

        // The laptop clicks on the panel it found. The panel's difficulty 1 is stored as the
        // hacking difficulty, and electronic object 1 marks a laptop hack.
        Heist.Press(KeyCode.Mouse0);
        Assert.Equal(1, SPrefs.GetInt("HackingDifficulty"));
        Assert.True(level.electronic_objects[1].activeSelf);
        // Quitting the puzzle leaves the panel working and gives movement back.
        puzzle.QuitPuzzle();
        Engine.Step();
        Assert.True(level == null && panel.working && rig.PMB.enabled);

        // The second hack uses the medium set. Its tile 2 already lies flat at 0°, so turning tile
        // 1 from 90° to 180° completes the chain in one click.
        Heist.Press(KeyCode.Mouse0);
        Assert.False(level.puzzlesEasy[0].activeSelf);
        Tiles(level.puzzlesMedium[0])[1].RotateOnClick();
        Assert.True(Engine.RunUntil(() => !panel.working, 2f));
        Assert.False(panel.CamerasOff[0].vlb.gameObject.activeSelf);
        Engine.Step();
        // After the panel is disabled, the laptop goes back to searching.
        Assert.True(laptop.SearchingObj.activeSelf);
    }
}
