/*
 * Drives the pickpocket arrow's look from the is_on_bar flag it shares with Pickpocket_Manager.
 * Trigger callbacks set that flag while the arrow's collider overlaps the manager's bar collider,
 * and each frame the arrow eases its width and opacity toward an on-bar or off-bar state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow_Pickpocket : MonoBehaviour
{
    public Pickpocket_Manager PM;
    CanvasGroup CG;
    Image thisImg;

    float scale_F = 22;
    float scale_lerp = 22;

    bool isOn;

    // Start is called before the first frame update
    void Start()
    {
        CG = gameObject.GetComponent<CanvasGroup>();
        thisImg = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PM.is_on_bar)
        {
            // Lerp by deltaTime*3 eases the width toward 25 on the bar and 22 off it. Alpha climbs
            // to 1 on the bar but only fades down to 0.7 off it, so the arrow never disappears.
            scale_lerp = Mathf.Lerp(scale_lerp, 25, Time.deltaTime * 3);
            if(CG.alpha < 1)
            {
                CG.alpha += Time.deltaTime / 2;
            }
        } else {
            scale_lerp = Mathf.Lerp(scale_lerp, 22, Time.deltaTime * 3);
            if (CG.alpha > 0.7f)
            {
                CG.alpha -= Time.deltaTime / 2;
            }
        }
        thisImg.rectTransform.sizeDelta = new Vector2(scale_lerp, 25);
    }

    public void SetIsOnBar(bool isOn)
    {
        // Writes straight into the manager's field, which Pickpocket_Manager.Update reads each
        // frame to fill or drain the progress bar.
        PM.is_on_bar = isOn;
    }

    /// <summary>
    /// Fires on every physics step while the arrow overlaps, so the flag is re-asserted;
    /// OnTriggerExit clears it when the overlap ends.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other == PM.bar_collider)
        {
            SetIsOnBar(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other == PM.bar_collider)
        {
            SetIsOnBar(false);
        }
    }
}
