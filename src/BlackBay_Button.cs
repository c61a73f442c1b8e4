/*
 * This is one category tab in a menu. Its label is the localized text keyed by the controlled
 * panel's object name. IsSelected paints the tab green, writes a "wanted > category" breadcrumb
 * and shows the panel; IsOff turns it white and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackBay_Button : MonoBehaviour
{

    public Text txt;
    public Image icon;
    public Text category_txt;

    public GameObject category_to_activate;


    void Start()
    {
        txt.text = BridaVo.Manager.GetText(category_to_activate.gameObject.name);
    }

    public void IsSelected()
    {
        txt.color = new Color32(82, 245, 108, 255);
        icon.color = new Color32(82, 245, 108, 255);

        category_txt.text = BridaVo.Manager.GetText("wanted") + " > " + BridaVo.Manager.GetText(category_to_activate.gameObject.name);
        category_to_activate.SetActive(true);
    }

    public void IsOff()
    {
        txt.color = Color.white;
        icon.color = Color.white;
        category_to_activate.SetActive(false);
    }
}
