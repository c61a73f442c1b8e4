/*
 * Shows the player's money, read from PlayerScript.moneyAm, followed by a dollar sign, refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobTips_Manager : MonoBehaviour
{

    public Text current_cash_txt;
    PlayerScript PS;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    void Update()
    {
        current_cash_txt.text = PS.moneyAm.ToString() + "$";
    }
}
