/*
 * Drives the shop screen. Start gathers every Shop_Button under holder_of_buttons, and each time
 * the shop is enabled the buttons refresh their lock state after a short delay. SelectedNew stores
 * the chosen button, shows its preview, name and price, and decides which of the buy, can't-buy
 * and sold-out elements appear. Buy_Item spends money on the stored choice if the player can
 * afford and carry it, then reselects it so the panel shows the new state. Disabling the shop
 * hides the selection highlights and the detail panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop_Manager : MonoBehaviour
{

    public Text current_money_txt;

    public Text item_name_txt;

    public Text item_value_txt;

    public GameObject main_object;

    public GameObject Buy_Button;
    public GameObject Cant_Buy;
    public GameObject Sold_Out;

    public Text Required_Pref_Txt;

    GameObject preview_obj;
    Image selected_img1;

    public UIObjectPreview obj_preview_script;

    /// <summary>
    /// The most recently selected button; Buy_Item acts on it, and it stays null until a button is
    /// chosen.
    /// </summary>
    public Shop_Button button_script_save;

    PlayerScript PS;
    public AudioSource buy_sound;

    public Transform holder_of_buttons;

    [HideInInspector]public Skill_Manager skillmanager;

    /// <summary>
    /// Start appends to this list, so buttons assigned in the Inspector stay and the found ones are
    /// added after them.
    /// </summary>
    public List<Shop_Button> button_list;


    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        skillmanager = GameObject.FindGameObjectWithTag("SkillManager").GetComponent<Skill_Manager>();

        Shop_Button[] button_list_gameobjcts = holder_of_buttons.GetComponentsInChildren<Shop_Button>();

        for (int i = 0; i < button_list_gameobjcts.Length; i++)
        {
            button_list.Add(button_list_gameobjcts[i]);
        }

    }

    public IEnumerator checkbuttons()
    {
        // Real time is used, so the wait passes even when timeScale is 0. On the first enable
        // OnEnable runs before Start, so this wait lets Start fill button_list before the loop
        // runs.
        yield return new WaitForSecondsRealtime(0.1f);
        for (int i = 0; i < button_list.Count; i++)
        {
            button_list[i].Check();
        }
    }

    void OnEnable()
    {
        StartCoroutine(checkbuttons());
    }

    void OnDisable()
    {
        CloseAll();
    }

    public void CloseAll()
    {
        foreach (Shop_Button gm in button_list)
        {
            gm.selected_img.enabled = false;
        }

        main_object.SetActive(false);
    }

    public void Buy_Item()
    {
        if (button_script_save != null)
        {
            // Money and carry weight are both checked; if either fails, the purchase does nothing.
            // Skill, story and allow_only_one are not checked here; they are enforced only by
            // which elements SelectedNew shows.
            if (PS.moneyAm >= button_script_save.assigned_itemID.item_value)
            {
                if (PS.currentWeight + button_script_save.assigned_itemID.item_weight <= PS.maxWeight)
                {
                    // For example, carrying 8 of a max 10, an item weighing 2 fits (8 + 2 ≤ 10)
                    // and one weighing 3 does not.
                    button_script_save.assigned_itemID.item_amount += 1;
                    PS.currentWeight += button_script_save.assigned_itemID.item_weight;
                    if (button_script_save.advance_story_on_buy == true)
                    {
                        // The story advances only if the current story step's description equals
                        // this button's story_name.
                        if (PS.GM.story_manager.currentStoryScript.story_description == button_script_save.story_name)
                        {
                            PS.GM.story_manager.AdvanceStory();
                        }
                    }
                    buy_sound.Play();
                    // item_value is rounded to the nearest integer before it is subtracted.
                    PS.moneyAm -= Mathf.RoundToInt(button_script_save.assigned_itemID.item_value);
                    // Reselecting refreshes the panel, so an allow_only_one item switches to sold
                    // out right after it is bought.
                    SelectedNew(button_script_save);
                }
            }



        }

    }

    void Update()
    {
        current_money_txt.text = PS.moneyAm.ToString() + "$";
    }

    /// <summary>
    /// Same rule as SelectedNew: -1 means no skill is required; any other value is checked as an
    /// index.
    /// </summary>
    public bool CheckIfItemUnlocked(Shop_Button buttonScript)
    {
        if (buttonScript.required_skill_int == -1 || skillmanager.Check_If_Skill_Learned_Array(buttonScript.required_skill_int) == true)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    public void SelectedNew(Shop_Button shopButtonScript)
    {
        button_script_save = shopButtonScript;
        main_object.SetActive(true);

        // The previous preview is hidden before the new one is shown, so only one preview is
        // active at a time.
        if (preview_obj != null)
        {
            preview_obj.SetActive(false);
        }

        if (selected_img1 != null)
        {
            selected_img1.enabled = false;
        }
        selected_img1 = shopButtonScript.selected_img;
        selected_img1.enabled = true;

        preview_obj = shopButtonScript.preview_object_assign;
        item_name_txt.text = BridaVo.Manager.GetText(shopButtonScript.assigned_itemID.item_name);
        if(shopButtonScript.assigned_itemID.item_value > 0)
        {
            item_value_txt.text = shopButtonScript.assigned_itemID.item_value + "$";

        }
        else
        {
            item_value_txt.text = BridaVo.Manager.GetText("free");
        }

        preview_obj.SetActive(true);
        obj_preview_script.SelectNewObject(preview_obj, false);

        // Reset on every selection; the allow_only_one block at the end turns it back on and,
        // since it runs last, overrides the buy and can't-buy states.
        Sold_Out.SetActive(false);

        if (shopButtonScript.required_skill_int == -1 || skillmanager.Check_If_Skill_Learned_Array(shopButtonScript.required_skill_int) == true)
        {
            Buy_Button.SetActive(true);
            Cant_Buy.SetActive(false);
            obj_preview_script.image.color = Color.white;

            if (shopButtonScript.story_required == true)
            {
                // Locked while story is at or below required_story_int, matching
                // Shop_Button.CheckStory: with 3 required, story 3 still locks and story 4
                // unlocks.
                if (PS.GM.story_manager.story < shopButtonScript.required_story_int+1)
                {
                    obj_preview_script.image.color = new Color32(0, 0, 0, 175);
                    Buy_Button.SetActive(false);
                    Cant_Buy.SetActive(true);

                    // required_story_int also indexes story_scripts here, to name the story step
                    // the player must reach.
                    Required_Pref_Txt.text = BridaVo.Manager.GetText(PS.GM.story_manager.story_scripts[shopButtonScript.required_story_int].story_description) + " <color=yellow>[" + BridaVo.Manager.GetText("story")+"]</color>";
                }
            }
           
        }
        else
        {
            obj_preview_script.image.color = new Color32(0, 0, 0, 175);
            Buy_Button.SetActive(false);
            Cant_Buy.SetActive(true);

            Required_Pref_Txt.text = BridaVo.Manager.GetText(skillmanager.skills[shopButtonScript.required_skill_int].skill_name);
        }

        if (shopButtonScript.allow_only_one == true)
        {
            if (shopButtonScript.assigned_itemID.item_amount >= 1)
            {
                Sold_Out.SetActive(true);
                Buy_Button.SetActive(false);
                Cant_Buy.SetActive(false);
            }
        }
    }

}
