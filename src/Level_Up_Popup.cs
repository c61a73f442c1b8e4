/*
 * Results popup that animates an XP bar on enable. With show_level_up it first fills the bar once
 * over 1.3 seconds, resets it, then fills toward current XP divided by next-level XP. Without it,
 * only that second fill runs. The popup also shows the XP earned from GameManager.
 */
using UnityEngine.UI;
using UnityEngine;

public class Level_Up_Popup : MonoBehaviour
{


    public Text level_txt;
    public Text exp_text;
    public PlayerScript PS;
    public Image fill_bar;
    private float fill_to_EXP_float;
    private bool filling_full;
    private bool filling_to_EXP;
    public bool show_level_up;
    public GameObject level_up_obj;
    public GameManager GM;

    private void OnEnable()
    {
        fill_bar.fillAmount = 0;
        fill_to_EXP_float = PS.currentXPPoints / PS.nextLevelPoints;

        if (show_level_up)
        {
            level_up_obj.SetActive(true);
            filling_full = true;
        }

        else
        {
            level_up_obj.SetActive(false);
            fill_bar.fillAmount = 0;
            filling_to_EXP = true;
        }

        exp_text.text = "+" + GM.earned_XP_save.ToString() + "EXP";
    }

    // Update is called once per frame
    void Update()
    {
        if (filling_full)
        {
            fill_bar.fillAmount += Time.deltaTime / 1.3f;

            if (fill_bar.fillAmount >= 1)
            {
                filling_full = false;
                fill_bar.fillAmount = 0;
                filling_to_EXP = true;
            }
        }

        // The target is checked before a step is added, so the bar can overshoot by one frame's
        // increment. For example, a target of 0.6 takes about 0.9 seconds to reach.
        if (filling_to_EXP && fill_bar.fillAmount < fill_to_EXP_float)
        {
            fill_bar.fillAmount += Time.deltaTime / 1.5f;
        }
    }

    
}
