/*
 * When the stored FadeLoad value is 1, shows the CanvasGroup fully and fades it out at 0.5 alpha
 * per unscaled second, about 2 s, then resets the value to 0 so the fade runs once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeOnLoad : MonoBehaviour
{
    private bool fadeOff;
    public CanvasGroup group;

    void Start()
    {
        if(SPrefs.GetInt("FadeLoad") == 1)
        {
            group.alpha = 1f;
            fadeOff = true;
            SPrefs.SetInt("FadeLoad", 0);
        }
    }

    void Update()
    {
        if(fadeOff && group.alpha > 0f)
        {
            group.alpha -= Time.unscaledDeltaTime / 2;
        }
    }
}
