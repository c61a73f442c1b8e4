/*
 * Runs the stock trading panel. On Start it finds the player and has every company either roll a
 * new price or re-show its stored one. ShowStockInfo stores the chosen company's price and
 * holdings key in stockValuee and playersharespref. Every buy and sell method reads those two
 * fields, so ShowStockInfo must run before them. The Increase and Decrease methods change a
 * pending count and enable the button only while it is affordable or owned. BuyShares and
 * SellShares write holdings, change PS.moneyAm, save it and reset the count. Checker swaps between
 * the buy and sell panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class StockManager : MonoBehaviour
{
    public Text playerCashTxt;

    public Text stockNameTxt;
    public Text stockValueTxt;
    public Image valueUp;
    public Image valueDown;
    public Image valueStill;

    PlayerScript PS;

    public Text playerSharesTxt;

    public GameObject StockObj;

    public GameObject SellObj;
    public GameObject BuyObj;

    public Image StockLogo;

    int buyAmount;
    public Text buyTxt;
    public Button buyButton;

    int sellAmount;
    public Text sellTxt;
    public Button sellButton;

    /// <summary>
    /// Price of the company last passed to ShowStockInfo; every cost and proceeds figure here is
    /// this times a count.
    /// </summary>
    int stockValuee;

    /// <summary>
    /// SPrefs key for the shown company's share count, as built by StockCompany.
    /// </summary>
    string playersharespref;

    public AudioSource cashSound;

    public StockCompany[] allCompanies;


    void Start()
    {
        // Requires an object tagged Player with a PlayerScript; the money and buy methods all read
        // PS.
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        RefreshStock();
    }

    public void RefreshStock()
    {
        // The flag is consumed: prices roll once when it is 1, and later refreshes only redisplay
        // stored prices until it is set again.
        if (SPrefs.GetInt("RefreshStock") == 1)
        {

            SPrefs.SetInt("RefreshStock", 0);

            foreach (StockCompany s in allCompanies)
            {
                s.SetNewValue(true);
            }
        }
        else
        {
            foreach (StockCompany s in allCompanies)
            {
                s.SetNewValue(false);
            }
        }
    }

    public void RefreshPlayerMoney()
    {
        playerCashTxt.text = PS.moneyAm.ToString() + "$";
    }

    public void Checker()
    {
        // Shows the sell panel if any shares of the current company are held, otherwise the buy
        // panel.
        if (SPrefs.GetInt(playersharespref) > 0)
        {
            SellObj.SetActive(true);
            BuyObj.SetActive(false);
        }
        else
        {
            BuyObj.SetActive(true);
            SellObj.SetActive(false);
        }
    }

    public void BuyShares()
    {
        if (buyAmount > 0)
        {
            cashSound.Play();
            // The holdings key is written with the pending count, and the cost of stockValuee
            // times buyAmount comes off the player's money.
            SPrefs.SetInt(playersharespref,buyAmount);
            PS.moneyAm -= stockValuee*buyAmount;

            PS.SaveMoneyAmount();

            int playerShares = SPrefs.GetInt(playersharespref);

            playerSharesTxt.text = "Player shares: " + playerShares.ToString() + " (" + (playerShares * stockValuee) + "$)";

            // Resets the pending count to 0, disables the button and redraws the label as "0 (0$)"
            // for the next purchase.
            buyAmount = 0;
            RefreshPlayerMoney();
            buyButton.interactable = false;
            Checker();
            buyTxt.text = buyAmount.ToString() + " ("+0+ "$)";
        }
    }

    public void SellShares()
    {
        if (sellAmount > 0)
        {
            cashSound.Play();
            // Subtracts the sold count from stored holdings and credits stockValuee times
            // sellAmount.
            SPrefs.SetInt(playersharespref, SPrefs.GetInt(playersharespref)-sellAmount);
            PS.moneyAm += stockValuee * sellAmount;

            PS.SaveMoneyAmount();

            int playerShares = SPrefs.GetInt(playersharespref);

            playerSharesTxt.text = "Player shares: " + playerShares.ToString() + " (" + (playerShares * stockValuee) + "$)";

            sellAmount = 0;
            sellButton.interactable = false;
            RefreshPlayerMoney();
            Checker();
            sellTxt.text = sellAmount.ToString() + " (" + 0 + "$)";


        }
    }

    public void IncreaseSell()
    {
        sellAmount++;
        int newVal = stockValuee * sellAmount;
        sellTxt.text = sellAmount.ToString() + " (" + newVal + "$)";
        // The count can rise past the holdings, but the button stays disabled once it exceeds what
        // is owned.
        if (sellAmount <= SPrefs.GetInt(playersharespref)) { sellButton.interactable = true; }

        else
        {
            sellButton.interactable = false;
        }
    }

    public void DecreaseSell()
    {

        if (sellAmount > 0)
        {
            sellAmount--;
            int newVal = stockValuee * sellAmount;
            sellTxt.text = sellAmount.ToString() + " (" + newVal + "$)";

            // The extra sellAmount > 0 test keeps the button disabled when the count drops back to
            // zero.
            if (sellAmount <= SPrefs.GetInt(playersharespref)&&sellAmount>0) { sellButton.interactable = true; }
            else
            {
                sellButton.interactable = false;
            }
        }
    }
    public void IncreaseBuy()
    {
        buyAmount++;
        int newVal = stockValuee * buyAmount;
        buyTxt.text = buyAmount.ToString() + " (" + newVal + "$)";

        // For example, at price 74 and 200 money, counts 1 (74) and 2 (148) enable buying and 3
        // (222) disables it.
        if (newVal <= PS.moneyAm) { buyButton.interactable = true;}
        else
        {
            buyButton.interactable = false;
        }
    }

    public void DecreaseBuy()
    {

        if (buyAmount > 0)
        {
            buyAmount--;
            int newVal = stockValuee * buyAmount;
            buyTxt.text = buyAmount.ToString() + " (" + newVal + "$)";

            if (newVal <= PS.moneyAm&& buyAmount!=0) { buyButton.interactable = true;}
            else
            {
                buyButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// valueUpB uses the StockCompany.ClickStock code: 0 up, 1 down, 2 still; any other value
    /// leaves the icons as they were.
    /// </summary>
    public void ShowStockInfo(string stockname,int stockvalue,float percentChange,int valueUpB,string playershares_pref)
    {
        buyButton.interactable = false;
      

        stockNameTxt.text = stockname;
        stockValueTxt.text = stockvalue.ToString() + "$ (" + percentChange.ToString() + "%)";

        playersharespref=playershares_pref;
        stockValuee=stockvalue;

        if (valueUpB == 0)
        {
            valueUp.enabled = true;
            valueDown.enabled = false;
            valueStill.enabled = false;
        }
        else if (valueUpB == 1)
        {
            valueUp.enabled = false;
            valueDown.enabled = true;
            valueStill.enabled = false;
        }
        else if (valueUpB == 2)
        {
            valueUp.enabled = false;
            valueDown.enabled = false;
            valueStill.enabled = true;
        }
        int playerShares = SPrefs.GetInt(playershares_pref);

        playerSharesTxt.text = "Player shares: "+playerShares.ToString()+" ("+(playerShares*stockvalue)+ "$)";

        // Setting both counts to 1 and then calling the Decrease methods brings them to 0, redraws
        // both labels for the new price and leaves both buttons disabled.
        buyAmount = 1;
        sellAmount = 1;
        DecreaseBuy();
        DecreaseSell();
        StockObj.SetActive(true);
        Checker();
    }

    void Update()
    {
        
    }
}
