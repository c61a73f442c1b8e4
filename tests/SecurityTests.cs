/*
 * Drives the heist security devices through small built scenes: safes, ATMs, the cable panel, the
 * PDA hijack, security cameras and fuse boxes. Each test builds a rig with Heist helpers, then
 * plays the device with simulated keys, clicks and frame steps through Engine, and checks
 * component state, tags, SPrefs and logs. The helpers Atm and Pda build shared scenes and leave
 * the device in the atm and device fields for later checks. Most tests end by checking that the
 * player's movement component (PMB) is back on once the minigame closes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Safes, ATMs, the cable panel, the PDA hijack, security cameras, fuse boxes.</summary>
public class SecurityTests : EngineTest
{
    [Fact]
    public void DiallingTheCombinationOpensTheSafeAndAWrongTurnResetsIt()
    {
        // These locals are filled inside the setup callbacks so the test body can reach the
        // objects built there.
        SafeMaster sm = null;
        SafeCrack safe = null;
        GameObject go = null;
        // sm is read in the first callback but only created in the second, so this test relies on
        // the second callback running before the first.
        Rig rig = Heist.Player(r =>
        {
            sm.PS = r.PS;
            Heist.Prompts(r.PS.SafeCrackInfo, 2);
            go = Heist.Box("Safe", "Safe", Heist.Front);
            go.AddComponent<HighlightPlus.HighlightEffect>();
            safe = go.AddComponent<SafeCrack>();
            safe.DisplayTxts = new[] { "?", "?", "?" };
            safe.DoorObj = new GameObject("SafeDoor").transform;
            Wiring.Wire(safe);
        }, () =>
        {
            sm = new GameObject("SafeMaster") { tag = "SafeMaster" }.AddComponent<SafeMaster>();
            sm.Checkmarks = Heist.Many<Image>(3);
            sm.Arrows = Heist.Many<Image>(2);
            sm.safeNrTxt = Heist.Many<Text>(3);
            sm.safeNrString = new string[3];
            Wiring.Wire(sm, "PS", "SC");
        });
        // Holds the key until the given checkmark lights, failing after 20 s. It then releases the
        // key and steps one frame, so the release is seen before the next dial starts.
        void Dial(KeyCode key, int mark)
        {
            Engine.SetKey(key, true);
            Assert.True(Engine.RunUntil(() => sm.Checkmarks[mark].enabled, 20f));
            Engine.SetKey(key, false);
            Engine.Step();
        }
        // Pressing E at the safe opens the crack view and puts the player into lockpicking.
        Heist.Press(KeyCode.E);
        Assert.True(sm.isEnabled && rig.PS.isLockpicking);
        Dial(KeyCode.D, 0);
        Assert.Equal(safe.FirstRotationNr.ToString(), safe.DisplayTxts[0]);
        // Holding D again after mark 0 is lit overshoots the number: the mark must clear within 2
        // s and the player's noise must rise above 0.9.
        Engine.SetKey(KeyCode.D, true);
        Assert.True(Engine.RunUntil(() => !sm.Checkmarks[0].enabled, 2f));
        Engine.SetKey(KeyCode.D, false);
        Assert.True(rig.PS.MakeNoise > 0.9f);
        Engine.Run(0.6f);

        // After the reset, the full combination is dialled from mark 0: right (D), left (A), right
        // (D).
        Dial(KeyCode.D, 0);
        Dial(KeyCode.A, 1);
        Dial(KeyCode.D, 2);
        // The door transform is read first because the SafeCrack component is destroyed on
        // success, and safe.DoorObj could not be read afterwards.
        Transform door = safe.DoorObj;
        Assert.True(Engine.RunUntil(() => door.CompareTag("Door"), 1f));
        // Unity's overloaded == makes a destroyed component compare equal to null, which is how
        // the removal of SafeCrack is checked.
        Assert.True(safe == null);
        Assert.Equal("Untagged", go.tag);
        Assert.False(go.GetComponent<BoxCollider>().enabled);
        // After 1.3 s the crack view has closed: lockpicking ends and the crack camera is off.
        Engine.Run(1.3f);
        Assert.False(rig.PS.isLockpicking);
        Assert.False(sm.crackCamera.enabled);
    }

    /// <summary>
    /// Set by Atm's setup callback so tests can check the ATM's tag and enable/disable objects
    /// after the helper returns.
    /// </summary>
    ATM_Object atm;

    /// <summary>
    /// Builds an ATM whose code digits go up to max_number 5 over 3 buttons, with an alarm of the
    /// given seconds and two money spawns. It also builds a minigame prefab of five rows of three
    /// Number_Buttons, where row 4 is the last row. It then presses E and runs 0.5 s, so the
    /// minigame is open on return.
    /// </summary>
    Rig Atm(int seconds)
    {
        Rig rig = Heist.Player(r =>
        {
            Heist.Police(r);
            Heist.Prompts(r.PS.Hack_ATM_Info, 2);
            GameObject go = Heist.Box("ATM", "ATM", Heist.Front);
            go.AddComponent<HighlightPlus.HighlightEffect>();
            atm = go.AddComponent<ATM_Object>();
            atm.max_number = 5;
            atm.max_buttons = 3;
            atm.max_time = seconds;
            atm.prefs_to_set = "ATM_1";
            atm.max_times_spawn = 2;
            atm.money_prefab = Heist.Prefab("Money");
            atm.money_prefab.AddComponent<Rigidbody>();
            atm.clankSound = Heist.Prefab("Clank");
            atm.clankSound.AddComponent<AudioSource>();
            // Wire returns the ATM. Its ToEnable starts inactive so the unlock can be seen
            // switching it on.
            Wiring.Wire(atm).ToEnable.SetActive(false);

            GameObject game = Heist.Prefab("ATMGame");
            ATM_Minigame_Manager m = game.AddComponent<ATM_Minigame_Manager>();
            m.all_rows = new List<Row_Object>();
            for (int i = 0; i < 5; i++)
            {
                Row_Object row = new GameObject("Row" + i).AddComponent<Row_Object>();
                row.transform.SetParent(game.transform, false);
                row.gameObject.AddComponent<CanvasGroup>();
                row.gameObject.AddComponent<Image>();
                row.manager = m;
                row.last_row = i == 4;
                row.accept_button = row.gameObject.AddComponent<Button>();
                row.row_buttons = new List<Number_Button>();
                for (int b = 0; b < 3; b++)
                {
                    GameObject slot = new GameObject("Slot" + i + b);
                    slot.transform.SetParent(row.transform, false);
                    slot.AddComponent<Button>();
                    slot.AddComponent<ClickableObject>();
                    Number_Button nb = slot.AddComponent<Number_Button>();
                    nb.number_txt = slot.AddComponent<Text>();
                    nb.click_sound = slot.AddComponent<AudioSource>();
                    row.row_buttons.Add(nb);
                }
                m.all_rows.Add(row);
            }
            // The assignments inside the array initializer both set the manager's unlock and alarm
            // views and build them. Both start hidden.
            foreach (GameObject view in new[] { m.unlock_image = new GameObject("Unlocked"), m.alarm_image = new GameObject("Alarm") })
            {
                view.transform.SetParent(game.transform, false);
                view.SetActive(false);
            }
            Wiring.Wire(m, "assigned_ATM");
            // The spawner instantiates this prefab when the ATM is used, and the test later finds
            // that instance with FindObjectOfType.
            Wiring.Wire(new GameObject("ATM MINIGAME").AddComponent<ATM_Minigame_Spawner>()).minigame_prefab = game;
        });
        Heist.Press(KeyCode.E, 0.5f);
        return rig;
    }

    /// <summary>
    /// Clicks the slot until it shows the digit. The loop also ends as soon as Engine.Click returns
    /// false.
    /// </summary>
    static void Set(Number_Button slot, int digit)
    {
        while (slot.current_number != digit && Engine.Click(slot.gameObject)) { }
    }

    [Fact]
    public void TheRightCodeEmptiesTheATMAfterAWrongRow()
    {
        Rig rig = Atm(75);
        Assert.False(rig.PMB.enabled);
        ATM_Minigame_Manager m = Object.FindObjectOfType<ATM_Minigame_Manager>();
        // The code is three distinct digits, as the next two checks demand.
        var code = m.random_numbers;
        Assert.Equal(3, code.Count);
        Assert.Equal(3, new HashSet<int>(code).Count);

        // Example guess: 5 in slot 0, code[2] in slot 1 and code[0] in slot 2. The expected
        // colours are red, yellow, yellow. Slot 0 is red because 5 is not expected among the code
        // digits. The other two slots are yellow because each holds a right digit in the wrong
        // place.
        int[] guess = { 5, code[2], code[0] };
        for (int i = 0; i < 3; i++) Set(m.all_rows[0].row_buttons[i], guess[i]);
        m.Accept();
        Color[] seen = m.all_rows[0].row_buttons.ConvertAll(b => b.number_txt.color).ToArray();
        Assert.Equal(new[] { Color.red, Color.yellow, Color.yellow }, seen);
        // A wrong row leaves the ATM tagged and locked.
        Assert.True(atm.CompareTag("ATM"));

        // The second row gets the exact code, which unlocks the ATM. It also untags it, swaps
        // ToDisable for ToEnable and queues the "ATM_1" mission string.
        for (int i = 0; i < 3; i++) Set(m.all_rows[1].row_buttons[i], code[i]);
        m.Accept();
        Assert.True(m.unlock_image.activeSelf);
        Assert.Equal("Untagged", atm.tag);
        Assert.False(atm.ToDisable.activeSelf);
        Assert.True(atm.ToEnable.activeSelf);
        Assert.Contains("ATM_1", rig.GM.mission_strings_to_set);
        Engine.Run(3f);
        Assert.True(rig.PMB.enabled);
        // Only instantiated copies are named "Money(Clone)", so the money prefab's own Rigidbody
        // is not counted. Two copies match max_times_spawn = 2.
        Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Rigidbody>(), b => b.name == "Money(Clone)").Length);
    }

    [Fact]
    public void WhenTheAlarmTimerRunsOutThePoliceAreCalled()
    {
        Rig rig = Atm(11);
        ATM_Minigame_Manager m = Object.FindObjectOfType<ATM_Minigame_Manager>();
        // With max_time 11, the timer text starts at 11s. After 2 s it reads 9s and is wrapped in
        // a red color tag.
        Assert.Equal("Alarm in: 11s", m.alarm_txt.text);
        Engine.Run(2f);
        Assert.Equal("Alarm in: <color=red>9s</color>", m.alarm_txt.text);
        Assert.True(Engine.RunUntil(() => m.alarm_image.activeSelf, 10f));
        // The police chase is not yet on when the alarm view appears. It must start within the
        // next 2 s.
        Assert.False(rig.PS.isPoliceChase);
        Assert.True(Engine.RunUntil(() => rig.PS.isPoliceChase, 2f));
        Assert.Contains("POLICE CHASE", Engine.Logs);
        Engine.Run(0.2f);
        Assert.True(rig.PMB.enabled);
        // The minigame object is destroyed 0.2 s after the chase begins, and movement is restored.
        Assert.True(m == null);
    }

    [Fact]
    public void PullingTheThreePoweredCablesDisarmsThePanelAndAWrongPullCallsThePolice()
    {
        SecurityPanel panel = null;
        Rig rig = Heist.Player(r =>
        {
            Heist.Police(r);
            Heist.HackPrompts(r);
            GameObject resident = new GameObject("Resident");
            resident.SetActive(false);
            r.PS.currentPossesionScript.AIs = new[] { resident.AddComponent<AI>() };
            // The panel is a box in front of the player tagged Security_Panel, and it turns off
            // the one camera in CamerasOff.
            panel = Heist.Box("Panel", "Security_Panel", Heist.Front).AddComponent<SecurityPanel>();
            panel.CamerasOff = new[] { Heist.Camera(new Vector3(5f, 3f, 5f)) };
            Wiring.Wire(panel);

            GameObject game = Heist.Prefab("Cables");
            Security_Panel_Minigame m = game.AddComponent<Security_Panel_Minigame>();
            m.slots_scripts = new List<Power_Slot_Minigame>();
            for (int i = 0; i < 4; i++)
            {
                var slot = new Power_Slot_Minigame { slot_power = Rig.Objects(1, "Power"), slot_normal = Rig.Objects(1, "Normal") };
                foreach (GameObject look in new[] { slot.slot_power[0], slot.slot_normal[0] })
                {
                    look.transform.SetParent(game.transform, false);
                    look.AddComponent<Animation>();
                }
                m.slots_scripts.Add(slot);
                // Four click targets sit in a row 0.2 apart at x = -0.3, -0.1, 0.1 and 0.3, height
                // 1.7 and z 0.8, so Pull can aim at each one through the camera.
                Power_Slot_Click pull = Heist.Box("Slot" + i, "Untagged", new Vector3(-0.3f + 0.2f * i, 1.7f, 0.8f)).AddComponent<Power_Slot_Click>();
                pull.transform.localScale = Vector3.one * 0.1f;
                // worldPositionStays is true, so reparenting under the prefab keeps each target
                // where it was placed.
                pull.transform.SetParent(game.transform, true);
                pull.gameObject.AddComponent<HighlightPlus.HighlightEffect>();
                pull.slot_number = i;
                pull.minigameScript = m;
            }
            m.Random_Colors = new Material[6];
            foreach (TextMesh text in new[] { m.text_armed = new GameObject("Armed").AddComponent<TextMesh>(), m.text_calling_police = new GameObject("Calling").AddComponent<TextMesh>() })
                text.transform.SetParent(game.transform, false);
            m.text_calling_police.gameObject.SetActive(false);
            r.GM.alarm_cables_minigame = game;
            Wiring.Wire(m);
        });
        Security_Panel_Minigame Open()
        {
            Heist.Press(KeyCode.E, 0.5f);
            // The spawned minigame is found by this object name, not by type.
            return GameObject.Find("Security Panel Minigame").GetComponent<Security_Panel_Minigame>();
        }
        // Aims the mouse at the first unclicked cable whose slot is powered (or unpowered, as
        // asked) and clicks it. If no cable matches, it does nothing. The slot's power comes from
        // slots_scripts at the target's slot_number.
        void Pull(bool power, Security_Panel_Minigame m)
        {
            foreach (Power_Slot_Click s in Object.FindObjectsOfType<Power_Slot_Click>())
                if (m.slots_scripts[s.slot_number].is_power == power && !s.was_clicked)
                {
                    Engine.SetMousePosition(rig.Cam.WorldToScreenPoint(s.transform.position));
                    Heist.Press(KeyCode.Mouse0, 0f);
                    return;
                }
        }

        Security_Panel_Minigame game = Open();
        Assert.False(rig.PMB.enabled);
        // Exactly three of the panel's four slots are drawn as powered.
        Assert.Equal(3, panel.random_activate.FindAll(p => p).Count);
        // Pulling an unpowered cable first fails the game. It logs FAILURE!, shows the police text
        // and starts a chase, while the panel stays working.
        Pull(false, game);
        Assert.Contains("FAILURE!", Engine.Logs);
        Assert.True(game.text_calling_police.gameObject.activeSelf);
        Assert.True(rig.PS.isPoliceChase);
        Engine.Run(1.3f);
        Assert.True(game == null);
        Assert.True(rig.PMB.enabled && panel.working);

        // The layout is copied before reopening, to show that the second game keeps the panel's
        // earlier draw rather than drawing again.
        var layout = new List<bool>(panel.random_activate);
        game = Open();
        Assert.Equal(layout, game.slots_scripts.ConvertAll(s => s.is_power));
        for (int i = 0; i < 3; i++) Pull(true, game);
        // One frame is stepped after the third pull so the panel's new text is in place before it
        // is read.
        Engine.Step();
        Assert.Equal("Disarmed!", game.text_armed.text);
        Assert.False(panel.working);
        // Disarming turns the listed camera's volumetric light off and gives its body the CamOff
        // material.
        Assert.False(panel.CamerasOff[0].vlb.gameObject.activeSelf);
        Assert.Equal(panel.CamerasOff[0].CamOff, panel.CamerasOff[0].CamBody.material);
        Engine.Run(1.3f);
        Assert.True(game == null);
        Assert.True(rig.PMB.enabled);
    }

    /// <summary>
    /// The camera built by Pda, checked by tests after a hijack succeeds or fails.
    /// </summary>
    SecurityCamera device;

    /// <summary>The PDA hijack game, opened by holding LMB at a camera: letters scroll left along four rows to the carrot.</summary>
    Rig Pda()
    {
        // The PDA screen sits 500 units up. It holds a 20-unit carrot trigger at its origin and a
        // tall, thin PDAFail trigger at x -230, to the left of the carrot, which letters reach
        // once they scroll past it.
        Rig rig = Heist.Player(r =>
        {
            device = Heist.Camera(Heist.Front);
            r.PS.HackingObjects = Rig.Objects(4, "PDAView");
            Transform screen = new GameObject("PDAScreen").transform;
            screen.position = Vector3.up * 500f;
            BoxCollider carrot = Heist.Box("Carrot", "Carrot", Vector3.zero).GetComponent<BoxCollider>();
            BoxCollider miss = Heist.Box("PDAFail", "PDAFail", Vector3.zero).GetComponent<BoxCollider>();
            carrot.size = Vector3.one * 20f;
            miss.size = new Vector3(10f, 400f, 20f);
            foreach (BoxCollider c in new[] { carrot, miss })
            {
                c.isTrigger = true;
                c.transform.SetParent(screen, false);
            }
            miss.transform.localPosition = new Vector3(-230f, -35f, 0f);
            r.PS.carrot = carrot.transform;
            r.PS.SpawnL = new GameObject("Spawner").AddComponent<SpawnLetter>();
            // The letter spawner sits under the game view HackingObjects[1] and places letters
            // under the screen transform. Its two choices are one good and one bad letter.
            r.PS.SpawnL.transform.SetParent(r.PS.HackingObjects[1].transform, false);
            r.PS.SpawnL.Parent = screen;
            r.PS.SpawnL.letter_S = new[] { Letter(r, false), Letter(r, true) };
            Wiring.Wire(r.PS.SpawnL);
        });
        // Selecting the PDA and holding LMB at the camera loads the signal until hacking starts,
        // within 2 s. A further click after the release starts the game.
        rig.PS.SelectPDA();
        Engine.Run(0.5f);
        Engine.SetKey(KeyCode.Mouse0, true);
        Assert.True(Engine.RunUntil(() => rig.PS.isHacking, 2f));
        Engine.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
        Heist.Press(KeyCode.Mouse0);
        Assert.True(rig.PS.HackingObjects[1].activeSelf && rig.PS.playingGame);
        return rig;
    }

    /// <summary>
    /// Builds a letter prefab with a 10-unit box collider and a kinematic Rigidbody. In Unity, a
    /// trigger contact needs a Rigidbody on one of the two colliders, so the body is what lets the
    /// letter meet the carrot and PDAFail triggers.
    /// </summary>
    static GameObject Letter(Rig r, bool bad)
    {
        GameObject go = Heist.Prefab(bad ? "Bad" : "Good");
        go.AddComponent<BoxCollider>().size = Vector3.one * 10f;
        go.AddComponent<Rigidbody>().isKinematic = true;
        LetterMove l = go.AddComponent<LetterMove>();
        l.isBad = bad;
        l.PS = r.PS;
        Wiring.Wire(l);
        return go;
    }

    /// <summary>
    /// Maps a local y to a row index, with rows 50 apart starting at 40: y 40 gives 0, -10 gives 1,
    /// -60 gives 2 and -110 gives 3.
    /// </summary>
    static int Row(Transform t) => Mathf.RoundToInt((40f - t.localPosition.y) / 50f);

    [Fact]
    public void SteeringOntoThirteenSignalsHijacksTheCamera()
    {
        Rig rig = Pda();
        KeyCode held = KeyCode.None;
        // Each frame, the callback first releases any key it held, so every move is a one-frame
        // tap.
        bool done = Engine.RunUntil(() =>
        {
            if (held != KeyCode.None) Engine.SetKey(held, false);
            int at = Row(rig.PS.carrot), to = at;
            // Only letters right of x -160 are considered, nearest first by x. The target is the
            // row of the nearest good letter. If the nearest letter is bad and sits in that row,
            // the target moves on one row, wrapping at 4.
            var ahead = Object.FindObjectsOfType<LetterMove>().Where(l => l.transform.localPosition.x > -160f).OrderBy(l => l.transform.localPosition.x).ToList();
            LetterMove good = ahead.FirstOrDefault(l => !l.isBad);
            if (good != null) to = Row(good.transform);
            if (ahead.Count > 0 && ahead[0].isBad && Row(ahead[0].transform) == to) to = (to + 1) % 4;
            // No key is pressed on a frame just after a release, or when already on target.
            // Otherwise S is used when the target is one or two rows onward in the wrap-around
            // order, and W when it is three. Example: at row 3 with target 1, (1 - 3 + 4) % 4 = 2,
            // so S; at row 0 with target 3, the result is 3, so W.
            held = held != KeyCode.None || to == at ? KeyCode.None : (to - at + 4) % 4 <= 2 ? KeyCode.S : KeyCode.W;
            if (held != KeyCode.None) Engine.SetKey(held, true);
            return !rig.PS.playingGame;
        }, 40f);
        // Success shows view 2 with 13/13 signals, logs ENTERED and disables the camera with 240 s
        // until it re-enables.
        Assert.True(done && rig.PS.HackingObjects[2].activeSelf);
        Assert.Contains("13/13", rig.PS.signalHijackTxt.text);
        Assert.Contains("ENTERED", Engine.Logs);
        Assert.True(device.isDisabled);
        Assert.Equal(240f, device.reenable, 0);
        // Pressing E closes the PDA canvas and gives movement back.
        Heist.Press(KeyCode.E);
        Assert.False(rig.PS.PDACanvas.activeSelf);
        Assert.True(rig.PMB.enabled);
    }

    [Fact]
    public void HoldingThePdaAtAnUnlockedElectricLockLoadsNothing()
    {
        // The lock is created already unlocked, so there is nothing for the PDA to load.
        Rig rig = Heist.Player(r => Heist.Box("ElectricLock", "ElectricLock", Heist.Front).AddComponent<ElectricLock>().locked = false);
        rig.PS.SelectPDA();
        Engine.Run(0.5f);
        Engine.SetKey(KeyCode.Mouse0, true);
        Engine.Run(2f);
        Assert.Equal(0f, rig.PS.loadSignalBar.fillAmount);
        Assert.False(rig.PS.isHacking);
    }

    [Fact]
    public void FiveMissedSignalsLoseTheHijack()
    {
        Rig rig = Pda();
        // Without steering, letters go past the carrot. Five failures must bring up the failure
        // view within 20 s, leaving the camera on.
        Assert.True(Engine.RunUntil(() => rig.PS.HackingObjects[3].activeSelf, 20f));
        Assert.Equal("Failures: 5/5", rig.PS.failuresTxt.text);
        Assert.False(device.isDisabled);
    }

    [Fact]
    public void SpottingACameraRevealsItAndADisabledCameraReturnsAtFastForward()
    {
        SecurityCamera cam = null;
        Rig rig = Heist.Player(r =>
        {
            // A mask of -1 lets the spot ray hit every layer.
            r.PS.SpotNPCMask = -1;
            cam = Heist.Camera(new Vector3(0f, 1.7f, 6f));
        });
        Assert.False(cam.lightCamera.enabled);
        // Middle mouse spots the camera 6 units ahead. This lights it, highlights it, records it
        // in SPrefs and sets the volumetric intensity to 0.25.
        Heist.Press(KeyCode.Mouse2);
        Assert.True(cam.spotted && cam.lightCamera.enabled && cam.highlight.highlighted);
        Assert.Equal(1, SPrefs.GetInt("Camera_101_1"));
        Assert.Equal(0.25f, cam.vlb.intensityGlobal);
        // At 30 units away, the highlight is removed after one frame.
        cam.transform.position = new Vector3(0f, 1.7f, 30f);
        Engine.Step();
        Assert.False(cam.highlight.highlighted);

        cam.DisableCamera(60f);
        Engine.Step();
        Assert.True(cam.isDisabled);
        Assert.False(cam.vlb.gameObject.activeSelf);
        Assert.Equal(cam.CamOff, cam.CamBody.material);
        Assert.Equal(cam.profile_off, cam.highlight.profile);
        // With Time.timeScale at 2, a single frame is enough for the 60 s disable to end. The
        // scale is set back to 1 so later steps run at normal speed.
        Time.timeScale = 2f;
        Engine.Step();
        Time.timeScale = 1f;
        Assert.False(cam.isDisabled);
        Assert.True(cam.vlb.gameObject.activeSelf);
        Assert.Equal(cam.CamOn, cam.CamBody.material);

        // A camera built after the first was spotted reports spotted after one step.
        SecurityCamera known = Engine.Build(() => Heist.Camera(Vector3.one * 9f));
        Engine.Step();
        Assert.True(known.spotted);
    }

    [Fact]
    public void TheFuseBoxCutsCamerasAndLightsUntilItsTimeIsUp()
    {
        FuseBoxSwitch fuse = null;
        LightSwitch lamp = null;
        SelectResidence home = null;
        Rig rig = Heist.Player(r =>
        {
            // The residence is numbered 7 to match the fuse's residence_number and is set as the
            // player's current possession script, so the fuse can register itself on home.FBS.
            home = new GameObject("Home") { tag = "Residence_Script" }.AddComponent<SelectResidence>();
            home.houseNumber = 7;
            r.PS.currentPossesionScript = Wiring.Wire(home);
            lamp = new GameObject("Lamp").AddComponent<LightSwitch>();
            lamp.lightObject = new GameObject("Bulb");
            lamp.lightObject.AddComponent<Light>();
            Wiring.Wire(lamp);
            fuse = Heist.Box("Fuse", "Untagged", Heist.Front).AddComponent<FuseBoxSwitch>();
            fuse.residence_number = 7;
            fuse.timeTurnOff = 4f;
            fuse.OpenRot = new Quaternion(60f, 0f, 0f, 0f);
            fuse.CamerasOff = new[] { Heist.Camera(new Vector3(5f, 3f, 5f)) };
            fuse.lightSwitches = new[] { lamp };
            Wiring.Wire(fuse);
        });
        // An NPC is put in the lamp's room first, so the later check that the lamp is off follows
        // from the power cut.
        lamp.NPC_Entered_Room(true);
        // Pressing E cuts the power. This turns the lamp off, disables the camera, sets home.FBS
        // and swings the switch more than 50° open.
        Heist.Press(KeyCode.E, 0.5f);
        Assert.Equal("Power switch", rig.PS.InteractObjectNameTxt.text);
        Assert.False(lamp.lightObject.activeSelf || lamp.powerOn);
        Assert.True(fuse.CamerasOff[0].isDisabled);
        Assert.Same(fuse, home.FBS);
        Assert.Equal("3s", rig.GM.power_on_time_text.text);
        Assert.True(Quaternion.Angle(Quaternion.identity, fuse.switchObj.localRotation) > 50f);

        // After 3.6 s more, the 4 s cut has run out: the lamp's power is back, FBS is cleared and
        // the camera works again. The switch returns to rest within the following 0.5 s.
        Engine.Run(3.6f);
        Assert.True(lamp.powerOn);
        Assert.Null(home.FBS);
        Assert.False(fuse.CamerasOff[0].isDisabled);
        Engine.Run(0.5f);
        Assert.True(Quaternion.Angle(Quaternion.identity, fuse.switchObj.localRotation) < 1f);
    }
}
