/*
 * Switches tagged night lights and the emission of listed materials on or off once per in-game
 * hour change, following GameManager.car_lights_on. It also counts the hours in
 * PlayerScript.totalHoursPassed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayNightTime : MonoBehaviour
{
    public GameObject[] LightObjects;
    bool switchToNight, switchDay;
    public Material[] Materials;
    float checkit;
    int prevHour;
    PlayerScript PS;
    public IEnumerator DelayStart()
    {
        // The lights are gathered after a short wait. Resetting prevHour to -1 makes the next
        // Update treat the current hour as new, so the found lights get their state.
        yield return new WaitForSeconds(0.01f);
        prevHour = -1;
        LightObjects = GameObject.FindGameObjectsWithTag("NightLight");
    }
    private void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        StartCoroutine(DelayStart());
    }

    private void Update()
    {
        // Runs only when the hour number changes. Each change adds one to totalHoursPassed,
        // whatever the gap between hours.
        if (PS.GM.currentHour != prevHour)
        {
            prevHour = PS.GM.currentHour;
            PS.totalHoursPassed += 1;
            if (PS.GM.car_lights_on)
            {
                foreach (GameObject g in LightObjects)
                {
                    g.SetActive(true);
                }
                foreach (Material m in Materials)
                {
                    m.SetColor("_EmissionColor", Color.white * 3);
                }
            }
            else
            {
                foreach (GameObject g in LightObjects)
                {
                    g.SetActive(false);
                }
                foreach (Material m in Materials)
                {
                    m.SetColor("_EmissionColor", Color.black);
                }
            }
        }
    }
}
