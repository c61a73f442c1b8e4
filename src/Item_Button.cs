/*
 * One inventory list entry for an item ID. It finds the matching ItemID component and shows that
 * item's localized name, count, weight and sprite; on selection it hands itself to the item's
 * inventory script. In storage mode a click forwards to MoveItemToStorage, and hover shows the
 * arrow for the direction the item would move.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Item_Button : MonoBehaviour
{
    public int item_ID;
    public int item_amount;


    [HideInInspector]
    public ItemID itemScript;

    public TextMeshProUGUI item_name_txt;
    public Text item_weight_txt;
    public Image item_type_image, selected_image, arrow_right, arrow_left;
    public bool is_in_storage;
    public bool is_in_locker;

    void Start()
    {
        ReloadAll();

        item_name_txt.overflowMode = TextOverflowModes.Ellipsis;
    }

    public void PointerClicked()
    {
        if (itemScript.inventory_script.isStorage)
        {
            itemScript.inventory_script.MoveItemToStorage();
        }
    }

    public void PointerOn()
    {
        if (itemScript.inventory_script.isStorage)
        {
            if (!is_in_storage)
            {
                arrow_right.enabled = true;
                arrow_left.enabled = false;
            }
            else
            {
                arrow_right.enabled = false;
                arrow_left.enabled = true;
            }
        }
    }

    public void PointerOut()
    {
        arrow_right.enabled = false;
        arrow_left.enabled = false;
    }

    public void ReloadAll()
    {

        GameObject[] all_Item_Objects = GameObject.FindGameObjectsWithTag("Item_ID");

        for (int i = 0; i < all_Item_Objects.Length; i++)
        {
            // Every Item_ID-tagged object is checked and the last match wins; with no match,
            // itemScript keeps its previous value.
            if (all_Item_Objects[i].GetComponent<ItemID>().item_ID == item_ID)
            {
                itemScript = all_Item_Objects[i].GetComponent<ItemID>();
            }
        }

        LoadAmountText();
        item_weight_txt.text = itemScript.item_weight.ToString() + "kg";
        item_type_image.sprite = itemScript.inventory_image;

    }

    public void LoadAmountText()
    {
        // Example: item_amount 3 puts "<b>(3x)</b> " before the name, while counts of 0 or 1 show
        // the name alone.
        if (item_amount >= 2)
            item_name_txt.text = "<b>(" + item_amount.ToString() + "x)</b> " + BridaVo.Manager.GetText(itemScript.item_name);
        else
            item_name_txt.text = BridaVo.Manager.GetText(itemScript.item_name);
    }

    public void Unselect()
    {
        selected_image.enabled = false;
    }


    public void Select()
    {
        // Unselecting all first leaves this entry as the only one marked.
        itemScript.inventory_script.UnselectAll();
        selected_image.enabled = true;
        itemScript.inventory_script.PickedItemNewSystem(itemScript, this);
    }

}
