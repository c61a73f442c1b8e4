/*
 * Holds serializable records of picked items and picked money, and a UI row that shows one picked
 * item. PickedItemScript stores name, real name, XP, item ID and x10 flag, while PickedMoneyScript
 * stores only a name. Item_Info writes the name looked up through BridaVo.Manager.GetText and the
 * XP with a suffix, so 25 becomes "25XP".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]

public class PickedItemScript
{
    [SerializeField]
    public string item_name;
    [SerializeField]
    public string real_name;
    [SerializeField]
    public int add_xp;

    [SerializeField]
    public int item_id;

    [SerializeField]
    public bool is10XP;

    /// <summary>
    /// The constructor takes the real name last, after the x10 flag, which is not the order the
    /// fields are declared in.
    /// </summary>
    public PickedItemScript(string nameitem, int xpadd, int itemidd, bool is_x10, string realName)
    {
        item_name = nameitem;
        add_xp = xpadd;
        item_id = itemidd;
        is10XP = is_x10;
        real_name = realName;

    }
}

[Serializable]

public class PickedMoneyScript
{
    [SerializeField]
    public string item_name;
    public PickedMoneyScript(string nameitem)
    {
        item_name = nameitem;
    }
}

public class Picked_Item_Panel_Button : MonoBehaviour
{

    public Text item_name_text;

    public Text XP_add_text;

    public bool is_X10XP = false;
    public bool is_blackBay = false;
    public GameObject x10_obj;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Item_Info(string itemname, int addXP, bool isx10)
    {
        item_name_text.text = BridaVo.Manager.GetText(itemname);

        XP_add_text.text = addXP.ToString() + "XP";

        // The marker is set in both branches so that a reused row never keeps the x10 marker from
        // an earlier item.
        if (isx10 == true)
        {
            x10_obj.SetActive(true);
        }

        else
        {
            x10_obj.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
