/*
 * Clears the attached HighlightPlus effect's highlighted flag once it has stayed on for more than
 * 0.15 s of accumulated frame time. The timer only advances while the flag is on, and it restarts
 * from zero when the flag is cleared.
 */
using UnityEngine;

public class GarageLocker : MonoBehaviour
{
    public HighlightPlus.HighlightEffect highlightt;
    float highlightOff;
    // Use this for initialization
    void Start () {
        highlightt = gameObject.GetComponent<HighlightPlus.HighlightEffect>();
    }
    // Update is called once per frame
    void Update () {
        if (highlightt.highlighted)
        {
            highlightOff += Time.deltaTime;
            // If something else turns the flag off first, the leftover time carries over, so the
            // next highlight ends sooner.
            if(highlightOff > 0.15f)
            {
                highlightOff = 0;
                highlightt.highlighted = false;
            }
        }
    }
}
