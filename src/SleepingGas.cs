/*
 * Models a gas canister valve. Release toggles the valve: the first open spawns the gas particle
 * effect, and later calls replay or stop it. While the valve is open and gas remains, Update fades
 * in the hiss and keeps the effect at the nozzle. It also marks detected NPCs as inhaling,
 * triggers gas detectors and drains PS.gasLeft at 2 per second. Indoors, the sensor range grows
 * toward 12, the player inhales gas unless wearing a respirator, and fog spawns at the player.
 * Outdoors, inhaled gas recovers and the range settles near 4. When the valve is closed or empty,
 * the range and the sound fade out.
 */
using UnityEngine;

public class SleepingGas : MonoBehaviour
{
    public SensorToolkit.RangeSensor gas_sensor;

    public AudioSource turning_valve;
    public AudioSource air_release;
    public AudioSource gas_sound;
    public Transform gas_position;

    public GameObject Gas_Prefab;

    public bool is_released;
    /// <summary>
    /// Created on the first open with gas left and reused afterward; null until then.
    /// </summary>
    Transform currentGasEffect = null;
    PlayerScript PS;
    /// <summary>
    /// Nothing in this component sets it back to false once it is true.
    /// </summary>
    bool ranOutOfGas;

    public GameObject gas_fog_prefab;
    float gas_fog_spawn_timer = 0;

    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void Release()
    {
        // Each call flips the state, so calls alternate between opening and closing.
        is_released = !is_released;
        if (is_released == true)
        {
            air_release.Play();
            if(ranOutOfGas == false)
            {
                if (currentGasEffect == null)
                {
                    GameObject newObject = Instantiate(Gas_Prefab, gas_position.position, gas_position.rotation);
                    currentGasEffect = newObject.transform;
                }
                else
                {
                    currentGasEffect.GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                if (currentGasEffect != null)
                {
                    currentGasEffect.GetComponent<ParticleSystem>().Stop();
                }
            }
            // start
        }
        else
        {
            currentGasEffect.GetComponent<ParticleSystem>().Stop();
            // stop
        }

    }

 

    void Update()
    {



        if(is_released == true && ranOutOfGas == false)
        {
            // Volume rises 2 per second, reaching the 0.4 cap in about 0.2 seconds; the last step
            // can go slightly past it.
            if(gas_sound.volume < 0.4f)
            {
                gas_sound.volume += Time.deltaTime * 2;
            }

            if (currentGasEffect != null)
            {
                currentGasEffect.position = gas_position.position;
                currentGasEffect.rotation = gas_position.rotation;
            }

            if (gas_sensor.DetectedObjects.Count > 0)
            {
                for (int i = 0; i < gas_sensor.DetectedObjects.Count; i++)
                {
                    if (gas_sensor.DetectedObjects[i].tag == "NPC")
                    {
                        gas_sensor.DetectedObjects[i].GetComponent<AI>().is_inhaling_gas = true;
                    }
                    else if( gas_sensor.DetectedObjects[i].tag == "Gas_Detector")
                    {
                        gas_sensor.DetectedObjects[i].GetComponent<GasDetector>().TriggerAlarm();
                    }
                }
            }
            if (PS.isInside == true)
            {
                if (gas_sensor.SensorRange < 12)
                {
                    gas_sensor.SensorRange += Time.deltaTime * 1;
                }
                if(PS.respirator_on == false)
                PS.inhaled_gas += Time.deltaTime * 2;
                if(gas_sensor.SensorRange > 5)
                {
                    gas_fog_spawn_timer += Time.deltaTime;
                    if(gas_fog_spawn_timer > 5)
                    {
                        // Reset to -5 rather than 0, so the first fog appears after 5 seconds and
                        // later ones every 10 seconds.
                        gas_fog_spawn_timer = -5;
                        Instantiate(gas_fog_prefab, PS.transform.position, Quaternion.identity);
                    }
                }
            }
            else
            {
                if(PS.inhaled_gas > 0)
                {
                    PS.inhaled_gas -= Time.deltaTime;
                }
                gas_fog_spawn_timer = 0;
                // The two checks move the range toward 4 from either side at 1 per second; from 12
                // it takes about 8 seconds to shrink back.
                if (gas_sensor.SensorRange > 4)
                {
                    gas_sensor.SensorRange -= Time.deltaTime * 1;
                }
                if (gas_sensor.SensorRange < 4)
                {
                    gas_sensor.SensorRange += Time.deltaTime * 1;
                }
            }
            if(PS.gasLeft > 0)
            {
                // At 2 per second, a gasLeft of 100 lasts about 50 seconds of open valve.
                PS.gasLeft -= Time.deltaTime * 2;
            }
            if(PS.gasLeft <= 0)
            {
                if(ranOutOfGas == false)
                {
                    ranOutOfGas = true;
                    // From the next frame the else branch runs, because the main branch needs gas
                    // left, so the range and sound fade out even though is_released stays true.
                    currentGasEffect.GetComponent<ParticleSystem>().Stop();
                }
            }


            // check if it is released, then play gas release sound, and check if inside, if it is, then ++ sensor range and add to gas inhaled, if not, stop the inhaling and - radius until 4
            // also lower gas left amount, if reached 0, deactivate gas
        }
        else
        {
            if (gas_sensor.SensorRange > 0)
            {
                // Shrinks ten times faster than it grows and can end slightly below 0 on the last
                // frame.
                gas_sensor.SensorRange -= Time.deltaTime * 10;
            }
            if (gas_sound.volume > 0)
            {
                gas_sound.volume -= Time.deltaTime * 2;
            }
        }
    }
}
