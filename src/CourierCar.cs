/*
 * Drives a courier van that stays hidden and inert until the game hour equals hourAppear, then
 * drives as AI traffic. Once active, peace_amount (255 means calm) drains while a blocked van sees
 * the player acting illegally or carrying something, and recovers when the way clears. Below 100
 * it starts a police chase and, if the player is within 6 units, makes the van flee for 60
 * seconds. The value also tints the minimap icon and exclamation sprite, being blocked plays honks
 * and voice clips, contact shoves rigidbodies ahead, and welding to 100 flags the van as open.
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
using MeshBaker;

public class CourierCar : MonoBehaviour
{
    /// <summary>
    /// This value feeds the green channel of the warning colours, so lower values shift the icon
    /// and sprite toward red.
    /// </summary>
    public float peace_amount = 255;

    public float weldProgress;
    public GameObject weldIcon;
    public bool wasWeldedOpen;
    AITrafficCar traffic_car;
    public bool way_blocked;
    public AudioSource misc_source;
    public AudioClip[] clips_honk;
    public AudioClip[] clips_male;
    float clip_play_timer;
    float clip_play_timer2;
    public SpriteRenderer exclamation_sprite;
    public Transform sensor_holder;
    Vector3 save_sensor_pos;
    /// <summary>
    /// TriggerEscape moves the sensor holder to this spot, 5 units above its saved local position.
    /// </summary>
    Vector3 disable_sensor_pos;
    bool isEscaping;
    float escapeTimer;
    /// <summary>
    /// Grows three times as fast as real time while touching a rigidbody and drains at real time in
    /// Update, so it gains about 2 per second of contact.
    /// </summary>
    public float obstructed_timer;
    PlayerScript PS;
    bool is_in_eye_range = false;
    public RaySensor raySensor;
    public TriggerSensor triggerSensor;
    float send_pulse_timer;
    bl_MiniMapItem minimapIcon;
    public Material light_material;
    public GameObject light_object;
    public GameObject main_object_activate;
    public int hourAppear;
    AITrafficCar carScript;
    public bool activated = false;

    // Start is called before the first frame update
    void Start()
    {
        traffic_car = GetComponent<AITrafficCar>();
        // The integer overload of Random.Range excludes its upper bound, so the first clips come 1
        // to 4 seconds after the van is first blocked.
        clip_play_timer = Random.Range(1, 5);
        clip_play_timer2 = Random.Range(1, 5);
        light_material.SetColor("_EmissionColor", Color.black);
        save_sensor_pos = sensor_holder.transform.localPosition;

        carScript = gameObject.GetComponent<AITrafficCar>();
        // The van stays stopped until activation; DisableCourier also hides the model, freezes the
        // body and turns off its collider.
        carScript.StopDriving();

        disable_sensor_pos = new Vector3(save_sensor_pos.x, save_sensor_pos.y+5, save_sensor_pos.z);

        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        minimapIcon = GetComponentInChildren<bl_MiniMapItem>();

        DisableCourier();

    }

    public void EnterEyeRange(bool tru)
    {
        is_in_eye_range = tru;
    }

    public void TriggerEscape()
    {
        // Calling this again while escaping does nothing, so the 60-second escape timer is not
        // restarted.
        if (!isEscaping)
        {
            escapeTimer = 0;
            isEscaping = true;
            sensor_holder.transform.localPosition = disable_sensor_pos;
        }
    }

    public void DisableCourier()
    {
        main_object_activate.SetActive(false);
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Any rigidbody the van touches is made dynamic and pushed with a force of 100000 along
        // the van's forward axis; an SCC_Inputs object that is hit is flagged wasHit.
        if (collision.transform.GetComponent<Rigidbody>())
        {
            Rigidbody hitBody = collision.transform.GetComponent<Rigidbody>();

            if (hitBody.isKinematic)
            {
                // Kinematic bodies ignore AddForce, so they are switched to dynamic first for the
                // push to move them.
                hitBody.isKinematic = false;
            }

            if (collision.gameObject.GetComponent<SCC_Inputs>())
            {
                collision.gameObject.GetComponent<SCC_Inputs>().wasHit = true;
            }
            hitBody.AddForce(transform.forward * 100000);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.transform.GetComponent<Rigidbody>())
        {
            obstructed_timer += Time.deltaTime * 3;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if(collision.transform.GetComponent<Rigidbody>())
        {
            obstructed_timer = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (!activated)
        {
            // Activation happens the first time the hour matches; activated then stays true, so
            // this branch never runs again.
            if(PS.GM.currentHour == hourAppear)
            {
                this.gameObject.GetComponent<BoxCollider>().enabled = true;
                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                activated = true;
                main_object_activate.SetActive(true);

                carScript.StartDriving();
            }
        }
        else
        {



            float dis_to_try = Vector3.Distance(this.transform.position, PS.transform.position);
            


            // The trigger sensor is active only while the player is within 25 units.
            if (dis_to_try < 25)
            {
                triggerSensor.gameObject.SetActive(true);
            }
            else
            {
                triggerSensor.gameObject.SetActive(false);
            }


            way_blocked = traffic_car.is_blocked;

            if (PS.GM.car_lights_on)
            {
                // Lights change only on a transition, so the material colour is not reset every
                // frame.
                if (!light_object.activeInHierarchy)
                {
                    light_object.SetActive(true);
                    light_material.SetColor("_EmissionColor", Color.white);
                }
            }
            else
            {
                if (light_object.activeInHierarchy)
                {
                    light_object.SetActive(false);
                    light_material.SetColor("_EmissionColor", Color.black);
                }
            }

            if (obstructed_timer > 0)
            {
                obstructed_timer -= Time.deltaTime;
            }

            // Detection runs only when the player is in eye range, the van is blocked and it is
            // not fleeing; the ray sensor is aimed at the player each frame.
            if (is_in_eye_range && way_blocked && !isEscaping)
            {
                raySensor.gameObject.SetActive(true);

                raySensor.transform.LookAt(PS.transform.position);

                if (raySensor.DetectedObjects.Count > 0 && (PS.illegal || PS.isCarrying))
                {
                    // Together with the 8 per second drained while blocked, this removes about 48
                    // per second, so from 255 the value drops below 100 after roughly 3.2 seconds.
                    peace_amount -= Time.deltaTime * 40;
                    PS.isSeenByNPC = true;
                    PS.wasSeenIllegal = true;
                    if (peace_amount < 100)
                    {
                        if (dis_to_try < 6)
                        {
                            TriggerEscape();
                        }
                        
                        // Below 100, every frame in which the player is still seen updates the
                        // police's last known location, and a chase starts if none is running.
                        PS.PoliceManager.Update_Last_Location();
                        if (!PS.isPoliceChase)
                        {
                            PS.StartPoliceChase(1, null);
                        }
                    }
                }
            }

            else
            {
                raySensor.gameObject.SetActive(false);
            }

            if (isEscaping)
            {
                // While fleeing, peace is pinned at 1 and cannot recover until the 60-second
                // escape ends.
                peace_amount = 1;
                traffic_car.topSpeed = 40;
                traffic_car.accelerationPower = 1500;
                escapeTimer += Time.deltaTime;
                if (escapeTimer > 60)
                {
                    escapeTimer = 0;
                    isEscaping = false;
                }

                // Capping at 4 means the timer, draining 1 per second, falls back under 2 within
                // two seconds after contact ends.
                if (obstructed_timer > 4)
                {
                    obstructed_timer = 4;
                }
                // After more than 2 units of obstruction the sensors go back to their saved
                // position; otherwise they stay raised.
                if (obstructed_timer > 2)
                {
                    sensor_holder.transform.localPosition = save_sensor_pos;
                }
                else
                {
                    sensor_holder.transform.localPosition = disable_sensor_pos;
                }
                   
            }

            else
            {
                traffic_car.topSpeed = 25;
                traffic_car.accelerationPower = 1000;
            }

            if (peace_amount < 255)
            {
                // Recovery runs at 40 per second only while the way is clear and the van is not
                // fleeing, so going from 100 back to 255 takes about 3.9 seconds.
                if (!way_blocked && !isEscaping)
                {
                    peace_amount += Time.deltaTime * 40;
                }

                // At peace 155 the icon colour is (204,160,0) and the sprite colour is
                // (204,155,0); at 255 the sprite is hidden.
                minimapIcon.IconColor = new Color32(204, (byte)((peace_amount + 5) * 1), 0, 255);
                exclamation_sprite.enabled = true;
                exclamation_sprite.color = new Color32(204, (byte)((peace_amount) * 1), 0, 255);
            }
            else
            {
                minimapIcon.IconColor = new Color32(204, (byte)(255), 0, 255);
                exclamation_sprite.enabled = false;
            }

            if (way_blocked)
            {
                clip_play_timer -= Time.deltaTime;
                clip_play_timer2 -= Time.deltaTime;

                if (peace_amount > 1)
                {
                    // Being blocked drains 8 per second, stopping once the value is no longer
                    // above 1.
                    peace_amount -= Time.deltaTime * 8;
                }

                if (clip_play_timer <= 0)
                {
                    // The next honk comes 3 to 7 seconds later and the next voice clip 3 to 9
                    // seconds later, because the integer Random.Range excludes its upper bound.
                    clip_play_timer = Random.Range(3, 8);
                    misc_source.PlayOneShot(clips_honk[Random.Range(0, clips_honk.Length)]);
                }

                if (clip_play_timer2 <= 0)
                {
                    clip_play_timer2 = Random.Range(3, 10);
                    misc_source.PlayOneShot(clips_male[Random.Range(0, clips_male.Length)]);
                }
            }

            // Runs once, when welding reaches 100: it flags the van as welded open and hides the
            // weld icon.
            if (weldProgress >= 100 && !wasWeldedOpen)
            {
                wasWeldedOpen = true;
                weldIcon.SetActive(false);
            }
        }
    }

}
