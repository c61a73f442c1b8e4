/*
 * Drives the stealth systems through whole scenes and checks their visible outcomes: how visible
 * and audible the thief is, which warning shows and what gets reported, hiding, a resident's
 * hourly routine and senses, break-in discovery and the gas detector. Each test configures fields
 * in the setup lambda given to Town.Scene or Town.Resident, advances the engine, then asserts on
 * the rig's player state, movement and camera components and on the resident's AI fields. Each
 * InlineData row is one case that pairs an input combination with its expected numbers. Named
 * event counts are read back through Town.Count.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Stealth state, hiding, residents' routine and senses, break-ins, gas detector.</summary>
public class StealthTests : EngineTest
{
    /// <summary>
    /// Rows combine crouch, forward movement and light. Standing and walking in light gives detect
    /// distance 25, added concern 15 and a noise fill of about 0.4 with no illegal flag. Crouching
    /// always sets the suspicious_info warning, and crouching while walking in light gives 17 and
    /// 12.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, 8f, 6f, 0f, false)]
    [InlineData(false, true, true, 25f, 15f, 0.4f, false)]
    [InlineData(true, false, false, 8f, 4f, 0f, true)]
    [InlineData(true, true, true, 17f, 12f, 0f, true)]
    public void StanceMovementAndLightSetHowVisibleTheThiefIs(bool crouch, bool move, bool lit, float detect, float concern, float noise, bool illegal)
    {
        // A skyTime of 0.5 is the lit case and 0.9 the dark one, and the last assertion ties the
        // eye icon to this choice.
        Rig rig = Town.Scene(r => r.GM.sky_module.skyTime = lit ? 0.5f : 0.9f);
        Engine.Run(0.5f);
        // A single LeftControl tap is all that puts the thief into the crouched rows.
        if (crouch) Engine.Tap(KeyCode.LeftControl);
        Engine.SetKey(KeyCode.W, move);
        Engine.Run(1f);
        Assert.Equal(detect, rig.PS.detectDistance);
        Assert.Equal(concern, rig.PS.addConcernNPC);
        // Compared to one decimal place, so any fill that rounds to 0.4 passes the moving row.
        Assert.Equal(noise, rig.PS.noiseIndicator.fillAmount, 1);
        Assert.Equal(illegal, rig.PS.illegal);
        Assert.Equal(illegal ? "suspicious_info" : "", rig.PS.illegalTxt.text);
        Assert.Equal(lit, rig.PS.EyeIcon.alpha > 0.5f);
    }

    /// <summary>
    /// The warning text follows the worst current act: lockpicking outranks trespassing, which
    /// outranks plain suspicion. Concern is 40, 35 and 10 in that order, and only the first two
    /// rows add one Detection.
    /// </summary>
    [Theory]
    [InlineData(true, false, "breakingin_info", 40f, 1)]
    [InlineData(false, true, "trespassing_info", 35f, 1)]
    [InlineData(false, false, "suspicious_info", 10f, 0)]
    public void TheWorstActNamesTheWarningAndOnlyBreakingInOrTrespassingIsReported(bool lockpicking, bool trespassing, string text, float concern, int reported)
    {
        Rig rig = Town.Scene(r => { r.PS.isLockpicking = lockpicking; r.PS.isOnPossesion = trespassing; });
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.LeftControl);
        // Setting the seen flag directly lets a single Step evaluate the warning without any
        // resident watching.
        rig.PS.wasSeenIllegal = true;
        Engine.Step();
        Assert.Equal(text, rig.PS.illegalTxt.text);
        Assert.Equal(concern, rig.PS.concernOtherAI);
        Assert.Equal(reported, Town.Count("Detection"));
    }

    [Fact]
    public void BeingSeenActingSuspiciouslyRaisesTheWarningUntilTheWatcherLooksAway()
    {
        // Possession range is set and the alert gets a clip so that illegalAlert can actually play
        // once the thief is seen.
        Rig rig = Town.Scene(r => { r.PS.isInPossesionRange = true; r.PS.illegalAlert.clip = Town.Clip(); Town.Wall(); });
        AI ai = Town.Resident(new Vector3(0f, 1f, 4f), a => { a.isOnPossesion = false; a.isOnPossesionRange = true; Town.Eyes(a); });
        Engine.Run(1.2f);
        Engine.Tap(KeyCode.LeftControl);
        // The resident does not see the crouched thief at first, so strafing right with D is what
        // brings the thief into view.
        Assert.False(ai.sees_player);
        Assert.True(Town.Walk(KeyCode.D, () => ai.sees_player));
        Assert.True(Engine.RunUntil(() => rig.PS.illegalAlert.isPlaying, 2f));
        Assert.True(rig.PS.wasSeenIllegal);
        Assert.True(rig.PS.illegal_activity.alpha > 0f);
        Assert.True(rig.PS.EyeRed.alpha > 0f);

        // Once the thief walks out of view, four seconds are enough for the seen flag and the
        // warning overlay to clear.
        Assert.True(Town.Walk(KeyCode.D, () => !ai.sees_player));
        Engine.Run(4f);
        Assert.False(rig.PS.wasSeenIllegal);
        Assert.Equal(0f, rig.PS.illegal_activity.alpha);
    }

    /// <summary>
    /// An unseen entry leaves the collider radius at 0.01, detect distance 1 and concern 6. A seen
    /// entry gives 1.5, 10 and 15, and it also records a police last known location.
    /// </summary>
    [Theory]
    [InlineData(false, 0.01f, 1f, 6f)]
    [InlineData(true, 1.5f, 10f, 15f)]
    public void HideInAHidingSpotAndComeOut(bool seen, float radius, float detect, float concern)
    {
        HidingSpot spot = null;
        Rig rig = Town.Scene(r =>
        {
            // Bit 8 matches the wardrobe's layer 8, so the interaction query can hit the spot when
            // E is pressed.
            r.PS.mask = 1 << 8;
            // The original sensitivity of 4 is halved to 2 while hiding and restored on leaving.
            r.PS.mouseSensitivityOriginal = 4f;
            GameObject go = new GameObject("Wardrobe") { tag = "HidingSpot", layer = 8 };
            go.transform.position = new Vector3(0f, 1.7f, 1.5f);
            go.AddComponent<BoxCollider>();
            spot = go.AddComponent<HidingSpot>();
            spot.move1 = Town.At(new Vector3(0f, 1f, 1f));
            spot.move2 = Town.At(new Vector3(0f, 1f, 1.5f));
            Wiring.Wire(spot);
        });
        Engine.Run(0.5f);
        rig.PS.isSeenByNPC = seen;
        Engine.Tap(KeyCode.E);
        Engine.Run(1f);
        Assert.True(rig.PS.isHiding);
        Assert.True(rig.PS.HidingInfo.activeSelf);
        Assert.Equal(radius, rig.PS.GetComponent<CapsuleCollider>().radius);
        Assert.Equal(0.5f, rig.PS.CC.radius);
        Assert.Equal(detect, rig.PS.detectDistance);
        Assert.Equal(concern, rig.PS.addConcernNPC);
        Assert.False(rig.PMB.enabled);
        Assert.Equal(2f, rig.PCB.mouseSensitivity);
        // Entering moves the thief to within 0.6 of move2, the inner point of the spot.
        Assert.True(Vector3.Distance(rig.PS.transform.position, spot.move2.position) < 0.6f);
        Assert.Equal(seen, rig.PS.PoliceManager.last_known_location != Vector3.zero);

        Engine.Tap(KeyCode.E);
        Engine.Run(1f);
        Assert.False(rig.PS.isHiding);
        // Leaving resets the capsule radius to 0.25, whichever radius hiding had set.
        Assert.Equal(0.25f, rig.PS.GetComponent<CapsuleCollider>().radius);
        Assert.True(rig.PMB.enabled);
        Assert.Equal(4f, rig.PCB.mouseSensitivity);
    }

    /// <summary>
    /// Hours 0, 2 and 3 get behaviour codes 997, 999 and 998, and the test expects sleeping,
    /// sitting in the chair and leaving the house at those hours. Hour 1 keeps its default and
    /// leads to walking toward walkDestinations[0].
    /// </summary>
    [Fact]
    public void AResidentFollowsTheHourlyRoutine()
    {
        Rig rig = Town.Scene();
        Vector3 home = new Vector3(3f, 1f, 4f);
        AI ai = Town.Resident(home, a =>
        {
            a.isOnPossesion = false;
            a.isOnPossesionRange = true;
            a.BehaviourNumber[0] = 997;
            a.BehaviourNumber[2] = 999;
            a.BehaviourNumber[3] = 998;
            a.walkDestinations[0].position = new Vector3(3f, 1f, 8f);
            a.BedPointSit = Town.At(new Vector3(3f, 1f, 4f));
            a.BedPoint = Town.At(new Vector3(3f, 1.5f, 4f));
            a.SitPoints = new[] { Town.At(new Vector3(3f, 1f, 6f)) };
            a.sitNrs = new int[24];
            a.sitAnim = "Chair";
            a.OutPos = Town.At(new Vector3(8f, 1f, 8f));
            a.WalkAnim = "Walk";
            // The flat Walk clip only gives the animation a Walk state, so footstep timing can be
            // checked through its normalizedTime.
            AnimationClip walk = new AnimationClip();
            walk.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 1f, 0f));
            a.NPCAnim.AddClip(walk, "Walk");
        });
        System.Func<float, bool> stepHeard = s => Engine.RunUntil(() => ai.FootstepSource.isPlaying, s);

        Assert.True(Engine.RunUntil(() => ai.isSleeping, 4f));
        Assert.True(Town.Plays(ai.NPCAnim, "Sleep"));
        // Even with the walk clip halfway through, a sleeping resident must play no footstep.
        ai.NPCAnim["Walk"].normalizedTime = 0.5f;
        Assert.False(stepHeard(0.5f));

        rig.GM.currentHour = 1;
        Assert.True(Engine.RunUntil(() => ai.walkingTowards, 3f));
        // The agent's destination must lie within 1.1 of the hour-1 walk destination.
        Assert.True(Vector3.Distance(ai.agent.destination, new Vector3(3f, 1f, 8f)) <= 1.1f);
        Assert.True(stepHeard(2f));
        Assert.True(Engine.RunUntil(() => Town.Plays(ai.NPCAnim, "Idle"), 4f));

        rig.GM.currentHour = 2;
        Assert.True(Engine.RunUntil(() => Town.Plays(ai.NPCAnim, "Chair"), 4f));

        rig.GM.currentHour = 3;
        // Leaving the house untags the resident and disables its renderer and capsule collider.
        // Hour 4 restores the NPC tag and the renderer after a single step.
        Assert.True(Engine.RunUntil(() => ai.outOfHouseAndDisabled, 6f));
        Assert.Equal("Untagged", ai.tag);
        Assert.False(ai.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
        Assert.False(ai.GetComponent<CapsuleCollider>().enabled);

        rig.GM.currentHour = 4;
        Engine.Step();
        Assert.Equal("NPC", ai.tag);
        Assert.True(ai.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
    }

    /// <summary>
    /// Being seen first triggers the surprise moment, marks the thief as seen, stores the thief's
    /// exact position for the police and adds one Detection. Within five seconds a chase starts,
    /// the resident runs home and is recorded as the caller.
    /// </summary>
    [Fact]
    public void ASeenResidentIsSurprisedThenFleesAndCallsThePolice()
    {
        Rig rig = Town.Scene(r => Town.Wall());
        AI ai = Town.Resident(new Vector3(0f, 1f, 4f), Town.Eyes);
        Engine.Run(1.2f);
        Assert.True(Town.Walk(KeyCode.D, () => ai.sees_player));
        Assert.True(Engine.RunUntil(() => ai.surprise_moment, 1.5f));
        Assert.True(rig.PS.isSeenByNPC);
        Assert.True(rig.GM.was_seen_stealth);
        Assert.Equal(rig.PS.transform.position, rig.PS.PoliceManager.last_known_location);
        Assert.Equal(1, Town.Count("Detection"));

        Assert.True(Engine.RunUntil(() => rig.PS.isPoliceChase, 5f));
        Assert.True(ai.Escape_Home);
        Assert.Same(ai, rig.PS.PoliceManager.NPC_who_called);
        Assert.Equal(1, Town.Count("Policewascalled"));
    }

    /// <summary>
    /// The armed resident stands at z 2 rather than 4. Once it sees the thief, the camera locks
    /// onto it and player movement is disabled.
    /// </summary>
    [Fact]
    public void AnArmedResidentTasesTheThiefUpClose()
    {
        Rig rig = Town.Scene(r => Town.Wall());
        AI ai = Town.Resident(new Vector3(0f, 1f, 2f), a => { a.isArmed = true; Town.Eyes(a); });
        Engine.Run(1.2f);
        Assert.True(Town.Walk(KeyCode.D, () => ai.sees_player));
        Assert.True(Engine.RunUntil(() => rig.PS.lookAtEnemy, 2f));
        Assert.Same(ai.transform, rig.PS.enemyT);
        Assert.False(rig.PMB.enabled);
    }

    /// <summary>
    /// Walking in the dry is heard and walking in rain is not. Running is heard even in rain, and
    /// crouch-walking in the dry is not heard.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, true)]
    [InlineData(false, false, true, false)]
    [InlineData(true, false, true, true)]
    [InlineData(false, true, false, false)]
    public void AResidentHearsFootstepsUnlessCrouchingOrMuffledByRain(bool run, bool crouch, bool rain, bool heard)
    {
        Rig rig = Town.Scene(r => r.GM.rain_manager.is_raining = rain);
        // A 10-unit sphere is wired to the resident's hear-range enter and exit callbacks, so the
        // thief starts inside it at 4 units away.
        AI ai = Town.Resident(new Vector3(4f, 1f, 0f), a => Town.Wire(Town.Sphere(a, 10f), a.Player_In_Hear_Range, a.Player_Out_Hear_Range));
        Engine.Run(1.2f);
        if (crouch) Engine.Tap(KeyCode.LeftControl);
        Engine.SetKey(KeyCode.LeftShift, run);
        Engine.SetKey(KeyCode.W, true);
        Engine.Run(1f);
        Assert.Equal(heard, ai.checkItOut);
        Assert.Equal(heard ? 1 : 0, Town.Count("tenant_heard_player"));
    }

    /// <summary>
    /// One full-strength noise drops peace into 172 to 174 and sends the agent to the thief's
    /// position.
    /// </summary>
    [Fact]
    public void ALoudNoiseCostsPeaceAndTheWarningShowsOncePerTwelveSeconds()
    {
        Rig rig = Town.Scene();
        AI ai = Town.Resident(new Vector3(4f, 1f, 0f), a => Town.Wire(Town.Sphere(a, 10f), a.Player_In_Hear_Range, a.Player_Out_Hear_Range));
        Engine.Run(1.2f);
        rig.PS.MakeNoise = 1f;
        Engine.Step();
        Assert.InRange(ai.peace_amount, 172f, 174f);
        Assert.True(ai.checkItOut);
        Assert.Equal(rig.PS.transform.position, ai.agent.destination);

        // The second noise comes at most about 9.2 seconds after the first. The resident
        // investigates again, but the tenant_heard_player count stays at 1.
        Assert.True(Engine.RunUntil(() => !ai.checkItOut, 8f));
        rig.PS.MakeNoise = 1f;
        Engine.Step();
        Assert.True(ai.checkItOut);
        Assert.Equal(1, Town.Count("tenant_heard_player"));
    }

    /// <summary>
    /// Dry weather keeps the dog calm for at least 2.9 seconds and rain for at least 1.4. In both
    /// rows it starts sniffing within 2.5 seconds after that.
    /// </summary>
    [Theory]
    [InlineData(false, 2.9f)]
    [InlineData(true, 1.4f)]
    public void AGuardDogSmellsTheThiefFasterInTheRain(bool rain, float calm)
    {
        Rig rig = Town.Scene(r => r.GM.rain_manager.is_raining = rain);
        AI dog = Town.Resident(new Vector3(4f, 1f, 4f), a =>
        {
            a.isDog = true;
            a.LookingAnim = "Sniff";
            Town.Wire(Town.Sphere(a, 10f), () => a.DogsRange(true), () => a.DogsRange(false));
        });
        Assert.False(Engine.RunUntil(() => dog.checkItOut, calm));
        Assert.True(Engine.RunUntil(() => dog.checkItOut, 2.5f));
        Assert.True(Town.Plays(dog.NPCAnim, "Sniff"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AResidentFindsAnUnlockedDoor(bool returningHome)
    {
        Door door = null;
        Rig rig = Town.Scene(r =>
        {
            GameObject go = new GameObject("FrontDoor") { tag = "Door" };
            go.transform.position = new Vector3(3f, 1f, 2f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            door = go.AddComponent<Door>();
            door.isWoodenDoor = true;
            // The door counts as previously locked with its key held, so finding it open is the
            // break-in evidence.
            door.was_locked = true;
            door.hadKey = true;
            Wiring.Wire(door);
        });
        AI ai = Town.Resident(new Vector3(3f, 1f, 4f), a =>
        {
            // A kinematic Rigidbody lets the door's trigger collider register the resident as it
            // walks through.
            a.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            // The walk target at z -1 takes the resident from z 4 through the door at z 2.
            a.walkDestinations[0].position = new Vector3(3f, 1f, -1f);
            a.return_home_reset_locks = returningHome;
        });
        Engine.Run(3f);
        // A resident coming home with return_home_reset_locks set reports nothing and leaves
        // hadKey true. Otherwise it reports once, clears hadKey and places the last known location
        // near the door's z of 2.
        Assert.Equal(returningHome ? 0 : 1, Town.Count("tenant_discovered_breakin"));
        Assert.Equal(returningHome ? 0 : 1, Town.Count("Detection"));
        Assert.NotEqual(returningHome, door.hadKey);
        if (!returningHome)
        {
            Assert.InRange(rig.PS.PoliceManager.last_known_location.z, 1.5f, 3.5f);
            Assert.True(Engine.RunUntil(() => rig.PS.isPoliceChase, 2.5f));
        }
    }

    /// <summary>
    /// Only an armed detector that was not disabled at the panel sounds, and only then does the
    /// resident flee.
    /// </summary>
    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, false, false)]
    [InlineData(true, true, false)]
    public void AGasDetectorInTheCloudSoundsAndResidentsFlee(bool armed, bool disarmedAtPanel, bool alarm)
    {
        GasDetector detector = null;
        Rig rig = Town.Scene(r =>
        {
            GameObject go = new GameObject("GasDetector") { tag = "Gas_Detector" };
            go.transform.position = new Vector3(5f, 2f, 5f);
            go.AddComponent<BoxCollider>();
            detector = go.AddComponent<GasDetector>();
            detector.isArmed = armed;
            detector.alarm_sound = Town.Sound(go);
            if (disarmedAtPanel) detector.DisableAlarm();
        });
        AI ai = Town.Resident(new Vector3(0f, 1f, 6f));
        // The resident is added to the current possession's list so that the detector's alarm can
        // reach it.
        rig.PS.currentPossesion.ais.Add(ai);
        Engine.Run(1.2f);
        Engine.Build(() =>
        {
            GameObject cloud = new GameObject("GasCloud");
            cloud.transform.position = new Vector3(5f, 1f, 5f);
            // A range of 3 around (5, 1, 5) covers the detector at (5, 2, 5), one unit away.
            cloud.AddComponent<SensorToolkit.RangeSensor>().SensorRange = 3f;
            cloud.AddComponent<SleepGasCloud>();
        });
        Engine.Run(0.5f);
        Assert.Equal(alarm, detector.alarm_sound.isPlaying);
        Assert.Equal(alarm, ai.Escape_Home);
    }
}
