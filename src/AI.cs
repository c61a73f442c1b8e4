/*
 * Runs one non-player character, a tenant or a dog, that follows an hourly schedule and reacts to
 * the player. Each hour maps through BehaviourNumber to one of these: walking to a destination,
 * sleeping (997), leaving the house (998) or sitting (999). Update drives everything once per
 * frame through a set of state flags. AllBoolsFalse clears those flags and ChangeBehaviour sets
 * the next one, and most transitions call the two in that order. Sight, hearing, smell and noise
 * drain the peace_amount meter, and it refills while the character is calm. How low the meter
 * falls decides whether the character investigates, is surprised, flees and calls the police, or
 * (armed characters and dogs) catches the player. Gas knocks the character out, and discovered
 * habits are saved under prefsHabitName through PlayerPrefsX.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using SensorToolkit;
using HighlightPlus;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;
using UnityEngine.AI;

/// <summary>
/// Only one reaction is meant to run at a time. Each reaction state is a bool checked in its own
/// block of Update, and starting a new reaction calls AllBoolsFalse first so the older one stops.
/// </summary>
public class AI : MonoBehaviour
{
    public string TenantName;

    //World information/animations
    public string prefsHabitName = "NPC1";
    /// <summary>
    /// Loops while the character stands at an investigated spot during checkItOut.
    /// </summary>
    public string LookingAnim = "Looking";
    public string gasCollapseAnim = "Tripping";
    public string standUpAnim = "StandUp";
    public string scaredAnim = "Scared";
    /// <summary>
    /// Replaced in Start by the RichAI component on the same object.
    /// </summary>
    public RichAI agent;
    /// <summary>
    /// The hour the current schedule was applied for. Update compares it with currentHour to notice
    /// a new hour.
    /// </summary>
    int saveHour;
    int currentHour;
    /// <summary>
    /// Index into BehaviourNumber for the hour being acted on. It follows currentHour whenever the
    /// schedule is applied.
    /// </summary>
    [HideInInspector]
    public int hourBhv = 0;

    [Header("ANIMATIONS")]
    public Animation NPCAnim;
    public string WalkAnim;
    public string RunAnim;
    /// <summary>
    /// Footstep sounds use these as bands of agent.maxSpeed: at least walkSpeed and below runSpeed
    /// plays walk steps, and at least runSpeed plays run steps.
    /// </summary>
    public float walkSpeed = 2f;
    public float runSpeed = 4f;

    /// <summary>
    /// Indexed by hour. A value other than 997, 998 or 999 is itself an index into
    /// walkDestinations, idleNames and changePositions, so those three arrays must be long enough
    /// for it.
    /// </summary>
    [Header("997 - sleeping, 998 - out of house, 999 - sitting")]
    public int[] BehaviourNumber;
    /// <summary>
    /// True while walking to BedPointSit and sitting on the bed edge before sleep.
    /// </summary>
    [HideInInspector]
    public bool Nr3Bed;
    public Transform BedPointSit;
    public Transform BedPoint;
    bool isSitting;
    /// <summary>
    /// Seconds spent at the bed. After 2 seconds the character switches from sitting to isSleeping.
    /// </summary>
    public float sleepingTime;
    [HideInInspector]
    public string Nr3_Name;
    /// <summary>
    /// ChangeBehaviour and AllBoolsFalse never clear this directly. Waking happens only through
    /// ChangeBehaviour's sit-up step.
    /// </summary>
    public bool isSleeping;
    /// <summary>
    /// True during the 2-second bed sit-down. HeardSound ignores the player while it is set.
    /// </summary>
    public bool lyingDown;

    [HideInInspector]
    public bool Nr4SitDown;
    /// <summary>
    /// Set once the character reaches its seat point during Nr4SitDown, and then holds it glued to
    /// the seat.
    /// </summary>
    bool sitting;
    public string sitAnim;
    [HideInInspector]
    public bool OutOfHouse;
    /// <summary>
    /// Where the character walks before hiding for a 998 hour. Startt also teleports it here when
    /// enabled during such an hour.
    /// </summary>
    public Transform OutPos;
    public string outAnim;

    //WORLD BEHAVIOUR
    float changingBehaviour;
    bool changeBhvBool;
    /// <summary>
    /// Each flag marks one footstep already played in the current walk or run cycle, so a step
    /// sounds once per loop.
    /// </summary>
    bool stepped1;
    bool stepped2;
    /// <summary>
    /// 0 plays Concrete clips and 1 plays Wood clips. Update's ground raycast sets it from the
    /// surface tag.
    /// </summary>
    [HideInInspector]
    public int groundType;
    /// <summary>
    /// Target of an investigation. It is also reused as the player's last position when chasing,
    /// and Update compares it against the player's position before re-targeting the agent.
    /// </summary>
    Vector3 heardPos;
    /// <summary>
    /// Makes ChangeBehaviour send the character to heardPos instead of its schedule, and wakes a
    /// sleeper first.
    /// </summary>
    public bool HeardSomething;
    /// <summary>
    /// Investigation state. While it is set, peace does not regenerate and the hearing blocks do
    /// not restart the reaction.
    /// </summary>
    public bool checkItOut;
    /// <summary>
    /// Widens sight and hearing. The player being seen while only in range triggers detection at
    /// peace below 125, against 200 when isOnPossesion is set.
    /// </summary>
    public bool isOnPossesionRange = false;
    public int possesion_number;

    //PLAYER INFO
    GameObject player;
    PlayerScript PS;
    /// <summary>
    /// Whether the character is highlighted for the player. Update sets and clears it by distance,
    /// and SpotNPC can also set it.
    /// </summary>
    bool spotted;

    public HighlightEffect highlight;
    [HideInInspector]
    public bool isOnPossesion;

    //MINIMAP
    public bl_MiniMapItem minimapItem;
    bool wasSpottedInfo;
    /// <summary>
    /// Seconds the player has stayed beyond the highlight distance plus 3. Unhighlighting happens
    /// when it passes PS.invScript.timeDetect.
    /// </summary>
    float timeReset;

    //PLAYER HABIT
    [HideInInspector] public int[] discoveredHabits;

    //DOG SIGHT
    public GameObject Sensors_Holder;
    /// <summary>
    /// Enabled only while the player is on or near the property, or while fleeing. Update toggles
    /// it every 0.25 seconds.
    /// </summary>
    RaySensor ray_sensor;
    /// <summary>
    /// Throttles the ground-type raycast to once every 0.1 seconds.
    /// </summary>
    float raycastDelay;

    bool delayVoice;
    float delayTime;

    //-SWEET HOME SCRIPTS-
    public int[] sitNrs;
    public Transform[] SitPoints;
    /// <summary>
    /// walkDestinations, idleNames and changePositions are parallel arrays indexed by the
    /// BehaviourNumber value of the hour.
    /// </summary>
    public Transform[] walkDestinations;
    public string[] idleNames;
    public bool[] changePositions;
    public bool walkingTowards;
    /// <summary>
    /// Reused as a timer by checkItOut (the 4-second look-around) and by sitting, and reset by
    /// checkItOut.
    /// </summary>
    float waitIn;
    float randomWait;

    [Header("SOUNDS")]
    public AudioSource FootstepSource;
    public AudioClip[] Concrete;
    public AudioClip[] Wood;

    public AudioSource VoiceSource;
    public AudioClip[] surprise_sounds;
    public AudioClip[] scream_sounds;
    public AudioClip[] choke_sounds;
    public AudioClip[] wake_scared_sounds;

    /// <summary>
    /// Played at random intervals when whistleRandomly is set, and stopped while sleeping.
    /// </summary>
    public AudioSource Whistle;
    public bool whistleRandomly;
    /// <summary>
    /// Countdown in seconds to the next whistle: 10 to 79 from Start, then 30 to 89 after each
    /// whistle.
    /// </summary>
    float randomWhistle;

    [Header("-SPECIAL BOOLS-")]
    public bool cannotHearWhenWhistling;
    public bool isDog;
    public bool isArmed;
    public string armedAnimation;
    public GameObject armed_weapon;
    bool catchedPlayer;
    public SpriteRenderer exclamation_sprite;
    public bool sees_player;
    /// <summary>
    /// Countdown before the character shifts to a new random spot near its destination. Int
    /// Random.Range excludes the upper bound, so the value is a whole number from 5 to 14 seconds.
    /// </summary>
    public float random_near_spot;
    public bool player_in_hearing_range;
    WarningTextSpawner WTS;
    public bool spawned_warning_text;
    /// <summary>
    /// Seconds since the last warning text. After 12 seconds Spawn_Warning may show another one.
    /// </summary>
    float spawned_text_delay;

    /// <summary>
    /// A 2-second freeze after an unarmed tenant spots the player. It decides at the end whether to
    /// investigate or flee.
    /// </summary>
    public bool surprise_moment;
    public float surprise_off;
    public bool eat_meat;
    public Dog_Meat meat_object;
    /// <summary>
    /// Grows while the player is seen under the peace thresholds. Past 0.2 it triggers detection
    /// every frame, and it grows no further once it reaches 2.
    /// </summary>
    float spot_time;
    public bool Escape_Home;
    public Transform escape_location;
    /// <summary>
    /// Counts finished surprise moments. From the second surprise on the character always flees.
    /// </summary>
    int seen_amount_of_times;
    float noiseMultiplierSave;
    /// <summary>
    /// Cleared every 0.25 seconds in Update, so whatever applies the gas must keep setting it for
    /// it to stay true.
    /// </summary>
    public bool is_inhaling_gas;
    /// <summary>
    /// Seconds of gas taken in, rising 1 per second while inhaling up to 15 and falling 1 per
    /// second otherwise. Above 3 it triggers FallAsleep.
    /// </summary>
    public float gas_inhaled;
    public bool feel_asleep;
    /// <summary>
    /// Knockout countdown that starts at 254. It also serves as the green channel of the zzz sprite
    /// and minimap colour, and the character wakes when it reaches 1 or less.
    /// </summary>
    float sleeping_timer;
    float feel_asleep_anim_timer;

    public SpriteRenderer zzz_sprite;
    /// <summary>
    /// Drives the 0.25-second housekeeping tick in Update.
    /// </summary>
    float turnOffTimer;
    public bool waking_after_knockdown;
    public bool gas_bool;
    /// <summary>
    /// Seconds into a caught-player bark cycle for dogs. The cycle resets at 5, and the value is
    /// zeroed whenever catchedPlayer is false.
    /// </summary>
    float dog_alert_timer;
    bool dog_alerted;
    /// <summary>
    /// Seconds a catching dog has gone without seeing the player. Together with dog_alert_timer
    /// above 2, it releases the catch after 3 seconds.
    /// </summary>
    float dog_lost_sight;

    /// <summary>
    /// Set through DogsRange. While it is set and the dog is not eating, dog_sense climbs toward 3.
    /// </summary>
    bool is_dog_senses;
    float dog_sense;
    public bool can_be_attacked;
    [Header("HAS CAR?")]
    public string car_object_name;
    [HideInInspector]
    public CarController assigned_car;
    /// <summary>
    /// Optional. Its notice_time becomes detect_time, and without it detect_time stays 0, so
    /// spot_time cannot grow.
    /// </summary>
    Sensor_Range SensorRange;
    float detect_time;

    /// <summary>
    /// True for the 1 to 2 seconds before Delayed_Police_Call starts the chase. An arrived escapee
    /// keeps cowering until it clears.
    /// </summary>
    bool calling_cops;
    [HideInInspector]
    public bool player_was_located;

    /// <summary>
    /// Turned off to hide the character while it is out of the house and back on when it returns.
    /// </summary>
    SkinnedMeshRenderer[] allRenderers;
    /// <summary>
    /// While set, the character counts as away. It cannot hear or be seen, it is untagged and
    /// invisible, and its collider is disabled.
    /// </summary>
    [HideInInspector]
    public bool outOfHouseAndDisabled;
    /// <summary>
    /// Seconds a moving player has stayed within 5 metres of a dog. After 2 seconds the dog's peace
    /// starts draining.
    /// </summary>
    float dog_hearing_near;
    float updateDestinationMeat;
    /// <summary>
    /// Cleared every 0.25 seconds in Update. ChangeBehaviour reads it once at its start.
    /// </summary>
    public bool is_being_pickpocketed;
    /// <summary>
    /// After a flight ends without a police chase, locked doors the character passes are relocked
    /// instead of reported as a break-in.
    /// </summary>
    public bool return_home_reset_locks;
    /// <summary>
    /// Makes ReloadHabits load from PlayerPrefsX once per instance.
    /// </summary>
    bool habits_reloaded;

    [Header("MISSION COMPLETE IF...")]
    public bool got_knocked_down_mission;
    public bool got_put_to_sleep_mission;

    /// <summary>
    /// LookAt on the ray sensor's object. Update enables it only while the player is within 70
    /// degrees of the character's forward direction.
    /// </summary>
    LookAt ray_look_at;
    RainManager rainManager;
    /// <summary>
    /// Scales spot_time growth and the sight drain on peace. It is 1 without the drone, 0.5 with
    /// it, and 0.25 with the drone's stage-one stealth.
    /// </summary>
    float drone_anger_multiplier;
    /// <summary>
    /// When marked_habits is set, DiscoverHabit advances the story if the current story's
    /// description equals story_name.
    /// </summary>
    [Header("ADVANCE STORY IF...")]
    public bool marked_habits;
    public string story_name;

    /// <summary>
    /// Keeps the highlight on regardless of distance.
    /// </summary>
    [HideInInspector]
    public bool alwaysHighlighted;
    /// <summary>
    /// Caches components and scene objects. PS must be found before rainManager and currentHour are
    /// read from it.
    /// </summary>
    private void Start()
    {
        agent = this.gameObject.GetComponent<RichAI>();
        highlight = this.gameObject.GetComponent<HighlightEffect>();
        highlight.highlighted = false;
        highlight.enabled = true;

        ray_sensor = Sensors_Holder.GetComponentInChildren<RaySensor>();
        ray_look_at = ray_sensor.gameObject.GetComponent<LookAt>(); 

        // A missing Sensor_Range leaves SensorRange null, and Update checks it for null before
        // reading notice_time.
        try
        {
            SensorRange = Sensors_Holder.GetComponentInChildren<Sensor_Range>();
            allRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        catch
        {
        }


        player = GameObject.FindGameObjectWithTag("Player");
        PS = player.GetComponent<PlayerScript>();
        rainManager = PS.GM.rain_manager;


        currentHour = PS.GM.currentHour;

        // Saved so the whistle logic can restore noiseMultiplier after zeroing it.
        noiseMultiplierSave = noiseMultiplier;

        WTS = GameObject.FindGameObjectWithTag("Warning_Spawner").GetComponent<WarningTextSpawner>();
        // Int overload, so the result is a whole number from 5 to 14.
        random_near_spot = UnityEngine.Random.Range(5, 15);

        randomWhistle = UnityEngine.Random.Range(10, 80);



        // reachedEndOfPath turns true within 0.25 units of the path end. Every arrival check in
        // Update depends on that.
        agent.endReachedDistance = 0.25f;
        ReloadHabits();
    }

    /// <summary>
    /// Loads the saved habits only the first time it is called on this instance. An empty stored
    /// array leaves discoveredHabits as it was.
    /// </summary>
    public void ReloadHabits()
    {
        if (!habits_reloaded)
        {
            if (PlayerPrefsX.GetIntArray(prefsHabitName).Length != 0)
            {
                discoveredHabits = PlayerPrefsX.GetIntArray(prefsHabitName);
            }
            habits_reloaded = true;
        }
        
    }

    /// <summary>
    /// Marks as discovered every hour scheduled as 998, then saves the array. discoveredHabits must
    /// be at least as long as BehaviourNumber.
    /// </summary>
    public void DiscoverWhenNotHome()
    {
        //Set habits for times when npc is not home
        for (int i = 0; i < BehaviourNumber.Length; i++)
        {
            if (BehaviourNumber[i] == 998)
            {
                discoveredHabits[i] = 1;
            }
        }
        //Set player prefs after changes
        PlayerPrefsX.SetIntArray(prefsHabitName, discoveredHabits);
        
        
    }

    /// <summary>
    /// ///DOG FUNCTIONS
    /// </summary>
    /// 

    public void DogsRange(bool yesOrNo)
    {
        is_dog_senses = yesOrNo;
    }

    /// <summary>
    /// Drops every other state and heads for the meat. Update keeps re-targeting the meat each
    /// frame while eat_meat is set.
    /// </summary>
    public void  DogSmellMeat(Dog_Meat meatScript)
    {
        meat_object = meatScript;
        Debug.Log("MEAT OBJECT ASSIGNED");
        AllBoolsFalse();

        agent.destination = this.meat_object.transform.position;
        updateDestinationMeat = 1;
        eat_meat = true;
    }
    /// <summary>
    /// Shows at most one warning at a time and none during a police chase. Update clears
    /// spawned_warning_text after 12 seconds.
    /// </summary>
    public void Spawn_Warning(string warning)
    {
        if (!spawned_warning_text && !PS.isPoliceChase)
        {
            spawned_text_delay = 0f;
            spawned_warning_text = true;
            WTS.SpawnWarning(warning);
        }
    }

    /// <summary>
    /// Knocks the character out once, since the feel_asleep guard ignores repeat calls from Update.
    /// AllBoolsFalse must run before feel_asleep is set because it clears that flag.
    /// </summary>
    public void FallAsleep()
    {
        if (!feel_asleep)
        {
            AllBoolsFalse();
            NPCAnim[gasCollapseAnim].speed = 1;
            feel_asleep_anim_timer = 0;
            feel_asleep = true;
            // 254 is where the wake-up countdown starts. With no gas inhaled it falls 4 per
            // second, so 254 reaches 1 in about 63 seconds.
            sleeping_timer = 254;
            // With the collider off the knocked-out body does not block or trigger. It is
            // re-enabled on waking.
            this.gameObject.GetComponent<CapsuleCollider>().enabled = false;

            VoiceSource.clip = choke_sounds[UnityEngine.Random.Range(0, choke_sounds.Length)];
            VoiceSource.Play();
            if (isOnPossesion)
            {
                PS.habitScript.Begin();
            }

            if (got_knocked_down_mission)
            {
                this.gameObject.GetComponent<Mission_Item>().Mission_Complete();
            }
        }
    }




    /// <summary>
    /// OnEnable runs before Start on first activation, so PS may still be null here.
    /// </summary>
    private void OnEnable()
    {
        //LICZE GODZINE
        spotted = false;
        timeReset = 0f;
        if(PS == null)
        {
            PS = FindObjectOfType<PlayerScript>();
        }
        currentHour = PS.GM.currentHour;
        // Syncing saveHour with the current hour stops Update from applying the schedule a second
        // time right after Startt does.
        saveHour = currentHour;
        hourBhv = saveHour;
        //LICZE GODZINE
        StartCoroutine(Startt());
    }


    /// <summary>
    /// Marks the current hour and the next four as discovered, wrapping after hour 23, then saves
    /// them. For example, at hour 22 the marked hours are 22, 23, 0, 1 and 2, so discoveredHabits
    /// needs at least 24 entries.
    /// </summary>
    public void DiscoverHabit()
    {
        int hour = PS.GM.currentHour;

        if (marked_habits && PS.GM.story_manager.currentStoryScript.story_description == story_name)
        {
            PS.GM.story_manager.AdvanceStory();
        }

        PS.habitScript.DiscoverAnim.Play("SideAnim");
        for (int i = 0; i < 5; ++i)
        {
            discoveredHabits[hour] = 1;
            hour += 1;
            if (hour > 23)
            {
                hour = 0;
            }
        }
        //Set player prefs after changes
        PlayerPrefsX.SetIntArray(prefsHabitName, discoveredHabits);
    }
    /// <summary>
    /// Waits one second after enabling, then applies the schedule for hourBhv.
    /// </summary>
    IEnumerator Startt()
    {
        yield return new WaitForSeconds(1f);


        AllBoolsFalse();
        NPCAnim[WalkAnim].normalizedTime = 0.00000000000f;

        StartCoroutine(ChangeBehaviour());

        // For an away hour the character is hidden and moved straight to OutPos. Update then
        // finishes the hiding once it detects the arrival.
        if (BehaviourNumber[hourBhv] == 998)
        {
            foreach (SkinnedMeshRenderer x in allRenderers)
            {
                x.enabled = false;
            }
            this.transform.position = OutPos.position;
        }

        if (car_object_name != "")
        {
            GameObject car = GameObject.Find(car_object_name);
            assigned_car = car.GetComponent<CarController>();
        }

    }

    /// <summary>
    /// Resets every reaction and schedule state. isSleeping and isSitting are left alone, and the
    /// agent is re-enabled only when the character is not asleep.
    /// </summary>
    public void AllBoolsFalse()
    {
        sitting = false;
        Nr3Bed = false;
        Nr4SitDown = false;
        OutOfHouse = false;
        eat_meat = false;
        sleepingTime = 0;
        HeardSomething = false;
        checkItOut = false;
        lyingDown = false;
        surprise_moment = false;
        walkingTowards = false;
        Escape_Home = false;
        feel_asleep = false;
        waking_after_knockdown = false;
        catchedPlayer = false;
        dog_alerted = false;
        dog_alert_timer = 0f;


        if (!isSleeping)
        {
            agent.enabled = true;

        }
    }


    /// <summary>
    /// Chooses the next state from BehaviourNumber[hourBhv], or heads to heardPos after a sound. It
    /// does nothing while a catch, flight, knockout, wake-up or surprise is active.
    /// </summary>
    public IEnumerator ChangeBehaviour()
    {
        if (!catchedPlayer && !Escape_Home && !feel_asleep && !waking_after_knockdown && !surprise_moment)
        {
            // Read once up front because Update clears is_being_pickpocketed every 0.25 seconds,
            // which is sooner than the 1.75-second sit-up below ends.
            bool pickpocketed = is_being_pickpocketed;
            // A sleeper sits up on the bed with the agent off for 1.75 seconds when its sleep hour
            // has ended or it heard something. Only then does it act.
            if ((isSleeping && BehaviourNumber[hourBhv] != 997) || (HeardSomething && isSleeping))
            {
                agent.enabled = false;
                isSleeping = false;
                isSitting = true;
                yield return new WaitForSeconds(1.75f);
                isSitting = false;
                agent.enabled = true;
            }

            if (!pickpocketed)
            {
                if (!HeardSomething)
                {
                    if (BehaviourNumber[hourBhv] != 997 && BehaviourNumber[hourBhv] != 999 && BehaviourNumber[hourBhv] != 998)
                    {
                        // Picks a point up to 0.75 units off the destination on x and z, keeping
                        // its height, so repeated visits do not land on the exact same spot.
                        Vector3 destinationPlusRandom = new Vector3(walkDestinations[BehaviourNumber[hourBhv]].position.x + UnityEngine.Random.Range(-0.75f, 0.75f), walkDestinations[BehaviourNumber[hourBhv]].position.y, walkDestinations[BehaviourNumber[hourBhv]].position.z + UnityEngine.Random.Range(-0.75f, 0.75f));
                        agent.destination = destinationPlusRandom;
                        agent.enabled = false;
                        agent.enabled = true;

                        walkingTowards = true;

                    }
                    // A sleeper already in bed during a 997 hour stays asleep. Only an awake
                    // character walks to the bed.
                    if (!isSleeping && BehaviourNumber[hourBhv] == 997)
                    {
                        agent.destination = BedPointSit.position;
                        Nr3Bed = true;
                    }

                    if (BehaviourNumber[hourBhv] == 999)
                    {
                        // The seat comes from sitNrs at the current hour, and Update's Nr4SitDown
                        // block walks there and sits.
                        agent.destination = SitPoints[sitNrs[currentHour]].position;
                        sitting = false;
                        Nr4SitDown = true;
                        agent.UpdatePath();
                    }

                    // Only the flag is set here. Update's OutOfHouse block does the walking and
                    // the hiding.
                    if (BehaviourNumber[hourBhv] == 998)
                    {
                        OutOfHouse = true;
                    }
                    
                }
                else
                {
                    agent.destination = heardPos;
                    checkItOut = true;
                }
            }
            else
            {
                // Being pickpocketed overrides the schedule and makes the character flee and
                // report.
                AllBoolsFalse();
                EscapeHomeAndCallCops();
            }
        }
    }


    /// <summary>
    /// Any groundType other than 0 or 1 plays no sound.
    /// </summary>
    public void RandomFootstep()
    {
        if (groundType == 0)
        {
            FootstepSource.PlayOneShot(Concrete[UnityEngine.Random.Range(0, Concrete.Length)]);
        }
        if (groundType == 1)
        {
            FootstepSource.PlayOneShot(Wood[UnityEngine.Random.Range(0, Wood.Length)]);
        }
    }

    /// <summary>
    /// Passing a non-window wooden door or gate makes the character use it. If that door had been
    /// locked, it either reports a break-in or, after a calm return home, relocks the door.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Lock1" || other.tag == "Door" || other.tag == "LockedDoorNPC")
        {
            Door door = other.GetComponent<Door>();
            if (door != null && !door.isWindow)
            {
                if (door.isWoodenDoor || door.isGate)
                {
                    door.NPCUse(isOnPossesionRange);
                    if (door.was_locked)
                    {
                        if (!return_home_reset_locks)
                        {
                            Discover_Breakin();
                        }
                        else
                        {
                            door.ResetLock();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dogs and characters already fleeing do not report. Outside a chase the warning flags are
    /// reset so this warning shows even if another one was shown recently, and the police call
    /// follows after a delay. During a chase the house is added to it.
    /// </summary>
    public void Discover_Breakin()
    {
        if (!isDog && !Escape_Home)
        {
            PS.PoliceManager.Update_Last_Location_2(this.transform.position);
            if (!PS.isPoliceChase)
            {
                PS.Detection();
                spawned_warning_text = false;
                spawned_text_delay = 0f;
                Spawn_Warning("tenant_discovered_breakin");
                StartCoroutine(Delayed_Police_Call());
            }
            else
            {
                Spawn_Warning("tenant_discovered_breakin");
                PS.PoliceManager.NewHouseCalled(this);
            }
        }
    }

    /// <summary>
    /// Int Random.Range(1, 3) gives a delay of 1 or 2 whole seconds. calling_cops stays true until
    /// the chase starts.
    /// </summary>
    public IEnumerator Delayed_Police_Call()
    {
        float delay_time = UnityEngine.Random.Range(1, 3);
        calling_cops = true;
        yield return new WaitForSeconds(delay_time);
        PS.StartPoliceChase(1, this);
        calling_cops = false;
    }

   

    //On sound idę w stronę dźwięku
    public void HeardSoundAction(Vector3 heardObj, bool infoShow)
    {
        if (outOfHouseAndDisabled || feel_asleep)
        {
            return;
        }
        AllBoolsFalse();
        heardPos = heardObj;
        HeardSomething = true;
        PS.GM.was_heard_stealth = true;
        StartCoroutine(ChangeBehaviour());
        //idę w stronę heardPos
    }

    private void RotateTowards(Vector3 target)
    {
        var newRotation = Quaternion.LookRotation((transform.position - target).normalized);
        this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, newRotation.y, transform.rotation.z), Time.deltaTime * 5);

    }

    /// <summary>
    /// Tries up to 30 random points within range of center and keeps the first one the NavMesh has
    /// within 1 unit. After 30 misses it returns false with result set to zero.
    /// </summary>
    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 30; i++)
        {
            Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Reacts to the player's position only while the player is on the property and the character
    /// is free to react (not lying down, catching, fleeing, surprised or away).
    /// </summary>
    public void HeardSound()
    {
        if (!lyingDown && isOnPossesion && !catchedPlayer && !Escape_Home && !surprise_moment && !outOfHouseAndDisabled)
        {
            HeardSoundAction(PS.transform.position, true);
            Spawn_Warning("tenant_heard_player");
        }
    }

    /// <summary>
    /// Highlights the character and plays the spotted cue once. Update later removes the highlight
    /// by distance.
    /// </summary>
    public void SpotNPC()
    {
        if (!spotted)
        {
            spotted = true;
            PS.PlaySpotted();
            highlight.highlighted = true;
        }
    }

    /// <summary>
    /// A character that is asleep, knocked out or away never sees the player. An awake one counts
    /// as seeing only while the player is on or near the property.
    /// </summary>
    public void Player_Is_Seen()
    {
        if (!feel_asleep && !isSleeping && !outOfHouseAndDisabled)
        {
            if (isOnPossesion || isOnPossesionRange)
            {
                sees_player = true;

            }
            else
            {
                sees_player = false;

            }
        }
        else
        {
            sees_player = false;
        }
    }
    /// <summary>
    /// Also clears the player's seen flag. Update sets it again on the next frame if any character
    /// still sees the player.
    /// </summary>
    public void Player_Lost()
    {
        sees_player = false;
        PS.isSeenByNPC = false;
        
    }

    public void Player_In_Hear_Range()
    {
        if (!feel_asleep)
        {
            player_in_hearing_range = true;
        }
        else
        {
            player_in_hearing_range = false;
        }
    }

    public void Player_Out_Hear_Range()
    {
        player_in_hearing_range = false;
    }

    /// <summary>
    /// Unlike Discover_Breakin, this places the call or joins the chase without a warning and
    /// without excluding dogs.
    /// </summary>
    public void BrokenWindowCallCops()
    {
        if (!PS.isPoliceChase)
        {
            StartCoroutine(Delayed_Police_Call());
        }
        else
        {
            PS.PoliceManager.NewHouseCalled(this);
        }
    }

    /// <summary>
    /// Every caller gets a scream. A tenant reports to the police (delayed, or by joining a running
    /// chase) and runs to escape_location. A dog instead chases the player's position while the
    /// player is on the property, and otherwise goes back to its schedule.
    /// </summary>
    public void EscapeHomeAndCallCops()
    {
        VoiceSource.clip = scream_sounds[UnityEngine.Random.Range(0, scream_sounds.Length)];
        VoiceSource.Play();

        if (!isDog)
        {
            if (!PS.isPoliceChase)
            {
                StartCoroutine(Delayed_Police_Call());
            }
            else
            {
                PS.PoliceManager.NewHouseCalled(this);
            }
            AllBoolsFalse();
            agent.destination = escape_location.position;
            Escape_Home = true;
        }
        else
        {
            if (isOnPossesion)
            {
                if(heardPos != player.transform.position)
                {
                    heardPos = player.transform.position;
                    agent.destination = heardPos;
                }
                AllBoolsFalse();
                checkItOut = true;
            }
            else
            {
                AllBoolsFalse();
                StartCoroutine(ChangeBehaviour());
            }
        }
    }
    /// <summary>
    /// Runs every sensing, meter and state block each frame. Later blocks see the flags earlier
    /// blocks changed in the same frame, so their order matters.
    /// </summary>
    void Update()
    {
        currentHour = PS.GM.currentHour;
        raycastDelay += Time.deltaTime;

        // Used below for the 3-metre catch distance and for the sight drain, which grows as the
        // player comes closer.
        float distance = Vector3.Distance(this.transform.position, player.transform.position);
        turnOffTimer += Time.deltaTime;

        if (PS.droneManager.activated)
        {
            if (PS.droneManager.shopScriptAttach.stage1stealth)
            {
                drone_anger_multiplier = 0.25f;
            }
            else
            {
                drone_anger_multiplier = 0.5f;
            }
        }
        else
        {
            drone_anger_multiplier = 1;
        }

        // Vector3.Angle gives 0 to 180 degrees, so the LookAt is on only while the player is
        // within 70 degrees either side of forward.
        float angle = Vector3.Angle(player.transform.position - transform.position, transform.forward);
        if (angle >= -70f && angle <= 70f)
        {
            ray_look_at.enabled = true;
        }
        else
        {
            ray_look_at.enabled = false;
        }

        if (SensorRange != null)
        {
            detect_time = SensorRange.notice_time;
        }

        


        // A dog in scent range builds dog_sense to 3: in 3 seconds when dry, or 1.5 seconds in
        // rain. An idle, saturated dog then drains peace 70 per second while the player is on the
        // property. With the 40 per second regeneration that nets 30, so from 248 it drops below
        // 200 after about 1.6 seconds and the dog investigates.
        if (isDog)
        {
            if (is_dog_senses && !eat_meat)
            {
                if (!rainManager.is_raining)
                {
                    dog_sense += Time.deltaTime;

                }
                else
                {
                    dog_sense += Time.deltaTime*2;
                }

                if (dog_sense > 3)
                {
                    dog_sense = 3;
                    if (!feel_asleep && !waking_after_knockdown && !Escape_Home && !catchedPlayer && !checkItOut)
                    {
                        if (isOnPossesion)
                        {
                            peace_amount -= Time.deltaTime * 70;

                            if (peace_amount < 200 && !checkItOut)
                            {
                                AllBoolsFalse();
                                if (!PS.isHiding)
                                {
                                    // A hiding player is not tracked. The dog searches its own
                                    // position instead.
                                    heardPos = PS.transform.position;
                                }
                                else
                                {
                                    heardPos = this.transform.position;
                                }
                                checkItOut = true;
                            }
                        }
                    }
                }

            }
            else
            {
                // Out of range or while eating, the scent fades 1 per second.
                if(dog_sense > 0f)
                {
                    dog_sense -= Time.deltaTime;

                }
            }
        }

        // Every 0.25 seconds the pickpocket and gas flags are cleared, so their sources must keep
        // setting them. The ray sensor runs only while the player is on or near the property or
        // the character is fleeing, and only while it is not away.
        if (turnOffTimer > 0.25f)
        {
            turnOffTimer = 0f;
            is_being_pickpocketed = false;
            if ((isOnPossesionRange || isOnPossesion || Escape_Home) && !outOfHouseAndDisabled)
            {
                ray_sensor.enabled = true;
            }
            else
            {
                sees_player = false;
                ray_sensor.enabled = false;
                if (isDog)
                {
                    is_dog_senses = false;
                }
            }

            is_inhaling_gas = false;
        }

        // FallAsleep ignores repeat calls, so calling it every frame above the threshold knocks
        // the character out once. About 3 seconds of continuous gas reaches the threshold.
        if (gas_inhaled > 3)
        {
            FallAsleep();
        }

        if (is_inhaling_gas)
        {
            gas_bool = true;
            if (gas_inhaled < 15)
            {
                gas_inhaled += Time.deltaTime;
            }
        }
        else
        {
            if (gas_inhaled > 0)
            {
                gas_inhaled -= Time.deltaTime;
            }
        }

        // && binds before ||, so this reads as: seen on the property with peace below 200, or seen
        // nearby with peace below 125.
        if (isOnPossesion && sees_player && peace_amount < 200 || isOnPossesionRange && sees_player && peace_amount < 125)
        {
            if (!eat_meat)
            {
                if (spot_time < 2)
                {
                    // Example: with detect_time 1 and no drone, spot_time passes 0.2 after 0.2
                    // seconds, and with the stage-one drone after 0.8 seconds.
                    spot_time += Time.deltaTime * detect_time * drone_anger_multiplier;
                }
                if (spot_time > 0.2f)
                {
                    PS.GM.was_seen_stealth = true;
                    PS.Detection();
                    player_was_located = true;
                    PS.PoliceManager.Update_Last_Location();
                    // An unarmed tenant freezes in surprise. Armed characters and dogs chase
                    // beyond 3 metres and catch the player within 3.
                    if (!isArmed && !isDog)
                    {
                        if (!surprise_moment && !Escape_Home && !feel_asleep)
                        {
                            AllBoolsFalse();
                            surprise_off = 0;
                            VoiceSource.clip = surprise_sounds[UnityEngine.Random.Range(0, surprise_sounds.Length)];
                            VoiceSource.Play();
                            surprise_moment = true;
                        }
                    }
                    else
                    {
                        if (!feel_asleep)
                        {
                            if (distance > 3)
                            {
                                if (heardPos != player.transform.position)
                                {
                                    heardPos = player.transform.position;
                                    agent.destination = heardPos;
                                }
                              
                                if (!checkItOut)
                                {
                                    AllBoolsFalse();
                                    checkItOut = true;
                                }
                            }
                            else
                            {
                                if (!catchedPlayer)
                                {
                                    // An armed catcher tazes the player. An unarmed one can only
                                    // be a dog here, and Update then runs its bark cycle.
                                    if (isArmed)
                                    {
                                        AllBoolsFalse();
                                        catchedPlayer = true;
                                        PS.GetTazed(this.transform, 0);
                                    }
                                    else
                                    {
                                        AllBoolsFalse();
                                        catchedPlayer = true;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A dog eating meat ignores the player, and its spot progress is dropped.
                if (spot_time > 0)
                {
                    spot_time = 0;
                }
            }
        }
        else
        {
            if (spot_time > 0)
            {
                spot_time = 0;
            }
        }
        if (spawned_warning_text)
        {
            spawned_text_delay += Time.deltaTime;

            if (spawned_text_delay > 12)
            {
                spawned_text_delay = 0;
                spawned_warning_text = false;
            }
        }
        // Peace never falls below 1, which keeps the colour byte below from going negative.
        if (peace_amount < 1)
        {
            peace_amount = 1;
        }

        // Hearing counts only while the player is on the property in hearing range and the
        // character is free to react.
        if (player_in_hearing_range && isOnPossesion && !surprise_moment && !Escape_Home && !feel_asleep && !eat_meat && !outOfHouseAndDisabled)
        {
            // A loud noise costs 75 peace at once, for example 248 down to 173, and starts an
            // investigation of the player's position.
            if (PS.MakeNoise > 0.5)
            {
                heardPos = player.transform.position;
                if (!checkItOut)
                {
                    peace_amount -= 75f;
                    Spawn_Warning("tenant_heard_player");
                    AllBoolsFalse();
                    HeardSound();
                }
            }

            // A dog hears a player moving within 5 metres when dry and not hiding. After 2 seconds
            // of this, peace drains 80 per second if the player is crouching or 90 if not, and
            // below 200 the dog investigates. Otherwise the counter fades at a third of a second
            // per second.
            if (isDog)
            {
                if(PS.PMB.isMoving && distance < 5 && !PS.isHiding && !rainManager.is_raining)
                {
                    dog_hearing_near += Time.deltaTime;

                    float modifier = 0;
                    if (PS.PMB.isCrouching)
                    {
                        modifier = 80;
                    }
                    else
                    {
                        modifier = 90;
                    }

                    if(dog_hearing_near > 2)
                    {
                        peace_amount -= Time.deltaTime * modifier;
                    }
                   

                    if (peace_amount < 200)
                    {
                        heardPos = player.transform.position;
                        if (!checkItOut)
                        {
                            Spawn_Warning("tenant_heard_player");
                            AllBoolsFalse();
                            HeardSound();
                        }
                    } 
                }
                else
                {
                    if (dog_hearing_near > 0)
                    {
                        dog_hearing_near -= Time.deltaTime / 3;
                    }
                }
            }

            // Upright movement is heard unless the player hides or the story forbids it. Running
            // drains 200 per second (150 in rain). Walking drains 120 per second when dry and
            // nothing in rain. From 248, walking nets 80 per second after regeneration and crosses
            // 230 in about 0.23 seconds.
            if (PS.PMB.isMoving && !PS.PMB.isCrouching && !PS.isHiding && !PS.GM.story_manager.currentStoryScript.cant_be_heard)
            {
                if (peace_amount < 230)
                {
                    heardPos = player.transform.position;
                    if (!checkItOut)
                    {
                        AllBoolsFalse();
                        HeardSound();
                    }
                }
                if (PS.PMB.isRunning)
                {

                    if (!rainManager.is_raining)
                    {
                        peace_amount -= Time.deltaTime * 200;
                    }
                    else
                    {
                        peace_amount -= Time.deltaTime * 150;
                    }
                }
                else
                {
                    if (!rainManager.is_raining)
                    {
                        peace_amount -= Time.deltaTime * 120;
                    }

                }

            }
        }

        // Peace is capped at 250, and regeneration below stops at 248.
        if (peace_amount > 250)
        {
            peace_amount = 250;
        }

        // Below 248 a calm character regains 40 peace per second. The icon and exclamation turn
        // from yellow toward red as peace falls; for example, peace 100 gives Color32(204, 105,
        // 0).
        if(peace_amount < 248)
        {
            if (!sees_player && !checkItOut && !Escape_Home && !surprise_moment)
            {
                peace_amount += Time.deltaTime * 40;
            }
            if (spotted)
            {
                exclamation_sprite.enabled = true;
            }
            else
            {
                exclamation_sprite.enabled = false;
            }

            minimapItem.IconColor = new Color32(204, (byte)((peace_amount+5) * 1f), 0, 255);
            exclamation_sprite.color = new Color32(204, (byte)((peace_amount+5)*1f), 0, 255);
        }
        else
        {
            exclamation_sprite.enabled = false;
            minimapItem.IconColor = Color.white;
        }


        // Being seen on the property drains 500 / (distance + 1) per second, scaled by the drone
        // factor, while peace stays above 10. At 4 metres with no drone that is 100 per second, so
        // from 248 peace crosses 200 in about half a second.
        if (sees_player && isOnPossesion && !feel_asleep && !waking_after_knockdown && !eat_meat)
        {
            PS.isSeenByNPC = true;
            if (peace_amount > 10f)
            {
                peace_amount -= Time.deltaTime * (500f / (distance + 1) * drone_anger_multiplier);
            }
            
        }

        // A player near the property but not on it who is acting illegally drains 200 / (distance
        // + 1) per second. Below 220 the player is flagged as seen acting illegally.
        if(sees_player && PS.isInPossesionRange && PS.illegal && !PS.isOnPossesion && !eat_meat)
        {
            PS.isSeenByNPC = true;
            if (peace_amount > 10f)
            {
                peace_amount -= Time.deltaTime * (200f / (distance + 1) * drone_anger_multiplier);
            }
            if(peace_amount < 220)
            {
                PS.wasSeenIllegal = true;
            }
        }

        if (whistleRandomly)
        {
            if (cannotHearWhenWhistling && Whistle.isPlaying)
            {
                noiseMultiplier = 0;
            }
            else
            {
                noiseMultiplier = noiseMultiplierSave;
            }

            // The countdown pauses while sleeping, and any whistle that is playing is stopped.
            if (!isSleeping)
            {
                if (randomWhistle > 0)
                {
                    randomWhistle -= Time.deltaTime;
                }
                else
                {
                    randomWhistle = UnityEngine.Random.Range(30, 90);
                    if (!Whistle.isPlaying)
                    {
                        Whistle.Play();
                    }
                }
            }
            else
            {
                Whistle.Stop();
            }

        }
        if (delayVoice)
        {
            delayTime += Time.deltaTime;
            if (delayTime > 10)
            {
                delayVoice = false;
            }
        }
        // Every 0.1 seconds, only while the player is near, a 0.25-unit ray down picks the
        // footstep surface. Other tags leave groundType as it was.
        if (raycastDelay > 0.1f)
        {
            raycastDelay = 0;
            RaycastHit hit;
            if (isOnPossesionRange && Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.down), out hit, 0.25F))
            {
                if (hit.transform.tag == "Wood")
                {
                    groundType = 1;
                }
                else
                if (hit.transform.tag == "Terrain")
                {
                    groundType = 0;
                }
            }
        }


        //ZMIANA HABITÓW:
        if (saveHour != currentHour && !checkItOut && !Escape_Home && !surprise_moment && !feel_asleep && !waking_after_knockdown  && !eat_meat)
        {
          

   
            // Applying the new hour waits until no reaction is active. Until then saveHour keeps
            // the old hour, so the check is repeated each frame.
            saveHour = currentHour;
            hourBhv = currentHour;

            // Leaving an away hour makes the character visible, tagged and solid again before the
            // new hour's state is chosen.
            if (outOfHouseAndDisabled && BehaviourNumber[hourBhv] != 998)
            {
                this.gameObject.tag = "NPC";
                foreach (SkinnedMeshRenderer x in allRenderers)
                {
                    x.enabled = true;
                }
                if(this.gameObject.GetComponent<CapsuleCollider>())
                {
                    this.gameObject.GetComponent<CapsuleCollider>().enabled = true;
                }
                
                outOfHouseAndDisabled = false;
            }

            AllBoolsFalse();
            StartCoroutine(ChangeBehaviour());
        }

        float player_npc_distance = Vector3.Distance(this.transform.position, player.transform.position);

        // Highlights within detectNPCDistance. The highlight is removed only after the player
        // stays beyond that distance plus 3 for timeDetect seconds. For example, with a distance
        // of 10 the countdown starts past 13 metres, while beyond 75 metres it goes at once unless
        // closeUp is set.
        if (player_npc_distance < PS.invScript.detectNPCDistance || alwaysHighlighted)
        {
            if (!spotted && !outOfHouseAndDisabled)
            {
                timeReset = 0f;

                spotted = true;
                PS.PlaySpotted();
                highlight.highlighted = true;
            }
        }
        if (spotted)
        {
            if (player_npc_distance < 75f)
            {
                if (player_npc_distance > PS.invScript.detectNPCDistance + 3f && !alwaysHighlighted && !PS.closeUp)
                {
                    timeReset += Time.deltaTime;
                    if (timeReset > PS.invScript.timeDetect)
                    {
                        highlight.highlighted = false;
                        spotted = false;
                        timeReset = 0;
                    }
                }
            }
            else
            {
                if (!PS.closeUp)
                {
                    highlight.highlighted = false;
                    spotted = false;
                    timeReset = 0;
                }
            }
        }
        if (spotted && !outOfHouseAndDisabled)
        {
            minimapItem.Size = 40f;
        }
        else
        {
            minimapItem.Size = 0;
        }

        // A caught player holds the character in place while peace drains 70 per second.
        if (catchedPlayer)
        {
            agent.maxSpeed = 0;
            peace_amount -= Time.deltaTime * 70;
            // Dogs bark in 5-second cycles. During the first second of each cycle they hold the
            // alert pose and, once per cycle, alert policemen within 20 metres and other
            // characters; after that they use outAnim. After more than 3 seconds out of sight,
            // with the cycle past 2 seconds, the dog returns to its schedule.
            if (!isArmed)
            {
                if (sees_player)
                {
                    dog_lost_sight = 0;
                }
                else
                {
                    dog_lost_sight += Time.deltaTime;

                }

                if (dog_lost_sight > 3 && dog_alert_timer > 2)
                {
                    dog_lost_sight = 0;
                    AllBoolsFalse();
                    StartCoroutine(ChangeBehaviour());
                }
                dog_alert_timer += Time.deltaTime;

                if (dog_alert_timer < 1)
                {

                    NPCAnim.CrossFade(armedAnimation, 0.3f);

                    if (!dog_alerted)
                    {
                        dog_alerted = true;

                        for (int i = 0; i < PS.PoliceManager.spawned_policemen.Count; ++i)
                        {
                            if(Vector3.Distance(this.transform.position, PS.PoliceManager.spawned_policemen[i].transform.position) < 20)
                            {
                                PS.PoliceManager.spawned_policemen[i].WasAlerted();
                            }
                        }

                        PS.AlertNPCsOnPossesion(0, this);
                    }
                }
                else
                {

                    NPCAnim.CrossFade(outAnim, 0.3f);
                    
                }

                if (dog_alert_timer > 5)
                {
                    dog_alerted = false;
                    dog_alert_timer = 0f;
                }
            }
            else
            {
                // An armed catcher shows its weapon and holds the armed pose, and this block has
                // no exit for it.
                if (armed_weapon != null)
                {
                    armed_weapon.SetActive(true);
                }
                NPCAnim.CrossFade(armedAnimation, 0.6f);

            }
        }
        else
        {
            dog_alert_timer = 0f;
        }
        if (isOnPossesionRange || OutOfHouse)
        {
            // Only in the walk band (walkSpeed <= maxSpeed < runSpeed). Footsteps fire at 29% and
            // 78% of each loop, and the clip is rewound at 99% so each step sounds only once per
            // cycle.
            if (agent.maxSpeed >= walkSpeed && agent.maxSpeed < runSpeed)
            {
                if (!outOfHouseAndDisabled)
                {
                    float time = NPCAnim[WalkAnim].normalizedTime;
                    if (time >= 0.29f && stepped1 == false)
                    {
                        stepped1 = true;
                        RandomFootstep();
                    }
                    if (time >= 0.78f && stepped2 == false)
                    {
                        stepped2 = true;
                        RandomFootstep();
                    }
                    if (time >= 0.99f)
                    {
                        NPCAnim[WalkAnim].normalizedTime = 0f;
                        stepped1 = false;
                        stepped2 = false;
                    }
                }
            }

            // Run steps use the same 29% and 78% marks and the same rewind at 99%.
            if (agent.maxSpeed >= runSpeed && !outOfHouseAndDisabled)
            {
                float time = NPCAnim[RunAnim].normalizedTime;
                if (time >= 0.29f && stepped1 == false)
                {
                    stepped1 = true;
                    RandomFootstep();
                }
                if (time >= 0.78f && stepped2 == false)
                {
                    stepped2 = true;
                    RandomFootstep();
                }
                if (time >= 0.99f)
                {
                    NPCAnim[RunAnim].normalizedTime = 0f;
                    stepped1 = false;
                    stepped2 = false;
                }
            }
        }


        // If the meat is gone the dog returns to its schedule. Otherwise it runs to the meat. It
        // eats only within 3 metres of the path end, removing 1 durability per second, and a meat
        // with a durability of 5 lasts 5 seconds.
        if (eat_meat && meat_object == null)
        {
            AllBoolsFalse();
            StartCoroutine(ChangeBehaviour());
        }
        else if (eat_meat)
        {

            agent.destination = meat_object.transform.position;
            float length_meat = Vector3.Distance(this.transform.position, meat_object.transform.position);
            if (agent.reachedEndOfPath)
            {
                agent.maxSpeed = 0;

                if (length_meat < 3)
                {
                    NPCAnim.CrossFade("Dog_Eat", 0.4f);
                }
                else
                {
                    NPCAnim.CrossFade(outAnim, 0.4f);
                }

                if (meat_object != null)
                {
                    meat_object.durability -= Time.deltaTime;
                }
                

                // The dog eats until durability reaches 0, then destroys the meat and goes back to
                // its routine.
                if (meat_object.durability <= 0f || meat_object == null)
                {
                    AllBoolsFalse();
                    Destroy(meat_object.gameObject);
                    StartCoroutine(ChangeBehaviour());
                }
                
            }
            else
            {
                agent.maxSpeed = runSpeed;
                NPCAnim.CrossFade(RunAnim, 0.4f);
            }
        }

        // After 2 seconds of surprise, the first surprise becomes an investigation if the player
        // is out of sight and peace is above 175. Otherwise the character flees, calls the police
        // and alerts others.
        if (surprise_moment)
        {
            agent.maxSpeed = 0;
            NPCAnim.CrossFade("Surprise", 0.3f);

            surprise_off += Time.deltaTime;
            if (surprise_off > 2f)
            {
                surprise_off = 0f;
                surprise_moment = false;

                seen_amount_of_times += 1;

                if (!sees_player && peace_amount > 175 && seen_amount_of_times <= 1)
                {
                    AllBoolsFalse();
                    HeardSound();
                }
                else
                {
                    EscapeHomeAndCallCops();
                    PS.AlertNPCsOnPossesion(0, this);
                }
            }
        }

        // The stand-up animation plays, and at 70% of it the character flees and reports.
        // EscapeHomeAndCallCops clears this state, so that happens once.
        if (waking_after_knockdown)
        {
            agent.maxSpeed = 0;
            feel_asleep_anim_timer = 0;
            NPCAnim.CrossFade(standUpAnim, 0.3f);

            if (NPCAnim[standUpAnim].normalizedTime > 0.7f)
            {
                EscapeHomeAndCallCops();
            }
        }

        // The collapse animation plays until 80% and then freezes to hold the pose on the ground.
        if (feel_asleep)
        {
            agent.maxSpeed = 0;

            NPCAnim.CrossFade(gasCollapseAnim, 0.3f);

            feel_asleep_anim_timer += Time.deltaTime;

            if (NPCAnim[gasCollapseAnim].normalizedTime < 0.8f)
            {
                NPCAnim[gasCollapseAnim].speed = 1;
            }
            else
            {
                NPCAnim[gasCollapseAnim].speed = 0;
            }

            // Waking sets peace to 2, so the character comes to fully alarmed and then goes
            // through the stand-up state.
            if (sleeping_timer <= 1)
            {
                AllBoolsFalse();
                this.gameObject.GetComponent<CapsuleCollider>().enabled = true;
                waking_after_knockdown = true;
                peace_amount = 2f;
                VoiceSource.clip = wake_scared_sounds[UnityEngine.Random.Range(0, wake_scared_sounds.Length)];
                VoiceSource.Play();
                if (isOnPossesion)
                {
                    PS.habitScript.Begin();
                }
            }

            exclamation_sprite.enabled = false;

            // More gas deepens the knockout by 2 × (gas_inhaled + 1) per second, up to about 254.
            // Without gas it lifts at 4 / (gas_inhaled + 1) per second, so residual gas slows the
            // waking.
            if (is_inhaling_gas)
            {
                if(sleeping_timer < 254)
                {
                    sleeping_timer += Time.deltaTime * 2 * (gas_inhaled + 1);
                }

            }
            else
            {
                sleeping_timer -= Time.deltaTime * 4 / (gas_inhaled + 1);
            }

            
            zzz_sprite.enabled = true;
            zzz_sprite.color = new Color32(204, (byte)(sleeping_timer * 1), 0, 255);
            minimapItem.IconColor = new Color32(204, (byte)(sleeping_timer * 1), 0, 255);
        }
        else
        {
            zzz_sprite.enabled = false;
        }


       


        // The character runs to escape_location and cowers there. It resumes its schedule only
        // when no chase is running and no call is pending, and from then on it relocks doors
        // instead of reporting them.
        if (Escape_Home)
        {
            if (agent.reachedEndOfPath)
            {
                agent.maxSpeed = 0;
                NPCAnim.CrossFade(scaredAnim, 0.3f);
                if (!PS.isPoliceChase && !calling_cops)
                {
                    return_home_reset_locks = true;
                    AllBoolsFalse();
                    StartCoroutine(ChangeBehaviour());
                }
            }
            else
            {
                agent.maxSpeed = runSpeed;
                NPCAnim.CrossFade(RunAnim, 0.4f);
            }
        }

        // Tenants with peace of 90 or more walk to heardPos, while dogs and alarmed tenants run.
        // After 4 seconds of looking around at the end of the path they resume their schedule.
        if (checkItOut)
        {
            float length = Vector3.Distance(this.transform.position, heardPos);
            //Kiedy dotrze na miejsce {
            if (agent.reachedEndOfPath)
            {
                waitIn += Time.deltaTime;
                agent.maxSpeed = 0;
                NPCAnim.CrossFade(LookingAnim, 0.3f);

                if (waitIn > 4f)
                {
                    waitIn = 0f;
                    checkItOut = false;
                    HeardSomething = false;
                    randomWait = 15f;
                    AllBoolsFalse();
                    StartCoroutine(ChangeBehaviour());
                }
            }
            else
            {
                waitIn = 0f;
                agent.destination = heardPos;
                if (peace_amount >= 90 && !isDog)
                {
                    agent.maxSpeed = walkSpeed;
                    NPCAnim.CrossFade(WalkAnim, 0.3f);
                }
                else
                {
                    agent.maxSpeed = runSpeed;
                    NPCAnim.CrossFade(RunAnim, 0.4f);
                }
            }
        }

        // Once the character reaches OutPos and its destination it hides: untagged, invisible,
        // collider off, and away. It stays hidden until an hour change brings it back.
        if (OutOfHouse)
        {
            float distancePos = Vector3.Distance(this.transform.position, OutPos.position);

            //Kiedy dotrze na miejsce {
            if (agent.reachedDestination && distancePos < 2f)
            {
                agent.maxSpeed = 0;
                if (!outOfHouseAndDisabled)
                {
                    outOfHouseAndDisabled = true;
                    this.gameObject.tag = "Untagged";
                    foreach (SkinnedMeshRenderer x in allRenderers)
                    {
                        x.enabled = false;
                    }
                    if (this.gameObject.GetComponent<CapsuleCollider>())
                    {
                        this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                    }
                }
            }
            else
            {
                agent.maxSpeed = walkSpeed;
                agent.destination = OutPos.transform.position;
                NPCAnim.CrossFade(WalkAnim, 0.3f);
            }
        }

       

        //Idę w stronę punktu
        if (walkingTowards)
        {
            float distancePoint = Vector3.Distance(this.transform.position, walkDestinations[BehaviourNumber[hourBhv]].transform.position);

            //Kiedy dotrze na miejsce {
            if (agent.reachedEndOfPath)
            {
                agent.maxSpeed = 0;
                NPCAnim.CrossFade(idleNames[BehaviourNumber[hourBhv]], 0.3f);

                if (changePositions[BehaviourNumber[hourBhv]])
                {
                    random_near_spot -= Time.deltaTime;

                    if(random_near_spot < 0)
                    {
                        random_near_spot = UnityEngine.Random.Range(5, 15);

                        if (!eat_meat)
                        {
                            Vector3 destinationPlusRandom = new Vector3(walkDestinations[BehaviourNumber[hourBhv]].position.x + UnityEngine.Random.Range(-0.75f, 0.75f), walkDestinations[BehaviourNumber[hourBhv]].position.y, walkDestinations[BehaviourNumber[hourBhv]].position.z + UnityEngine.Random.Range(-0.75f, 0.75f));
                            agent.destination = destinationPlusRandom;
                        }
                    }
                }
            }
            else
            {
                agent.maxSpeed = walkSpeed;
                NPCAnim.CrossFade(WalkAnim, 0.3f);
            }
        }

        // The agent stays off while sleeping, and the character is pulled onto BedPoint every
        // frame.
        if (isSleeping)
        {
            agent.enabled = false;
            NPCAnim.CrossFade("Sleep", 0.75f);
            transform.position = Vector3.Slerp(transform.position, BedPoint.position, Time.deltaTime * 10f);
            transform.rotation = Quaternion.Slerp(transform.rotation, BedPoint.rotation, Time.deltaTime * 10f);
        }
        // Sit-up pose held on the bed edge during ChangeBehaviour's 1.75-second wake-up.
        if (isSitting)
        {
            NPCAnim.CrossFade("SitUp", 0.5f);
            agent.enabled = false;
            transform.position = Vector3.Slerp(transform.position, BedPointSit.position, Time.deltaTime * 5f);
            transform.rotation = Quaternion.Slerp(transform.rotation, BedPointSit.rotation, Time.deltaTime * 10f);
        }

        //If need to sit down to eat
        if (Nr4SitDown)
        {
            float distancePointSit = Vector3.Distance(this.transform.position, SitPoints[sitNrs[currentHour]].transform.position);
            if (sitting)
            {
                agent.enabled = false;
                NPCAnim.CrossFade(sitAnim, 1f);

                waitIn += Time.deltaTime;
                
                transform.position = Vector3.Slerp(transform.position, SitPoints[sitNrs[currentHour]].position, Time.deltaTime * 5f);
                transform.rotation = Quaternion.Slerp(transform.rotation, SitPoints[sitNrs[currentHour]].rotation, Time.deltaTime * 10f);
            }

            // Reaching the path end within 2 metres of the seat starts sitting. From then on the
            // agent is off and the walking branch no longer runs.
            if (agent.reachedEndOfPath && distancePointSit < 2f)
            {
                sitting = true;
            }
            else if (!sitting)
            {
                agent.maxSpeed = walkSpeed;
                NPCAnim.CrossFade(WalkAnim, 0.3f);
            }
        }



        if (Nr3Bed)
        {
            float distanceSleep = Vector3.Distance(this.transform.position, BedPointSit.transform.position);


            // !agent.enabled keeps the check passing after the first frame disables the agent. The
            // character sits for 2 seconds and then becomes isSleeping.
            if ((agent.reachedEndOfPath || !agent.enabled) && distanceSleep < 2f)
            {
                sleepingTime += Time.deltaTime;
                if(sleepingTime < 2)
                {
                    checkItOut = false;
                    lyingDown = true;
                    agent.maxSpeed = 0;
                    agent.enabled = false;
                    transform.position = Vector3.Slerp(transform.position, BedPointSit.position, Time.deltaTime * 5f);
                    transform.rotation = Quaternion.Slerp(transform.rotation, BedPointSit.rotation, Time.deltaTime * 10f);
                    NPCAnim["Sit"].speed = 1.5f;
                    NPCAnim.CrossFade("Sit", 0.75f);
                }
                else
                {
                    lyingDown = false;
                    sleepingTime = 0;
                    Nr3Bed = false;
                    isSleeping = true;
                    
                }                
            }
            else
            {
                sleepingTime = 0;
                agent.maxSpeed = walkSpeed;
                NPCAnim.CrossFade(WalkAnim, 0.3f);
            }

        }
        else
        {
            sleepingTime = 0;
        }
    }

    /// <summary>
    /// The alarm meter, from 1 to 250, where 248 means calm. Update drains it through sight,
    /// hearing and smell and refills it while calm, and its thresholds trigger the reactions.
    /// </summary>
    [Header("NEW SYSTEMS")]
    public float peace_amount = 248;
    private float concernMultiplier = 1f;
    [Header("Deaf mofo")]
    public float noiseMultiplier = 1f;
    private float distanceRaycast = 30f;
    private float addConcern = 30f;
}
