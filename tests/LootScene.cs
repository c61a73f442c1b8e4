using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>The player rig with a live inventory, skills, picked-items list and the ItemIDs a loot job reads.</summary>
public static class LootScene
{
    static GameObject s_Button;

    public static Rig Build(Action<Rig> setup)
    {
        return Rig.Player(rig =>
        {
            Inventory inv = rig.PS.invScript;
            inv.gameObject.SetActive(true);
            inv.PauseObj = rig.PS.PauseMenuObj;
            inv.parent = inv.ContentObj.transform;
            inv.gameObject.AddComponent<CanvasScaler>();
            rig.GM.StoryObject.gameObject.AddComponent<Animation>();
            inv.ButtonsSelectType = Enumerable.Range(0, 4).Select(i => new GameObject("Filter" + i).AddComponent<CanvasGroup>()).ToArray();
            inv.AllButtons = Enumerable.Range(0, 4).Select(i =>
            {
                GameObject b = new GameObject("Tab" + i);
                b.AddComponent<CanvasGroup>();
                return Wiring.Wire(b.AddComponent<EnlargeButton>());
            }).ToArray();
            PostProcessProfile p = ScriptableObject.CreateInstance<PostProcessProfile>();
            p.AddSettings<ScreenSpaceReflections>(); p.AddSettings<ChromaticAberration>(); p.AddSettings<Bloom>(); p.AddSettings<MotionBlur>();
            inv.SSR_volume.profile = inv.General_Volume.profile = p;
            GameObject skills = new GameObject("Skills") { tag = "SkillManager" };
            skills.AddComponent<Skill_Manager>().skills = Enumerable.Range(0, 12)
                .Select(i => new Skill_Instance { skill_name = "skill" + i, skill_pref = "Skill_" + i }).ToList();
            new GameObject("Picked") { tag = "Picked_Items_List" }.AddComponent<Picked_Items_List>();
            Wiring.Wire(UnityEngine.Object.FindObjectOfType<DroneManager>(true), "assigned_drone_script").PS = rig.PS;
            rig.GM.valueDroneTextObj.AddComponent<TextMeshPro>();
            rig.PS.warningSpawner.gameObject.SetActive(true);
            rig.PS.warningSpawner.textObject.AddComponent<Text>();
            rig.PS.warningSpawner.textObject.AddComponent<Animation>();
            s_Button = new GameObject("ItemButton");
            s_Button.SetActive(false);
            s_Button.AddComponent<CanvasGroup>();
            s_Button.AddComponent<LayoutElement>();
            Wiring.Wire(s_Button.AddComponent<Item_Button>());
            setup(rig);
        });
    }

    /// <summary>An item type under PS.itemIDsHolder (call inside Build's setup); its count comes from SPrefs "Item_id".</summary>
    public static ItemID Item(Rig rig, int id, string name, float weight = 1f, float value = 100f, int amount = 0)
    {
        GameObject go = new GameObject(name) { tag = "Item_ID" };
        go.transform.SetParent(rig.PS.itemIDsHolder, false);
        ItemID item = go.AddComponent<ItemID>();
        item.item_ID = id;
        item.item_name = name;
        item.item_weight = weight;
        item.item_value = value;
        item.isLoot = true;
        item.inventory_script = rig.PS.invScript;
        item.inventory_button = s_Button;
        GameObject drop = new GameObject(name + "Drop");
        drop.SetActive(false);
        drop.AddComponent<BoxCollider>();
        drop.AddComponent<Rigidbody>();
        drop.AddComponent<HighlightPlus.HighlightEffect>();
        drop.AddComponent<Pickupable>().item_ID = id;
        item.drop_object = drop;
        SPrefs.SetInt("Item_" + id, amount);
        return Wiring.Wire(item);
    }

    /// <summary>A requirement prompt under a (hidden) prompt object, usable while that item is held.</summary>
    public static void Prompt(GameObject info, int itemId)
    {
        info.SetActive(false);
        GameObject go = new GameObject("Prompt" + itemId);
        go.transform.SetParent(info.transform, false);
        Prompt_Color p = Wiring.Wire(go.AddComponent<Prompt_Color>());
        p.check_if_has_item = true;
        p.required_item_ID = itemId;
    }

    /// <summary>Whether the warning spawner has shown this text.</summary>
    public static bool Warned(string key)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>(true).Any(t => t.text == key);
    }

    /// <summary>Makes the GameManager's StoryManager findable (its Update off) at that step of these story steps.</summary>
    public static StoryManager Story(Rig rig, int story, params string[] steps)
    {
        StoryManager sm = rig.GM.story_manager;
        sm.enabled = false;
        sm.gameObject.SetActive(true);
        sm.GM = rig.GM;
        sm.story_scripts = steps.Select(d => new StoryScript { story_description = d }).ToList();
        sm.story = story;
        sm.currentStoryScript = sm.story_scripts[story];
        return sm;
    }

    /// <summary>A heavy pickup of that item lying by the player (call inside Build's setup).</summary>
    public static Pickupable Heavy(Rig rig, int id)
    {
        GameObject go = new GameObject("Heavy" + id);
        go.transform.position = new Vector3(3f, 0.5f, 0f);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<HighlightPlus.HighlightEffect>();
        Pickupable p = go.AddComponent<Pickupable>();
        p.item_ID = id;
        p.is_heavy_item = true;
        rig.PS.carryPos = new[] { rig.PS.cam };
        return p;
    }

    /// <summary>A trigger box of that component, away from the player until the test moves it onto them.</summary>
    public static T Trigger<T>(params string[] leaveNull) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(0f, 1f, -20f);
        go.AddComponent<BoxCollider>().isTrigger = true;
        return Wiring.Wire(go.AddComponent<T>(), leaveNull);
    }

    /// <summary>A box collider with the tag 1.5 m in front of the player's eyes, in the interact ray's mask.</summary>
    public static GameObject Target(Rig rig, string tag)
    {
        rig.PS.mask = 1;
        GameObject go = new GameObject(tag) { tag = tag };
        go.AddComponent<BoxCollider>();
        go.transform.position = new Vector3(0f, 1.7f, 1.5f);
        return go;
    }
}
