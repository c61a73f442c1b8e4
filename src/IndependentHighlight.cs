/*
 * Switches a HighlightEffect off after a little over 0.15 s of accumulated highlighted time, so a
 * highlight turned on elsewhere goes out shortly afterward.
 */
using UnityEngine;
using HighlightPlus;

public class IndependentHighlight : MonoBehaviour
{
    public HighlightPlus.HighlightEffect highlightt;
    public float highlightOff;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (highlightt.highlighted)
        {
            highlightOff += Time.deltaTime;

            if (highlightOff > 0.15f)
            {
                highlightOff = 0f;
                highlightt.highlighted = false;
            }

        }

    }

}
