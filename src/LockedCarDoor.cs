/*
 * Marks a car door as locked by tag and hands drilling to the DrillingCarDoor on the scene object
 * named "Drilling Car Door Minigame". Unlocking retags the door as a plain Door, sets off the
 * car's alarm if it has one and removes this component.
 */
using UnityEngine;
using UnityEngine.UI;
using TurnTheGameOn.SimpleTrafficSystem;
using Cinemachine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using HighlightPlus;
using Rewired;
using Obi;
using Color = UnityEngine.Color;
using EasyRoads3Dv3;
using SensorToolkit;

public class LockedCarDoor : MonoBehaviour
{
    public float status;
    DrillingCarDoor drillingScript;
    public bool isBroken;
    public bool requires_signal;
    [HideInInspector]
    public CarController otherCarSc;

    // Start is called before the first frame update
    void Start()
    {
        drillingScript = GameObject.Find("Drilling Car Door Minigame").GetComponent<DrillingCarDoor>();
        transform.tag = "CarDoorLocked";
    }

    public void UnlockDoor()
    {
        this.gameObject.tag = "Door";
        if (otherCarSc.has_alarm)
        {
            otherCarSc.TriggerAlarm();
        }

        // Destroy(this) removes only this component, so the door object remains with its new Door
        // tag.
        Destroy(this);
    }

    public void BreakLock()
    {
        isBroken = true;
    }

    public void BeginDrill()
    {
        drillingScript.BeginDrill(this, otherCarSc);
    }
}
