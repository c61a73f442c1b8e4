/*
 * Links one drone offered in the shop to the scene's inventory record for it, and decides whether
 * its activate button is shown. AssignShowcase must run before CheckButton, because CheckButton
 * reads the item record that AssignShowcase stores.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DroneShopScript
{
    [SerializeField] public string drone_name;
    [SerializeField] public string picked_object_name;
    [SerializeField] public GameObject activate_button;
    [SerializeField] public int item_ID;
    [SerializeField] public GameObject drone_object;
    public ItemID assigned_item_ID;
    public GameObject assigned_showcase_object;
    [SerializeField] public float move_speed;
    [SerializeField] public List<DroneUpgrade> drone_upgrades;
    public bool appliedChanges;
    [SerializeField] public float max_distance = 25f;
    [SerializeField] public float battery_capacity = 3000f;
    [SerializeField] public int restore_cost = 500;
    public bool stage1stealth;
    public bool displayLootInfo;


    /// <summary>
    /// Collects the ItemID component from every object tagged "Item_ID" and keeps the first one
    /// whose item_ID equals this drone's item_ID. If none match, the assigned fields keep their
    /// earlier values.
    /// </summary>
    public void AssignShowcase()
    {
        PlayerScript PS = GameObject.FindObjectOfType<PlayerScript>();
        GameObject[] ItemIDs = GameObject.FindGameObjectsWithTag("Item_ID");
        List<ItemID> list_of_items = new List<ItemID>();
        for (int i = 0; i < ItemIDs.Length; i++)
        {
            list_of_items.Add(ItemIDs[i].GetComponent<ItemID>());
        }

        for (int i = 0; i < list_of_items.Count; i++)
        {
            if (list_of_items[i].item_ID == item_ID)
            {
                this.assigned_showcase_object = list_of_items[i].inventory_showcase_object;
                this.assigned_item_ID = list_of_items[i];
                // Stops at the first match, so a later duplicate ID is never used.
                break;
            }
        }
    }

    /// <summary>
    /// The button is hidden only when both checks fail: the saved pref for the picked object is 0
    /// and the assigned record holds no items. If either one passes, the button is shown.
    /// </summary>
    public void CheckButton()
    {
        if (SPrefs.GetInt("Item_" + picked_object_name) == 0 && assigned_item_ID.item_amount <= 0)
        {
            activate_button.SetActive(false);
        }
        else
        {
            activate_button.SetActive(true);
        }
    }
}
