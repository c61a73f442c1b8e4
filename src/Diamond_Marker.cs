/*
 * This is a sprite marker shown only while the player is between 2.5 and max_distance units away.
 * When require_pref is set, it also needs that pref to have been above zero at Start. what_to_say
 * holds localized text, set in Start or through UpdateSay.
 */
using UnityEngine;

public class Diamond_Marker : MonoBehaviour
{
    public string what_to_say;
    public float max_distance = 30;
    PlayerScript PS;
    SpriteRenderer SR;
    public string require_pref;
    int pref;
   private Vector3 scaleOriginal;
    void Start()
    {
         SR = gameObject.GetComponent<SpriteRenderer>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        scaleOriginal = gameObject.transform.localScale;
        if (require_pref != "")
        {
            // The pref is read once, so a later change has no effect on this instance.
            pref = SPrefs.GetInt(require_pref);
        }
        if (what_to_say != null)
        {
            what_to_say = BridaVo.Manager.GetText(what_to_say);
        }
    }

    public void UpdateSay(string new_say)
    {
        what_to_say = BridaVo.Manager.GetText(new_say);
    }

    void Update()
    {
        if (require_pref != "")
        {
            if (pref <= 0)
            {
                SR.enabled = false;
                return;
            }
        }

        var distance = Vector3.Distance(transform.position, PS.transform.position);
        // With max_distance 30, a distance of 40 or 1 hides the marker and a distance of 10 shows
        // it.
        if (distance > max_distance || distance < 2.5f)
        {
            SR.enabled = false;
            return;
        }
        else
        {
            SR.enabled = true;
        }
    }
}
