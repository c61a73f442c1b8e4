/*
 * Applies a gas cloud's effect each frame to whatever its RangeSensor currently detects. NPCs are
 * marked as inhaling gas, the player's inhaled_gas rises, and gas detectors trigger their alarm.
 */
using UnityEngine;

public class SleepGasCloud : MonoBehaviour
{
    SensorToolkit.RangeSensor gas_sensor;

    void Start()
    {
        gas_sensor = this.gameObject.GetComponent<SensorToolkit.RangeSensor>();
    }

    void Update()
    {
        if (gas_sensor.DetectedObjects.Count > 0)
        {
            for (int i = 0; i < gas_sensor.DetectedObjects.Count; i++)
            {
                if (gas_sensor.DetectedObjects[i].tag == "NPC")
                {
                    gas_sensor.DetectedObjects[i].GetComponent<AI>().is_inhaling_gas = true;
                }
                if (gas_sensor.DetectedObjects[i].tag == "Player")
                {
                    // Scaled by deltaTime, so this adds 3 per second whatever the frame rate; two
                    // seconds in the cloud adds 6.
                    gas_sensor.DetectedObjects[i].GetComponent<PlayerScript>().inhaled_gas += Time.deltaTime * 3;
                }
                if (gas_sensor.DetectedObjects[i].tag == "Gas_Detector")
                {
                    gas_sensor.DetectedObjects[i].GetComponent<GasDetector>().TriggerAlarm();
                }
            }
        }

    }
}
