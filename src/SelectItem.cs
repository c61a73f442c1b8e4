/*
 * One entry in the inventory or car box list. It keeps its highlight image and clears every
 * entry's highlight on a right click. UnselectAll collects SelectItem components from both the
 * inventory parent and the car box parent, so a selection in either list is cleared. The car box
 * parent comes from the inventory in Start, so UnselectAll depends on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour
{
    public float itemWeight = 1f;
    public float itemValue = 100f;
    public GameObject ItemActivate;
    public Inventory inv;

    public Text itemName_Txt;
    public string itemName;
    public int itemNr;

    public Image Selected;
    public List<SelectItem> scriptList;
    public Transform parent;
    Transform parentCarBox;

    public bool wasPickedUp;
    public bool wasNew;
    public bool isInCarBox;
    public bool isTool;

    public int addXP;
    public string PrefsXPName;

    // Start is called before the first frame update
    void Start()
    {
        parentCarBox = inv.CarBoxParent.transform;
    }

    private void OnEnable()
    {
        // Every time the entry is shown it starts unselected.
        Selected.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A right click clears selection only on the highlighted entry and only while the
        // inventory is open. It also clears the name label and tells the inventory to unselect.
        if (Selected.enabled) {
            if (Input.GetMouseButtonDown(1)) {
                if (inv.isEnabled) {
                    UnselectAll();
                    itemName_Txt.text = "";
                    inv.ButtonClick.Play();
                    inv.UnselectAll();
                }
            }
        }
        // The double-click window uses unscaled time, so it still runs while the game is paused.
        // After 0.15 s the flag and timer reset.
        if (doubleClickB) {
            doubleClick += Time.unscaledDeltaTime;
            if (doubleClick > 0.15f) {
                doubleClick = 0f;
                doubleClickB = false;
            }
        }
    }

    private float doubleClick;
    bool doubleClickB;

    /// <summary>
    /// scriptList is rebuilt on each call, so entries added or removed since the last call are
    /// included.
    /// </summary>
    public void UnselectAll() {
        scriptList.Clear();
        foreach (Transform child in parent) {
            if (child.GetComponent<SelectItem>() != null) {
                scriptList.Add(child.GetComponent<SelectItem>());
            }
        }
        foreach (Transform child in parentCarBox) {
            if (child.GetComponent<SelectItem>() != null) {
                scriptList.Add(child.GetComponent<SelectItem>());
            }
        }
        foreach (SelectItem scr in scriptList) {
            scr.Selected.enabled = false;
        }
    }

}
