/*
 * Runs a spawned policeman as a set of state flags (heardCheck, checkOutLocation, idling,
 * backToCar, shot) that drive a RichAI agent and legacy animations. On enable it registers with
 * PoliceManager, and StartCheckOut builds an ordered list of places to search. Each Update builds
 * up a noise value from player movement, runs whichever state flags are set, and walks the list
 * with 4.5 s pauses at each place. It then returns to goBackToCarPos, tells its car to drive away
 * and destroys itself. When it sees the player within 20 units for a distance-based delay, it
 * tazes the player and stays frozen facing them.
 */
using System;
using System.Collections.Generic;
using SensorToolkit;
using UnityEngine;
using Pathfinding;
using HighlightPlus;

public class PolicemanAI : MonoBehaviour
{
    public Animation anim;
    public string IdleAnim;
    public string RunAnim;
    public string WalkAnim;
    public string shootAnim;
    public HighlightEffect highlight;
    private float highlightOffTime;
    private bool shown;
    private GameObject player;
    private PlayerScript PS;
    private RichAI agent;
    public bl_MiniMapItem minimapItem;

    public Vector3 pointToGo;
    public bool seesPlayer;
    public bool checkOutLocation;
    public bool heardCheck;
    public bool idling;

    public bool chase;
    public bool backToCar;
    /// <summary>
    /// Seconds left during which Update re-targets the agent at the player's current position every
    /// frame; SeenPlayer sets it to 5.
    /// </summary>
    private float activelyFollowing;

    public AudioSource FootstepSource;
    public AudioClip[] Concrete;
    public AudioClip[] Wood;
    public AudioClip[] Grass;
    public int groundType;
    /// <summary>
    /// Accumulates time so the ground-type raycast runs about every 0.1 s instead of every frame.
    /// </summary>
    private float raycastDelay;
    /// <summary>
    /// stepped1 and stepped2 mark that the footstep for each of the two foot contacts in the
    /// current run cycle has played; both reset when the run clip is rewound.
    /// </summary>
    private bool stepped1;
    private bool stepped2;
    
    private float checkTimer;
    private float extraMultiplier;
    private float seeCheckOut;
    /// <summary>
    /// Grows while the player is seen within 20 units and drains otherwise; the taze fires once it
    /// passes shootTimeX.
    /// </summary>
    private float shootTimer;
    private float idleTimer;
    /// <summary>
    /// Reaction delay recomputed each Update from distance, from 0.3 s under 5 units up to 1.3 s
    /// beyond 25.
    /// </summary>
    private float shootTimeX;
    /// <summary>
    /// Never cleared in this class; once set it blocks hearing, SeenPlayer and any repeat taze.
    /// </summary>
    private bool shot;
    private float delayShow;
    public GameObject GunPants;
    private int checkedTimes;
    public Vector3 goBackToCarPos;
    public GameObject MyCar;

    /// <summary>
    /// Search positions visited in order; current_place_check indexes the one currently approached
    /// or idled at.
    /// </summary>
    public List<UnityEngine.Vector3> check_places_list;
    public int current_place_check;

    public bool sees_player;
    private float spot_time;

    /// <summary>
    /// Noise from player movement while in hearing range; crossing 1 calls WasAlerted, and it drops
    /// to 0 whenever the player stops or hides.
    /// </summary>
    private float player_move_time;
    public bool player_in_hearing_range;
    //WHEN SEEN
    public GameObject surgical_mask;
    public GameObject flashlight;
    public AudioSource freeze_source;
    public AudioClip[] caught_clips;
    private bool isInFOV;
    public RaySensor sensor;
    public LookAt look_at_script;
    private bool caught;
    /// <summary>
    /// Read once on enable from the current location; selects the faster noise rates in Update.
    /// </summary>
    private bool is_extreme;
    void OnEnable()
    {
        agent = gameObject.GetComponent<RichAI>();
        player = GameObject.FindGameObjectWithTag("Player");
        PS = player.GetComponent<PlayerScript>();
        current_place_check = 0;
        minimapItem.Size = 40;
        // Outside timeOfDay 0.28 to 0.78 the flashlight object is switched on; this method only
        // turns it on.
        if (!(PS.GM.sky_module.timeOfDay >= 0.28f && PS.GM.sky_module.timeOfDay <= 0.78f))
        {
            flashlight.SetActive(true);
        }
        // The backToCar branch removes this entry again just before destroying the object.
        PS.PoliceManager.spawned_policemen.Add(this);
        is_extreme = PS.GM.location_scripts[PS.GM.current_location].CheckIfPoliceAlerted();
    }

    /// <summary>
    /// sees_player gates the shooting check in Update, while PS.isSeenByNPC is a global flag that
    /// Player_Lost does not clear.
    /// </summary>
    public void Player_Is_Seen()
    {
        sees_player = true;
        PS.isSeenByNPC = true;
    }

    public void Player_Lost()
    {
        sees_player = false;
    }
    
    /// <summary>
    /// Restarts the search from scratch, clearing flags, list and index before StartCheckOut
    /// refills them, because StartCheckOut only appends.
    /// </summary>
    public void NewHouse()
    {
        AllBoolsFalse();
        check_places_list.Clear();
        current_place_check = 0;
        StartCheckOut();
    }

    /// <summary>
    /// Clears every movement state flag but leaves shot untouched.
    /// </summary>
    public void AllBoolsFalse()
    {
        checkOutLocation = false;
        heardCheck = false;
        idling = false;
        chase = false;
        backToCar = false;
    }

    /// <summary>
    /// Toggles the flag that gates noise accumulation in Update.
    /// </summary>
    public void Player_In_Hear_Range()
    {
        player_in_hearing_range = true;
    }
    
    public void Player_Out_Hear_Range()
    {
        player_in_hearing_range = false;
    }

    /// <summary>
    /// With a calling NPC, the list gets the last known location (only if that NPC located the
    /// player) followed by each of its walk destinations.
    /// </summary>
    public void StartCheckOut()
    {
        if (PS.PoliceManager.NPC_who_called!=null)
        {
            AI AI_script = PS.PoliceManager.NPC_who_called;
            if (AI_script.player_was_located)
            {
                check_places_list.Add(PS.PoliceManager.last_known_location);
            }
            for (int i = 0; i < AI_script.walkDestinations.Length; i++)
            {
                check_places_list.Add(AI_script.walkDestinations[i].position);
            }
        }
        else
        {
            // Otherwise five points: i = 0 is the last known location itself, and i = 1 to 4 are
            // offset on x and z by integer Random.Range(-10, 10), that is -10 to 9 units, at the
            // same height.
            for (int i = 0; i <= 4; i++)
            {
                Vector3 newPoint = Vector3.zero;
                if (i > 0)
                {
                    newPoint = new Vector3(PS.PoliceManager.last_known_location.x + UnityEngine.Random.Range(-10, 10),
                        PS.PoliceManager.last_known_location.y,
                        PS.PoliceManager.last_known_location.z + UnityEngine.Random.Range(-10, 10));
                }
                else
                {
                    newPoint = PS.PoliceManager.last_known_location;
                }

                check_places_list.Add(newPoint);
            }
        }

        // The list must hold more than current_place_check entries here, or the index is out of
        // range.
        pointToGo = check_places_list[current_place_check];

        agent.destination = pointToGo;
        checkOutLocation = true;
    }

    public void RandomFootstep()
    {
        // groundType 2, 1 and 0 pick concrete, wood and grass clips; any other value plays
        // nothing, and the chosen array must not be empty.
        if (groundType == 2)
        {
            FootstepSource.PlayOneShot(Concrete[UnityEngine.Random.Range(0, Concrete.Length)]);
        }
        else if (groundType == 1)
        {
            FootstepSource.PlayOneShot(Wood[UnityEngine.Random.Range(0, Wood.Length)]);
        }
        else if (groundType == 0)
        {
            FootstepSource.PlayOneShot(Grass[UnityEngine.Random.Range(0, Grass.Length)]);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Opens doors the policeman walks into. Only Door components that are not windows and are
        // wooden doors or gates get NPCUse(true).
        if (other.tag == "Lock1" || other.tag == "Door" || other.tag == "LockedDoorNPC")
        {
            if (other.GetComponent<Door>() != null && !other.GetComponent<Door>().isWindow)
            {
                if (other.GetComponent<Door>().isWoodenDoor || other.GetComponent<Door>().isGate)
                {
                    other.GetComponent<Door>().NPCUse(true);
                }
            }
        }
    }

    public void HighlightMe()
    {
        // The spotted sound plays only on the switch to highlighted, so repeat calls while already
        // lit stay silent.
        if (!highlight.highlighted)
        {
            PS.PlaySpotted();
            highlight.highlighted = true;
        }

        highlightOffTime = 60;
    }

    /// <summary>
    /// The type argument does not change the result. Unless already shot, this switches to
    /// heardCheck toward the player's current position and keeps following for 5 s through
    /// activelyFollowing.
    /// </summary>
    public void SeenPlayer(int type) //1 - FieldOfView, 2 - Lantern, 3 - Player gunshot
    {
        if (!shot)
        {
            idling = false;
            pointToGo = player.transform.position;
            agent.destination = pointToGo;
            backToCar = false;
            checkOutLocation = false;
            heardCheck = true;
            activelyFollowing = 5;
        }
    }

    void RotateTowardsCaught(Vector3 target)
    {
        // The x and z components of the look rotation are zeroed before blending. A factor of
        // Time.deltaTime * 20, about 0.33 per frame at 60 fps, closes most of the gap within a few
        // frames.
        Quaternion targetRotation = Quaternion.LookRotation((target - transform.position).normalized);
        //customize the y axis
        targetRotation.x = 0;
        targetRotation.z = 0;
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 20.0f);
    }

    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 30; i++)
        {
            Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
            result = randomPoint;
            return true;
        }

        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Unlike SeenPlayer, this sets the destination once without activelyFollowing and resets the
    /// noise value so the next alert needs a fresh build-up.
    /// </summary>
    public void WasAlerted()
    {
        player_move_time = 0;
        agent.destination = player.transform.position;
        idling = false;
        heardCheck = true;
        checkOutLocation = false;
        idling = false;
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector3.Distance(transform.position, player.transform.position);
        float angle = Vector3.Angle(player.transform.position - transform.position, transform.forward);

        // Vector3.Angle is unsigned, so this is a cone of 80 degrees either side of forward, and
        // the LookAt script runs only inside it.
        if (angle >= -80 && angle <= 80)
        {
            isInFOV = true;
        }
        else
        {
            isInFOV = false;
        }

        if (isInFOV)
        {
            look_at_script.enabled = true;
        }
        else
        {
            look_at_script.enabled = false;
        }


        // Noise per second while the player moves unhidden: normally 0.75 crouching or 1.25
        // otherwise, plus 3 when running; in extreme mode 1.25 or 1.5, plus 6. For example, a
        // normal, non-crouching run adds 4.25 per second and alerts after about 0.24 s, while
        // crouch-walking takes about 1.33 s.
        if (player_in_hearing_range)
        {
            if (!shot)
            {
                if (PS.PMB.isMoving && !PS.isHiding)
                {
                    if (is_extreme == false)
                    {
                        if (PS.PMB.isCrouching)
                        {
                            player_move_time += Time.deltaTime * 0.75f;
                        }
                        else
                        {
                            player_move_time += Time.deltaTime * 1.25f;
                        }
                        if (PS.PMB.isRunning)
                        {
                            player_move_time += Time.deltaTime * 3f;
                        }
                    }
                    else
                    {
                        if (PS.PMB.isCrouching)
                        {
                            player_move_time += Time.deltaTime * 1.25f;
                        }
                        else
                        {
                            player_move_time += Time.deltaTime * 1.5f;
                        }
                        if (PS.PMB.isRunning)
                        {
                            player_move_time += Time.deltaTime * 6f;
                        }
                    }
                    

                    if (player_move_time > 1)
                    {
                        WasAlerted();
                    }
                }
                else
                {
                    player_move_time = 0;
                }
            }
        }

        if (delayShow > 0)
        {
            delayShow -= Time.deltaTime;
        }

        // Branches are checked in order, so exactly 25 units gives 0.8, and 12 units gives 0.6.
        if (dist < 5)
        {
            shootTimeX = 0.3f;
        }
        else if (dist <= 10)
        {
            shootTimeX = 0.4f;
        }
        else if (dist <= 15)
        {
            shootTimeX = 0.6f;
        }
        else if (dist <= 25)
        {
            shootTimeX = 0.8f;
        }
        else if (dist >= 25)
        {
            shootTimeX = 1.3f;
        }

        if (activelyFollowing > 0)
        {
            activelyFollowing -= Time.deltaTime;
            pointToGo = player.transform.position;
            agent.destination = pointToGo;
        }

        if (PS.PMB.isMoving)
        {
            if (PS.isHitByLight)
            {
                extraMultiplier = 2;
            }
            else
            {
                extraMultiplier = 1.5f;
            }
        }
        else
        {
            if (PS.isHitByLight)
            {
                extraMultiplier = 1.25f;
            }
            else
            {
                extraMultiplier = 0.5f;
            }
        }

        if (seeCheckOut > 0.5f)
        {
            seeCheckOut = 0;
            SeenPlayer(1);
        }

        if (seeCheckOut > 0)
        {
            seeCheckOut -= Time.deltaTime / 3f;
        }

        raycastDelay += Time.deltaTime;

        // Ground probe of 0.25 units straight down; surfaces not tagged Wood, Grass or Concrete
        // keep the previous groundType.
        if (raycastDelay > 0.1f)
        {
            raycastDelay = 0;
            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 0.25f))
            {
                if (hit.transform.tag == "Wood")
                {
                    groundType = 1;
                }

                if (hit.transform.tag == "Grass")
                {
                    groundType = 0;
                }

                if (hit.transform.tag == "Concrete")
                {
                    groundType = 2;
                }
            }
        }

        // Footsteps follow the run clip only at run speed (3.75 in the search states). Sounds play
        // at normalized time 0.29 and 0.78, and the clip is rewound at 0.99 so both step flags
        // reset each cycle.
        if (agent.maxSpeed >= 3)
        {
            float normalizedTime = anim[RunAnim].normalizedTime;

            if (normalizedTime >= 0.29f && stepped1 == false)
            {
                stepped1 = true;
                RandomFootstep();
            }

            if (normalizedTime >= 0.78f && stepped2 == false)
            {
                stepped2 = true;
                RandomFootstep();
            }

            if (normalizedTime >= 0.99f)
            {
                anim[RunAnim].normalizedTime = 0f;
                stepped1 = false;
                stepped2 = false;
            }
        }

        // heardCheck and checkOutLocation behave alike: run at 3.75 and switch to idling on
        // reaching the path end. The idling block below then runs in the same frame.
        if (heardCheck)
        {
            agent.maxSpeed = 3.75f;
            anim.CrossFade(RunAnim, 0.3f);
            if (agent.reachedEndOfPath)
            {
                heardCheck = false;
                checkOutLocation = false;
                idling = true;
            }
        }

        if (checkOutLocation)
        {
            agent.maxSpeed = 3.75f;
            anim.CrossFade(RunAnim, 0.3f);

            if (agent.reachedEndOfPath)
            {
                heardCheck = false;
                checkOutLocation = false;
                idling = true;
            }
        }

        // Walks at speed 2 and, within 3 units of goBackToCarPos, sends the car away, unregisters
        // and destroys itself. Destroy takes effect at the end of the frame, so the lines after it
        // still run.
        if (backToCar)
        {
            agent.maxSpeed = 2;
            anim.CrossFade(WalkAnim, 0.3f);

            if (Vector3.Distance(transform.position, goBackToCarPos) < 3f)
            {
                MyCar.GetComponent<CopCar>().DriveAway();
                PS.PoliceManager.spawned_policemen.Remove(this);
                Destroy(gameObject);
                heardCheck = false;
                checkOutLocation = false;
                idling = true;
            }
        }

        // maxSpeed 0 halts the agent. After 4.5 s it either moves to the next check place or, at
        // the last one, heads back to the car.
        if (idling)
        {
            agent.maxSpeed = 0;
            anim.CrossFade(IdleAnim, 0.3f);

            idleTimer += Time.deltaTime;

            if (idleTimer > 4.5f)
            {
                // True while another entry follows; with 5 places and index 4, 5 <= 4 fails and
                // the policeman returns to the car.
                if (current_place_check + 1 <= check_places_list.Count - 1)
                {
                    idleTimer = 0f;
                    idling = false;
                    heardCheck = false;
                    current_place_check += 1;
                    pointToGo = check_places_list[current_place_check];
                    agent.destination = pointToGo;
                    checkOutLocation = true;
                }
                else
                {
                    idleTimer = 0f;
                    idling = false;
                    heardCheck = false;
                    agent.destination = goBackToCarPos;
                    backToCar = true;
                }
            }
        }

        // At 12 units the taze comes after 0.6 s of continuous sight. Losing sight drains the
        // timer at the same rate it grew, so brief breaks only delay it.
        if (dist < 20 && sees_player)
        {
            shootTimer += Time.deltaTime;

            if (shootTimer > shootTimeX && !shot)
            {
                shot = true;
                idling = false;
                heardCheck = false;
                checkOutLocation = false;
                PS.isSeenByNPC = true;
                freeze_source.PlayOneShot(caught_clips[UnityEngine.Random.Range(0, caught_clips.Length)]);
                player.GetComponent<PlayerScript>().GetTazed(transform, 0);
            }
        }
        else
        {
            if (shootTimer > 0)
            {
                shootTimer -= Time.deltaTime;
            }
        }

        // After the taze, every frame mutes footsteps, hides GunPants, holds the shoot animation
        // with speed 0 and keeps turning toward the player.
        if (shot)
        {
            FootstepSource.volume = 0;
            GunPants.SetActive(false);
            anim.CrossFade(shootAnim, 0.4f);
            agent.maxSpeed = 0;
            RotateTowardsCaught(player.transform.position);
        }
    }
}
