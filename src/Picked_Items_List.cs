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
    /// Removing while indexing forward skips the entry that slides into slot i, so of two adjacent
    /// entries with the same name only the first is removed.
    /// </summary>
    public void RemoveItem(string item_name)
    {
        for(int i = 0; i < picked_items.Count; i++)
        {
            if(picked_items[i].item_name == item_name)
            {
                picked_items.Remove(picked_items[i]);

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
