/*
 * Tracks how many of one item type the player carries, keeps in storage and keeps in a locker, and
 * persists the three counts in SPrefs under the Item_, Storage_Item_ and Locker_Item_ keys
 * followed by the item ID. Start loads the counts and, for non-heavy items, adds their weight to
 * the player's weight and to both capacity totals; the move, drop and pick methods then adjust
 * those totals along with each count. Load_Item asks the inventory to create UI buttons, and
 * Item_Picked reports XP to a Picked_Items_List that is found 0.5 s after Start.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ItemID : MonoBehaviour
{
    public Inventory inventory_script;
    public int item_ID;
    public bool is_heavy, heavy_in_shop;
    public bool is_cardboard;
    public bool is_hackable;
    public ItemID unhacked_item_ID;
    public ItemID cardboard_spawn_item_ID;
    public string item_name;
    public float item_weight;
    public float item_value;
    public int item_amount, item_amount_storage, item_amount_locker, x10xp_amount_of;
    public int add_XP = 1;
    public GameObject inventory_button, inventory_showcase_object, drop_object;
    public Sprite inventory_image;
    public AudioClip picked_up_sound;
    public bool isTool, isLoot, isKey, isDrone;
    public GameObject droneObject;
    public bool isStoryItem;
    public bool wanted_on_Blackbay;

    public bool cant_sell;
    public string reason_cant_sell;
    public bool debug_setToOne;

    string tagString;
    [HideInInspector]
    public string item_type_string;

    public Picked_Items_List items_list_script;

    void Start()
    {
        StartCoroutine(Get_Picked_Items_Script());

        if (debug_setToOne)
        {
            // Writing 1 before the reads below makes the item load with exactly one carried.
            SPrefs.SetInt("Item_" + item_ID.ToString(), 1);
        }
        item_amount = SPrefs.GetInt("Item_" + item_ID.ToString());
        item_amount_storage = SPrefs.GetInt("Storage_Item_" + item_ID.ToString());
        item_amount_locker = SPrefs.GetInt("Locker_Item_" + item_ID.ToString());

        

        if (!is_heavy)
        {
            // Heavy items add no weight at load, and Item_Picked skips weight for them as well.
            Load_Weight_Start();
        }
        if (isTool)
        {
            item_type_string = "Tools";
        }
        if (isLoot)
        {
            item_type_string = "Loot";
        }
        // The checks run in order and a later flag wins, so an item marked as both tool and key
        // becomes Keys.
        if (isKey)
        {
            item_type_string = "Keys";
        }
    }

    public void HackedElectronic()
    {
        item_amount--;

        // Moves one unit from this item to the unhacked_item_ID item; weights are not adjusted.
        unhacked_item_ID.item_amount++;
    }

    public IEnumerator Get_Picked_Items_Script()
    {
        yield return new WaitForSeconds(0.5f);
        items_list_script = GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>();
    }

    public void Load_Weight_Start()
    {
        // Example: weight 0.5 with 4 carried adds 2 to the player's currentWeight.
        inventory_script.PS.currentWeight += item_weight * item_amount;
        inventory_script.current_storage_capacity += item_weight * item_amount_storage;
        inventory_script.current_locker_capacity += item_weight * item_amount_locker;

    }
    public void Save_Item_Amount()
    {
        SPrefs.SetInt("Item_" + item_ID.ToString(), item_amount);
        SPrefs.SetInt("Storage_Item_" + item_ID.ToString(), item_amount_storage);
        SPrefs.SetInt("Locker_Item_" + item_ID.ToString(), item_amount_locker);
    }

    public void Remove_Item_Blackbay(int amount)
    {
        item_amount -= amount;
        inventory_script.PS.currentWeight -= item_weight * amount;
    }

    public void Move_To_Storage(int typee)
    {
        // typee 0 targets storage; any other value targets the locker.
        if (typee == 0)
        {
            item_amount -= 1;
            item_amount_storage += 1;
            inventory_script.PS.currentWeight -= item_weight;
            inventory_script.current_storage_capacity += item_weight;
        }
        else
        {
            item_amount -= 1;
            item_amount_locker += 1;
            inventory_script.PS.currentWeight -= item_weight;
            inventory_script.current_locker_capacity += item_weight;
        }

    }
    public void MoveToStorageOnDrop()
    {
        // Unlike Move_To_Storage, this does not reduce the carried count or the player's weight.
        item_amount_locker += 1;
        inventory_script.current_locker_capacity += item_weight;
    }
    public void Move_Out_Of_Storage(int typee)
    {
        if (typee == 0)
        {
            item_amount += 1;
            item_amount_storage -= 1;
            inventory_script.current_storage_capacity -= item_weight;
            inventory_script.PS.currentWeight += item_weight;
        }
        else
        {
            item_amount += 1;
            item_amount_locker -= 1;
            inventory_script.current_locker_capacity -= item_weight;
            inventory_script.PS.currentWeight += item_weight;
        }

    }
    public void Drop_Item()
    {
        item_amount -= 1;
        inventory_script.PS.currentWeight -= item_weight;

        // Tools never change x10xp_amount_of, and drops cannot take it below zero.
        if(!isTool && x10xp_amount_of > 0)
        {
            x10xp_amount_of -= 1;
        }
    }

    public void Item_Picked(string object_name, bool is10XP, bool add_anyXP)
    {
        item_amount += 1;

        if (!is_heavy)
        {
            inventory_script.PS.currentWeight += item_weight; //add weight
            inventory_script.backpack_UI_anim.Play("backpack_UI_anim");
        }
        
        // XP is reported for non-tools, and also for drones even when they are tools.
        if(!isTool || isDrone)
        {
            if (is10XP)
                x10xp_amount_of += 1;

            float addCurrency = add_XP;
            // Example: add_XP 3 gives 3, or 30 for a 10x pickup; add_anyXP false forces 0 so
            // nothing is reported, although x10xp_amount_of has already been raised.
            if (is10XP)
                addCurrency = add_XP * 10;
            if (!add_anyXP)
                addCurrency = 0;

            int addCurrencyInt = Mathf.RoundToInt(addCurrency);

            if (addCurrency > 0)
                items_list_script.AddNewItem(object_name, addCurrencyInt, item_ID, is10XP, item_name);
        }
    }

    public void Load_Item()
    {
        if (item_amount > 0)
        {
            SetTags();
            if (!is_heavy)
            {
                // The button shows the full carried count, while a heavy item gets one button with
                // amount 1, and only in a shop.
                inventory_script.InstantiateNewItemX(inventory_button, item_ID, item_amount, tagString, false); //instantiate the new Ui button
            }
            else
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                if (heavy_in_shop && player.GetComponent<PlayerScript>().invScript.isShop)
                {
                    inventory_script.InstantiateNewItemX(inventory_button, item_ID, 1, tagString, false); //instantiate the new Ui button
                }
            }
        }

        // storage_Type 0 lists the storage count and 1 the locker count; other values list
        // neither.
        if (inventory_script.isStorage)
        {
            if (item_amount_storage > 0 && inventory_script.storage_Type == 0)
            {
                SetTags();
                inventory_script.InstantiateNewItemX(inventory_button, item_ID, item_amount_storage, tagString, true); //instantiate the new Ui button
            }
            else if (item_amount_locker > 0 && inventory_script.storage_Type == 1)
            {
                SetTags();
                inventory_script.InstantiateNewItemX(inventory_button, item_ID, item_amount_locker, tagString, true); //instantiate the new Ui button
            }
        }

    }
    public void SetTags()
    {
        // Same precedence as in Start: Keys over Loot over Tools.
        if (isTool)
        {
            tagString = "Tools";
        }
        if (isLoot)
        {
            tagString = "Loot";
        }
        if (isKey)
        {
            tagString = "Keys";
        }
    }

    void Update()
    {

    }
}
