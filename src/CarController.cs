/*
 * Runs one car's interplay with the player: getting in, starting, driving, switching between
 * first- and third-person views and getting out, plus alarm flashing, headlight and dashboard
 * light updates, impact effects and a trunk slot for one heavy item. Start caches components and
 * the player, then a coroutine restores a saved trunk item. Entry goes through EnterVehicle or
 * IsStartingCar and then RunEngine, which starts the RunCar coroutine. Leaving goes
 * ExitRunningCar, then ExitVehicle, then the ExitCar coroutine. These paths share engine_running,
 * is_sitting_inside, can_exit_car and gettingOut, which Update reads every frame to turn the
 * wheel, move the player, set tags and show the enter trigger.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CarController : MonoBehaviour
{

    /// <summary>
    /// Fixed X angle in degrees of the steering wheel's target local rotation in Update; only the Z
    /// angle follows steering input.
    /// </summary>
    public float wheel_rotation_X = -30f;

    EVP.VehicleController drivetrain;
    public bool engine_running = false;
    public bool has_alarm;
    /// <summary>
    /// Set by TriggerAlarm and cleared by Update when the flash cycle ends; while it is set, Update
    /// skips the once-per-second headlight refresh.
    /// </summary>
    [HideInInspector]
    public bool alarm_flashing = false;
    /// <summary>
    /// Seconds since the last alarm flash toggle; Update toggles once this passes 0.5.
    /// </summary>
    float alarm_timer = 0;
    /// <summary>
    /// Number of flash toggles so far; the 15th tick ends the alarm and resets this to 0.
    /// </summary>
    int alarm_times = 0;
    [HideInInspector]
    public CarAlarm alarm_script;
    /// <summary>
    /// True from EnterVehicle or IsStartingCar until ExitCar's first wait ends; it gates impact
    /// effects, the seat lerp, dash light targets and car box tagging.
    /// </summary>
    public bool is_sitting_inside = false;
    [HideInInspector]
    public GameObject enter_car_object;
    public Door car_door_L;
    public Door car_door_R;
    SteeringWheel steering_wheel_script;
    LockedCarDoor locked_door_script;
    public Transform steering_wheel;
    public bool invert_steering = false;
    public Transform sit_transform;
    public Transform leave_car_transform;

    [Header("Lights")]
    public Light dash_light;
    public GameObject main_light_object;
    public Material[] emmisive_materials;

    [Space(10)]
    public AudioSource sound_source;
    public AudioSource alarm_source;
    public AudioSource handbrake_source;
    public AudioClip engine_on_sound;
    public AudioClip engine_off_sound;

    SensorToolkit.RaySensor door_blockade_checker;

    /// <summary>
    /// True for the 0.6 s in ExitCar during which Update slides the player toward
    /// leave_car_transform.
    /// </summary>
    bool gettingOut;
    /// <summary>
    /// Seconds since the last headlight check; Update re-evaluates the lights when this passes 1.0
    /// and then resets it.
    /// </summary>
    float carlightsF = 0;

    PlayerScript PS;
    float WheelRotation;

    /// <summary>
    /// Target for dash_light, which Update eases toward: 1 when seated with the engine off, 0.5
    /// with it running, 0 when the player is outside.
    /// </summary>
    float dashlight_intensity;
    public Rewired.Player rewiredPlayer;
    Camera main_camera;

    TPP_Camera_Controller tpp_camera;
    public GameObject tpp_character;
    Animation tpp_character_anim;
    public bool is_TPP;

    Rigidbody thisRigid;
    [HideInInspector]
    public float car_velocity;
    public GameObject ImpactParticle;
    public float TPP_distance = 6;
    public float TPP_height = 2;
    public string car_pref = "Car1";
    [Header("If is car to steal")]
    public bool is_stealable = false;
    public string car_name;
    public int XP_add = 500;

    [Header("If is player's car")]
    public bool is_player_car = false;
    public GameObject heavy_item_trigger;
    public Transform[] heavy_item_place;
    public Transform heavyItem;
    public CarBox car_box_script;
    [HideInInspector]
    public bool is_in_heavy_trigger = false;
    Pickupable heavyItemScript;

    /// <summary>
    /// False blocks ExitVehicle and the interact exit; RunCar clears it, and Update sets it again
    /// once exitTimer passes one second.
    /// </summary>
    bool can_exit_car = false;
    float exitTimer = 0;

    /// <summary>
    /// Plates near a hard impact point are detached and removed from this list, so each plate can
    /// fall off only once.
    /// </summary>
    public List<GameObject> Plates;
    public GameObject character_sleeping_Object;

    HeadTilt head_tilt;

    private void Start()
    {
        // Emission starts black so the car's lamps look unlit until the lights are switched on.
        if (emmisive_materials.Length > 0)
        {
            foreach (Material emmisive in emmisive_materials)
            {
                emmisive.SetColor("_EmissionColor", Color.black);
            }
        }

        // A stealable car whose saved value under "Item_" + car_pref is 1 is destroyed; with
        // car_pref "Car1" the key is "Item_Car1". Destroy is deferred to the end of the frame, so
        // the rest of Start still runs.
        if (is_stealable && SPrefs.GetInt("Item_" + car_pref) == 1)
        {
            Destroy(gameObject);
        }

        tpp_character_anim = tpp_character.GetComponent<Animation>();
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

        enter_car_object = GetComponentInChildren<EnterCar>().gameObject;
        steering_wheel_script = GetComponentInChildren<SteeringWheel>();
        door_blockade_checker = GetComponentInChildren<SensorToolkit.RaySensor>();

        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        head_tilt = PS.transform.GetComponentInChildren<HeadTilt>();
        main_camera = PS.MainCam;
        tpp_camera = FindObjectOfType<TPP_Camera_Controller>();

        // The alarm child gets a kinematic Rigidbody here; RunCar destroys it while the car is
        // driven and ExitCar adds it back.
        if (has_alarm)
        {
            alarm_script = GetComponentInChildren<CarAlarm>();
            alarm_script.car_controller = this;
            alarm_script.gameObject.AddComponent<Rigidbody>();
            alarm_script.GetComponent<Rigidbody>().isKinematic = true;
        }

        drivetrain = gameObject.GetComponent<EVP.VehicleController>();
        thisRigid = gameObject.GetComponent<Rigidbody>();

        // The locked door child is optional: when GetComponentInChildren finds none it returns
        // null, the assignment throws and the empty catch lets Start continue.
        try
        {
            locked_door_script = GetComponentInChildren<LockedCarDoor>();
            locked_door_script.otherCarSc = this;
        }
        catch
        {

        }

        StartCoroutine(LoadTrunkItem());
    }

    /// <summary>
    /// For the player's car, waits 0.25 s of real time, reads the saved "TrunkItem" id and, if it
    /// is above 0, finds the matching entry in PS.item_IDs. An id with no match leaves index at 0,
    /// so the first entry is spawned. The spawned item is kinematic and gravity-free, marked as in
    /// the trunk, and after a further 0.1 s passed to HeavyItemPlaced. Real-time waits are not
    /// affected by Time.timeScale.
    /// </summary>
    public IEnumerator LoadTrunkItem()
    {
        yield return new WaitForSecondsRealtime(0.25f);

        if (is_player_car)
        {
            // load trunk item if has one
            int item_id = SPrefs.GetInt("TrunkItem");

            int index = 0;
            if (item_id > 0)
            {
                for (int i = 0; i < PS.item_IDs.Count; i++)
                {
                    if (item_id == PS.item_IDs[i].item_ID)
                    {
                        index = i;
                        break;
                    }
                }
                GameObject Inst;
                Inst = Instantiate(PS.item_IDs[index].drop_object, transform.position, Quaternion.identity);
                Inst.gameObject.GetComponent<Rigidbody>().useGravity = false;
                Inst.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                Inst.SetActive(true);
                Inst.GetComponent<Pickupable>().PlacedInTrunk();
                Inst.GetComponent<Pickupable>().add_any_XP = false;
                yield return new WaitForSecondsRealtime(0.1f);
                Inst.GetComponent<Pickupable>().x10XP = false;
                HeavyItemPlaced(Inst.transform);
            }
        }
    }

    /// <summary>
    /// Stores the item and its Pickupable; from then on Update holds the item at
    /// heavy_item_place[heavy_place_position_array] until it is carried.
    /// </summary>
    public void HeavyItemPlaced(Transform HeavyItem)
    {
        heavyItem = HeavyItem;
        heavyItemScript = heavyItem.GetComponent<Pickupable>();
        heavyItemScript.WasPlacedInCar();
    }

    /// <summary>
    /// Impacts count only while the player is seated. A relative speed of at least 2 spawns a
    /// particle whose sound pitch varies from 0.9 to 1.1.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (!is_sitting_inside)
        {
            return;
        }

        if (col.relativeVelocity.magnitude >= 2.0f)
        {
            GameObject IMP = Instantiate(ImpactParticle, col.contacts[0].point, Quaternion.identity);
            IMP.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
            IMP.GetComponent<AudioSource>().Play();

            if (Plates.Count > 0)
            {
                // Loops over a copy because Plates.Remove runs inside the loop, and changing a
                // List during its own foreach throws InvalidOperationException.
                foreach (GameObject carPlate in new List<GameObject>(Plates))
                {
                    if (Vector3.Distance(carPlate.transform.position, col.contacts[0].point) < 2)
                    {
                        carPlate.transform.parent = null;
                        carPlate.GetComponent<MeshCollider>().enabled = true;
                        carPlate.GetComponent<Rigidbody>().useGravity = true;
                        carPlate.GetComponent<Rigidbody>().isKinematic = false;

                        // The explosion is centred on the plate itself with force 150 and radius
                        // 5, knocking the now non-kinematic plate loose.
                        carPlate.GetComponent<Rigidbody>().AddExplosionForce(150, carPlate.transform.position, 5.0f);

                        Plates.Remove(carPlate);
                    }
                }
            }

            // Damage is relative speed times 5, doubled against "AICar" objects, and is added only
            // while the stored total is below 500. At 7.3 it is 36.5, which RoundToInt turns into
            // 36 because halfway values go to the even integer; against an AICar it is 73.
            if (is_player_car && PS.GM.carDamagesValue < 500)
            {
                float damage = col.relativeVelocity.magnitude * 5;

                if (col.gameObject.tag == "AICar")
                {
                    damage *= 2;
                }

                int damageToAdd = Mathf.RoundToInt(damage);

                PS.warningSpawner.SpawnCostRepair(damageToAdd);
                PS.GM.UpdateCarDamageValue(damageToAdd);
            }

            // Hitting any of the three pedestrian tags calls GotCaught with 3.
            if (col.transform.tag == "NPC" || col.transform.tag == "SidewalkNPC" || col.transform.tag == "PolicemanSidewalk")
            {
                PS.GM.GotCaught(3);
            }
        }
    }

    public void DisableAlarm()
    {
        alarm_script.AlarmDisarmed();
    }

    /// <summary>
    /// Turns the light on before flashing starts, so the first Update toggle 0.5 s later turns it
    /// off.
    /// </summary>
    public void TriggerAlarm()
    {
        main_light_object.SetActive(true);
        alarm_flashing = true;
        alarm_source.Play();
    }

    /// <summary>
    /// Sets can_exit_car first so ExitVehicle does not refuse during the one-second lockout that
    /// follows RunCar.
    /// </summary>
    public void ExitCarImmidiately()
    {
        can_exit_car = true;
        exitTimer = 0;
        ExitRunningCar(true);
    }

    /// <summary>
    /// With actually_exit true the player tries to leave: if the door sensor reports an
    /// obstruction, a warning is shown and the method returns before the engine shuts down, so the
    /// car keeps running. With false the player stays seated and only the left door gets its "Door"
    /// tag back. Both paths then stop the engine, shake the view, zoom the minimap in onto the
    /// player and darken the lights.
    /// </summary>
    public void ExitRunningCar(bool actually_exit)
    {
	  head_tilt.DamageDelayed();
        if (actually_exit)
        {
            if (door_blockade_checker.IsObstructed)
            {
                PS.warningSpawner.SpawnWarning("door_blocked");
                return;
            }

            // ExitVehicle can still refuse while can_exit_car is false; the engine shutdown below
            // runs anyway and leaves the player seated.
            ExitVehicle();
        }
        else
        {
            car_door_L.transform.tag = "Door";
        }

        sound_source.PlayOneShot(engine_off_sound);
        engine_running = false;
        PS.shakeAmount = 0.004f;
        PS.shakeDuration = 0.4f;

        PS.GM.ZoomInMinimap();

        main_light_object.SetActive(false);
        PS.GM.minimapScript.SetTarget(PS.gameObject);

        if (emmisive_materials.Length > 0)
        {
            foreach (Material emmisive in emmisive_materials)
            {
                emmisive.SetColor("_EmissionColor", Color.black);
            }
        }
    }

    /// <summary>
    /// Leaves third-person view if it is active, shows the sleeping character and switches the
    /// engine off without leaving the seat.
    /// </summary>
    public void EngineOffPassTime()
    {
        if(tpp_camera.objActivate.activeInHierarchy)
        {
            Set_TPP(false);
        }
        character_sleeping_Object.SetActive(true);
        ExitRunningCar(false);
    }

    /// <summary>
    /// Toggles the engine: when it is off, the right door is untagged and RunCar starts; when it is
    /// on, the player leaves the car.
    /// </summary>
    public void RunEngine(bool startingCar)
    {
        if (!engine_running)
        {
            if (car_door_R != null)
            {
                car_door_R.transform.tag = "Untagged";
            }
            StartCoroutine(RunCar(startingCar));
        }
        else
        {
            ExitRunningCar(true);
        }
    }

    /// <summary>
    /// Parents the player to the seat, makes the car body non-kinematic and zeroes its velocities.
    /// With startingcar true, as from IsStartingCar, the shake and engine sound are skipped and the
    /// wait is 0.1 s of real time rather than 0.5 s of scaled time. After the wait it either opens
    /// town selection, or zooms the minimap out and enters third-person view if the saved "TPP"
    /// flag is set.
    /// </summary>
    public IEnumerator RunCar(bool startingcar)
    {
        can_exit_car = false;

        engine_running = true;
        PS.transform.parent = sit_transform.transform;
        PS.PCB.CarEnterRot(5);
        if (!startingcar)
        {
            PS.shakeAmount = 0.004f;
            PS.shakeDuration = 0.8f;
        }

        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        if (!startingcar)
        {
            sound_source.PlayOneShot(engine_on_sound);
        }

        // The left door stays untagged while driving; ExitCar and ExitRunningCar(false) give it
        // the "Door" tag back.
        car_door_L.transform.tag = "Untagged";

        if (alarm_script != null)
        {
            // Removes the alarm child's Rigidbody for the drive; ExitCar re-adds a kinematic one.
            Destroy(alarm_script.GetComponent<Rigidbody>());
        }

        PS.HideWeapons();

        is_TPP = SPrefs.GetBool("TPP");

        if (!startingcar)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        if (!PS.GM.open_town_selection_on_car)
        {
            PS.GM.ZoomOutMinimap();

            if (is_TPP)
            {
                Set_TPP(true);
            }
        }
        else
        {
            PS.OpenTownSelectionNoDelay();
        }
    }

    /// <summary>
    /// True swaps the first-person camera and look controller for the third-person camera following
    /// this car, shows the driver model and points the minimap at the car; false reverses all of
    /// it. It does not change is_TPP, so callers set that themselves.
    /// </summary>
    public void Set_TPP(bool bool1)
    {
        if (bool1)
        {
            main_camera.enabled = false;
            PS.PCB.enabled = false;
            tpp_camera.SetNewCar(transform);
            tpp_character.SetActive(true);
            PS.GM.minimapScript.SetTarget(gameObject);
        }
        else
        {
            tpp_camera.DisableTPP();

            main_camera.enabled = true;
            tpp_character.SetActive(false);
            PS.PCB.enabled = true;
            PS.GM.minimapScript.SetTarget(PS.gameObject);
        }
    }

    /// <summary>
    /// Puts the player straight into the seat without any door animation and starts the engine with
    /// startingCar true. Unlike EnterVehicle it does not call ActivateControls(6).
    /// </summary>
    public void IsStartingCar()
    {
        Debug.Log("CALLED");
        PS.current_vehicle = this;

        PS.PMB.canMove = false;
        PS.PMB.isCrouching = false;
        PS.is_in_vehicle = true;
        PS.gameObject.GetComponent<CharacterController>().enabled = false;
        PS.gameObject.GetComponent<CapsuleCollider>().enabled = false;

        PS.transform.position = sit_transform.position;
        PS.transform.rotation = sit_transform.rotation;
        is_sitting_inside = true;

        RunEngine(true);
    }

    /// <summary>
    /// Seats the player logically without starting the engine; Update then eases the player toward
    /// sit_transform. An open right door is closed, and a lit torch is switched off with a
    /// lowered-pitch click.
    /// </summary>
    public void EnterVehicle()
    {
        PS.current_vehicle = this;
        PS.ActivateControls(6);
        PS.PMB.canMove = false;
        PS.PMB.isCrouching = false;
        PS.is_in_vehicle = true;

        PS.gameObject.GetComponent<CharacterController>().enabled = false;
        PS.gameObject.GetComponent<CapsuleCollider>().enabled = false;

        is_sitting_inside = true;

        StartCoroutine(L_Door_Close_Delay());

        if (car_door_R != null && car_door_R.isOpen)
        {
            car_door_R.canUse = true;
            car_door_R.Use();
        }

        if (car_door_R != null)
        {
            car_door_R.transform.tag = "Untagged";
        }

        if (PS.torch)
        {
            PS.LightObj.SetActive(false);
            PS.switchSound.pitch = 0.8f;
            PS.switchSound.Play();
            PS.torch = false;
        }
    }

    /// <summary>
    /// Keeps the left door untagged for 0.25 s, then closes it and gives back its "Door" tag.
    /// </summary>
    public IEnumerator L_Door_Close_Delay()
    {
        car_door_L.transform.tag = "Untagged";
        yield return new WaitForSeconds(0.25f);
        car_door_L.canUse = true;
        car_door_L.Use();
        car_door_L.transform.tag = "Door";
    }

    /// <summary>
    /// Opens the left door and hands control back to scheme 0. After 0.5 s it restores the door
    /// tags, unparents the player and starts the walk-out, lining the look up with the car's yaw.
    /// After another 0.6 s it re-enables movement and colliders and gives the alarm child back its
    /// kinematic Rigidbody.
    /// </summary>
    public IEnumerator ExitCar()
    {
        PS.current_vehicle = null;
        car_door_L.canUse = true;
        car_door_L.Use();
        PS.PCB.enabled = false;
        PS.ActivateControls(0);

        yield return new WaitForSeconds(0.5f);

        car_door_L.transform.tag = "Door";
        if (car_door_R != null)
        {
            car_door_R.transform.tag = "Door";
        }
        PS.PCB.enabled = true;

        PS.is_in_vehicle = false;
        is_sitting_inside = false;
        gettingOut = true;

        PS.transform.parent = null;

        float rot_y = transform.localEulerAngles.y;
        PS.PCB.CarExitRot(rot_y);
        PS.CamAnim.Play("GetOutCar");

        yield return new WaitForSeconds(0.6f);
        gettingOut = false;

        PS.PMB.canMove = true;
        PS.PMB.enabled = true;
        PS.PCB.allowRotation = true;
        PS.gameObject.GetComponent<CharacterController>().enabled = true;
        PS.gameObject.GetComponent<CapsuleCollider>().enabled = true;

        if (alarm_script != null)
        {
            alarm_script.gameObject.AddComponent<Rigidbody>();
            alarm_script.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    public void ExitVehicle()
    {
        if (!can_exit_car)
        {
            return;
        }
        StartCoroutine(ExitCar());
    }

    void Update()
    {
        // Speed in units per second, exposed for other components each frame.
        car_velocity = thisRigid.velocity.magnitude;

        if (!can_exit_car)
        {
            exitTimer += Time.deltaTime;
            if(exitTimer>1.0f)
            {
                can_exit_car = true;
                exitTimer = 0;
            }
        }

        // The heavy item trigger is active only while the right door is open, so car_door_R must
        // be assigned on the player's car.
        if (is_player_car)
        {
            if (car_door_R.isOpen)
            {
                heavy_item_trigger.SetActive(true);
            }
            else
            {
                heavy_item_trigger.SetActive(false);
            }

            if (heavyItem != null)
            {
                // Below 0.5 speed the item eases into its slot at rate deltaTime * 5; at higher
                // speeds it is snapped exactly so it stays with the moving car.
                if (thisRigid.velocity.magnitude < 0.5f)
                {
                    heavyItem.position = Vector3.Lerp(heavyItem.position, heavy_item_place[heavyItemScript.heavy_place_position_array].position, Time.deltaTime * 5.0f);            // connect item to palce
                    heavyItem.rotation = Quaternion.Lerp(heavyItem.rotation, heavy_item_place[heavyItemScript.heavy_place_position_array].rotation, Time.deltaTime * 5.0f);
                }
                else
                {
                    heavyItem.position = heavy_item_place[heavyItemScript.heavy_place_position_array].position;            // connect item to palce
                    heavyItem.rotation = heavy_item_place[heavyItemScript.heavy_place_position_array].rotation;
                }

                // The item can be picked up only while the player is inside the open trigger and
                // the current story does not block taking it out.
                if (is_in_heavy_trigger && heavy_item_trigger.activeInHierarchy && !PS.GM.story_manager.currentStoryScript.block_heavy_from_car)
                {
                    heavyItem.tag = "Pickupable";
                }
                else
                {
                    heavyItem.tag = "Untagged";
                }

                // Once the player carries the item, the slot is released and the item is no longer
                // held.
                if (heavyItemScript.isCarried)
                {
                    heavyItem = null;
                }
            }
        }

        // Every 0.5 s the light toggles, with a beep each time it turns on. Starting lit from
        // TriggerAlarm, ticks 1 to 14 give seven beeps, and tick 15, about 7.5 s in, ends the
        // alarm dark.
        if (alarm_flashing)
        {
            alarm_timer += Time.deltaTime;

            if (alarm_timer > 0.5f)
            {
                alarm_timer = 0;
                alarm_times++;

                if (alarm_times < 15)
                {
                    if (main_light_object.activeInHierarchy)
                    {
                        main_light_object.SetActive(false);

                        if (emmisive_materials.Length > 0)
                        {
                            foreach (Material emmisive in emmisive_materials)
                            {
                                emmisive.SetColor("_EmissionColor", Color.black);
                            }
                        }
                    }
                    else
                    {
                        alarm_source.PlayOneShot(alarm_source.clip);

                        if (emmisive_materials.Length > 0)
                        {
                            foreach (Material emmisive in emmisive_materials)
                            {
                                emmisive.SetColor("_EmissionColor", Color.white);
                            }
                        }

                        main_light_object.SetActive(true);
                    }
                }
                else
                {
                    alarm_times = 0;
                    alarm_timer = 0;
                    alarm_flashing = false;
                    main_light_object.SetActive(false);

                    if (emmisive_materials.Length > 0)
                    {
                        foreach (Material emmisive in emmisive_materials)
                        {
                            emmisive.SetColor("_EmissionColor", Color.black);
                        }
                    }
                }
            }
        }


        // Exit by interact needs the lockout over and a speed under 5; third-person view is left
        // first so the first-person camera is restored.
        if (rewiredPlayer.GetButtonDown("interact") && engine_running)
        {
            if (can_exit_car && gameObject.GetComponent<Rigidbody>().velocity.magnitude < 5)
            {
                if (tpp_camera.objActivate.activeInHierarchy)
                {
                    Set_TPP(false);
                }
                    ExitRunningCar(true);
            }
        }

        // A disabled main camera means third-person view is active; the saved "TPP" flag is what
        // RunCar reads on the next start.
        if (rewiredPlayer.GetButtonDown("change_view") && engine_running)
        {
            if (!main_camera.enabled)             // TPP
            {
                is_TPP = false;
                Set_TPP(false);
            }
            else                                // FPP
            {
                PS.PCB.CarEnterRot(5);
                Set_TPP(true);
                is_TPP = true;
            }

            SPrefs.SetBool("TPP", is_TPP);
        }

        // Headlights follow GM.car_lights_on only while the engine runs and otherwise stay off;
        // the check runs once per second and never while the alarm flashes.
        if (!alarm_flashing)
        {
            carlightsF += Time.deltaTime;

            if (carlightsF > 1.0f)
            {
                carlightsF = 0;

                if (engine_running)
                {
                    if (PS.GM.car_lights_on)
                    {
                        if (!main_light_object.activeInHierarchy)
                        {
                            main_light_object.SetActive(true);

                            if (emmisive_materials.Length > 0)
                            {
                                foreach (Material emmisive in emmisive_materials)
                                {
                                    emmisive.SetColor("_EmissionColor", Color.white);
                                }
                            }
                        }
                    }
                    else
                    {
                        main_light_object.SetActive(false);
                    }
                }
                else
                {
                    main_light_object.SetActive(false);
                }
            }
        }

        if (engine_running)
        {
            if (!invert_steering)
            {
                // Full input of 1 gives a target Z angle of 120 degrees and -1 gives -120;
                // invert_steering flips the sign, and the wheel eases toward the target at rate
                // deltaTime * 4.
                WheelRotation = rewiredPlayer.GetAxis("left_right") * 120;
            }
            else
            {
                WheelRotation = -rewiredPlayer.GetAxis("left_right") * 120;
            }
            steering_wheel.transform.localRotation = Quaternion.Lerp(steering_wheel.transform.localRotation, Quaternion.Euler(wheel_rotation_X, 0, WheelRotation), Time.deltaTime * 4.0f);
        }

        // Cross-fades the driver model over 0.5 s to a right, left or front pose based on the sign
        // of the steering axis.
        if (is_TPP)
        {
            if (rewiredPlayer.GetAxis("left_right") > 0)
            {
                tpp_character_anim.CrossFade("driving_right", 0.5f);
            }
            else if (rewiredPlayer.GetAxis("left_right") < 0)
            {
                tpp_character_anim.CrossFade("driving_left", 0.5f);
            }
            else
            {
                tpp_character_anim.CrossFade("driving_front", 0.5f);
            }
        }

        dash_light.intensity = Mathf.Lerp(dash_light.intensity, dashlight_intensity, Time.deltaTime);

        // While seated, the player is pulled toward the seat at rate deltaTime * 3. The car box is
        // tagged "CarBox" only while seated with the engine off.
        if (is_sitting_inside)
        {
            PS.transform.position = Vector3.Lerp(PS.transform.position, sit_transform.transform.position, Time.deltaTime * 3.0f);
            if (car_box_script != null)
            {
                if (!engine_running)
                {
                    car_box_script.gameObject.tag = "CarBox";
                }
                else
                {
                    car_box_script.gameObject.tag = "Untagged";
                }
            }

            if (!engine_running)
            {
                dashlight_intensity = 1;
            }
            else
            {
                dashlight_intensity = 0.5f;
            }
        }
        else
        {
            dashlight_intensity = 0;
            if (car_box_script != null)
            {
                car_box_script.gameObject.tag = "Untagged";
            }
        }

        if (gettingOut)
        {
            // Moves at 2.5 units per second, so the 0.6 s walk-out covers at most 1.5 units.
            PS.transform.position = Vector3.MoveTowards(PS.transform.position, leave_car_transform.transform.position, Time.deltaTime * 2.5f);
        }

        // The enter trigger shows only while the left door is open and the player is outside.
        if (car_door_L.isOpen)
        {
            if (!is_sitting_inside)
            {
                enter_car_object.SetActive(true);
            }
            else
            {
                enter_car_object.SetActive(false);
            }
        }
        else
        {
            enter_car_object.SetActive(false);
        }
    }
}
