/*
 * Colors a UI prompt green or red depending on whether the player owns a required item or has
 * learned a required skill, and dims an optional button graphic when the prompt can't be used.
 * Awake collects the ItemID from every object tagged Item_ID, plus the skill manager. Each time
 * the prompt is enabled, OnEnable rechecks the requirement, sets the localized label and calls
 * DoesItWork, which also stores the result in can_use. If both checks are on, the skill check runs
 * second, so its label and color win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Prompt_Color : MonoBehaviour
{
    public Text Txt;
    public Image img;
    public List<ItemID> item_IDs;
    Skill_Manager skillMgr;

    public bool check_if_has_item;
    public int required_item_ID;
    public bool check_if_has_skill;
    /// <summary>
    /// Index into skillMgr.skills, not a skill ID.
    /// </summary>
    public int required_skill_array;

    public bool can_use;

    public CanvasGroup button_press_alpha;


    private void Awake()
    {
        GameObject[] item_IDs_objects = GameObject.FindGameObjectsWithTag("Item_ID");
        for (int i = 0; i < item_IDs_objects.Length; i++)
        {
            // Appends to the existing list, so entries assigned in the Inspector are kept and the
            // found ones follow them.
            item_IDs.Add(item_IDs_objects[i].GetComponent<ItemID>());
        }

        skillMgr = GameObject.FindGameObjectWithTag("SkillManager").GetComponent<Skill_Manager>();
    }

    public void DoesItWork(bool bool1)
    {
        if(bool1 == true)
        {
            can_use = true;
            Txt.color = Color.green;
            img.color = Color.green;
            if (button_press_alpha != null)
            {
                button_press_alpha.alpha = 1f;
            }
        }
        else
        {
            can_use = false;
            Txt.color = Color.red;
            img.color = Color.red;
            if (button_press_alpha != null)
            {
                button_press_alpha.alpha = 0.6f;
            }
        }
    }

    private void OnEnable()
    {
        if (check_if_has_item == true)
        {
            // Every ItemID with a matching item_ID is visited; if several match, the last one
            // decides the label and color.
            for (int i = 0; i < item_IDs.Count; i++)
            {
                if (item_IDs[i].item_ID == required_item_ID)
                {
                    Txt.text = BridaVo.Manager.GetText(item_IDs[i].item_name);
                    // An item_amount of 1 or more counts as owned, so 0 shows red.
                    if (item_IDs[i].item_amount >= 1)
                    {
                        DoesItWork(true);
                    }
                    else
                    {
                        DoesItWork(false);
                    }
                }
            }
        }
        if(check_if_has_skill == true)
        {
            Txt.text = BridaVo.Manager.GetText(skillMgr.skills[required_skill_array].skill_name);
            if (skillMgr.Check_If_Skill_Learned_Array(required_skill_array) == true)
            {
                DoesItWork(true);
            }
            else
            {
                DoesItWork(false);
            }
        }


    }

}
