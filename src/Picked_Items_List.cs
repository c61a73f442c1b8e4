using UnityEngine;
using System.Collections.Generic;

public class Picked_Items_List : MonoBehaviour
{
    public List<PickedItemScript> picked_items = new List<PickedItemScript>();
    public List<PickedMoneyScript> picked_money = new List<PickedMoneyScript>();

    /// <summary>
    /// Kept across scene loads so the picked record survives until ClearList is called.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void ClearList()
    {
        picked_items.Clear();
        picked_money.Clear();
    }

    /// <summary>
    /// Removing while indexing forward would skip the entry that slides into slot i, so the list
    /// is walked from the end and every entry with the name is removed.
    /// </summary>
    public void RemoveItem(string item_name)
    {
        for(int i = picked_items.Count - 1; i >= 0; i--)
        {
            if(picked_items[i].item_name == item_name)
            {
                picked_items.RemoveAt(i);

            }
        }
    }

    public void AddNewItem(string item_name, int add_xp, int itemId, bool is_x10, string real_name)
    {
        picked_items.Add(new PickedItemScript(item_name, add_xp, itemId, is_x10, real_name));
    }

    public void AddNewMoneyObject(string obj_name)
    {

        picked_money.Add(new PickedMoneyScript(obj_name));
        
    }
        
    void Start()
    {
    }

}
