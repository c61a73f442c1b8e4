/*
 * Serializable loot entry: an item key suffix, a display text key and a preview object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Loot_Item_Inventory
{
    [SerializeField]
    public string loot_prefs;
    [SerializeField]
    public string display_loot_prefs;
    [SerializeField]
    public GameObject loot_preview_object;

    public Loot_Item_Inventory()
    {
    }
}
