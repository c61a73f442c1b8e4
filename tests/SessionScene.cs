using UnityEngine;

/// <summary>Scenes shared by the session, story and progression tests.</summary>
public static class SessionScene
{
    public static Rig Session(System.Action<Rig> setup = null)
    {
        return Rig.Player(r =>
        {
            r.GM.enabled = true;
            r.GM.LightObjects = Rig.Objects(3, "Light");
            r.GM.load_random_BGs = new Sprite[1];
            new GameObject("PickedList") { tag = "Picked_Items_List" }.AddComponent<Picked_Items_List>();
            r.GM.story_manager.story_scripts.Add(new StoryScript());
            setup?.Invoke(r);
        });
    }

    /// <summary>A running StoryManager over the given steps, as the GameManager's.</summary>
    public static StoryManager Story(Rig r, params StoryScript[] steps)
    {
        StoryManager sm = new GameObject("Story").AddComponent<StoryManager>();
        sm.PS = r.PS;
        sm.GM = r.GM;
        sm.PMB = r.PMB;
        Wiring.Wire(sm);
        sm.story_scripts.AddRange(steps);
        r.GM.story_manager = sm;
        return sm;
    }

    /// <summary>The player's Inventory, findable by its tag as the scene's is (its own Start stays off).</summary>
    public static void Inventory(Rig r)
    {
        r.PS.invScript.enabled = false;
        r.PS.invScript.gameObject.tag = "Inventory";
        r.PS.invScript.gameObject.SetActive(true);
    }

    /// <summary>A component on an inactive object, for data that a scene's disabled panel holds.</summary>
    public static T Off<T>(string name = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>The HUD groups the scene gives the player's canvases, and an interact ray that sees layer 0.</summary>
    public static void Hud(Rig r)
    {
        r.PS.mask = 1;
    }
}
