/*
 * Shows an hour and action label next to this element and sets the inventory's showActionHour flag
 * while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAction : MonoBehaviour
{
    public int hourNr;
    public Text ActionTxt;
    public string actionName;

    public Inventory inv;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void IsOff()
    {
        inv.showActionHour = false;
    }

    public void IsOn()
    {
        inv.showActionHour = true;
        // Puts the label 5 units left of and 35 units below this element. The text is "hour -
        // action", for example "14 - <actionName>" for hourNr 14.
        ActionTxt.transform.position = new Vector3(transform.position.x - 5f, transform.position.y - 35f, transform.position.z);
        ActionTxt.text = hourNr.ToString() + " - " + actionName;
    }
}
