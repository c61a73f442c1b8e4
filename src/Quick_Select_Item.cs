/*
 * Keeps one radial menu button in step with how much of an item the player has. ReloadButton finds
 * and caches the ItemID with a matching item_ID, enables the button and icon when item_amount is
 * above 0, otherwise disables and hides them, then redraws the menu's sprites.
 */
using UnityEngine;
using DG.Tweening;
using ControlFreak2;
using TMPro;
using TMPro.Examples;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class Quick_Select_Item : MonoBehaviour
{
    public int item_ID;

    public UltimateRadialMenu radial_menu;

    public int button_ID;

    ItemID itemScript;

    public Image button_image;

    public void ReloadButton()
    {
        // The search over objects tagged "Item_ID" runs only until a match is cached. With
        // duplicates the last one wins, and with none itemScript stays unset.
        if(itemScript == null)
        {

       
        GameObject[] items_objects = GameObject.FindGameObjectsWithTag("Item_ID");

        for (int i = 0; i < items_objects.Length; i++)
        {
            if (items_objects[i].GetComponent<ItemID>().item_ID == item_ID)
            {
                    itemScript = items_objects[i].GetComponent<ItemID>();
            }
        }

        }

        // An amount of exactly 0 disables the button, and any positive amount enables it.
        if (itemScript.item_amount > 0)
        {
            radial_menu.GetUltimateRadialButton(button_ID).buttonDisabled = false;
            radial_menu.GetUltimateRadialButton(button_ID).icon.enabled = true;
        }

        else
        {
            radial_menu.GetUltimateRadialButton(button_ID).buttonDisabled = true;
            radial_menu.GetUltimateRadialButton(button_ID).icon.enabled = false;
        }

        radial_menu.UpdateSprites();
    }

}
