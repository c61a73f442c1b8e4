using System;
using CalsaTia;
using UnityEngine;
using UnityStandIn;

/// <summary>Shared scenes of the lockpicking and security tests: the player at a target, the pin-lock master, locks.</summary>
public static class Heist
{
    public static readonly Vector3 Front = new Vector3(0f, 1.7f, 1.5f);

    /// <summary>The player baseline with the lock types, the lock-damage animation and a skill manager, facing Front; objects of <paramref name="before"/> update before the player's.</summary>
    public static Rig Player(Action<Rig> setup = null, Action before = null)
    {
        if (before != null) Engine.Build(before);
        Rig rig = Rig.Player(r =>
        {
            r.PS.mask = -1;
            r.PS.LockTypes = Rig.Objects(1);
            r.GM.ImportantObjectsLocate = Rig.Objects(1);
            Box("LockDamage", "LockDamageAnim", Vector3.down * 9f).AddComponent<Animation>();
            new GameObject("Skills") { tag = "SkillManager" }.AddComponent<Skill_Manager>().enabled = false;
            setup?.Invoke(r);
        });
        Engine.Run(0.5f);
        return rig;
    }

    public static GameObject Box(string name, string tag, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>The pin (tension) lock minigame: master, lockable and sounds on one object tagged "LockpickMaster".</summary>
    public static GalmeNixLockpickMaster PinMaster()
    {
        GameObject go = new GameObject("LockpickMaster");
        go.tag = "LockpickMaster";
        GalmeNixLockpickMaster m = Wiring.Wire(go.AddComponent<GalmeNixLockpickMaster>(), "PS", "LPSounds");
        Wiring.Wire(go.AddComponent<GalmeNixLockpickable>(), "master");
        Wiring.Wire(go.AddComponent<LockpickSounds>(), "lockpick_script");
        return m;
    }

    /// <summary>A lock tagged "Lock1" on <paramref name="door"/>, or a door that carries its own lock.</summary>
    public static Lockpick Lock(int difficulty, Vector3 at, Door door = null)
    {
        GameObject go = Box("LockedDoor", "Lock1", at);
        go.AddComponent<AudioSource>();
        Lockpick lp = go.AddComponent<Lockpick>();
        lp.LockpickDifficulty = difficulty;
        lp.unlockDoor = new[] { door ?? go.AddComponent<Door>() };
        Wiring.Wire(lp);
        return lp;
    }

    /// <summary>An inactive template, as a prefab asset (its clones are active).</summary>
    public static GameObject Prefab(string name)
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject go = new GameObject(name);
        go.transform.SetParent(holder.transform, false);
        return go;
    }

    /// <summary>An item owned in this amount, as a child of the player's item holder (inactive: no save load).</summary>
    public static ItemID Item(Rig rig, int amount)
    {
        GameObject go = new GameObject("Item");
        go.SetActive(false);
        go.transform.SetParent(rig.PS.itemIDsHolder, false);
        ItemID id = go.AddComponent<ItemID>();
        id.item_amount = amount;
        return id;
    }

    public static void Press(KeyCode key, float thenSeconds = 0.1f)
    {
        Engine.Tap(key);
        Engine.Run(thenSeconds);
    }

    /// <summary>The medium-lock masters (both tags MediumLock.Start looks for), with a 5-pin lock prefab.</summary>
    public static Medium_Lock_Spawner MediumMasters()
    {
        GameObject t = Prefab("MediumLockpick");
        MediumLockMaster m = t.AddComponent<MediumLockMaster>();
        m.Pins = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            m.Pins[i] = new GameObject("Pin" + i).transform;
            m.Pins[i].SetParent(t.transform, false);
            m.Pins[i].localPosition = new Vector3(i * 0.01f, 0.02f, 0f);
        }
        m.PinOriginalPos = new Vector3[5];
        m.PinDownPos = new Vector3[5];
        m.PinPositions = new Vector3[5];
        m.pinned_pins = new bool[5];
        m.PinAnim = t.AddComponent<Animation>();
        AnimationClip swing = new AnimationClip();
        swing.SetCurve("", typeof(Transform), "x", AnimationCurve.Linear(0f, 0f, 0.5f, 0f));
        m.PinAnim.AddClip(swing, "Pin1");
        Wiring.Wire(m, "PS", "assignedLockpickScript", "lockpick_itemID", "LockpickAm");

        GameObject go = new GameObject("MediumLockMaster");
        go.tag = "MediumLockpickMaster";
        Medium_Lock_Spawner spawner = Wiring.Wire(go.AddComponent<Medium_Lock_Spawner>());
        spawner.mediumLockpickMain = t;
        GameObject b = new GameObject("MediumLockBMaster");
        b.tag = "MediumLockpickBMaster";
        MediumLockBMaster bm = Wiring.Wire(b.AddComponent<MediumLockBMaster>());
        bm.rotateScript.masterScript = bm;
        bm.WholeObj = bm.rotateScript.gameObject;
        return spawner;
    }

    /// <summary>n objects carrying a T each.</summary>
    public static T[] Many<T>(int n) where T : Component
    {
        T[] all = new T[n];
        for (int i = 0; i < n; i++) all[i] = new GameObject(typeof(T).Name + i).AddComponent<T>();
        return all;
    }

    /// <summary>n usable requirement prompts under a prompt panel.</summary>
    public static void Prompts(GameObject panel, int n)
    {
        foreach (Prompt_Color p in Many<Prompt_Color>(n))
        {
            p.transform.SetParent(panel.transform, false);
            Wiring.Wire(p).can_use = true;
        }
    }

    /// <summary>A running police manager for the chase a failed minigame starts.</summary>
    public static Police_Manager Police(Rig r)
    {
        Police_Manager p = new GameObject("Police").AddComponent<Police_Manager>();
        p.PoliceChaseUI = new GameObject("ChaseUI").AddComponent<Animation>();
        new GameObject("ChaseTxt").AddComponent<UnityEngine.UI.Text>().transform.SetParent(p.PoliceChaseUI.transform);
        p.StarsPolice = Many<UnityEngine.UI.Image>(3);
        p.policeSpawns = Many<Transform>(3);
        p.PoliceCar = Prefab("PoliceCar");
        p.PoliceCar.AddComponent<AudioSource>();
        p.PoliceCar.AddComponent<Pathfinding.RichAI>();
        r.PS.PoliceManager = Wiring.Wire(p);
        r.GM.location_scripts.Add(new Location_Manager { location_string = "Loc" });
        return p;
    }

    /// <summary>A security camera with its beam, light and body.</summary>
    public static SecurityCamera Camera(Vector3 at)
    {
        GameObject go = Box("SecurityCam", "SecurityCam", at);
        SecurityCamera c = go.AddComponent<SecurityCamera>();
        c.highlight = go.AddComponent<HighlightPlus.HighlightEffect>();
        c.vlb = new GameObject("Beam").AddComponent<VLB.VolumetricLightBeam>();
        c.vlb.transform.SetParent(go.transform, false);
        c.CamBody = go.AddComponent<MeshRenderer>();
        return Wiring.Wire(c, "PS");
    }

    /// <summary>The hack prompt's two requirements, one of them under the PDA requirement object.</summary>
    public static void HackPrompts(Rig r)
    {
        r.PS.hack_PDA_prompt_requirement_PDA_object.transform.SetParent(r.PS.hack_PDA_prompt.transform, false);
        Prompts(r.PS.hack_PDA_prompt, 1);
        Prompts(r.PS.hack_PDA_prompt_requirement_PDA_object, 1);
    }
}
