/*
 * Checks the day clock and what depends on it: time text, car lights, night lamps, emissive glow,
 * fog, sun shadows, sleeping to a chosen hour, rain and wind audio, window blinds, the hideout
 * radio and the heist board. Tests load the world player through WorldScene and set the hour
 * directly on the sky module with SetClock. They build extra scene objects inside Engine.Build,
 * then step or run the engine before asserting. Several tests move the clock more than once, so
 * each assertion reflects the hour last set.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>S18: time, weather and hideout life.</summary>
public class TimeTests : EngineTest
{
    /// <summary>
    /// skyTime is the fraction of a 1440 minute day. The extra half minute puts the clock in the
    /// middle of the requested minute, so a reading that rounds down still lands on it. For
    /// example, 19:05 gives 1145.5 / 1440 ≈ 0.7955.
    /// </summary>
    static void SetClock(Rig rig, int hour, int minute = 0)
    {
        rig.GM.sky_module.skyTime = (hour * 60 + minute + 0.5f) / 1440f;
    }

    /// <summary>
    /// Car lights are expected on at 19:05 and 04:48 and off at noon. The time text is zero-padded
    /// to two digits.
    /// </summary>
    [Theory]
    [InlineData(19, 5, "19:05", true)]
    [InlineData(4, 48, "04:48", true)]
    [InlineData(12, 0, "12:00", false)]
    public void TheSkyClockGivesTheTimeAndCarLights(int hour, int minute, string text, bool lights)
    {
        Rig rig = WorldScene.Player(session: true);
        SetClock(rig, hour, minute);
        // One step lets the game read the new sky time before the hour, minute and text are
        // checked.
        Engine.Step();
        Assert.Equal(hour, rig.GM.currentHour);
        Assert.Equal(minute, rig.GM.currentMinute);
        Assert.Equal(text, rig.GM.timeOfDayReal);
        Assert.Equal(lights, rig.GM.car_lights_on);
    }

    [Fact]
    public void NightLightsFogAndShadowsFollowTheHour()
    {
        Rig rig = WorldScene.Player(session: true);
        SetClock(rig, 21);
        Light sun = null;
        GameObject lamp = null;
        Material glow = null;
        Engine.Build(() =>
        {
            lamp = new GameObject("NightLamp");
            lamp.tag = "NightLight";
            DayNightTime dnt = new GameObject("DayNight").AddComponent<DayNightTime>();
            dnt.LightObjects = new GameObject[0];
            // Resources.Load returns the Glow material asset, so its emission colour can be read
            // back after DayNightTime changes it.
            dnt.Materials = new[] { glow = Resources.Load<Material>("Glow") };
            Directional_Intensity di = new GameObject("Sun").AddComponent<Directional_Intensity>();
            di.directional = sun = di.gameObject.AddComponent<Light>();
            // The sun starts at 0.2, below min_intensity 0.5, and the night check expects no
            // shadow at that level.
            sun.intensity = 0.2f;
            di.min_intensity = 0.5f;
            di.shadow_intensity = 0.8f;
        });
        Engine.Run(0.5f);
        int hours = rig.PS.totalHoursPassed;
        Assert.True(lamp.activeSelf);
        Assert.Equal(Color.white * 3, glow.GetColor("_EmissionColor"));
        Assert.Equal(0f, sun.shadowStrength);

        // The test expects a single increment of totalHoursPassed for the jump from 21:00 to noon.
        SetClock(rig, 12);
        sun.intensity = 1f;
        Engine.Run(5f);
        Assert.False(lamp.activeSelf);
        Assert.Equal(Color.black, glow.GetColor("_EmissionColor"));
        Assert.Equal(hours + 1, rig.PS.totalHoursPassed);
        Assert.InRange(rig.GM.fog_intensity, 0.1f, 0.35f);
        // At full intensity the shadow strength should settle between 0.3 and just under
        // shadow_intensity 0.8. Dimming the sun back to 0.2 should lower it again.
        Assert.InRange(sun.shadowStrength, 0.3f, 0.79f);
        float shadow = sun.shadowStrength;
        sun.intensity = 0.2f;
        Engine.Run(2f);
        Assert.True(sun.shadowStrength < shadow);
    }

    [Fact]
    public void SleepingInBedPassesTimeToTheChosenHour()
    {
        Rig rig = WorldScene.Player(r =>
        {
            r.GM.sky_module.gameObject.SetActive(true);
        }, session: true);
        SetClock(rig, 10);
        Bed bed = null;
        PassTime pass = Engine.Build(() =>
        {
            bed = Wiring.Wire(WorldScene.Ahead(rig, "Bed", "Bed").AddComponent<Bed>());
            // Lay2Pos is where the player is expected to be 2.5 s after pressing E. StandPoint is
            // set but not checked.
            bed.Lay1Pos.position = new Vector3(0f, 1.2f, 2f);
            bed.Lay2Pos.position = new Vector3(0f, 1.2f, 3f);
            bed.StandPoint.position = new Vector3(1f, 1f, 0f);
            PassTime p = Wiring.Wire(new GameObject("PassTime").AddComponent<PassTime>(), "PS");
            p.main_object.AddComponent<AudioSource>();
            // main_object starts hidden. Using the bed is expected to show it together with
            // cam_object while the main camera is off.
            p.main_object.SetActive(false);
            p.actualTimeTxt.transform.SetParent(new GameObject("Clock").transform);
            p.bed = bed;
            return p;
        });
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        // Right after E, the main canvas alpha drops to 0 and rig.PMB and rig.PCB are disabled.
        Assert.Equal(0f, rig.PS.MainCanvas.GetComponent<CanvasGroup>().alpha);
        Assert.False(rig.PMB.enabled || rig.PCB.enabled);
        Engine.Run(2.5f);
        Assert.True(Vector3.Distance(rig.PS.transform.position, bed.Lay2Pos.position) < 0.5f);
        Assert.True(pass.main_object.activeSelf && pass.cam_object.activeSelf && !rig.Cam.enabled);

        // Each Pluss adds one hour to the target, so two calls from 10:00 give 12:00.
        pass.Pluss();
        pass.Pluss();
        Assert.Equal("12:00", pass.currentTime.text);
        // While passing, the game runs at 1.4 times speed with the sky increment raised to 0.04.
        // That is 100 times the 0.0004 it returns to when the target hour is reached and timeScale
        // falls back to 1.
        pass.PassStart();
        Engine.Step();
        Assert.Equal(1.4f, Time.timeScale);
        Assert.Equal(0.04f, rig.GM.sky_module.automaticIncrementSpeed);
        Assert.True(pass.StopBut.gameObject.activeSelf && !pass.PassBut.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => Time.timeScale == 1f, 5f));
        Assert.Equal(12, rig.GM.currentHour);
        Assert.Equal(0.0004f, rig.GM.sky_module.automaticIncrementSpeed);
        Assert.True(pass.PassBut.gameObject.activeSelf);

        // QuitIt restores the main camera and rig.PCB at once. rig.PMB, the cursor lock and the
        // canvas alpha come back within 0.6 s.
        pass.QuitIt();
        Assert.False(pass.main_object.activeSelf);
        Assert.True(rig.Cam.enabled && rig.PCB.enabled);
        Engine.Run(0.6f);
        Assert.True(rig.PMB.enabled && rig.PS.cursorLock);
        Assert.Equal(1f, rig.PS.MainCanvas.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void SpaceInTheCarAtAParkingLotOpensPassTime()
    {
        Rig rig = WorldScene.Player(r =>
        {
            GameObject seat = new GameObject("Car");
            // The seat object stays inactive, so the CarController's own update never runs. It
            // only marks a current vehicle that is the player's car.
            seat.SetActive(false);
            r.PS.current_vehicle = Wiring.Wire(seat.AddComponent<CarController>());
            r.PS.current_vehicle.is_player_car = true;
        }, session: true);
        CanvasGroup prompt = null;
        PassTime pass = Engine.Build(() =>
        {
            prompt = new GameObject("PASS TIME PROMPT").AddComponent<CanvasGroup>();
            // The parking trigger and the PlayerCarTrigger box share the point 20 units ahead, so
            // the car is inside the lot from the first physics step and the prompt shows.
            GameObject lot = WorldScene.Point(0f, 1f, 20f).gameObject;
            lot.AddComponent<BoxCollider>().isTrigger = true;
            lot.AddComponent<Parking>().cam_pos = WorldScene.Point(0f, 5f, 20f);
            GameObject car = WorldScene.Point(0f, 1f, 20f).gameObject;
            car.tag = "PlayerCarTrigger";
            car.AddComponent<BoxCollider>();
            car.AddComponent<Rigidbody>().isKinematic = true;
            PassTime p = Wiring.Wire(new GameObject("PassTime").AddComponent<PassTime>(), "PS");
            p.main_object.SetActive(false);
            p.actualTimeTxt.transform.SetParent(new GameObject("Clock").transform);
            return p;
        });
        Engine.Run(0.5f);
        Assert.Equal(1f, prompt.alpha);
        Engine.Tap(KeyCode.Space);
        Assert.True(pass.main_object.activeSelf && !rig.PCB.enabled && !rig.PS.cursorLock);
        // The pass-time camera moves to the lot's cam_pos.
        Assert.Equal(new Vector3(0f, 5f, 20f), pass.cam_object.transform.position);
    }

    [Fact]
    public void RainAndWindPlayOutdoorsAndSoftenIndoors()
    {
        Rig rig = WorldScene.Player(session: true);
        SetClock(rig, 12);
        RainManager rain = null;
        Nature_Ambient_Manager nature = null;
        Engine.Build(() =>
        {
            rain = new GameObject("Rain").AddComponent<RainManager>();
            rain.PS = rig.PS;
            Wiring.Wire(rain);
            nature = Wiring.Wire(new GameObject("Nature").AddComponent<Nature_Ambient_Manager>());
            // All six ambient sources start silent, so the volumes checked after 15 s show only
            // what the managers faded them to.
            foreach (AudioSource a in new[] { rain.normalRainSource, rain.insideRainSource, rain.normalWindSource, rain.insideWindSource, nature.daySound, nature.nightSound })
                a.volume = 0f;
            GameObject house = WorldScene.Point(0f, 1f, 30f).gameObject;
            house.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 10f);
            house.GetComponent<BoxCollider>().isTrigger = true;
            // A 10 x 4 x 10 trigger at z 30 acts as the building. With activateReverb set,
            // entering it switches the global reverb to Cave.
            house.AddComponent<IsInBuilding>().activateReverb = true;
        });
        Engine.Step();
        rain.BeginRain();
        rain.BeginWind();
        rain.ActivateThunder();
        Assert.True(rain.is_raining && rain.is_windy && rain.RainParticle.isPlaying);
        Assert.Equal(0.007f, rain.thunderScript.probability);
        Assert.Equal(0.7f, rain.wind_zone.windMain);
        Assert.Equal(0.8f, rain.wind_zone.windTurbulence);
        Engine.Run(15f);
        Assert.InRange(rain.normalRainSource.volume, 0.6f, 0.62f);
        Assert.InRange(rain.normalWindSource.volume, 0.25f, 0.27f);
        Assert.True(rain.insideRainSource.volume <= 0f && rain.insideWindSource.volume <= 0f);
        Assert.True(rain.wet_decal_main.Settings.Saturation > 0.1f);
        Assert.InRange(nature.daySound.volume, 0.34f, 0.36f);
        Assert.InRange(nature.nightSound.volume, 0f, 0.01f);

        // With the player in the building, outdoor rain should drop to about 0.19 and indoor rain
        // rise to about 0.81 within 15 s. Wind and day ambience soften as well.
        rig.PS.transform.position = new Vector3(0f, 1f, 30f);
        Engine.Run(15f);
        Assert.True(rig.PS.isInside && rain.RainTriggerInside.activeSelf);
        Assert.Equal(AudioReverbPreset.Cave, rig.PS.GlobalReverb.reverbPreset);
        Assert.InRange(rain.normalRainSource.volume, 0.18f, 0.2f);
        Assert.InRange(rain.insideRainSource.volume, 0.8f, 0.82f);
        Assert.InRange(rain.normalWindSource.volume, 0.09f, 0.1f);
        Assert.InRange(nature.daySound.volume, 0.03f, 0.04f);
        // Vector3.up lies outside the building, and 0.2 s is enough for isInside and the reverb to
        // reset.
        rig.PS.transform.position = Vector3.up;
        Engine.Run(0.2f);
        Assert.False(rig.PS.isInside);
        Assert.Equal(AudioReverbPreset.Off, rig.PS.GlobalReverb.reverbPreset);

        // StopRain and StopWind take effect immediately, without stepping the engine.
        rain.StopRain();
        rain.StopWind();
        Assert.False(rain.is_raining || rain.is_windy || rain.RainParticle.isPlaying);
        Assert.Equal(0f, rain.thunderScript.probability);
        Assert.Equal(0.3f, rain.wind_zone.windMain);
        Assert.Equal(0.5f, rain.wind_zone.windTurbulence);
    }

    [Fact]
    public void BlindsCloseAtNightOpenByDayAndStayOpenOnceDisabled()
    {
        Rig rig = WorldScene.Player();
        // At 22:00 the blinds should close within about 2 s and the window should lose its Window
        // tag.
        SetClock(rig, 22);
        Window_Blinds blinds = Engine.Build(() =>
        {
            Window_Blinds b = new GameObject("Blinds").AddComponent<Window_Blinds>();
            b.window = new GameObject("Window").AddComponent<Door>();
            b.window.tag = "Window";
            b.blinds_anim = b.gameObject.AddComponent<Animation>();
            WorldScene.Clip(b.blinds_anim, "blinds closed");
            WorldScene.Clip(b.blinds_anim, "blinds open");
            return b;
        });
        Engine.Run(2.1f);
        Assert.True(blinds.blinds_anim.IsPlaying("blinds closed"));
        Assert.Equal("Untagged", blinds.window.tag);
        SetClock(rig, 12);
        // An open window holds the blinds in place during the day. Only after it closes do they
        // open and the Window tag return.
        blinds.window.isOpen = true;
        Engine.Run(2f);
        Assert.Equal("Untagged", blinds.window.tag);
        blinds.window.isOpen = false;
        Engine.Run(2f);
        Assert.True(blinds.blinds_anim.IsPlaying("blinds open"));
        Assert.Equal("Window", blinds.window.tag);
        SetClock(rig, 22);
        // After SetOff, the 22:00 clock no longer closes the blinds and the tag stays Window.
        blinds.SetOff();
        Engine.Run(2f);
        Assert.Equal("Window", blinds.window.tag);
    }

    [Fact]
    public void TheHideoutRadioSwitchesAndDucksForThePcAndPhone()
    {
        Rig rig = WorldScene.Player();
        HideoutRadio radio = Engine.Build(() =>
        {
            HideoutRadio r = Wiring.Wire(WorldScene.Ahead(rig, "Radio", "HideoutRadio").AddComponent<HideoutRadio>());
            // Two silent 10 s clips (441000 samples at 44100 Hz) give the radio distinct songs, so
            // a restart can be seen choosing a different clip.
            r.randomClips = new[] { AudioClip.Create("SongA", 441000, 1, 44100, false), AudioClip.Create("SongB", 441000, 1, 44100, false) };
            r.gameObject.AddComponent<HighlightPlus.HighlightEffect>();
            return r;
        });
        Engine.Run(0.5f);
        AudioClip first = radio.radioSource.clip;
        Assert.True(radio.radioSource.isPlaying);
        // The first E switches the radio off, and the second switches it back on with the other
        // song.
        Engine.Tap(KeyCode.E);
        Engine.Run(1f);
        Assert.False(radio.radioSource.isPlaying);
        Engine.Tap(KeyCode.E);
        Assert.True(radio.radioSource.isPlaying);
        Assert.NotSame(first, radio.radioSource.clip);
        // While on the PC, the HideoutVolume mixer parameter should ease to about -5 over 8 s. A
        // phone call lowers it further, to about -7.
        rig.PS.isOnPC = true;
        Engine.Run(8f);
        Assert.True(radio.mixerr.GetFloat("HideoutVolume", out float pc));
        Assert.InRange(pc, -5f, -4.95f);
        rig.PS.having_phone_convo = true;
        Engine.Run(8f);
        radio.mixerr.GetFloat("HideoutVolume", out float phone);
        Assert.InRange(phone, -7f, -6.95f);
    }

    [Fact]
    public void TheHeistBoardSaysHeistsAreUnavailable()
    {
        Rig rig = WorldScene.Player(r =>
        {
            // The warning spawner is activated and its text template gets an Animation and a Text.
            // The spawned copy is found by the template's name plus "(Clone)".
            r.PS.warningSpawner.gameObject.SetActive(true);
            r.PS.warningSpawner.textObject.AddComponent<Animation>();
            r.PS.warningSpawner.textObject.AddComponent<UnityEngine.UI.Text>();
            WorldScene.Ahead(r, "Board", "HeistBoard");
        });
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        GameObject warning = GameObject.Find(rig.PS.warningSpawner.textObject.name + "(Clone)");
        Assert.Equal("heist_unavailable", warning.GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(warning.activeSelf);
    }
}
