/*
 * Simulates one company's share price, stored in SPrefs under companyName + "_value". SetNewValue
 * loads the price and the player's holdings, then either rolls a new price or keeps the old one.
 * It updates the arrow icons and the percent label, then saves the price. ClickStock sends the
 * current state to StockManager. Because it passes player_shares, which only SetNewValue builds,
 * SetNewValue must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StockCompany : MonoBehaviour
{
    public string companyName="Gugel";
    public int shareValue=74;

    public string company_string;
    public string player_shares;


    public float minDecrease=0.8f;
    public float maxIncrease=1.2f;
    public float valueLossIncrease;
    public int luckyNumber=5;
    public int playerShares;

    public int playerSharesValue;

    public Text companyNameTxt;
    public Text companyValueTxt;

    public Image valueUp;
    public Image valueDown;
    public Image valueStill;

    public Sprite logo;

    public StockManager stockManager;

    int isValueUp;

    void Start()
    {
    }

    public void SetNewValue(bool set)
    {
        company_string = companyName + "_value";
        player_shares = companyName + "_playershares";

        // A stored price of zero or below, including a key never written, is seeded from the
        // inspector's default shareValue.
        if (SPrefs.GetInt(company_string) <= 0)
        {
            SPrefs.SetInt(company_string, shareValue);
        }

        shareValue = SPrefs.GetInt(company_string);
        playerShares = SPrefs.GetInt(player_shares);


        companyNameTxt.text = companyName;

        // The base move is a factor from 0.8 to 1.2. A price under 10 is instead forced up by
        // half, and the lucky roll below replaces either with a factor from 1.3 to 1.6.
        float newValue = shareValue * UnityEngine.Random.Range(minDecrease, maxIncrease);

        if (shareValue < 10)
        {
            newValue = shareValue * 1.5f;
        }

        // Random.Range(0, 25) returns 0 to 24, so with luckyNumber 5 the jump happens on 6 of 25
        // rolls, or 24%.
        if (Random.Range(0, 25) <= luckyNumber)
        {
            newValue = shareValue * Random.Range(1.3f, 1.6f);
        }


        newValue = Mathf.RoundToInt(newValue);

        // With set false the price stays put, so the icon is the still one and the change is 0%.
        if (!set)
        {
            newValue = shareValue;
        }

        if (shareValue > newValue)
        {
            valueUp.enabled = false;
            valueDown.enabled = true;
            valueStill.enabled = false;
        }
        else if (shareValue < newValue)
        {
            valueUp.enabled = true;
            valueDown.enabled = false;
            valueStill.enabled = false;
        }
        else
        {
            valueUp.enabled = false;
            valueDown.enabled = false;
            valueStill.enabled = true;
        }

        // Percent change is rounded to two decimals, for example 74 to 80 gives 6 / 74 * 100 =
        // 8.108, shown as 8.11.
        valueLossIncrease = newValue - shareValue;
        valueLossIncrease /= shareValue;
        valueLossIncrease *= 100;
        valueLossIncrease = Mathf.Round(valueLossIncrease * 100f) / 100f;

        shareValue = Mathf.RoundToInt(newValue);

        companyValueTxt.text = shareValue.ToString() + "$ (" + valueLossIncrease.ToString() + "%)";


        playerSharesValue = playerShares * shareValue;


        SPrefs.SetInt(company_string, shareValue);



    }

    public void ClickStock()
    {
        // Converts the visible icon to the code ShowStockInfo expects: 0 up, 1 down, 2 still.
        if (valueUp.enabled == true)
        {
            isValueUp = 0;
        }
        if (valueDown.enabled == true)
        {
            isValueUp = 1;
        }
        if (valueStill.enabled == true)
        {
            isValueUp = 2;
        }
        stockManager.ShowStockInfo(companyName,shareValue,valueLossIncrease,isValueUp,player_shares);
        stockManager.StockLogo.sprite = logo;
    }

    void Update()
    {
       
    }
}
