/*
 * One mission row whose text, image and completion checkmark are set by Display_Mission;
 * Show_Object and Hide_Object forward its image to a shared Display_Image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mission_Display_Box : MonoBehaviour
{
    public GameObject this_holder;
    public Text mission_desc_txt;
    public Image checkmark;
    public Sprite display_img;
    public Display_Image display_script;

    void Start()
    {
        
    }

    public void Show_Object()
    {   
        display_script.DisplayImage(display_img);
    }
    public void Hide_Object()
    {
        display_script.Hide();
    }

    public void Display_Mission(string desc, string pref, Sprite display_image, bool displayascomplete , int pay, int xpAdd)
    {
        this_holder.SetActive(true);
        // Example: pay 500 and xpAdd 20 append " (500$; 20XP)" to the localized description.
        mission_desc_txt.text = BridaVo.Manager.GetText(desc) + " (" + pay.ToString() + "$; " + xpAdd.ToString() + "XP)";
        display_img = display_image;
        // Shown as complete when the SPrefs value is 2 or more, or when displayascomplete is set.
        if(SPrefs.GetInt(pref) >= 2 | displayascomplete)
        {
            checkmark.enabled = true;
        }
        else
        {
            checkmark.enabled = false;
        }

    }

}
