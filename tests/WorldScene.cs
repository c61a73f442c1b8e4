using System;
using UnityEngine;
using UnityStandIn;

/// <summary>The player rig as its scene leaves it, objects in the player's view, prompts and clips.</summary>
public static class WorldScene
{
    /// <summary>The rig as its scene leaves it (interact mask open, no vehicle, hidden UI); a session runs the GameManager at a location that loads nothing.</summary>
    public static Rig Player(Action<Rig> setup = null, bool session = false)
    {
        Rig rig = Rig.Player(r =>
        {
            r.PS.mask = ~0;
            r.PS.GarageLockerCanvas.SetActive(false);
            if (session)
            {
                SPrefs.SetInt("CurrentLocation", 5);
                r.GM.enabled = true;
                r.GM.load_random_BGs = new Sprite[1];
                r.GM.pressEtoContinue.SetActive(false);
            }
            setup?.Invoke(r);
        });
        if (session)
        {
            Engine.Step();
            Time.timeScale = 1f;
            rig.PMB.enabled = true;
        }
        return rig;
    }

    /// <summary>An object with a box collider on the player's line of sight, this far ahead of the camera.</summary>
    public static GameObject Ahead(Rig rig, string name, string tag = "Untagged", float distance = 1.2f)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = rig.Cam.transform.position + rig.Cam.transform.forward * distance;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.2f);
        return go;
    }

    public static Transform Point(float x, float y, float z, Transform parent = null)
    {
        Transform t = new GameObject("Point").transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    /// <summary>Requirement prompts under a prompt object, each met (call inside Engine.Build).</summary>
    public static void Prompts(GameObject info, int count)
    {
        if (GameObject.FindGameObjectWithTag("SkillManager") == null)
        {
            GameObject skills = new GameObject("Skills");
            skills.tag = "SkillManager";
            skills.AddComponent<Skill_Manager>().enabled = false;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject p = new GameObject("Prompt" + i);
            p.transform.SetParent(info.transform, false);
            Wiring.Wire(p.AddComponent<Prompt_Color>()).can_use = true;
        }
    }

    /// <summary>Gives an animation state a clip one second long, so it reads as playing while it runs.</summary>
    public static void Clip(Animation animation, string name)
    {
        AnimationClip clip = new AnimationClip();
        clip.SetCurve("", typeof(Transform), "x", AnimationCurve.Linear(0f, 0f, 1f, 0f));
        animation.AddClip(clip, name);
    }
}
