/*
 * Keeps the HighlightPlus outline on this car storage box only while something keeps re-setting
 * highlighted. Update clears the flag once it has been on for more than 0.15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using HighlightPlus;

public class CarBox : MonoBehaviour
{
    [HideInInspector]
    public HighlightEffect highlightt;
    float highlightOff;
    public int storage_type;
    Inventory invScript;
    PlayerScript PS;

    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        invScript = PS.invScript;
        highlightt = gameObject.GetComponent<HighlightEffect>();
        highlightt.enabled = true;
        highlightt.highlighted = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (highlightt.highlighted)
        {
            highlightOff += Time.deltaTime;

            // To stay lit, highlighted has to be set again at least every 0.15 seconds; otherwise
            // the timer switches it off.
            if (highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlightt.highlighted = false;
            }
        }
    }
}
