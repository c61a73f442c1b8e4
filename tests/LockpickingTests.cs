/*
 * Exercises each lock minigame through the scripted engine. Scene builds a player with a pin
 * master and one lock at the given difficulty, storing both in the shared fields each test reads.
 * Tests press E to start, drive the mouse, keys or held buttons, then wait with RunUntil for the
 * lock's tag to turn from Lock1 to Door and for PMB to come back. When a pick breaks, the pick
 * count and carried weight are checked. Key doors and the crowbar against padlocks are covered
 * separately.
 */
using CalsaTia;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Pick, auto-pick, medium and rotation locks, key doors, padlocks.</summary>
public class LockpickingTests : EngineTest
{
    GalmeNixLockpickMaster master;
    Lockpick lockObj;

    /// <summary>
    /// more runs inside the player setup after master and lockObj exist, so it can extend that
    /// lock; before is passed to Heist.Player as given.
    /// </summary>
    Rig Scene(int difficulty, System.Action<Rig> more = null, System.Action before = null) => Heist.Player(r =>
    {
        master = Heist.PinMaster();
        lockObj = Heist.Lock(difficulty, Heist.Front);
        more?.Invoke(r);
    }, before);

    /// <summary>
    /// Wires a difficulty-0 pin lock by hand: picks sets the pick item's count, an unlock fires
    /// both UnlockDoors and LockpickDisable, and a cancel fires only LockpickDisable.
    /// </summary>
    Rig PinLock(int picks = 3)
    {
        Rig rig = Scene(0);
        LockpickSounds sounds = master.GetComponent<LockpickSounds>();
        sounds.blt_itemID_script.item_amount = picks;
        master.OnUnlock.AddListener(sounds.UnlockDoors);
        master.OnUnlock.AddListener(rig.PS.LockpickDisable);
        master.OnCancel.AddListener(rig.PS.LockpickDisable);
        // The pick turns to the mouse, under a holder turned -90 on x, 1 m in front of the minigame camera.
        Transform holder = new GameObject("PickHolder").transform;
        holder.SetPositionAndRotation(Vector3.forward, Quaternion.Euler(-90f, 0f, 0f));
        master.Lockpick.transform.SetParent(holder, false);
        sounds.wrench_rotation = master.Lockpick.AddComponent<Lockpick_Rotation>();
        sounds.wrench_rotation.minigameCam = new GameObject("LockpickCam").AddComponent<Camera>();
        return rig;
    }

    /// <summary>The mouse where the pick points at this place (0..1) along the lock.</summary>
    void Aim(float pos)
    {
        // Maps the place to an angle from 170° at 0 down to −10° at 1, so 0.5 gives 80°. The point
        // at that angle on a unit circle, 1 m ahead, is projected to the screen.
        float a = (170f - 180f * pos) * Mathf.Deg2Rad;
        Engine.SetMousePosition(master.LPSounds.wrench_rotation.minigameCam.WorldToScreenPoint(new Vector3(Mathf.Cos(a), Mathf.Sin(a), 1f)));
    }

    [Fact]
    public void TurningInsideTheRangeUnlocksTheDoor()
    {
        Rig rig = PinLock();
        Heist.Press(KeyCode.E);
        Assert.True(rig.PS.isLockpicking);
        Assert.False(rig.PMB.enabled);

        // Aiming at the middle of CurrentRange and holding the right button must turn the lock: it
        // is not open after 1.6 s, but opens within the next 1.5 s.
        var range = master.GetComponent<GalmeNixLockpickable>().CurrentRange;
        Aim((range.Min + range.Max) / 2f);
        Engine.SetMouseButton(1, true);
        Engine.Run(1.6f);
        Assert.False(lockObj.CompareTag("Door"));
        Assert.True(Engine.RunUntil(() => lockObj.CompareTag("Door"), 1.5f));
        Engine.SetMouseButton(1, false);

        // A picked door records that it was locked, needs no key afterwards, and LocksOpened reads
        // 1.
        Door door = lockObj.unlockDoor[0];
        Assert.True(door.was_locked);
        Assert.False(door.requires_key);
        Assert.Equal(1, SPrefs.GetInt("LocksOpened"));
        // A further 0.2 s after the unlock ends the picking and gives movement back.
        Engine.Run(0.2f);
        Assert.False(rig.PS.isLockpicking);
        Assert.True(rig.PMB.enabled);
    }

    [Fact]
    public void StrainsWearOutTheLastPickAndEndThePicking()
    {
        Rig rig = PinLock(picks: 1);
        ItemID picks = master.LPSounds.blt_itemID_script;
        picks.item_weight = 0.5f;
        rig.PS.currentWeight = 2f;
        Heist.Press(KeyCode.E);

        // Aims at 0 when the range starts above 0.45, else at 1, so the turn is held away from the
        // range and strains the pick.
        var range = master.GetComponent<GalmeNixLockpickable>().CurrentRange;
        Aim(range.Min > 0.45f ? 0f : 1f);
        Engine.SetMouseButton(1, true);
        Engine.Run(0.1f);
        // 0.1 s of strain takes blt_health to 88.
        Assert.Equal(88f, master.blt_health);
        // Wearing out the only pick sets the count to 0 and removes its 0.5 kg from the 2 kg
        // carried, leaving 1.5. The lock stays Lock1 and picking ends within 1 s.
        Assert.True(Engine.RunUntil(() => picks.item_amount == 0, 8f));
        Engine.SetMouseButton(1, false);
        Assert.Equal(1.5f, rig.PS.currentWeight);
        Assert.True(Engine.RunUntil(() => rig.PMB.enabled, 1f));
        Assert.False(rig.PS.isLockpicking);
        Assert.True(lockObj.CompareTag("Lock1"));
    }

    [Fact]
    public void CancelIsIgnoredForAQuarterSecond()
    {
        Rig rig = PinLock();
        // The second E comes straight after the first, falls inside the quarter second and does
        // not cancel; after 0.2 s more the next press cancels and leaves the lock shut.
        Heist.Press(KeyCode.E);
        Heist.Press(KeyCode.E);
        Assert.True(rig.PS.isLockpicking);
        Engine.Run(0.2f);
        Heist.Press(KeyCode.E, 0.6f);
        Assert.False(rig.PS.isLockpicking);
        Assert.True(rig.PMB.enabled);
        Assert.True(lockObj.CompareTag("Lock1"));
    }

    [Fact]
    public void HoldingTheAutoPickOpensAnAdvancedLock()
    {
        AutoLockpick_Manager auto = null;
        // before builds the auto-pick manager with to_activate hidden, so only pressing E can have
        // shown it.
        Rig rig = Scene(2, null, () =>
        {
            auto = Wiring.Wire(new GameObject("AUTO LOCKPICK MANAGER").AddComponent<AutoLockpick_Manager>());
            auto.to_activate.SetActive(false);
        });
        Heist.Press(KeyCode.E);
        Assert.True(auto.to_activate.activeSelf);
        Assert.False(rig.PMB.enabled);

        // Holding the left button opens the difficulty-2 lock after more than 4 s but within 5.2
        // s; releasing hides the manager's object.
        Engine.SetMouseButton(0, true);
        Engine.Run(4f);
        Assert.True(lockObj.CompareTag("Lock1"));
        Assert.True(Engine.RunUntil(() => lockObj.CompareTag("Door"), 1.2f));
        Engine.SetMouseButton(0, false);
        Assert.False(auto.to_activate.activeSelf);
        Engine.Run(0.2f);
        Assert.True(rig.PMB.enabled);
    }

    [Fact]
    public void FivePinsLockedOpenAMediumLockAndAMistimedPinBreaksAPick()
    {
        Medium_Lock_Spawner spawner = null;
        // Difficulty 1 with a MediumLock component brings up the pin minigame, with two picks of
        // 0.5 kg each inside a carried 2 kg.
        Rig rig = Scene(1, r => lockObj.gameObject.AddComponent<MediumLock>(), () => spawner = Heist.MediumMasters());
        spawner.lockpick_itemID.item_amount = 2;
        spawner.lockpick_itemID.item_weight = 0.5f;
        rig.PS.currentWeight = 2f;
        Heist.Press(KeyCode.E);
        MediumLockMaster m = Object.FindObjectOfType<MediumLockMaster>();

        // Blocking pin 0 once it is below 0.019 is mistimed: a pick breaks, taking the count from
        // 2 to 1, the weight from 2 to 1.5 and the count text to 1.
        Heist.Press(KeyCode.Mouse0, 0f);
        Assert.True(Engine.RunUntil(() => m.Pins[0].localPosition.y < 0.019f, 1f));
        Heist.Press(KeyCode.Space);
        Assert.Equal(1, spawner.lockpick_itemID.item_amount);
        Assert.Equal(1.5f, rig.PS.currentWeight);
        Assert.Equal("1", spawner.lockpick_amount_txt.text);
        Engine.Run(1.5f);

        // For each of the five pins, D moves on after the first. Each pin gets up to 12 swings,
        // pressing Space only when canBlockPinNow turns true within 1 s, until the pin is pinned.
        for (int pin = 0; pin < 5; pin++)
        {
            if (pin > 0) Heist.Press(KeyCode.D, 0.5f);
            for (int swing = 0; swing < 12 && !m.currentPinPinned; swing++)
            {
                Heist.Press(KeyCode.Mouse0, 0f);
                if (Engine.RunUntil(() => m.canBlockPinNow, 1f)) Heist.Press(KeyCode.Space);
                else Engine.Run(0.5f);
            }
        }
        Assert.True(lockObj.CompareTag("Door"));
        // m == null turns true once the minigame object is destroyed, because Unity compares
        // destroyed objects equal to null.
        Assert.True(Engine.RunUntil(() => m == null, 2f));
        Assert.True(rig.PMB.enabled);
        Assert.False(rig.PS.isLockpicking);
    }

    [Fact]
    public void TheRotationLockTurnsOnlyWithThePickInItsWindowAndTheNextLockWorksAfterAWin()
    {
        Lockpick second = null;
        // Both locks get isDifferentLock, which brings up the rotation minigame; the second starts
        // inactive and is swapped in after the first win.
        Rig rig = Scene(1, r =>
        {
            second = Heist.Lock(1, Heist.Front);
            foreach (Lockpick l in new[] { lockObj, second }) l.gameObject.AddComponent<MediumLock>().isDifferentLock = true;
            second.gameObject.SetActive(false);
            for (int i = 0; i < 3; i++) Heist.Item(r, 4);
        }, () => Heist.MediumMasters());
        MediumLockBMaster b = Object.FindObjectOfType<MediumLockBMaster>();
        Heist.Press(KeyCode.E);
        Assert.True(b.WholeObj.activeSelf);
        Assert.Equal("4", b.lockpickAmTxt.text);
        // Holding the button for 2.5 s without turning leaves the first lock shut.
        Engine.SetMouseButton(0, true);
        Engine.Run(2.5f);
        Engine.SetMouseButton(0, false);
        Assert.True(lockObj.CompareTag("Lock1"));
        Engine.Run(1f);

        foreach (Lockpick l in new[] { lockObj, second })
        {
            // For the second lock, the first is hidden and the second shown before E starts a
            // fresh minigame after the win.
            if (l == second)
            {
                lockObj.gameObject.SetActive(false);
                second.gameObject.SetActive(true);
                Heist.Press(KeyCode.E);
            }
            Engine.SetKey(KeyCode.A, true);
            // Holds A for 24 minus the whole part of rotMin frames; rotMin 9.7, for example, gives
            // 15 steps before the button is held.
            Engine.Step(24 - (int)l.GetComponent<MediumLock>().rotMin);
            Engine.SetKey(KeyCode.A, false);
            Engine.SetMouseButton(0, true);
            Assert.True(Engine.RunUntil(() => l.CompareTag("Door"), 2.5f));
            Engine.SetMouseButton(0, false);
            Engine.Run(0.8f);
            Assert.False(b.WholeObj.activeSelf);
            Assert.True(rig.PMB.enabled);
        }
    }

    [Theory]
    [InlineData(1, "Door", false)]
    [InlineData(0, "Lock1", true)]
    public void TheOwnedKeyUnlocksTheDoorElseThePickStarts(int keys, string tag, bool picking)
    {
        Rig rig = Scene(0, r =>
        {
            lockObj.unlockDoor[0].requires_key = true;
            lockObj.unlockDoor[0].key_item_ID = 7;
            r.PS.door_key_prompt_2.SetActive(false);
            Prompt_Color key = Wiring.Wire(r.PS.door_key_prompt_2.AddComponent<Prompt_Color>());
            key.check_if_has_item = true;
            key.item_IDs.Add(Heist.Item(r, keys));
            key.item_IDs[0].item_ID = 7;
            r.PS.required_key_prompt_2 = key;
        });
        Heist.Press(KeyCode.E, 0.6f);
        Assert.Equal(tag, lockObj.tag);
        Assert.Equal(picking, lockObj.unlockDoor[0].requires_key);
        Assert.Equal(picking, rig.PS.isLockpicking);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheCrowbarBreaksOnlyAPadlock(bool padlock)
    {
        Door gate = null;
        Rig rig = Heist.Player(r =>
        {
            master = Heist.PinMaster();
            lockObj = Heist.Lock(0, Heist.Front, gate = new GameObject("Gate").AddComponent<Door>());
            lockObj.isPadlock = padlock;
            // The lock starts kinematic, so a freed body shows the hit released it.
            lockObj.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            lockObj.SpawnDust = Heist.Prefab("Dust");
            r.PS.crowbar_attack_sensor = new GameObject("CrowbarSensor").AddComponent<SensorToolkit.RaySensor>();
            r.PS.crowbar_attack_sensor.transform.SetParent(r.Cam.transform, false);
        });
        rig.PS.CrowbarHit();
        Assert.Equal(padlock ? 5f : 0f, rig.PS.MakeNoise);
        Assert.Equal(padlock ? "Untagged" : "Lock1", lockObj.tag);
        Assert.Equal(padlock ? "Door" : "Untagged", gate.tag);
        Assert.Equal(padlock, !lockObj.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(padlock, !lockObj.GetComponent<BoxCollider>().enabled);
        Assert.Equal(padlock, GameObject.Find("Dust(Clone)") != null);
    }
}
