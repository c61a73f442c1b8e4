/*
 * Drives random rain and wind spells around the player. Start rolls for immediate weather or sets
 * countdowns, and Update drains spell lengths and idle gaps, calling Begin/Stop methods to switch
 * states. It also keeps the rain object on the player or the active drone, and crossfades outdoor
 * and indoor audio by whether the player is inside and not in a vehicle. A lagging wetness value
 * feeds the WetDecal saturation.
 */
using System;
using PlaceholderSoftware.WetStuff;
using THOR;
using UnityEngine;

public class RainManager : MonoBehaviour
{
    public GameObject RainTriggerCar;
    public GameObject RainTriggerInside;
    public PlayerScript PS;
    private GameManager GM;
    public AudioSource normalRainSource;
    public AudioSource insideRainSource;
    public bool is_raining;
    public bool is_windy;
    /// <summary>
    /// Countdowns in seconds: the Timer fields count the gap before the next spell, and the Length
    /// fields the rest of the current one.
    /// </summary>
    private float randomRainTimer;
    private float randomWindTimer;
    private float randomWindLength;
    private float randomRainLength;
    public ParticleSystem RainParticle;
    private float timeDownMultiplier;
    /// <summary>
    /// Target wetness, rising toward about 0.7 during rain and falling afterwards; actualWetness
    /// lags toward it, or toward 0 indoors, and is what the decal shows.
    /// </summary>
    private float wetness;
    private float actualWetness;
    public Transform main_rain_object;
    public DroneManager drone_manager;
    public WetDecal wet_decal_main;
    public THOR_Thunderstorm thunderScript;
    public WindZone wind_zone;
    public AudioSource normalWindSource;
    public AudioSource insideWindSource;
    private bool isThunder;
    void Start()
    {
        GM = PS.GM;
        // Integer Range(1, 15) yields 1 to 14, so only 13 and 14 start weather immediately, a 2 in
        // 14 chance each for rain and wind.
        int rainChance = UnityEngine.Random.Range(1, 15);
        int windChance = UnityEngine.Random.Range(1, 15);
        
        if (rainChance > 12)
        {
            BeginRain();
        }
        else
        {
            randomRainTimer = UnityEngine.Random.Range(60, 600);
        }

        if (windChance > 12)
        {
            BeginWind();
        }
        else
        {
            randomWindTimer = UnityEngine.Random.Range(60, 500);
        }
    }

    public void ActivateThunder()
    {
        // Sets the same thunder probability that BeginRain may set; StopRain sets it back to 0.
        thunderScript.probability = 0.007f;
    }

    public void BeginRain()
    {
        randomRainLength = UnityEngine.Random.Range(45, 300);
        // Range(0, 7) yields 0 to 6, so 4, 5 or 6 (three chances in seven) enable thunder for this
        // spell.
        if (UnityEngine.Random.Range(0, 7) > 3)
        {
            thunderScript.probability = 0.007f;
        }
        is_raining = true;
        RainParticle.Play();
    }

    public void BeginWind()
    {
        randomWindLength = UnityEngine.Random.Range(60, 120);
        wind_zone.windMain = 0.7f;
        wind_zone.windTurbulence = 0.8f;
        is_windy = true;
    }

    public void StopRain()
    {
        thunderScript.probability = 0;
        is_raining = false;
        RainParticle.Stop();
    }
    
    public void StopWind()
    {
        wind_zone.windMain = 0.3f;
        wind_zone.windTurbulence = 0.5f;
        is_windy = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!drone_manager.activated)
        {
            main_rain_object.position = PS.transform.position;
        }
        else
        {
            main_rain_object.position = drone_manager.droneObj.transform.position;
        }

        if (PS.isInside && !PS.is_in_vehicle)
        {
            // A Lerp factor of deltaTime / 2 closes about 0.8% of the gap per frame at 60 fps, so
            // wetness changes take several seconds to show.
            actualWetness = Mathf.Lerp(actualWetness, 0, Time.deltaTime / 2);
        }
        else
        {
            actualWetness = Mathf.Lerp(actualWetness, wetness, Time.deltaTime / 2);
        }
        wet_decal_main.Settings.Saturation= actualWetness;
        // On top of the already scaled deltaTime, weather timers drain 30 times faster whenever
        // time runs faster than normal.
        if (Time.timeScale > 1)
        {
            timeDownMultiplier = 30;
        }
        else
        {
            timeDownMultiplier = 1;
        }

        if (is_windy)
        {
            if (randomWindLength > 0)
            {
                randomWindLength -= Time.deltaTime * timeDownMultiplier;
            }
            else
            {
                // When a wind spell ends, the next calm gap is drawn as 60 to 299 s.
                randomWindTimer = UnityEngine.Random.Range(60, 300);
                StopWind();
            }


            // Indoors the outdoor wind fades toward 0.1 and the indoor source rises toward 0.8;
            // outdoors the normal source rises toward 0.25 and the indoor one fades.
            if (PS.isInside && !PS.is_in_vehicle)
            {
                if (normalWindSource.volume > 0.1f)
                {
                    normalWindSource.volume -= Time.deltaTime / 4;
                }

                if (insideWindSource.volume < 0.8f)
                {
                    insideWindSource.volume += Time.deltaTime / 4;
                }
            }
            else
            {
                if (normalWindSource.volume < 0.25f)
                {
                    normalWindSource.volume += Time.deltaTime / 6;
                }

                if (insideWindSource.volume > 0f)
                {
                    insideWindSource.volume -= Time.deltaTime / 4;
                }
            }
        }
        else
        {
            // During calm both wind sources fade out slowly, the outdoor one over about 15 s per
            // unit of volume.
            if (normalWindSource.volume > 0f)
            {
                normalWindSource.volume -= Time.deltaTime / 15;
            }

            if (insideWindSource.volume > 0f)
            {
                insideWindSource.volume -= Time.deltaTime / 10;
            }

            if (randomWindTimer > 0)
            {
                randomWindTimer -= Time.deltaTime * timeDownMultiplier;
            }
            else
            {
                randomWindTimer = UnityEngine.Random.Range(120, 600);
                BeginWind();
            }
        }

        if (is_raining)
        {
            // Wetness rises by 1/40 per second, reaching 0.7 after about 28 s of rain; once rain
            // stops it falls by 1/100 per second, so drying takes about 70 s.
            if (wetness < 0.7f)
            {
                wetness += Time.deltaTime / 40;
            }

            if (randomRainLength > 0)
            {
                randomRainLength -= Time.deltaTime * timeDownMultiplier;
            }
            else
            {
                randomRainTimer = UnityEngine.Random.Range(60, 600);
                StopRain();
            }


            if (PS.isInside && !PS.is_in_vehicle)
            {
                // RainTriggerInside is active only while the player is indoors during rain.
                RainTriggerInside.SetActive(true);
                if (normalRainSource.volume > 0.2f)
                {
                    normalRainSource.volume -= Time.deltaTime / 2;
                }

                if (insideRainSource.volume < 0.8f)
                {
                    insideRainSource.volume += Time.deltaTime / 2;
                }
            }
            else
            {
                if (normalRainSource.volume < 0.6f)
                {
                    normalRainSource.volume += Time.deltaTime / 2;
                }

                if (insideRainSource.volume > 0f)
                {
                    insideRainSource.volume -= Time.deltaTime / 2;
                }

                RainTriggerInside.SetActive(false);
            }
        }
        else
        {
            if (wetness > 0)
            {
                wetness -= Time.deltaTime / 100;
            }
            if (normalRainSource.volume > 0f)
            {
                normalRainSource.volume -= Time.deltaTime / 2;
            }

            if (insideRainSource.volume > 0f)
            {
                insideRainSource.volume -= Time.deltaTime / 2;
            }

            if (randomRainTimer > 0)
            {
                randomRainTimer -= Time.deltaTime * timeDownMultiplier;
            }
            else
            {
                randomRainTimer = UnityEngine.Random.Range(15, 30);
                BeginRain();
            }
        }
    }
}
