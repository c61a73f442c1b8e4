/*
 * Acts as a security camera that watches the player while they stand inside its trigger volume.
 * Each frame it aims a ray at the player and adds the frame time whenever the ray hits them, and
 * past 0.5 s it sets off the alarms and may start a police chase. Regular cameras act only when
 * the player is on the property numbered possesion_nr. ATM cameras act anywhere but only punish
 * lockpicking.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public bool isOn;
    public bool is_ATM_security;
    public bool is_security;
    bool calledPolice;
    public Alarm alarm;
    public GalleryAlarm alarmGallery;
    float add;
    OnPossesion possesion;
    public int possesion_nr;
    public Transform rayPos;
    GameObject Player;
    PlayerScript PS;
    public LayerMask mask;
    // Use this for initialization

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        PS = Player.GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    public void Update()
    {
        if (isOn)
        {
            if ((PS.currentPossesion.house_number == possesion_nr && PS.isOnPossesion) || is_ATM_security)
            {
                rayPos.LookAt(Player.transform.position);
                RaycastHit hit;
                // The ray stops at 60 units and only tests layers in mask; if something else on
                // those layers is hit first, no time is added.
                if (Physics.Raycast(rayPos.transform.position, rayPos.transform.TransformDirection(Vector3.forward), out hit, 60, mask))
                {
                    if (hit.transform.tag == "Player")
                    {
                        add = add + Time.deltaTime;
                    }

                }


                // The counter is not cleared when the ray misses, so sight time adds up across
                // separate glimpses; at 60 fps about 31 visible frames cross 0.5 s.
                if (add > 0.5f)
                {
                    add = 0;
                    if (alarm != null)
                    {
                        alarm.TriggerAlarm();
                    }
                    if (alarmGallery != null)
                    {
                        alarmGallery.TriggerAlarm();
                    }

                    if (is_security)
                    {
                        PS.isSeenByNPC = true;
                        PS.PoliceManager.Update_Last_Location();
                        if (!calledPolice)
                        {
                            // calledPolice is set only when the story does not respawn on
                            // detection, so in respawning stories each new sighting can start
                            // another chase.
                            if (!PS.GM.story_manager.currentStoryScript.if_detected_respawn)
                            {
                                calledPolice = true;
                            }

                            PS.warningSpawner.SpawnWarning("camera_caught_you");
                            PS.StartPoliceChase(1, null);

                        }

                    }

                    if (is_ATM_security)
                    {
                        if (PS.isLockpicking)
                        {
                            if (!calledPolice)
                            {
                                calledPolice = true;
                                PS.PoliceManager.Update_Last_Location();
                                PS.StartPoliceChase(2, null);
                                PS.warningSpawner.SpawnWarning("camera_caught_you");
                            }
                        }
                        else
                        {
                            // Being seen while not lockpicking restarts the sight counter without
                            // calling the police.
                            add = 0;
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            isOn = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            isOn = false;
        }
    }
}
