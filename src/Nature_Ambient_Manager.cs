/*
 * Fades the day and night ambient loops toward volumes chosen by the game hour, and cuts them to a
 * tenth while the player is inside. SetVolumes runs at start and again whenever Update sees the
 * hour change.
 */
using Funly.SkyStudio;
using UnityEngine;

public class Nature_Ambient_Manager : MonoBehaviour
{
    public AudioSource daySound;
    public AudioSource nightSound;
    TimeOfDayController sky_module;
    PlayerScript PS;
    GameManager GM;
    float nightVolume;
    float dayVolume;

    float finalVolume;

    int currentHour;
    void Start()
    {
        sky_module = FindObjectOfType<TimeOfDayController>();
        PS = FindObjectOfType<PlayerScript>();
        GM = FindObjectOfType<GameManager>();
        currentHour = GM.currentHour;
        SetVolumes();
    }

    public void SetVolumes ()
    {
        // The hour bands are: 18–20 mixed, 21–24 and 0–4 night only, 5–6 mixed, and 7–17 day only.
        // An hour outside 0–24 leaves the previous targets in place.
        if (GM.currentHour >= 18 && GM.currentHour <= 20)
        {
            dayVolume = 0.15f;
            nightVolume = 0.4f;
        }
        if(GM.currentHour >= 21 && GM.currentHour <= 24)
        {
            dayVolume = 0;
            nightVolume = 0.6f;
        }
        if(GM.currentHour >= 0 && GM.currentHour <= 4)
        {
            dayVolume = 0;
            nightVolume = 0.45f;
        }

        if (GM.currentHour >= 5 && GM.currentHour <= 6)
        {
            dayVolume = 0.25f;
            nightVolume = 0.3f;
        }

        if (GM.currentHour >= 7 && GM.currentHour <= 17)
        {
            dayVolume = 0.35f;
            nightVolume = 0;
        }
    }
    void Update()
    {
        if(PS.isInside == true)
        {
            finalVolume = 0.1f;
        } else
        {
            finalVolume = 1;
        }

        // Each frame closes deltaTime/3 of the gap, which at 60 fps is about 0.56 percent, so a
        // change takes many seconds. Inside at hour 22, the night target is 0.6 × 0.1 = 0.06.
        daySound.volume = Mathf.Lerp(daySound.volume, dayVolume * finalVolume, Time.deltaTime/3);
        nightSound.volume = Mathf.Lerp(nightSound.volume, nightVolume * finalVolume, Time.deltaTime / 3);


        if(currentHour != GM.currentHour)
        {
            currentHour = GM.currentHour;
            SetVolumes();
        }

    }


}
