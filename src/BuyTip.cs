/*
 * Handles one tip that can be bought in a shop list. On enable it locks itself if the player's
 * level is too low, and CheckTip then shows either the bought tip text or a buy placeholder, based
 * on a stored pref. BuyTipp spends the player's money and records the purchase under TipPref. It
 * also posts a side notice, can refresh an NPC's habits, and marks each listed camera key as
 * unlocked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BridaVo;

public class BuyTip : MonoBehaviour
{
    public string TipPref;
    public Button button;
    public GameObject locked;
    public Text priceTxt;
    public Text tipTxt;
    public AudioSource buySound;
    public int price;
    PlayerScript PS;
    public int level_required;

    public bool isLoot;
    public bool isInfo;

    public bool learnHabits;
    public AI npc_to_learn;

    public string[] unlock_cameras;

    public Sprite side_info_image;

    public bool tipBought;
    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        // The player component is looked up once and then kept for later enables.
        if (PS == null)
        {
            PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        }
        if (PS.currentLvl < level_required)
        {
            locked.SetActive(true);
            priceTxt.gameObject.SetActive(false);
            button.gameObject.SetActive(false);
        }
        else
        {
            locked.SetActive(false);
            button.gameObject.SetActive(true);
            priceTxt.gameObject.SetActive(true);
        }
        CheckTip();

    }

    /// <summary>
    /// The NPC is made active only for half a second so its discovery and habit reload can run,
    /// then it is hidden again.
    /// </summary>
    public IEnumerator HabitsLearnIE()
    {
        npc_to_learn.gameObject.SetActive(true);
        npc_to_learn.DiscoverWhenNotHome();
        npc_to_learn.ReloadHabits();
        yield return new WaitForSeconds(0.5f);
        npc_to_learn.gameObject.SetActive(false);
    }

    public void BuyTipp()
    {
        // With too little money nothing happens; the level check lives only in OnEnable, which
        // hides the button.
        if (PS.moneyAm >= price)
        {
            // A stored value of 1 marks the tip as bought; CheckTip runs right after so the panel
            // switches to the revealed text and hides the button.
            SPrefs.SetInt(TipPref, 1);
            buySound.Play();
            CheckTip();
            PS.moneyAm -= price;
            PS.SaveMoneyAmount();
            GameObject.FindGameObjectWithTag("SideInfoSpawner").GetComponent<Side_Info_Spawner>().AddNew(Manager.GetText("new_tip"), tipTxt.text, side_info_image);
            if (learnHabits)
            {
                StartCoroutine(HabitsLearnIE());
            }
            if (unlock_cameras.Length > 0)
            {
                for (int i = 0; i < unlock_cameras.Length; i++)
                {
                    SPrefs.SetInt(unlock_cameras[i], 1);
                }
            }
        }
    }

    public void CheckTip()
    {
        priceTxt.text = price.ToString() + "$";
        if (SPrefs.GetInt(TipPref) == 1)
        {
            priceTxt.enabled = false;
            button.gameObject.SetActive(false);
            tipTxt.text = Manager.GetText(TipPref);
            tipBought = true;
        }
        else
        {
            // These checks are not exclusive, so when several flags are set the last one wins:
            // learnHabits over isInfo over isLoot.
            if (isLoot)
            {
                tipTxt.text = Manager.GetText("loot_info_buy");
            }

            if (isInfo)
            {
                tipTxt.text = Manager.GetText("house_info_buy");
            }

            if (learnHabits)
            {
                tipTxt.text = Manager.GetText("tenant_info_buy");
            }
        }
    }

    void Update()
    {

    }
}
