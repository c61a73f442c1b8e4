/*
 * Plays the car features through the scene that CarScene builds: each test adds its own car parts,
 * minigames and flags in the setup callback, then advances engine time, taps keys, moves the mouse
 * and asserts on game state. Interact taps E for one frame. EnterAndStart taps it twice, with
 * engine time run before, between and after the taps. Checks that depend on elapsed time use value
 * ranges, or RunUntil with a timeout, rather than exact frame counts.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Stealing and driving cars.</summary>
public class CarTests : EngineTest
{
    [Fact]
    public void EnterStartCrashAndLeaveTheCar()
    {
        CarCrash crash = null;
        // The car stands at z 3, so the seat prompt's local z of -2 puts it at world (0, 1.7, 1),
        // and the sit point's local (0, 1, -3) puts it at world (0, 1, 0).
        CarScene s = CarScene.Build(c =>
        {
            c.DoorL.OpenOnStart = true;
            c.Car.is_player_car = true;
            crash = Wiring.Wire(c.Car.gameObject.AddComponent<CarCrash>());
            crash.rigidbody = c.Car.GetComponent<Rigidbody>();
            crash.CrashClips = new[] { Resources.Load<AudioClip>("crash") };
            crash.repairAnim.gameObject.AddComponent<UnityEngine.UI.Text>();
            // The van is the obstacle for the crash: it stands 21 m ahead of the car (z 24 against
            // 3), in line with the car's forward drive.
            GameObject van = new GameObject("Van", typeof(BoxCollider));
            van.tag = "AICar";
            van.transform.position = new Vector3(0f, 0.7f, 24f);
        });
        Engine.Run(0.5f);
        CarScene.Interact();
        // The first E press is expected to seat the player, stop movement and leave no collider on
        // the player enabled.
        Assert.Same(s.Car, s.PS.current_vehicle);
        Assert.True(s.PS.is_in_vehicle && !s.PS.PMB.canMove);
        Assert.DoesNotContain(s.PS.GetComponents<Collider>(), c => c.enabled);
        Engine.Run(1f);
        CarScene.Interact();
        // Car lights are switched on in the game manager before the engine starts, so the main
        // light, switched off during the scene build, is expected to be on once the engine runs.
        s.R.GM.car_lights_on = true;
        Engine.Run(1.5f);
        Assert.True(s.Car.engine_running && s.Car.main_light_object.activeSelf);
        Assert.Same(s.Car.sit_transform, s.PS.transform.parent);

        Engine.SetKey(KeyCode.W, true);
        // W is held until the first damage is recorded; RunUntil returns false if that takes
        // longer than 5 s.
        Assert.True(Engine.RunUntil(() => s.R.GM.carDamagesValue > 0, 5f));
        Engine.SetKey(KeyCode.W, false);
        Engine.Run(1f);
        // After a further second the damage must lie between 101 and 150. Both texts are built
        // from the same value: a damage of 120 gives "-120$" and "repair_cost: 120$".
        Assert.InRange(s.R.GM.carDamagesValue, 101, 150);
        Assert.Equal("-" + s.R.GM.carDamagesValue + "$", s.R.GM.carDamagesTxt.text);
        Assert.Contains(s.PS.warningSpawner.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "repair_cost: " + s.R.GM.carDamagesValue + "$");
        // The repair is charged to the player: moneyAm of -25 goes with repairCosts of 25.
        Assert.InRange(s.PS.moneyAm, -30, -20);
        Assert.Equal(-s.PS.moneyAm, s.R.GM.repairCosts);

        // A third E press gets the player out; the checks wait 1.5 s.
        CarScene.Interact();
        Engine.Run(1.5f);
        Assert.False(s.PS.is_in_vehicle || s.Car.engine_running);
        Assert.Null(s.PS.transform.parent);
        Assert.True(s.PS.PMB.canMove && s.R.PCB.allowRotation);
        Assert.All(s.PS.GetComponents<Collider>(), c => Assert.True(c.enabled));

        // After leaving, S moves the player more than 3 m in 2 s while the car stays within 0.1 m,
        // so the input no longer drives the car.
        Vector3 player = s.PS.transform.position, car = s.Car.transform.position;
        Engine.SetKey(KeyCode.S, true);
        Engine.Run(2f);
        Engine.SetKey(KeyCode.S, false);
        Assert.True(Vector3.Distance(player, s.PS.transform.position) > 3f);
        Assert.True(Vector3.Distance(car, s.Car.transform.position) < 0.1f);
    }

    [Fact]
    public void DisarmTheAlarmLyingUnderTheCarOrSetItOff()
    {
        CarAlarm alarm = null;
        CarAlarmMinigame game = null;
        GameObject arrow = null;
        CarScene s = CarScene.Build(c =>
        {
            c.Car.has_alarm = true;
            // The alarm sits at world (0, 1.7, 0.8): car z 3 plus local z -2.2.
            alarm = Wiring.Wire(CarScene.Part(c.Car.gameObject, "Alarm", new Vector3(0f, 1.7f, -2.2f), true).AddComponent<CarAlarm>());
            alarm.lie_down_transform.SetPositionAndRotation(new Vector3(0f, 0.5f, 0f), Quaternion.Euler(60f, 0f, 0f));
            GameObject ui = new GameObject("AlarmGame");
            // The minigame starts hidden and far from the car, at (50, 5, 50), so nothing of it is
            // in the player's view before it opens.
            ui.SetActive(false);
            ui.transform.position = new Vector3(50f, 5f, 50f);
            game = Wiring.Wire(ui.AddComponent<CarAlarmMinigame>());
            game.checkmarks = new[] { game.clickOnImg, game.clickOnImg, game.clickOnImg };
            c.PS.CarAlarmMinigame = ui;
            CheckIfArrowOn zone = CarScene.Part(ui, "Zone", Vector3.zero, false).AddComponent<CheckIfArrowOn>();
            zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            zone.carAlarmMinigame = game;
            // The arrow starts 3 m to the right of the zone, so the first click is made off the
            // target.
            arrow = CarScene.Part(ui, "Arrow", Vector3.right * 3f, true, true);
            arrow.tag = "Car_Alarm_Arrow";
        });
        Engine.Run(0.5f);
        // E at the alarm is expected to open the minigame and the control hint at index 1 within
        // 1.2 s.
        CarScene.Interact();
        Engine.Run(1.2f);
        Assert.True(game.gameObject.activeSelf && s.PS.ControlsObjects[1].activeSelf);

        // A click with the arrow off the zone fails: the alarm goes off, the main light comes on
        // and the minigame closes.
        Engine.Tap(KeyCode.Mouse0);
        Engine.Run(0.2f);
        Assert.True(s.Car.alarm_flashing && s.Car.main_light_object.activeSelf);
        Assert.False(game.gameObject.activeSelf);
        // After 8 s the alarm stops, the player is expected back at (0, 1, 0) with movement
        // re-enabled.
        Engine.Run(8f);
        Assert.False(s.Car.alarm_flashing);
        Assert.Equal(new Vector3(0f, 1f, 0f), s.PS.transform.position);
        Assert.True(s.PS.PMB.enabled);

        CarScene.Interact();
        Engine.Run(1.2f);
        // The second attempt puts the arrow on the zone's centre, and three clicks are expected to
        // disarm the alarm.
        arrow.transform.localPosition = Vector3.zero;
        for (int i = 0; i < 3; i++)
        {
            Engine.Tap(KeyCode.Mouse0);
            Engine.Run(0.2f);
        }
        Assert.False(s.Car.has_alarm || alarm.alarm_icon_floating.activeSelf);
        // The disarmed alarm loses its tag as well as the car's has_alarm flag.
        Assert.Equal("Untagged", alarm.tag);
    }

    [Fact]
    public void DrillALockedCarDoorOpen()
    {
        DrillingCarDoor drill = Engine.Build(() => Wiring.Wire(new GameObject("Drilling Car Door Minigame").AddComponent<DrillingCarDoor>()));
        LockedCarDoor door = null;
        // One second of sound: 44100 samples at 44100 Hz, one channel.
        drill.drillSound.clip = AudioClip.Create("drill", 44100, 1, 44100, false);
        CarScene s = CarScene.Build(c =>
        {
            c.Car.has_alarm = true;
            Wiring.Wire(CarScene.Part(c.Car.gameObject, "Alarm", Vector3.zero, false).AddComponent<CarAlarm>());
            // The locked door sits at world (0, 1.7, 0.8) with a body of its own, so the player's
            // ray reports the door.
            door = CarScene.Part(c.Car.gameObject, "LockedDoor", new Vector3(0f, 1.7f, -2.2f), true, true).AddComponent<LockedCarDoor>();
            // Two usable requirement prompts go under the drill prompt object.
            CarScene.Prompts(c.PS.drillDoorInfo, 2);
        });
        Engine.Run(0.5f);
        CarScene.Interact();
        Assert.True(drill.isDrilling && s.PS.isLockpicking);
        Engine.SetMouseButton(0, true);
        Engine.Run(1.5f);
        // After 1.5 s with the button held, progress must be 50 to 55, about 33 to 37 per second,
        // so the next 1.5 s is expected to reach the end.
        Assert.InRange(drill.status, 50f, 55f);
        Assert.True(drill.drillSound.isPlaying && drill.DrillAnim.transform.localPosition.z < 0f);
        Engine.Run(1.5f);
        Engine.SetMouseButton(0, false);
        // door converts to false once its LockedCarDoor component is destroyed, while the
        // GameObject remains and carries the tag "Door".
        Assert.False(drill.isDrilling || door);
        Assert.Equal("Door", door.gameObject.tag);
        // This car has an alarm, so a drilled door is expected to set it off.
        Assert.True(s.Car.alarm_flashing);
    }

    [Fact]
    public void HotWireTheCarWithCables()
    {
        CablesMinigame game = null;
        CableMinigame opener = Engine.Build(() =>
        {
            game = Wiring.Wire(new GameObject("Cables").AddComponent<CablesMinigame>());
            game.gameObject.SetActive(false);
            // The hole panel stands at world z 1.2, and its three holes sit at local x -0.4, 0 and
            // 0.4.
            game.transform.position = new Vector3(0f, 1.45f, 1.2f);
            game.holeNumbers = new int[3];
            game.cables = new Transform[3];
            game.holeScripts = new HighlightHole[3];
            for (int i = 0; i < 3; i++)
            {
                game.cables[i] = new GameObject("Cable").transform;
                game.holeScripts[i] = Wiring.Wire(CarScene.Part(game.gameObject, "Hole", new Vector3(i * 0.4f - 0.4f, 0f, 0f), true).AddComponent<HighlightHole>());
                game.holeScripts[i].holeNr = i;
                game.holeScripts[i].minigameScript = game;
            }
            CableMinigame m = Wiring.Wire(new GameObject("CableMinigame").AddComponent<CableMinigame>());
            m.mainScript = game;
            return m;
        });
        CarScene s = CarScene.Build(c =>
        {
            // The wheel demands the cables minigame; the opener gets the player script, and one
            // usable prompt is placed under its info object.
            c.DoorL.OpenOnStart = true;
            c.Wheel.minigame_cables_active = true;
            opener.PS = c.PS;
            CarScene.Prompts(c.PS.CablesInfo, 1);
        });
        Engine.Run(0.5f);
        CarScene.Interact();
        Engine.Run(1f);
        // The second press, at the wheel, opens the cables game and the control hint at index 9.
        CarScene.Interact();
        Assert.True(game.gameObject.activeSelf && s.PS.ControlsObjects[9].activeSelf);

        // holeNumbers[n] chooses which hole is clicked n-th. Clicking positions 1, 0, 2 breaks the
        // order, so "BAD" is expected in the log; each click first waits up to 2 s for any reset
        // to finish.
        foreach (int hole in new[] { 1, 0, 2 })
        {
            Engine.RunUntil(() => !game.resetting, 2f);
            CarScene.ClickAt(game.holeScripts[game.holeNumbers[hole]]);
        }
        Assert.Contains("BAD", Engine.Logs);
        // 2.5 s after the failure, progress is back at the first hole and the engine is still off.
        Engine.Run(2.5f);
        Assert.Equal(0, game.currentHole);
        Assert.False(s.Car.engine_running);

        // Clicking positions 0, 1, 2 in order is expected to log "SUCCESS", start the engine,
        // close the game and restore the wheel's tag.
        for (int hole = 0; hole < 3; hole++)
        {
            Engine.RunUntil(() => !game.resetting, 2f);
            CarScene.ClickAt(game.holeScripts[game.holeNumbers[hole]]);
        }
        Assert.Contains("SUCCESS", Engine.Logs);
        Engine.Run(1.5f);
        Assert.True(s.Car.engine_running && !game.gameObject.activeSelf);
        Assert.Equal("SteeringWheel", s.Wheel.tag);
    }

    [Fact]
    public void HackTheCarWithThePdaVoltagePuzzle()
    {
        Voltage_Minigame game = Engine.Build(() =>
        {
            Voltage_Minigame v = Wiring.Wire(new GameObject("Voltage").AddComponent<Voltage_Minigame>());
            v.activate_obj.SetActive(false);
            v.voltageTxt = v.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            v.reqVoltageTxt = new GameObject("Required").AddComponent<TMPro.TextMeshProUGUI>();
            // There is a single puzzle, so the random pick logged as "RAND: 0" can only be index
            // 0; its three values are 2 each and the required voltage is 13.
            v.random_games.Add(new Random_Voltage { Nrs = new System.Collections.Generic.List<int> { 2, 2, 2 }, theVoltage = 13 });
            v.selectedConnections = new int[3];
            v.right_buttons = new Right_Button[3];
            for (int i = 0; i < 3; i++)
            {
                Voltage_Button b = Wiring.Wire(new GameObject("Left").AddComponent<Voltage_Button>());
                // Each left button gets three connection objects from the rig.
                b.connections.AddRange(Rig.Objects(3));
                v.left_buttons_list.Add(b);
                v.right_buttons[i] = new GameObject("Right").AddComponent<Right_Button>();
                v.right_buttons[i].connectionNr = i;
                v.right_buttons[i].minigameScript = v;
            }
            return v;
        });
        CarScene s = CarScene.Build(c =>
        {
            c.Wheel.minigame_pda_active = true;
            CarScene.Prompts(c.PS.hack_PDA_prompt, 2);
        });
        Engine.Run(0.5f);
        CarScene.Interact();
        Assert.True(game.activate_obj.activeSelf && s.PS.isLockpicking);
        Assert.Contains("RAND: 0", Engine.Logs);
        Assert.Equal("13", game.reqVoltageTxt.text);

        // Each round clicks every right button once. Rounds 0 and 1 must fail, and each failure
        // closes the window and sets the puzzle's voltage to 12. Round 2 leaves the loop before
        // the fail checks.
        for (int round = 0; round < 3; round++)
        {
            foreach (Right_Button b in game.right_buttons) b.OnClickedd();
            if (round == 2) break;
            Assert.True(game.failObject.activeSelf);
            game.CloseFailWindow();
            game.random_games[0].theVoltage = 12;
        }
        // The required text reads "12" at the end, although it read 13 on opening, so the
        // requirement is read from random_games again after a change.
        Assert.Equal("12", game.reqVoltageTxt.text);
        Assert.True(game.wonObject.activeSelf);
        // One second after the win, the minigame is hidden, lockpicking has ended and the engine
        // runs.
        Engine.Run(1f);
        Assert.False(game.activate_obj.activeSelf || s.PS.isLockpicking);
        Assert.Equal("SteeringWheel", s.Wheel.tag);
        Assert.True(s.Car.engine_running);
    }

    [Fact]
    public void CloneTheOwnersKeySignalThenUnlockAndStartTheCar()
    {
        Keyfob fob = null;
        GameObject owner = null;
        LockedCarDoor door = null;
        CarScene s = CarScene.Build(c =>
        {
            c.DoorL.OpenOnStart = true;
            c.Wheel.signal_required = true;
            c.Car.has_alarm = true;
            Wiring.Wire(CarScene.Part(c.Car.gameObject, "Alarm", Vector3.zero, false).AddComponent<CarAlarm>());
            door = CarScene.Part(c.Car.gameObject, "Door", new Vector3(0.8f, 1.7f, -3f), true, true).AddComponent<LockedCarDoor>();
            door.gameObject.AddComponent<Door>().isCarDoor = true;
            door.gameObject.AddComponent<AudioSource>();
            door.requires_signal = true;
            // The drilling minigame exists but is disabled, so it gets no Update.
            new GameObject("Drilling Car Door Minigame").AddComponent<DrillingCarDoor>().enabled = false;
            fob = Wiring.Wire(new GameObject("Keyfob").AddComponent<Keyfob>());
            fob.PS = c.PS;
            fob.cam = c.PS.cam;
            fob.unlock_car_door.clip = AudioClip.Create("beep", 44100, 1, 44100, false);
            c.PS.isKeyfob = true;
            c.PS.SpotNPCMask = ~0;
            // The owner stands at world (0, 1.7, 0.5), just in front of the seat prompt at z 1,
            // with a solid body that rays report; its AI is disabled so its Update does not run.
            owner = CarScene.Part(c.Car.gameObject, "Owner", new Vector3(0f, 1.7f, -2.5f), true, true);
            owner.tag = "NPC";
            AI ai = owner.AddComponent<AI>();
            ai.enabled = false;
            ai.assigned_car = c.Car;
        });
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.Mouse0);
        // A click with the key fob must catch the car's signal within 2.1 s; the catch shows the
        // signal timer and raises the hijack warning.
        Assert.True(Engine.RunUntil(() => fob.catched_car, 2.1f));
        Assert.True(fob.signal_timer_object.activeSelf);
        Assert.Same(s.Car, fob.car_script);
        Assert.Contains(s.PS.warningSpawner.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "car_signal_hijacked");
        Engine.Run(2f);
        // Two seconds later the timer text must read 178 s.
        Assert.Equal("car_signal: 178s", fob.signalTimerTxt.text);
        Assert.True(Engine.RunUntil(() => fob.green_light.activeSelf, 1f));
        Assert.Equal(Color.green, fob.green_mat.GetColor("_EmissionColor"));

        // The owner is deactivated so that it no longer stands between the player and the car.
        owner.SetActive(false);
        // Mouse X of 45 for one frame turns the player toward the locked door at world (0.8, 1.7,
        // 0), to the right of the seat prompt.
        Engine.SetAxis("Mouse X", 45f);
        Engine.Step();
        Engine.SetAxis("Mouse X", 0f);
        CarScene.Interact();
        // Unlocking with the cloned signal retags the door, plays the unlock sound and clears the
        // alarm without setting it off.
        Assert.Equal("Door", door.gameObject.tag);
        Assert.True(fob.unlock_car_door.isPlaying);
        Assert.False(s.Car.has_alarm || s.Car.alarm_flashing);

        // Turning back by -45 faces the seat again; entering and the wheel press then start the
        // engine, after which the fob lets go of the car and the wheel no longer requires the
        // signal.
        Engine.SetAxis("Mouse X", -45f);
        Engine.Step();
        Engine.SetAxis("Mouse X", 0f);
        CarScene.Interact();
        Engine.Run(1f);
        CarScene.Interact();
        Engine.Run(1f);
        Assert.True(s.Car.engine_running);
        Assert.False(fob.catched_car || s.Wheel.signal_required);
    }

    [Fact]
    public void SitInAndLeaveAParkedCar()
    {
        OtherCarController other = null;
        CarScene s = CarScene.Build(c =>
        {
            // The parked car stands at x 3, so its parts' local x of -3 puts them at world x 0, in
            // front of the player. The seat resolves to world (0, 1, 0) and the exit point to (-1,
            // 1, 0).
            GameObject car = new GameObject("Parked", typeof(BoxCollider), typeof(SCC_Drivetrain), typeof(SCC_Inputs));
            car.transform.position = new Vector3(3f, 0f, 0f);
            other = car.AddComponent<OtherCarController>();
            other.enterCarObj = CarScene.Part(car, "Enter", new Vector3(-3f, 1.7f, 1f), true);
            other.exitCarObj = CarScene.Part(car, "Exit", new Vector3(-3f, 1.7f, 1f), true);
            other.enterCarObj.tag = other.exitCarObj.tag = "EnterOtherCar";
            other.leftDoor = CarScene.Part(car, "Door", new Vector3(-3f, 1.7f, 1.5f), true).AddComponent<Door>();
            other.leftDoor.gameObject.AddComponent<AudioSource>();
            other.leftDoor.useVectorRotation = other.leftDoor.OpenOnStart = true;
            other.sittingPos = CarScene.Part(car, "Seat", new Vector3(-3f, 1f, 0f), false).transform;
            other.GetOutPos = CarScene.Part(car, "Out", new Vector3(-4f, 1f, 0f), false).transform;
            Wiring.Wire(other);
        });
        Engine.Run(0.5f);
        CarScene.Interact();
        // Sitting in makes the player inside with movement stopped, and both the character
        // controller and the capsule collider disabled.
        Assert.True(other.isInCar && s.PS.isInside && !s.PS.PMB.canMove);
        Assert.False(s.PS.GetComponent<CharacterController>().enabled || s.PS.GetComponent<CapsuleCollider>().enabled);
        Engine.Run(0.5f);
        // Half a second later the door is expected closed and tagged "Door".
        Assert.False(other.leftDoor.isOpen);
        Assert.Equal("Door", other.leftDoor.tag);

        // Two presses 0.2 s apart are expected to get the player out.
        CarScene.Interact();
        Engine.Run(0.2f);
        CarScene.Interact();
        Assert.False(other.isInCar || s.PS.isInside);
        // The yaw must equal 270 when rounded to one decimal place.
        Assert.Equal(270f, s.PS.transform.eulerAngles.y, 1);
        Engine.Run(1f);
        // After a second the player stands at the exit point: car x 3 plus local x -4 gives -1.
        Assert.Equal(new Vector3(-1f, 1f, 0f), s.PS.transform.position);
        Assert.True(s.PS.PMB.canMove && s.PS.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void TheRadioPlaysWhileDrivingSkipsPausesAndMutes()
    {
        Radio radio = null;
        CarScene s = CarScene.Build(c =>
        {
            c.DoorL.OpenOnStart = true;
            radio = Wiring.Wire(c.Car.gameObject.AddComponent<Radio>());
            radio.car_controller = c.Car;
            // Each clip lasts 10 s: 441000 samples at 44100 Hz.
            radio.clips = new[] { AudioClip.Create("a", 441000, 1, 44100, false), AudioClip.Create("b", 441000, 1, 44100, false) };
            // PassTime is disabled and its camera object hidden before the test starts.
            new GameObject("PassTime").AddComponent<PassTime>().enabled = false;
            Wiring.Wire(Object.FindObjectOfType<PassTime>()).cam_object.SetActive(false);
        });
        s.EnterAndStart();
        AudioClip song = radio.source.clip;
        Assert.NotNull(song);
        Assert.True(radio.source.isPlaying);
        // Once the engine runs, a clip must be playing at a volume from 0.75 to 0.8.
        Assert.InRange(radio.source.volume, 0.75f, 0.8f);

        // N skips to another clip, which starts playing at once.
        Engine.Tap(KeyCode.N);
        Assert.NotSame(song, radio.source.clip);
        Assert.True(radio.source.isPlaying);

        song = radio.source.clip;
        // A time scale of 0 pauses the radio for one frame; restoring it resumes the same clip.
        Time.timeScale = 0f;
        Engine.Step();
        Assert.False(radio.source.isPlaying);
        Time.timeScale = 1f;
        Engine.Step();
        Assert.Same(song, radio.source.clip);
        Assert.True(radio.source.isPlaying);

        // A police chase mutes the radio within one frame.
        s.PS.isPoliceChase = true;
        Engine.Step();
        Assert.Equal(0f, radio.source.volume);
    }

    [Fact]
    public void ThirdPersonCameraFollowsAndOrbitsTheCar()
    {
        JCGCameraControl orbit = null;
        CarScene s = CarScene.Build(c =>
        {
            c.DoorL.OpenOnStart = true;
            c.Car.tpp_character.AddComponent<Animation>();
            orbit = c.Tpp.manual_cam_control = new GameObject("Orbit").AddComponent<JCGCameraControl>();
            // The orbit camera keeps 6 m from its target; the check at 992 compares that distance
            // to three decimal places.
            orbit.StartDistance = 6f;
        });
        s.EnterAndStart();
        // C switches to third person. The choice is stored under "TPP", the main cameras are off,
        // and the follow script, the orbit camera and the minimap all target the car.
        Engine.Tap(KeyCode.C);
        Assert.True(SPrefs.GetBool("TPP"));
        Assert.False(s.R.Cam.enabled || s.Tpp.exclamationCameraMain.enabled);
        Assert.True(s.Tpp.objActivate.activeSelf && s.Tpp.standard_cam_script.enabled);
        Assert.Same(s.Car.transform, s.Tpp.standard_cam_script.player);
        Assert.Same(s.Car.gameObject, orbit.Target);
        Assert.Same(s.Car.gameObject, s.R.GM.minimapScript.m_Target);

        Engine.Run(1f);
        // Half a second of Mouse X at 1 hands control to the orbit camera, which must have turned
        // more than 40 by then.
        Engine.SetAxis("Mouse X", 1f);
        Engine.Run(0.5f);
        Engine.SetAxis("Mouse X", 0f);
        Assert.True(orbit.AlwaysRotateWithMouseMovement && !s.Tpp.standard_cam_script.enabled);
        Assert.True(orbit.xMovement > 40f);
        Assert.Equal(6f, Vector3.Distance(orbit.transform.position, s.Car.transform.position), 3);
        // After 2.5 s without mouse movement the standard follow camera takes over again.
        Engine.Run(2.5f);
        Assert.True(s.Tpp.standard_cam_script.enabled && !orbit.AlwaysRotateWithMouseMovement);

        // A second C switches back to first person and restores both cameras.
        Engine.Tap(KeyCode.C);
        Assert.False(SPrefs.GetBool("TPP") || s.Tpp.objActivate.activeSelf);
        Assert.True(s.R.Cam.enabled && s.Tpp.exclamationCameraMain.enabled);
    }
}
