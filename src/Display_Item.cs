/*
 * Opens a preview panel for one scene object at a time and hands that object to a UIObjectPreview;
 * Hide deactivates both the panel and the last object previewed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Display_Item : MonoBehaviour
{
    public GameObject display_Main;
    public UIObjectPreview previewScript;

    GameObject object_previewed;

    void Start()
    {
        
    }

    public void Preview_Object(GameObject objectt)
    {
        display_Main.SetActive(true);
        // Clearing first drops any earlier preview before the new object is selected.
        previewScript.Clear();

        object_previewed = objectt;
        objectt.SetActive(true);
        previewScript.SelectNewObject(objectt, true);
    }
    public void Hide()
    {
        display_Main.SetActive(false);
        object_previewed.SetActive(false);
        previewScript.Clear();
    }

}
