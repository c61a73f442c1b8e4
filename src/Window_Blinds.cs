/*
 * Closes a window's blinds at night and opens them by day, judged from the sky module's timeOfDay
 * and rechecked every 2 seconds. While the blinds are closed the window is untagged, so it no
 * longer carries the Window tag; opening them restores the tag. SetOff turns the behavior off for
 * good, opening the blinds if they are shut.
 */
using UnityEngine;
using Tenkoku;
using Tenkoku.Core;


public class Window_Blinds : MonoBehaviour
{
    public Door window;
    /// <summary>
    /// Night is timeOfDay above this value or below day_float_deactivate. With the defaults 0.78
    /// and 0.28, a value of 0.9 or 0.1 closes the blinds and 0.5 opens them.
    /// </summary>
    public float day_float_activate = 0.78f;
    public float day_float_deactivate = 0.28f;
    bool active;
    public Animation blinds_anim;

    GameManager GM;

    float update_timer;

    public bool was_disabled;

    void Start()
    {
        GM = FindObjectOfType<GameManager>();
    }


    public void SetOff()
    {
        // Nothing here clears was_disabled, so after this every Set call can only open the blinds.
        was_disabled = true;
        Set();
    }

    public void Set()
    {
        if (was_disabled == false)
        {
            if (active == false)
            {
                if (GM.sky_module.timeOfDay < day_float_deactivate || GM.sky_module.timeOfDay > day_float_activate)
                {
                    // The blinds change only while the window is shut; an open window is handled
                    // at the next check after it closes.
                    if (window.isOpen == false)
                    {
                        active = true;
                        window.transform.tag = "Untagged";
                        blinds_anim.Play("blinds closed");
                    }
                }
            }
            else
            {
                if (GM.sky_module.timeOfDay >= day_float_deactivate && GM.sky_module.timeOfDay <= day_float_activate)
                {
                    if (window.isOpen == false)
                    {
                        active = false;
                        window.transform.tag = "Window";
                        blinds_anim.Play("blinds open");
                    }
                }

            }
        }
        else
        {
            if(active == true)
            {
                active = false;
                window.transform.tag = "Window";
                blinds_anim.Play("blinds open");
            }
        }
    }

    void Update()
    {
        update_timer += Time.deltaTime;
        if(update_timer > 2)
        {
            update_timer = 0;
            Set();
        }
    }
}
