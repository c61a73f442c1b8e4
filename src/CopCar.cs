/*
 * Drives a police car with a RichAI pathfinding agent to a scene position. When it arrives it
 * spawns a policeman, and it tazes the player after about a second of being seen during a chase.
 * Awake runs before OnEnable, so PS and GM are set before OnEnable calls StartCheckOut, which
 * picks the scene and calls GoToPoint. Update then drives the wheels, the engine sound, the
 * arrival and spawn logic and the siren flashing. DriveAway unregisters the car from the police
 * manager and turns off its sirens. Update destroys the car once the drive-away destination is
 * reached.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class CopCar : MonoBehaviour
{
    RichAI agent;
    GameObject player;
    /// <summary>
    /// Accumulates time on every frame; the siren block resets it every 0.25 s.
    /// </summary>
    float updateIt;
    PlayerScript PS;
    public Material sirenColor;
    public GameObject[] sirenLights;
    public AudioSource sirenSound;
    public bool siren1;
    public bool sirensWorking = true, drivingToScene, drivingAway;
    float dist;
    Vector3 scenePos;
    /// <summary>
    /// Makes the catch sound and GetTazed happen at most once per car.
    /// </summary>
    bool wasCaught;
    GameManager GM;
    public GameObject Policeman;
    public float spawn_time = 1.5f;
    /// <summary>
    /// Stops a second policeman from spawning after the first one.
    /// </summary>
    bool policeManSpawn;
    public Transform spawnPoliceManPos;
    float spawnTimer;
    public Transform[] DriveAwayPoints;
    Vector3 closestPointPos;
    public AudioSource engineDriveSound, catch_sound;
    public Transform wheel1, wheel2, wheel3, wheel4;
    public bool enteredPossesion;
    /// <summary>
    /// Rises while the player is seen in a chase and falls otherwise. The catch fires only once it
    /// goes above 1 second.
    /// </summary>
    float sees_timer;
    bool sees_player;
    public LookAt look_at;
    bool isInFOV;
    private void Awake()
    {
        agent = gameObject.GetComponent<RichAI>();
        player = GameObject.FindGameObjectWithTag("Player");
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        PS = player.GetComponent<PlayerScript>();
        GM.was_police_stealth = true;
        // DriveAway removes the car from this list again.
        PS.PoliceManager.spawned_cars.Add(this);
    }
    private void OnEnable()
    {
        StartCheckOut();
    }
    public void PlayerIsSeen()
    {
        sees_player = true;
        PS.isSeenByNPC = true;
    }
    public void PlayerLost()
    {
        sees_player = false;
    }
    public void StartCheckOut()
    {
        // If the calling NPC has located the player, the car goes to the last known location.
        // Otherwise it goes to the caller's first walk destination. With no caller, it always uses
        // the last known location.
        if(PS.PoliceManager.NPC_who_called != null)
        {
            AI c = PS.PoliceManager.NPC_who_called;
            if (PS.PoliceManager.NPC_who_called.player_was_located)
            {
                scenePos = PS.PoliceManager.last_known_location;
            }
            else
            {
                scenePos = c.walkDestinations[0].position;
            }
        }
        else
        {
            scenePos = PS.PoliceManager.last_known_location;
        }
        GoToPoint();
    }
    public void GoToPoint()
    {
        agent.destination = scenePos;
        // If police are alerted at the current location, the car drives faster (15 instead of 12)
        // and spawns its policeman sooner (0.5 s instead of 1.5 s).
        if (GM.location_scripts[GM.current_location].CheckIfPoliceAlerted())
        {
            agent.maxSpeed = 15;
            spawn_time = 0.5f;
        }
        else
        {
            agent.maxSpeed = 12;
            spawn_time = 1.5f;
        }
        drivingToScene = true;
    }
    public void DriveAway()
    {
        // The agent is disabled when the policeman spawns, so it must be re-enabled before a new
        // destination can take effect.
        agent.enabled = true;
        // The int overload of Random.Range excludes its upper bound, so any index of
        // DriveAwayPoints can be picked.
        agent.destination = DriveAwayPoints[Random.Range(0, DriveAwayPoints.Length)].position;
        sirensWorking = false;
        sirenSound.Stop();
        sirenColor.SetColor("_EmissionColor", Color.black);
        sirenLights[0].SetActive(false);
        sirenLights[1].SetActive(false);
        PS.PoliceManager.spawned_cars.Remove(this);
        PS.PoliceManager.One_Police_Less();
        GetComponentInChildren<bl_MiniMapItem>().Size = 0;
        drivingAway = true;
    }
    public void OnTriggerEnter(Collider other)
    {
    }
    private void Update()
    {
        // Vector3.Angle is unsigned (0–180). The test below is therefore true whenever the player
        // is within 90° of the car's forward direction.
        float angle = Vector3.Angle(player.transform.position - transform.position, transform.forward);

        if (angle >= -90 && angle <= 90)
        {
            isInFOV = true;
        }
        else
        {
            isInFOV = false;
        }
        if(isInFOV)
        {
            look_at.enabled = true;
        }
        else
        {
            look_at.enabled = false;
        }
        updateIt += Time.deltaTime;
        dist = Vector3.Distance(transform.position, player.transform.position);
        // For example, seen for 0.8 s, lost for 0.3 s, then seen for 0.6 s gives 0.8 − 0.3 + 0.6 =
        // 1.1, which triggers the catch.
        if(sees_player && PS.isPoliceChase)
        {
            sees_timer += Time.deltaTime;
        }
        else
        {
            if(sees_timer > 0)
            {
                sees_timer -= Time.deltaTime;
            }
        }
        if(sees_timer > 1 && !wasCaught)
        {
            wasCaught = true;
            catch_sound.Play();
            PS.GetTazed(transform, 0);
        }
        // The wheels spin at 80°/s while the car has speed. Engine volume rises by 1 per second
        // toward 0.5 and falls back toward 0 once maxSpeed is 0.
        if (agent.maxSpeed > 0)
        {
            wheel1.Rotate(Vector3.right * Time.deltaTime * 80, Space.Self);
            wheel2.Rotate(Vector3.right * Time.deltaTime * 80, Space.Self);
            wheel3.Rotate(Vector3.right * Time.deltaTime * 80, Space.Self);
            wheel4.Rotate(Vector3.right * Time.deltaTime * 80, Space.Self);
            if (engineDriveSound.volume < 0.5f)
            {
                engineDriveSound.volume += Time.deltaTime;
            }
        }
        else
        {
            if (engineDriveSound.volume > 0)
            {
                engineDriveSound.volume -= Time.deltaTime;
            }
        }
        if (drivingAway)
        {
            // Speed is reassigned on every frame, so GoToPoint values do not apply while driving
            // away.
            agent.maxSpeed = 10;
            if (agent.reachedDestination)
            {
                Destroy(gameObject);
            }
        }
        if (drivingToScene)
        {
            // This local dist is the distance to the scene position and shadows the field that
            // holds the player distance.
            float dist = Vector3.Distance(transform.position, scenePos);
            // Speed drops to 0 as soon as any arrival condition holds. The spawn waits spawn_time
            // more seconds of those frames.
            if (enteredPossesion || agent.reachedEndOfPath || dist < 20)
            {
                agent.maxSpeed = 0;
                if (!policeManSpawn)
                {
                    spawnTimer += Time.deltaTime;
                    if (spawnTimer > spawn_time)
                    {
                        // These resets run before spawning so that the block runs only once per
                        // arrival.
                        agent.enabled = false;
                        PS.PoliceManager.Police_Arrived();
                        enteredPossesion = false;
                        drivingToScene = false;
                        spawnTimer = 0;
                        policeManSpawn = true;
                        GameObject police = Instantiate(Policeman, spawnPoliceManPos.transform.position, spawnPoliceManPos.rotation);
                        police.GetComponent<PolicemanAI>().MyCar = transform.gameObject;
                        police.GetComponent<PolicemanAI>().goBackToCarPos = spawnPoliceManPos.position;
                        // The policeman gets a surgical mask only when the calling NPC has
                        // gas_bool set.
                        if(PS.PoliceManager.NPC_who_called != null)
                        {
                            if (PS.PoliceManager.NPC_who_called.gas_bool)
                            {
                                police.GetComponent<PolicemanAI>().surgical_mask.SetActive(true);
                            }
                        }
                        police.SetActive(true);
                        police.GetComponent<PolicemanAI>().StartCheckOut();
                    }
                }
            }
        }
        else
        {
            // Outside the drive to the scene, the siren sound is stopped on every frame it is
            // found playing.
            if (sirenSound.isPlaying)
            {
                sirenSound.Stop();
            }
        }
        if (sirensWorking)
        {
            // Every 0.25 s the emission swaps between blue and red and the two light objects
            // toggle, with siren1 tracking which colour comes next.
            if (updateIt > 0.25f)
            {
                updateIt = 0;
                if (siren1 == true)
                {
                    siren1 = false;
                    sirenColor.SetColor("_EmissionColor", Color.blue * 3);
                    sirenLights[0].SetActive(true);
                    sirenLights[1].SetActive(false);
                }
                else
                {
                    sirenColor.SetColor("_EmissionColor", Color.red * 3);
                    sirenLights[0].SetActive(false);
                    sirenLights[1].SetActive(true);
                    siren1 = true;
                }
            }
        }
    }
}
