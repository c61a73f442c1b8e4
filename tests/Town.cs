using System;
using System.Linq;
using Pathfinding;
using SensorToolkit;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

/// <summary>The stealth, police and intel jobs' shared scene: the player baseline with a police manager, a warning spawner and residents.</summary>
public static class Town
{
    public static Rig Scene(Action<Rig> setup = null)
    {
        return Rig.Player(r =>
        {
            Police_Manager pm = new GameObject("Police").AddComponent<Police_Manager>();
            pm.PoliceChaseUI = Labelled<Animation>("ChaseUI");
            pm.StarsPolice = Rig.Objects(3, "Star").Select(o => { Image i = o.AddComponent<Image>(); i.enabled = false; return i; }).ToArray();
            pm.policeSpawns = Rig.Objects(2, "Spawn").Select(o => o.transform).ToArray();
            pm.police_on_scene = Sound(pm.gameObject);
            Wiring.Wire(pm, "NPC_who_called");
            r.PS.PoliceManager = pm;
            GameObject w = new GameObject("Warnings") { tag = "Warning_Spawner" };
            r.PS.warningSpawner = w.AddComponent<WarningTextSpawner>();
            r.PS.warningSpawner.textObject = Labelled<Animation>("Warning").gameObject;
            r.GM.location_scripts.Add(new Location_Manager { location_string = "TownAlert" });
            r.PS.PoliceSource.clip = Clip();
            new GameObject("Picked") { tag = "Picked_Items_List" }.AddComponent<Picked_Items_List>();
            setup?.Invoke(r);
        });
    }

    /// <summary>A component on an object with a Text under it (the UI that code fills with GetComponentInChildren).</summary>
    public static T Labelled<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        new GameObject("Text").AddComponent<Text>().transform.SetParent(go.transform, false);
        return go.AddComponent<T>();
    }

    public static Transform At(Vector3 p) => new GameObject("Point") { transform = { position = p } }.transform;

    public static AudioClip Clip() => AudioClip.Create("clip", 44100, 1, 44100, false);

    public static AudioSource Sound(GameObject on)
    {
        AudioSource s = on.AddComponent<AudioSource>();
        s.playOnAwake = false;
        s.clip = Clip();
        return s;
    }

    /// <summary>The state plays now (a blank clip shows as playing every other frame).</summary>
    public static bool Plays(Animation anim, string state) => Engine.RunUntil(() => anim.IsPlaying(state), 0.05f);

    public static int Count(string text) => Object.FindObjectsOfType<Text>().Count(t => t.text == text);

    /// <summary>Wires a sensor's events to the handlers, as a scene's persistent calls do (the object is not passed on).</summary>
    public static T Wire<T>(T sensor, UnityEngine.Events.UnityAction gained, UnityEngine.Events.UnityAction lost) where T : Sensor
    {
        sensor.OnDetected.AddListener(g => gained());
        sensor.OnLostDetection.AddListener(g => lost());
        return sensor;
    }

    /// <summary>The resident's eyes wired as its scene wires them: the player (layer 0) is seen unless a wall (layer 10) is in the way.</summary>
    public static void Eyes(AI ai)
    {
        RaySensor eyes = Wire(ai.Sensors_Holder.GetComponentInChildren<RaySensor>(), ai.Player_Is_Seen, ai.Player_Lost);
        eyes.DetectsOnLayers = 1;
        eyes.ObstructedByLayers = 1 << 10;
    }

    /// <summary>A wall a metre ahead of the player, on layer 10 (what the eyes are obstructed by), with a gap from x 0.5 to 1.5.</summary>
    public static void Wall()
    {
        foreach (float x in new[] { 0f, 2f })
        {
            GameObject wall = new GameObject("Wall") { layer = 10 };
            wall.transform.position = new Vector3(x, 1f, 1f);
            wall.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 0.2f);
        }
    }

    /// <summary>Holds the key until the condition holds (at most 2 s); tells whether it did.</summary>
    public static bool Walk(KeyCode key, Func<bool> until)
    {
        Engine.SetKey(key, true);
        bool held = Engine.RunUntil(until, 2f);
        Engine.SetKey(key, false);
        return held;
    }

    /// <summary>A trigger sphere of <paramref name="radius"/> among the resident's sensors (its hearing or a dog's smell).</summary>
    public static TriggerSensor Sphere(AI ai, float radius)
    {
        GameObject go = new GameObject("Range");
        go.transform.SetParent(ai.Sensors_Holder.transform, false);
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = radius;
        return go.AddComponent<TriggerSensor>();
    }

    /// <summary>A resident on the property at <paramref name="pos"/> facing the player, standing at its spot all day.</summary>
    public static AI Resident(Vector3 pos, Action<AI> setup = null)
    {
        return Engine.Build(() =>
        {
            GameObject go = new GameObject("Resident") { tag = "NPC", layer = 9 };
            go.transform.position = pos;
            go.transform.rotation = Quaternion.LookRotation(new Vector3(-pos.x, 0f, -pos.z));
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<RichAI>();
            go.AddComponent<HighlightPlus.HighlightEffect>();
            new GameObject("Body").AddComponent<SkinnedMeshRenderer>().transform.SetParent(go.transform, false);
            AI ai = go.AddComponent<AI>();
            ai.NPCAnim = go.AddComponent<Animation>();
            ai.Sensors_Holder = new GameObject("Sensors");
            ai.Sensors_Holder.transform.SetParent(go.transform, false);
            GameObject eyes = new GameObject("Eyes");
            eyes.transform.SetParent(ai.Sensors_Holder.transform, false);
            eyes.AddComponent<RaySensor>();
            eyes.AddComponent<LookAt>().GetPlayer = true;
            eyes.AddComponent<Sensor_Range>();
            ai.BehaviourNumber = new int[24];
            ai.walkDestinations = new[] { new GameObject("Spot").transform };
            ai.walkDestinations[0].position = pos;
            ai.idleNames = new[] { "Idle" };
            ai.changePositions = new bool[1];
            ai.VoiceSource = Sound(go);
            ai.FootstepSource = Sound(go);
            ai.surprise_sounds = ai.scream_sounds = ai.choke_sounds = ai.wake_scared_sounds = ai.Concrete = ai.Wood = new[] { Clip() };
            ai.isOnPossesion = true;
            setup?.Invoke(ai);
            Wiring.Wire(ai);
            return ai;
        });
    }
}
