/*
 * Plays the alarm and calls PS.TriggerEscapeForAIs only on the first TriggerAlarm while isArmed;
 * after that, or after DisableAlarm, it never fires.
 */
using UnityEngine;
using Rewired;

public class GasDetector : MonoBehaviour
{
    PlayerScript PS;
    bool alarmOn = true;
    public bool isArmed;
    public AudioSource alarm_sound;
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void DisableAlarm()
    {
        alarmOn = false;
    }

    public void TriggerAlarm()
    {
        if(alarmOn && isArmed)
        {
            alarmOn = false;

            alarm_sound.Play();
            PS.TriggerEscapeForAIs();
        }
    }
}
