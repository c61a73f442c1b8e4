using HighlightPlus;
using Pathfinding;
using SensorToolkit;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>Scene parts the player's tool, loot and takedown jobs share (set up inside Rig.Player's setup).</summary>
public static class HandsRig
{
    static GameObject s_Prefabs;

    /// <summary>Carried item types under the player's holder, the picked-items list and the warning spawner.</summary>
    public static ItemID[] Items(Rig r, params int[] ids)
    {
        r.PS.invScript.PS = r.PS;
        new GameObject("Picked").AddComponent<Picked_Items_List>().tag = "Picked_Items_List";
        WarningTextSpawner w = r.PS.warningSpawner = new GameObject("Warnings") { tag = "Warning_Spawner" }.AddComponent<WarningTextSpawner>();
        w.textObject = new GameObject("Warning");
        w.textObject.AddComponent<Text>();
        w.textObject.AddComponent<Animation>();
        ItemID[] items = new ItemID[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject go = new GameObject("Item" + ids[i]) { tag = "Item_ID" };
            go.transform.SetParent(r.PS.itemIDsHolder, false);
            items[i] = go.AddComponent<ItemID>();
            items[i].item_ID = ids[i];
            items[i].inventory_script = r.PS.invScript;
        }
        return items;
    }

    /// <summary>An object that stands for a prefab asset: it never runs, its clones do.</summary>
    public static GameObject Prefab(string name)
    {
        if (s_Prefabs == null) { s_Prefabs = new GameObject("Prefabs"); s_Prefabs.SetActive(false); }
        GameObject go = new GameObject(name);
        go.transform.SetParent(s_Prefabs.transform, false);
        return go;
    }

    /// <summary>Lets the interact ray hit what is ahead (its prompts need the lockpick prompt's canvas group).</summary>
    public static void Aim(Rig r)
    {
        r.PS.mask = ~0;
        r.PS.LockpickActivate.AddComponent<CanvasGroup>();
    }

    public static T Thing<T>(string name, Vector3 position, string tag = "Untagged") where T : Component
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static bool Shown(string text)
    {
        return System.Array.Exists(Object.FindObjectsOfType<Text>(), t => t.text == text);
    }

    public static AudioSource Long(AudioSource s)
    {
        s.clip = AudioClip.Create("clip", 441000, 1, 44100, false);
        s.playOnAwake = false;
        return s;
    }

    static AudioClip[] Voice(string name)
    {
        return new[] { AudioClip.Create(name, 4410, 1, 44100, false) };
    }

    public static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
    }

    /// <summary>Lets the GameManager start (at a location with no scene); Continue() then passes its loading screen.</summary>
    public static void Boot(Rig r)
    {
        r.GM.enabled = true;
        r.GM.load_random_BGs = new Sprite[1];
        r.GM.story_manager.gameObject.SetActive(true);
        r.GM.story_manager.story_scripts.Add(r.GM.story_manager.currentStoryScript);
        SPrefs.SetInt("CurrentLocation", 5);
    }

    public static void Continue()
    {
        Engine.Step();
        Press(KeyCode.E);
        Engine.Step();
    }

    public static Police_Manager Police(Rig r)
    {
        Police_Manager pm = r.PS.PoliceManager = Wiring.Wire(new GameObject("Police").AddComponent<Police_Manager>());
        pm.PoliceChaseUI.gameObject.AddComponent<Text>();
        pm.StarsPolice = new[] { pm.gameObject.AddComponent<Image>() };
        pm.policeSpawns = new[] { pm.transform };
        r.GM.location_scripts.Add(new Location_Manager { location_string = "Town" });
        return pm;
    }

    /// <summary>The meat's nose wired to DetectedDogs as the prefab's call is, on the meat itself, so a thrown clone calls its own.</summary>
    public static void DetectedDogs(this Dog_Meat meat, GameObject dog) => meat.DetectedDogs();

    /// <summary>A resident (or dog) that stands still at its post.</summary>
    public static AI Resident(string name, Vector3 position)
    {
        GameObject go = new GameObject(name) { tag = "NPC" };
        go.transform.position = position;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<RichAI>();
        go.AddComponent<HighlightEffect>();
        AI ai = go.AddComponent<AI>();
        ai.TenantName = name;
        ai.walkSpeed = 0f;
        ai.Sensors_Holder = new GameObject("Sensors");
        ai.Sensors_Holder.transform.SetParent(go.transform, false);
        ai.Sensors_Holder.AddComponent<RaySensor>().gameObject.AddComponent<LookAt>().GetPlayer = true;
        ai.BehaviourNumber = new int[24];
        ai.walkDestinations = new[] { go.transform };
        ai.idleNames = new[] { "Idle" };
        ai.changePositions = new bool[1];
        ai.surprise_sounds = Voice("surprise");
        ai.scream_sounds = Voice("scream");
        ai.choke_sounds = Voice("choke");
        ai.wake_scared_sounds = Voice("scared");
        return Wiring.Wire(ai);
    }
}
