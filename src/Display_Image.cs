/*
 * Shows a sprite in a panel by activating main_Obj and setting main_img's sprite, and hides the
 * panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Display_Image : MonoBehaviour
{
    public GameObject main_Obj;
    public Image main_img;

    void Start()
    {
        
    }

    public void DisplayImage(Sprite img)
    {
        main_Obj.SetActive(true);
        main_img.sprite = img;
    }
    public void Hide()
    {
        main_Obj.SetActive(false);
    }

}
