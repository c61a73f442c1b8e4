/*
 * Shows short on-screen messages by cloning a template text object, filling in its Text child and
 * playing its "signal_hijacked" animation. The three methods differ only in the text: a localized
 * warning, a localized repair-cost line, or a localized message coloured white.
 */
using BridaVo;
using UnityEngine;
using UnityEngine.UI;

public class WarningTextSpawner : MonoBehaviour
{
    public GameObject textObject;

    void Start()
    {
        
    }

    public void SpawnWarning(string textt)
    {
        // The clone takes the template's position and rotation, goes under the same parent and
        // gets unit scale. Each copy therefore appears where the template sits, and the template
        // itself is left untouched.
        GameObject obj = Instantiate(textObject, textObject.transform.position, textObject.transform.rotation);
        obj.transform.parent = textObject.transform.parent;
        obj.transform.localScale = new Vector3(1,1,1);
        obj.GetComponentInChildren<Text>().text = Manager.GetText(textt);
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("signal_hijacked");
    }

    public void SpawnCostRepair(int repair_cost)
    {
        GameObject obj = Instantiate(textObject, textObject.transform.position, textObject.transform.rotation);
        obj.transform.parent = textObject.transform.parent;
        obj.transform.localScale = new Vector3(1,1,1);
        // For example, repair_cost 250 produces the localized label followed by ": 250$".
        obj.GetComponentInChildren<Text>().text = Manager.GetText("repair_cost") + ": " + repair_cost.ToString() + "$";
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("signal_hijacked");
    }
    
    public void SpawnMessage(string textt)
    {
        GameObject obj = Instantiate(textObject, textObject.transform.position, textObject.transform.rotation);
        obj.transform.parent = textObject.transform.parent;
        obj.transform.localScale = new Vector3(1,1,1);
        obj.GetComponentInChildren<Text>().color = Color.white;
        obj.GetComponentInChildren<Text>().text = Manager.GetText(textt);
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("signal_hijacked");
    }

}
