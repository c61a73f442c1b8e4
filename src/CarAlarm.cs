/*
 * Tags a car's alarm object while it is armed; AlarmDisarmed clears the car's alarm flag, hides
 * the floating icon and removes the tag.
 */
using UnityEngine;

public class CarAlarm : MonoBehaviour
{
    [HideInInspector]
    public CarController car_controller;
    public Transform lie_down_transform;
    public GameObject alarm_icon_floating;
    private void Start()
    {
        gameObject.tag = "Car_Alarm";
    }

    public void AlarmDisarmed()
    {
        
        car_controller.has_alarm = false;
        alarm_icon_floating.SetActive(false);
        gameObject.tag = "Untagged";
    }
}
