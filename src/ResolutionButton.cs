/*
 * Applies this button's fixed width and height, with full screen read from the Inventory toggle.
 * It stores the size as "ResX" and "ResY" in EpicPrefs and plays the button sound.
 */
using HotTotem.EpicPrefs;
using UnityEngine;

public class ResolutionButton : MonoBehaviour
{
    public int width;
    public int height;
    public bool fullScreenBool;
    public Inventory invScript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetRes()
    {
        fullScreenBool = invScript.fullScreen.isOn;
        Screen.SetResolution(width, height, fullScreenBool);
        HotTotem.EpicPrefs.EpicPrefs.SetInt("ResX", width, false);
        HotTotem.EpicPrefs.EpicPrefs.SetInt("ResY", height, false);
        invScript.PlayButtonSound();
    }
}
