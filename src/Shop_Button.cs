/*
 * Runs one entry in the shop list. Start links the entry to the player's ItemID whose item_ID
 * equals shop_item_ID and fills in the localized name and the price. A value of 0 or less shows
 * the free label instead of a price. Check, called by Shop_Manager, shows a lock image and hides
 * the price until the required skill is learned. If story_required is set, the lock also stays
 * until the story passes required_story_int. Select_Button hands this entry to
 * Shop_Manager.SelectedNew.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_Button : MonoBehaviour
{

    public Shop_Manager shopManagerScript;
    public int shop_item_ID;
    /// <summary>
    /// A negative value means no skill is needed; otherwise it indexes the skill manager's skill
    /// array.
    /// </summary>
    public int required_skill_int;


    public bool story_required;
    public int required_story_int = -1;
    StoryManager story_manager;

    public bool allow_only_one;
    PlayerScript PS;

    Inventory invScript;

    public Text name_txt;
    public Text value_txt;
    public Image lockedImg;
    public Image selected_img;

    public bool advance_story_on_buy;
    public string story_name;

    public ItemID assigned_itemID;
    public GameObject preview_object_assign;


    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        invScript = PS.invScript;


        // If several items share the ID, the last match is kept; if none matches, assigned_itemID
        // keeps its Inspector value.
        for (int i = 0; i < PS.item_IDs.Count; i++)
        {
            if(PS.item_IDs[i].item_ID == shop_item_ID)
            {
                assigned_itemID = PS.item_IDs[i];
                preview_object_assign = PS.item_IDs[i].inventory_showcase_object;
            }
        }

        name_txt.text = BridaVo.Manager.GetText(assigned_itemID.item_name);
        if (assigned_itemID.item_value > 0)
        {
            value_txt.text = assigned_itemID.item_value + "$";
        }
        else
        {
            value_txt.text = BridaVo.Manager.GetText("free");
        }

    }

    public void Check()
    {
        if (required_skill_int >= 0)
        {
            if (shopManagerScript.skillmanager.Check_If_Skill_Learned_Array(required_skill_int) == true)
            {
                lockedImg.enabled = false;
                value_txt.enabled = true;
                CheckStory();
            }
            else
            {
                lockedImg.enabled = true;
                value_txt.enabled = false;
            }

        }
        else
        {
            lockedImg.enabled = false;
            value_txt.enabled = true;
            CheckStory();
        }


    }

    /// <summary>
    /// The StoryManager is looked up on first use and then cached.
    /// </summary>
    public void CheckStory()
    {
        if (story_manager == null)
        {
            story_manager = FindObjectOfType<StoryManager>();
        }

        if (story_required == true)
        {
            // Strictly greater: with required_story_int 3 the item unlocks at story 4, and with
            // the default -1 any story of 0 or more unlocks it.
            if (story_manager.story > required_story_int)
            {
                lockedImg.enabled = false;
                value_txt.enabled = true;
            }
            else
            {
                lockedImg.enabled = true;
                value_txt.enabled = false;
            }
        }
    }

    public void Select_Button()
    {
        shopManagerScript.SelectedNew(this);
    }

    void Update()
    {

    }
}
