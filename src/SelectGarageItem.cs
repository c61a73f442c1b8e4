/*
 * A garage item entry in a UI list. It fills its name and weight labels and, when clicked, passes
 * its data to the GameManager and turns on its own highlight. Refresh looks up the GameManager and
 * the "selected" child image, and the other methods rely on those lookups.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGarageItem : MonoBehaviour
{
    GameManager GM;

    public GameObject ToDisplayObj;
    public string itemName;
    public float itemWeight;
    public int itemValue;
    public string item_pref;

    [HideInInspector]
    public Image SelectedGradient;

    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Looks up child objects named "selected", "Name" and "weight", so the prefab must contain
    /// those children.
    /// </summary>
    void Refresh()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        SelectedGradient = transform.Find("selected").GetComponent<Image>();
        transform.Find("Name").GetComponent<Text>().text = BridaVo.Manager.GetText(itemName);
        transform.Find("weight").GetComponent<Text>().text = itemWeight.ToString() + "kg";
    }
    public void DisableItem()
    {
        ToDisplayObj.SetActive(false);
        SelectedGradient.enabled = false;
    }

    /// <summary>
    /// Runs Refresh first so GM and SelectedGradient are set even if this is clicked before Start.
    /// The highlight is turned on only after the GameManager call.
    /// </summary>
    public void SelectNewItem()
    {
        Refresh();
        GM.PickGarageItem(ToDisplayObj, itemName, itemWeight, itemValue, SelectedGradient, gameObject);
        SelectedGradient.enabled = true;
    }
}
