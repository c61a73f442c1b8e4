/*
 * Sets the ray sensor's length and notice_time every frame from the player's state. When the
 * player is in light, the length is based on hitByLight_Dist, otherwise on dark_Dist, and it is
 * shortened for crouching or standing still. In a vehicle, only the length is set, to
 * hitByLight_Dist.
 */
using UnityEngine;
using SensorToolkit;

public class Sensor_Range : MonoBehaviour
{
    private RaySensor sensor;
    private PlayerScript PS;
    public float notice_time;
    public int hitByLight_Dist = 25;
    public int dark_Dist = 18;
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        sensor = this.gameObject.GetComponent<RaySensor>();
    }

    void Update()
    {
        if(PS.is_in_vehicle==false)
        {
            if (PS.isHitByLight)
            {
                // With the default of 25, crouching in light cuts the range to 21.
                if (PS.PMB.isCrouching)
                {
                    notice_time = 0.8f;
                    sensor.Length = hitByLight_Dist-4;
                }
                else
                {
                    notice_time = 1;
                    sensor.Length = hitByLight_Dist;
                }
            }
            else
            {
                // With the default dark_Dist of 18: moving upright gives 18, moving crouched 16,
                // still upright 16 and still crouched 13.
                if (PS.PMB.isMoving)
                {
                    if (PS.PMB.isCrouching)
                    {
                        notice_time = 0.7f;
                        sensor.Length = dark_Dist-2;
                    }
                    else
                    {
                        notice_time = 0.5f;
                        sensor.Length = dark_Dist;
                    }
                }
                else
                {
                    if (PS.PMB.isCrouching)
                    {
                        notice_time = 0.3f;
                        sensor.Length = dark_Dist-5;
                    }
                    else
                    {
                        notice_time = 0.4f;
                        sensor.Length = dark_Dist-2;
                    }
                }
            }
        }
        else
        {
            // notice_time keeps whatever value it last had while the player is in a vehicle.
            sensor.Length = hitByLight_Dist;
        }
    }
}
