/*
 * Shows a residence's loot list: every box is hidden first, then box i is filled for loot entry i
 * when either its display key or its Item_ key equals 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Loot_Manager : MonoBehaviour
{
    public List<Loot_Display_Box> loot_display_boxes;
    void Start()
    {
        
    }

    public void Load_Loot_Info(SelectResidence residence_script)
    {
        foreach(Loot_Display_Box box in loot_display_boxes)
        {
            box.this_holder.SetActive(false);
        }

        for(int i = 0; i < residence_script.loot_items.Count; i++)
        {
            if(SPrefs.GetInt(residence_script.loot_items[i].display_loot_prefs) == 1 || SPrefs.GetInt("Item_" + residence_script.loot_items[i].loot_prefs) == 1)
            {
                // The checkmark key is Item_ plus loot_prefs, the same form ItemID uses for
                // carried counts.
                loot_display_boxes[i].Display_Loot(BridaVo.Manager.GetText(residence_script.loot_items[i].display_loot_prefs), "Item_" + residence_script.loot_items[i].loot_prefs, residence_script.loot_items[i].loot_preview_object);
            }

        }
    }

}
