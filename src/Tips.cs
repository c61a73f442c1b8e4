/*
 * Shows a rotating tip card drawn from TipNames, TipContents and TipImages, which are indexed
 * together and must be the same length. The shown index is saved as "TipSave", so the same tip
 * returns when the object is enabled again. Update swaps in a random tip every 15 unscaled seconds
 * unless HideTip has faded it out. RandomTip unhides the card and fades it back in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
    public Text TipName;
    public Text TipContent;
    public Image TipImage;

    public string[] TipNames;
    public string[] TipContents;

    public Sprite[] TipImages;

    float add;
    bool hidden;


    void Awake()
    {
        SetTip(SPrefs.GetInt("TipSave"));

        // Replaces each key with its localized text in place. The tip set before this loop is
        // shown again by OnEnable, which Unity calls right after Awake, so the translated text
        // replaces it.
        for (int v = 0; v < TipNames.Length; v++)
        {
            TipNames[v] =  BridaVo.Manager.GetText(TipNames[v]);
            TipContents[v] =  BridaVo.Manager.GetText(TipContents[v]);

            TipImage.sprite = TipImages[v];
        }
    }

    private void OnEnable()
    {
        SetTip(SPrefs.GetInt("TipSave"));
    }

    void SetTip(int x)
    {
        int tipname = UnityEngine.Random.Range(0, TipNames.Length);
        TipName.text = TipNames[x];
        TipContent.text = TipContents[x];
        TipImage.sprite = TipImages[x];

        // The saved index must stay within the arrays, since SetTip uses it directly on the next
        // enable.
        SPrefs.SetInt("TipSave", x);

      
        add = 0;
    }

    public void RandomTip()
    {
        hidden = false;
        TipContent.CrossFadeAlpha(1, 0.25f, true);

        add = 0;

            int tipname = UnityEngine.Random.Range(0, TipNames.Length);
            TipName.text = TipNames[tipname];
            TipContent.text = TipContents[tipname];
            TipImage.sprite = TipImages[tipname];

        SPrefs.SetInt("TipSave", tipname);
       
    }

    public void HideTip() { hidden = true; }

    void Update()
    {
        if (!hidden)
        {
            // Unscaled time, so tips keep rotating while the game is paused.
            add += Time.unscaledDeltaTime;

            if (add > 15)
            {
                add = 0;

                RandomTip();
            }
        }
        else {

            TipContent.CrossFadeAlpha(0, 0.25f, true);
        }
    }
}
