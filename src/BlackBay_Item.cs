/*
 * This is one requirement row in a sell listing. Reload finds the player's inventory entry whose
 * item_ID equals required_item_ID and shows its localized name. It greys the link image unless the
 * player holds at least required_amount of that item. BlackBay_Object reloads each row to decide
 * whether selling is possible, and calls Remove_Item_From_Inventory on each row after a sale.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackBay_Item : MonoBehaviour
{

    public int required_item_ID;
    public int required_amount = 1;
    public Text itemNameTxt;
    public ItemID assigned_itemID;
    public GameObject assigned_preview_object;
    PlayerScript PS;
    public Display_Item display_script;
    public bool has_those_items;
    public Image cross_out;
    public Image link_image;

    private void OnEnable()
    {
        Reload();
    }

    public void Remove_Item_From_Inventory()
    {
        // The cross-out stays visible after removal, marking the requirement as used up.
        cross_out.enabled = true;
        assigned_itemID.Remove_Item_Blackbay(required_amount);
    }

    public void Reload()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
      
        // The loop has no break, so if several entries share the ID the last one is used. With no
        // match, assigned_itemID keeps whatever it held before.
        for (int i = 0; i < PS.item_IDs.Count; i++)
        {
            if (PS.item_IDs[i].item_ID == required_item_ID)
            {
                assigned_itemID = PS.item_IDs[i];
            }
        }
        assigned_preview_object = assigned_itemID.inventory_showcase_object;
        itemNameTxt.text = BridaVo.Manager.GetText(assigned_itemID.item_name);

        if (required_amount > 1)
        {
            // Example: with required_amount = 3 the label becomes "Name (3x)". A single item gets
            // no suffix.
            itemNameTxt.text = itemNameTxt.text + " (" + required_amount.ToString() + "x)";
        }

        if (assigned_itemID.item_amount >= required_amount)
        {
            has_those_items = true;
            link_image.color = Color.white;
        }else
        {
            has_those_items = false;
            link_image.color = Color.grey;
        }

    }

    public void Display_Item()
    {
        display_script.Preview_Object(assigned_preview_object);
    }

    public void Hide_Item()
    {
        display_script.Hide();
    }

}
