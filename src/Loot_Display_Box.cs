/*
 * One loot row. Display_Loot fills its text, stores the object to preview and ticks the checkmark
 * when the given SPrefs key equals 1; Show_Object and Hide_Object forward to a shared
 * Display_Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loot_Display_Box : MonoBehaviour
{
    public GameObject this_holder;
    public Text loot_desc_txt;
    public Image checkmark;
    public GameObject display_object;
    public Display_Item display_script;

    void Start()
    {
        
    }

    public void Show_Object()
    {
        display_script.Preview_Object(display_object);
    }
    public void Hide_Object()
    {
        display_script.Hide();
    }

    public void Display_Loot(string desc, string pref, GameObject displayObj)
    {
        this_holder.SetActive(true);
        loot_desc_txt.text = desc;
        display_object = displayObj;

        if(SPrefs.GetInt(pref) == 1)
        {
            checkmark.enabled = true;
        }
        else
        {
            checkmark.enabled = false;
        }

    }

}
