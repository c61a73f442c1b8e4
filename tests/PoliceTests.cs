/*
 * Builds a town scene, places civilians, watchers, security cameras, guards and police units
 * around the player, then advances time and checks detection, the police chase with its stars and
 * patrol cars, and the caught screen. Walker and SecurityCamera run the caller's setup callback
 * before Wiring.Wire, so flags and sensors exist when the actor is wired. Many checks use
 * Engine.RunUntil with a time limit, which makes the timing part of what is asserted: a condition
 * met too late fails just as one never met.
 */
using System.Linq;
using Pathfinding;
using SensorToolkit;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

/// <summary>Civilians, security cameras, gallery guards, the police response and getting caught.</summary>
public class PoliceTests : EngineTest
{
    /// <summary>
    /// Creates a tagged object at pos, rotated to face the world origin across the horizontal
    /// plane; the y component is dropped so it never tilts. Example: pos (0, 1, 6) looks along (0,
    /// 0, -6), straight back along -z.
    /// </summary>
    static GameObject Facing(string name, string tag, Vector3 pos)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = pos;
        go.transform.rotation = Quaternion.LookRotation(new Vector3(-pos.x, 0f, -pos.z));
        return go;
    }

    /// <summary>
    /// Builds a pedestrian inside Engine.Build with a single walk point at its own position, one
    /// shared clip for gasps, steps and anger, and a HeadLook child.
    /// </summary>
    static SidewalkAI Walker(Vector3 pos, System.Action<SidewalkAI> setup = null)
    {
        return Engine.Build(() =>
        {
            GameObject go = Facing("Walker", "SidewalkNPC", pos);
            SidewalkAI npc = go.AddComponent<SidewalkAI>();
            npc.agent = go.AddComponent<RichAI>();
            npc.walkPoints = new[] { Town.At(pos) };
            npc.gasp_sound = Town.Sound(go);
            npc.stepSounds = npc.anger_clips = new[] { Town.Clip() };
            Wiring.Wire(new GameObject("Head").AddComponent<HeadLook>()).transform.SetParent(go.transform, false);
            // The optional setup runs before Wiring.Wire, so flags such as isPolice or
            // is_dangerous and any sensor it adds are already present when the walker is wired.
            setup?.Invoke(npc);
            Wiring.Wire(npc);
            return npc;
        });
    }

    /// <summary>
    /// With prefab true the officer is left inactive, as the template a CopCar is given in its
    /// Policeman field; with false it is a live officer standing in the scene.
    /// </summary>
    static PolicemanAI Officer(Vector3 pos, bool prefab)
    {
        GameObject go = Facing("Officer", "Policeman", pos);
        go.SetActive(!prefab);
        go.AddComponent<RichAI>();
        PolicemanAI cop = go.AddComponent<PolicemanAI>();
        // One shared array fills caught_clips and the Concrete, Wood and Grass arrays.
        cop.caught_clips = cop.Concrete = cop.Wood = cop.Grass = new[] { Town.Clip() };
        return Wiring.Wire(cop);
    }

    [Fact]
    public void ACivilianWhoWatchesSuspiciousActsCallsThePolice()
    {
        Rig rig = Town.Scene();
        // The walker stands 6 units out facing the origin, with a 10-unit ray sensor wired to
        // IsSeen and IsNotSeen.
        SidewalkAI npc = Walker(new Vector3(0f, 1f, 6f), n => Town.Wire(n.gameObject.AddComponent<RaySensor>(), n.IsSeen, n.IsNotSeen).Length = 10f);
        Engine.Run(0.5f);
        // Crouching is the suspicious act here; peace_amount is then set to 60 so the later drop
        // below 45 shows the walker reacting.
        Engine.Tap(KeyCode.LeftControl);
        npc.peace_amount = 60f;
        Engine.Step(5);
        Assert.True(npc.exclamation_sprite.enabled);
        // The Color32 with alpha 225 is converted to a float Color so it can be compared with the
        // minimap icon colour.
        Assert.Equal((Color)new Color32(255, 209, 120, 225), npc.minimap_icon.IconColor);
        Assert.True(rig.PS.wasSeenIllegal);
        Assert.True(rig.PS.isSeenByNPC);
        // The chase may begin up to 1.5 seconds after the walker has shown its exclamation sprite.
        Assert.True(Engine.RunUntil(() => rig.PS.isPoliceChase, 1.5f));
        Assert.True(npc.peace_amount < 45f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void APedestrianPolicemanOrAThugReactsToTheThief(bool thug)
    {
        Rig rig = Town.Scene();
        SidewalkAI npc = Walker(new Vector3(0f, 1f, 6f), n =>
        {
            n.isPolice = !thug;
            n.is_dangerous = thug;
            Town.Wire(n.gameObject.AddComponent<RaySensor>(), thug ? n.Surprised : n.IsSeen, n.IsNotSeen).Length = 10f;
        });
        // Within 0.8 seconds only the thug is surprised; the next 0.3 seconds must surprise the
        // policeman too, so he reacts between 0.8 and 1.1 seconds.
        Assert.Equal(thug, Engine.RunUntil(() => npc.surprised, 0.8f));
        Assert.True(Engine.RunUntil(() => npc.surprised, 0.3f));
        Engine.Step(2);
        // The policeman marks the player as seen by an NPC while the thug sets lookAtEnemy
        // instead; in both cases the police manager records the player's position as last known.
        Assert.Equal(!thug, rig.PS.isSeenByNPC);
        Assert.Equal(thug, rig.PS.lookAtEnemy);
        Assert.Equal(rig.PS.transform.position, rig.PS.PoliceManager.last_known_location);
        Engine.Run(2f);
        // The walker is still surprised two seconds later, so the state holds instead of resetting
        // at once.
        Assert.True(npc.surprised);
    }

    [Fact]
    public void ACarRunsAPedestrianOverIntoARagdoll()
    {
        Rig rig = Town.Scene();
        SidewalkAI npc = Walker(new Vector3(0f, 1f, 6f), n =>
        {
            n.Ragdoll = new GameObject("Ragdoll");
            new GameObject("Marker").AddComponent<Waypoint_Indicator>().transform.SetParent(n.Ragdoll.transform, false);
        });
        Engine.Run(0.5f);
        // ActivateRagdoll is called directly; after one step the walker must be gone, the player's
        // enemyT must be the Marker inside the spawned Ragdoll clone, and the player motor must be
        // disabled.
        npc.ActivateRagdoll();
        Engine.Step();
        // Unity's overloaded == makes a destroyed component compare equal to null, which is why
        // Assert.True is used here rather than Assert.Null.
        Assert.True(npc == null);
        Assert.Equal("Marker", rig.PS.enemyT.name);
        Assert.Equal("Ragdoll(Clone)", rig.PS.enemyT.parent.name);
        Assert.False(rig.PMB.enabled);
    }

    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, false, false)]
    [InlineData(false, true, true)]
    public void AWatcherGrowsConcernAndCallsThePolice(bool crouch, bool loud, bool called)
    {
        SidewalkNPCDetect watcher = null;
        Rig rig = Town.Scene(r =>
        {
            new GameObject("Car") { tag = "Car" }.transform.position = new Vector3(50f, 0f, 50f);
            watcher = Facing("Watcher", "SidewalkNPC", new Vector3(0f, 1.2f, 4f)).AddComponent<SidewalkNPCDetect>();
            watcher.RaycastLook = watcher.transform;
            // Mask 1 limits the watcher's ray to Unity's Default layer.
            watcher.mask = 1;
            Wiring.Wire(watcher);
        });
        Engine.Run(0.5f);
        if (crouch) Engine.Tap(KeyCode.LeftControl);
        rig.PS.brokeLoud = loud;
        // This 0.1-second window separates the immediate chase from a loud break from the slower
        // build-up of concern.
        Assert.Equal(loud, Engine.RunUntil(() => rig.PS.isPoliceChase, 0.1f));
        Assert.Equal(called, Engine.RunUntil(() => rig.PS.isPoliceChase, 2.5f));
        // A call goes with concern of at least 30 and an exclamation mark in the watcher's text;
        // no call leaves the text empty.
        Assert.Equal(called, watcher.concern >= 30f);
        Assert.Equal(called ? "!" : "", watcher.ConcernTxt.text);
    }

    /// <summary>
    /// Places a trigger-box camera 3 up and 4 out, 10 units on each side, on layer 2, Unity's
    /// built-in Ignore Raycast layer, with its ray limited to Default. possesion_nr 7 matches the
    /// house number of the property the player is flagged as standing on.
    /// </summary>
    static CameraTrigger SecurityCamera(Rig r, System.Action<CameraTrigger> setup)
    {
        GameObject go = new GameObject("SecurityCamera") { layer = 2 };
        go.transform.position = new Vector3(0f, 3f, 4f);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
        CameraTrigger cam = go.AddComponent<CameraTrigger>();
        cam.rayPos = go.transform;
        cam.mask = 1;
        cam.possesion_nr = 7;
        r.PS.currentPossesion.house_number = 7;
        r.PS.isOnPossesion = true;
        setup(cam);
        return Wiring.Wire(cam, "alarm", "alarmGallery");
    }

    [Theory]
    [InlineData(true, false, false, 1)]
    [InlineData(false, true, false, 0)]
    [InlineData(false, true, true, 2)]
    public void ASecurityCameraThatSeesTheThiefCallsThePolice(bool home, bool atm, bool lockpicking, int stars)
    {
        Rig rig = Town.Scene(r => SecurityCamera(r, c => { c.is_security = home; c.is_ATM_security = atm; }));
        rig.PS.isLockpicking = lockpicking;
        Engine.Run(1f);
        Assert.Equal(stars > 0, rig.PS.isPoliceChase);
        Assert.Equal(stars > 0 ? 1 : 0, Town.Count("camera_caught_you"));
        Assert.Equal(stars, rig.PS.PoliceManager.current_stars);
        // StarsPolice icons are lit one per star, so two stars enable indices 0 and 1.
        Assert.Equal(stars > 0, rig.PS.PoliceManager.StarsPolice[0].enabled);
        Assert.Equal(stars > 1, rig.PS.PoliceManager.StarsPolice[1].enabled);
        Assert.Equal(home, rig.PS.isSeenByNPC);
    }

    [Fact]
    public void ACameraAlarmRingsCallsThePoliceAndWakesTheResidents()
    {
        Rig rig = Town.Scene();
        AI ai = Town.Resident(new Vector3(4f, 1f, 4f));
        // The resident and scene run for 1.2 seconds before the camera is built, so the resident
        // already exists when it is listed in the alarm's AIs.
        Engine.Run(1.2f);
        // The camera and its Alarm are built mid-run; triggerPolice and the AIs list make one ring
        // both start a one-star chase and alert the resident.
        Alarm alarm = Engine.Build(() => SecurityCamera(rig, c =>
        {
            c.alarm = new GameObject("Alarm").AddComponent<Alarm>();
            c.alarm.alarmSound = Town.Sound(c.alarm.gameObject);
            c.alarm.triggerPolice = true;
            c.alarm.AIs = new[] { ai };
        }).alarm);
        Engine.Run(0.7f);
        Assert.True(alarm.alarmSound.isPlaying);
        Assert.True(rig.PS.isPoliceChase);
        Assert.Equal(1, rig.PS.PoliceManager.current_stars);
        // The resident's peace falls below 5 and it sets checkItOut, yet no tenant_heard_player
        // message is posted.
        Assert.True(ai.peace_amount < 5f);
        Assert.True(ai.checkItOut);
        Assert.Equal(0, Town.Count("tenant_heard_player"));
    }

    /// <summary>
    /// Builds a guard on a NavMeshAgent facing the given direction, aiming its ray at a point half
    /// a unit above its position, with one walk point at its own spot and StopDuration 100.
    /// </summary>
    static GuardAI Guard(Vector3 pos, Vector3 facing)
    {
        return Engine.Build(() =>
        {
            GameObject go = new GameObject("Guard") { tag = "Guard" };
            go.transform.position = pos;
            go.transform.rotation = Quaternion.LookRotation(facing);
            go.AddComponent<NavMeshAgent>();
            GuardAI guard = go.AddComponent<GuardAI>();
            guard.RayCastLookAt = Town.At(pos + Vector3.up * 0.5f);
            guard.RayCastMask = 1;
            guard.footstepClips = new[] { Town.Clip() };
            guard.pointsWalk = new[] { Town.At(pos) };
            guard.StopDuration = 100f;
            return Wiring.Wire(guard);
        });
    }

    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, false, false)]
    [InlineData(true, true, false)]
    public void AGuardWhoSeesTheThiefInTheLightTasesHim(bool lit, bool down, bool tased)
    {
        // lit picks a sky time of 0.5, otherwise 0.9.
        Rig rig = Town.Scene(r => { r.GM.sky_module.skyTime = lit ? 0.5f : 0.9f; r.PS.HeardAnim = Town.Labelled<Animation>("Heard"); });
        GuardAI guard = Guard(new Vector3(0f, 1f, 4f), Vector3.back);
        if (down) guard.HitSleep();
        Assert.Equal(tased, Engine.RunUntil(() => rig.PS.lookAtEnemy, 2f));
        // The player counts as seen by an NPC in all three cases, even in the dark or with the
        // guard down.
        Assert.True(rig.PS.isSeenByNPC);
        Assert.Equal(tased, guard.shot);
        Assert.Equal(lit ? "youwereseen" : "", rig.PS.HeardAnim.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void AGuardHearsANoiseRunsToItAndCanBeKnockedOut()
    {
        Rig rig = Town.Scene(r => r.PS.HeardAnim = Town.Labelled<Animation>("Heard"));
        // The guard stands 6.9 units out facing +z; half a second later a noise of 0.5 must raise
        // its anger above 20, show youwereheard and send it at speed 5 to the player's exact
        // position.
        GuardAI guard = Guard(new Vector3(0f, 1f, 6.9f), Vector3.forward);
        Engine.Run(0.5f);
        rig.PS.MakeNoise = 0.5f;
        Engine.Run(0.2f);
        Assert.True(guard.anger > 20f);
        Assert.Equal("youwereheard", rig.PS.HeardAnim.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal(5f, guard.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(rig.PS.transform.position, guard.GetComponent<NavMeshAgent>().destination);

        // HitSleep plays DownAnim and halts the guard by setting the agent speed to 0.
        guard.HitSleep();
        Assert.True(Town.Plays(guard.anim, "DownAnim"));
        Assert.Equal(0f, guard.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void TheGalleryAlarmSendsEveryGuardAfterTheThief()
    {
        GalleryAlarm alarm = null;
        Rig rig = Town.Scene(r =>
        {
            r.PS.HeardAnim = Town.Labelled<Animation>("Heard");
            alarm = new GameObject("GalleryAlarm").AddComponent<GalleryAlarm>();
            Town.Sound(alarm.gameObject);
        });
        // Placed 20 units out; after TriggerAlarm and one step the guard must be detected, with
        // anger between 34 and 35, running at speed 5, and the HUD must read youwereseen.
        GuardAI guard = Guard(new Vector3(0f, 1f, 20f), Vector3.forward);
        Engine.Run(0.5f);
        alarm.TriggerAlarm();
        Engine.Step();
        Assert.True(alarm.GetComponent<AudioSource>().isPlaying);
        Assert.True(guard.detected);
        Assert.InRange(guard.anger, 34f, 35f);
        Assert.Equal(5f, guard.GetComponent<NavMeshAgent>().speed);
        Assert.Equal("youwereseen", rig.PS.HeardAnim.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ACalledPatrolCarBringsAnOfficerWhoSearchesAndLeaves()
    {
        // The patrol car starts inactive and is the object PoliceManager holds as PoliceCar; its
        // Policeman is an inactive Officer, its drive-away point lies 80 units out, and it carries
        // two siren objects and a minimap icon child. The first police spawn point is moved 22
        // units out.
        Rig rig = Town.Scene(r =>
        {
            GameObject car = new GameObject("CopCar");
            car.SetActive(false);
            car.AddComponent<RichAI>();
            car.AddComponent<AudioSource>();
            CopCar cop = car.AddComponent<CopCar>();
            cop.Policeman = Officer(Vector3.zero, true).gameObject;
            cop.spawnPoliceManPos = car.transform;
            cop.sirenLights = Rig.Objects(2, "Siren");
            cop.DriveAwayPoints = new[] { Town.At(new Vector3(0f, 1f, 80f)) };
            new GameObject("Icon").AddComponent<bl_MiniMapItem>().transform.SetParent(car.transform, false);
            Wiring.Wire(cop);
            r.PS.PoliceManager.PoliceCar = car;
            r.PS.PoliceManager.policeSpawns[0].position = new Vector3(0f, 1f, 22f);
            r.PS.PoliceManager.policeChase = Town.Clip();
            // Tagged PoliceAreaUI so the end of the chase can be checked by this tag disappearing.
            Town.Labelled<Transform>("AreaUI").gameObject.tag = "PoliceAreaUI";
        });
        AI caller = Town.Resident(new Vector3(0f, 1f, 10f));
        Engine.Run(1.2f);

        // Passing the caller posts Policewascalled once, shows the star parent and saves TownAlert
        // as 1.
        rig.PS.StartPoliceChase(1, caller);
        Assert.True(rig.PS.isPoliceChase);
        Assert.Equal(1, Town.Count("Policewascalled"));
        Assert.True(rig.PS.PoliceManager.stars_parent.activeSelf);
        Assert.Equal(1, SPrefs.GetInt("TownAlert"));
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<CopCar>() != null, 1.2f));
        // The car heads for the caller's first walk destination, and the officer it brings is
        // later sent to the same point.
        Assert.Equal(caller.walkDestinations[0].position, Object.FindObjectOfType<CopCar>().GetComponent<RichAI>().destination);
        // The chase audio must be audible but quiet at this moment, between 0.01 and 0.35.
        Assert.InRange(rig.PS.PoliceSource.volume, 0.01f, 0.35f);

        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PolicemanAI>() != null, 2f));
        Assert.True(rig.PS.PoliceManager.police_on_scene.isPlaying);
        PolicemanAI officer = Object.FindObjectOfType<PolicemanAI>();
        Assert.Equal(caller.walkDestinations[0].position, officer.pointToGo);

        // The chase must end on its own within 20 seconds; by then the officer is destroyed and
        // the area UI removed, and the car must be gone within 10 more.
        Assert.True(Engine.RunUntil(() => !rig.PS.isPoliceChase, 20f));
        Assert.True(officer == null);
        Assert.Null(GameObject.FindWithTag("PoliceAreaUI"));
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<CopCar>() == null, 10f));
    }

    [Fact]
    public void EachNewHouseThatCallsAddsAStarAndACarUpToTwo()
    {
        Rig rig = Town.Scene(r =>
        {
            GameObject car = Rig.Objects(1, "Patrol")[0];
            car.SetActive(false);
            car.AddComponent<RichAI>();
            car.AddComponent<AudioSource>();
            r.PS.PoliceManager.PoliceCar = car;
        });
        // Three residents at x = 3, 6 and 9 with possesion_number 1, 2 and 3, one per house.
        AI[] callers = Enumerable.Range(1, 3).Select(i => Town.Resident(new Vector3(i * 3f, 1f, 10f), a => a.possesion_number = i)).ToArray();
        Engine.Run(1.2f);
        // The first call has no caller; each resident then calls from its own house. Stars stop at
        // 2, the last caller becomes NPC_who_called and TownAlert saves 2.
        rig.PS.StartPoliceChase(1, null);
        foreach (AI caller in callers) rig.PS.StartPoliceChase(1, caller);
        Assert.Equal(2, rig.PS.PoliceManager.current_stars);
        Assert.Same(callers[2], rig.PS.PoliceManager.NPC_who_called);
        Assert.Equal(2, SPrefs.GetInt("TownAlert"));
        Engine.Run(1.1f);
        // After 1.1 seconds exactly two patrol car clones exist, matching the two stars.
        Assert.Equal(2, Object.FindObjectsOfType<RichAI>().Count(a => a.name == "Patrol0(Clone)"));
    }

    [Theory]
    [InlineData(3f, true)]
    [InlineData(22f, false)]
    public void AnOfficerWhoKeepsTheThiefInSightTasesHim(float distance, bool tased)
    {
        Rig rig = Town.Scene();
        PolicemanAI cop = Engine.Build(() =>
        {
            PolicemanAI c = Officer(new Vector3(0f, 1f, distance), false);
            Town.Wire(c.sensor = c.gameObject.AddComponent<RaySensor>(), c.Player_Is_Seen, c.Player_Lost).Length = 25f;
            return c;
        });
        Assert.False(Engine.RunUntil(() => rig.PS.lookAtEnemy, 0.25f));
        Assert.Equal(tased, Engine.RunUntil(() => rig.PS.lookAtEnemy, 1.5f));
        // enemyT pointing at the officer confirms he is the one who fired.
        Assert.Equal(tased, rig.PS.enemyT == cop.transform);
    }

    /// <summary>
    /// Builds the scene with one tip entry, TipNames and TipContents sharing the same one-element
    /// array and one empty sprite slot, runs the optional setup, then runs half a second before
    /// returning.
    /// </summary>
    static Rig Caught(System.Action<Rig> setup = null)
    {
        Rig rig = Town.Scene(r =>
        {
            r.GM.tips.TipNames = r.GM.tips.TipContents = new[] { "tip" };
            r.GM.tips.TipImages = new Sprite[1];
            setup?.Invoke(r);
        });
        Engine.Run(0.5f);
        return rig;
    }

    [Theory]
    [InlineData(0, false, "got_caught")]
    [InlineData(0, true, "got_caught")]
    [InlineData(1, false, "ran_over")]
    [InlineData(2, false, "collapsed_from_gas")]
    public void GettingTasedOrGassedEndsOnTheCaughtScreen(int reason, bool inCar, string text)
    {
        Rig rig = Caught(r => r.PS.is_in_vehicle = inCar);
        Transform enemy = Town.At(new Vector3(5f, 1.7f, 0f));
        if (reason == 2) rig.PS.inhaled_gas = 6f; else rig.PS.GetTazed(enemy, reason);
        Engine.Run(0.9f);
        Assert.False(rig.PMB.enabled);
        Assert.False(rig.PCB.enabled);
        // The enemy at (5, 1.7, 0) lies along +x; after 0.9 seconds the camera must face within 10
        // degrees of +x when tased, but not after gas.
        Assert.Equal(reason != 2, Vector3.Angle(rig.Cam.transform.forward, Vector3.right) < 10f);
        Engine.Run(0.2f);
        // By 1.1 seconds time is frozen, the caught screen shows its text and listener volume is
        // 0.4.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(rig.GM.CaughtObject.activeSelf);
        Assert.Equal(text, rig.GM.caughtTxt.text);
        Assert.Equal(0.4f, AudioListener.volume);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheCaughtScreenReloadsTheCheckpointOrGoesToTheMenu(bool checkpoint)
    {
        // Town is registered at build index 4 and loaded first, so the checkpoint branch has a
        // named scene to return to.
        Engine.RegisterScene("Town", 4, () => { });
        Engine.LoadScene("Town");
        // stolenSave 7 and one null entry in picked_money let the test show the stolen count saved
        // and the pickups list emptied.
        Rig rig = Caught(r => r.PS.invScript.stolenSave = 7);
        Object.FindObjectOfType<Picked_Items_List>().picked_money.Add(null);
        rig.PS.GetTazed(null, 0);
        Engine.Run(1.2f);
        // Either choice restores timeScale to 1 and hides the caught screen; within 1.1 seconds
        // the player is destroyed and the active scene is Town or MainMenuNew.
        if (checkpoint) rig.GM.LoadCheckpoint(); else rig.GM.LoadMenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(rig.GM.CaughtObject.activeSelf);
        Assert.Equal(7, SPrefs.GetInt("StolenItems"));
        Assert.Empty(Object.FindObjectOfType<Picked_Items_List>().picked_money);
        Assert.True(Engine.RunUntil(() => rig.PS == null, 1.1f));
        Assert.Equal(checkpoint ? "Town" : "MainMenuNew", SceneManager.GetActiveScene().name);
    }
}
