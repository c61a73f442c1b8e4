/*
 * Drives one sidewalk pedestrian, or a car when isCar is set, as a per-frame state machine over
 * the flags idling, walking, surprised and escape. Start places the object at a random walk or
 * spawn point, and Begin_Walk then ChooseNewPoint steer a RichAI agent through walkPoints in
 * order, looping back to the first. Each Update checks the player's angle to toggle the LookAt
 * component and changes peace_amount (1 to 255) based on sees_player, which IsSeen and IsNotSeen
 * set. Low enough peace can start a police chase through PlayerScript. The state flags then set
 * agent speed and animation cross-fades, and walking frames play footstep sounds at fixed points
 * of the walk clip.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class SidewalkAI : MonoBehaviour
{
	public bool isCar;
	public GameObject car_lights;
    /// <summary>
    /// Movement states; Update handles them in the order idling, surprised, escape, walking, so a
    /// later block can override the speed set by an earlier one in the same frame.
    /// </summary>
    public bool idling = false;
	public bool walking = false;
    public bool surprised = false;
    public bool escape = false;
	public bool catch_player = false;
    public int currentPoint = 0;
	public int previousPoint = -1;

	public Transform[] walkPoints;
	public bool useSpawnPoints;
	public Transform[] spawnPoints;
    public RichAI agent;
    public Animation anim;
	public AudioSource footstep;
	public AudioClip[] stepSounds;
    public string idleAnim;
    public string walkAnim;
    public string runAnim;
    /// <summary>
    /// These make each of the two footstep sounds in a walk cycle play once; both are cleared when
    /// the clip wraps near its end.
    /// </summary>
    private bool stepped1;
    private bool stepped2;

    public string timeOfDay;
    public bool isSitting;

    public Transform boxcast;
    private bool m_HitDetect;
    private RaycastHit m_Hit;

    /// <summary>
    /// True when the box cast ahead hits the player or a car; a walking NPC then stops and idles.
    /// </summary>
    private bool hitBlockade;

	private PlayerScript PS;
	public GameObject Ragdoll;
	private GameObject carObj;
	/// <summary>
	/// Lets ActivateRagdoll run its body only once, even if it is called repeatedly.
	/// </summary>
	private bool onceRagdoll;

    private GameManager GM;

    public bool isPolice;
    public bool is_dangerous;
    public string dangerous_anim;
    public AudioClip[] anger_clips;

    public bl_MiniMapItem minimap_icon;

    public bool sees_player;
    public bool seeing_illegal;
    /// <summary>
    /// Calm level that Update keeps between 1 and 255; lower means more alarmed. It also sets the
    /// green channel of the exclamation sprite.
    /// </summary>
    public float peace_amount = 255f;

    public SpriteRenderer exclamation_sprite;
    private float surprised_timer;
    public AudioSource gasp_sound;
    private HeadLook head_look;

    public bool player_in_trigger_range;
    public LookAt look_at;

    void Start()
    {
		// Cars skip the head-look lookup and the walk coroutine; only people walk.
		if(!isCar)
		{
			head_look = this.gameObject.GetComponentInChildren<HeadLook>();
			StartCoroutine(Begin_Walk());
		}

        PS = FindObjectOfType<PlayerScript>();
        GM = PS.GM;

        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
        // picked. An empty array makes the indexing throw.
        if (!useSpawnPoints)
        {
            this.transform.position = walkPoints[Random.Range(0, walkPoints.Length)].position;
        }
        else
        {
            this.transform.position = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
        }

	}

    public IEnumerator Begin_Walk()
    {
        yield return new WaitForSeconds(0.1f);

        // Starts at -1 so that ChooseNewPoint's first increment lands on point 0.
        currentPoint = -1;
        
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        carObj = GameObject.FindGameObjectWithTag("Car");
        CheckTimeOfDay();

        StartCoroutine(ChooseNewPoint());


        
    }


    public void SetTriggerRange(bool bool1)
    {
        // Update recomputes this flag from the view angle every frame, so a value set here lasts
        // only until the next Update.
        player_in_trigger_range = bool1;
    }


    public void CheckTimeOfDay()
    {
    }
		

	public void ActivateRagdoll()
	{
		if(!onceRagdoll)
		{
			onceRagdoll = true;
			// Destroy takes effect at the end of the frame, so the lines below still run and still
			// read this transform's position and rotation.
			Destroy(this.gameObject);

			GameObject newRag = Instantiate(Ragdoll, this.transform.position, this.transform.rotation);
            Waypoint_Indicator WI = newRag.GetComponentInChildren<Waypoint_Indicator>();
            // The player is pointed at the ragdoll's Waypoint_Indicator with mode 1; the
            // dangerous-NPC path in Update passes 0 instead.
            PS.GetTazed(WI.transform, 1);
		}
	}
		

    public void SpotMe()
    {

    }

    public void IsSeen()
    {
        sees_player = true;

        if (!isPolice)
        {
            // Non-police icons take a warm tint while the NPC sees the player; IsNotSeen restores
            // white.
            minimap_icon.IconColor = new Color32(255, 209, 120, 225);
        }
    }

    public void IsNotSeen()
    {
        sees_player = false;

        if (!isPolice)
        {
            minimap_icon.IconColor = new Color32(255, 255, 255, 225);
        }
    }


    public void Surprised()
    {
        // Clears the other states so only the surprised branch of Update runs; resetting
        // surprised_timer restarts the 1.5 second reaction window.
        walking = false;
        idling = false;
        escape = false;
        surprised = true;
        surprised_timer = 0;

        PS.PoliceManager.Update_Last_Location();

        // Dangerous NPCs skip the gasp; they play an anger clip when they catch the player in
        // Update.
        if (!is_dangerous)
        {
            gasp_sound.Play();
        }
    }


    /// <summary>
    /// Advances to the next walk point and wraps after the last one (with 3 points: 0, 1, 2, 0,
    /// ...), then idles for 0.5 seconds before walking. Both checks skip this when the NPC has
    /// caught the player or has been surprised, including a surprise that happens during the pause.
    /// </summary>
    public IEnumerator ChooseNewPoint()
    {
        if (catch_player == false && surprised == false)
        {
            walking = false;
            idling = true;
            currentPoint += 1;

            if (currentPoint >= walkPoints.Length)
            {
                currentPoint = 0;
            }

            agent.destination = walkPoints[currentPoint].position;
            yield return new WaitForSeconds(.5f);

            if (catch_player == false && surprised == false)
            {
                idling = false;
                walking = true;
            }
        }
    }


    public void RandomFootstep()
    {
		footstep.PlayOneShot(stepSounds[Random.Range(0, stepSounds.Length)]);
    }


    /// <summary>
    /// Turns toward the target around the vertical axis. Zeroing the x and z quaternion parts drops
    /// pitch and roll, and a Slerp factor of 5 times deltaTime covers only a fraction of the
    /// remaining turn each frame.
    /// </summary>
    private void RotateTowards(Vector3 target)
    {
        Quaternion rot = Quaternion.LookRotation((target - transform.position).normalized);

        rot.x = 0f;
        rot.z = 0f;

        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, Time.deltaTime * 5);

    }


    
    void Update()
    {
        if (!isCar)
        {
            // The box uses the boxcast transform's local scale as half extents and is swept 3
            // units along its forward; only the first hit is checked.
            m_HitDetect = Physics.BoxCast(boxcast.transform.position, boxcast.transform.localScale, boxcast.transform.forward, out m_Hit, boxcast.transform.rotation, 3f);
            if (m_HitDetect)
            {
                if (m_Hit.transform.tag == "Player" || m_Hit.transform.tag == "Car")
                    hitBlockade = true;
                else
                    hitBlockade = false;
            }

            else
            {
                hitBlockade = false;
            }
        }


        // Vector3.Angle returns 0 to 180 degrees, so this passes when the player lies within 70
        // degrees of forward, a 140 degree cone, at any distance. A player straight behind gives
        // 180 and fails.
        var angle = Vector3.Angle(PS.transform.position - this.transform.position, this.transform.forward);

        if (angle >= -70f && angle <= 70f)
        {
            player_in_trigger_range = true;
        }
        else
        {
            player_in_trigger_range = false;
        }

        if (player_in_trigger_range)
        {
            look_at.enabled = true;
        }
        else
        {
            look_at.enabled = false;
        }

        // Negative values become 1 rather than 0, and values above 255 become 255.
        if (peace_amount < 0)
        {
            peace_amount = 1;
        }
        if (peace_amount > 255)
        {
            peace_amount = 255f;
        }


        // While the NPC sees the player, the player's last location is refreshed every frame. An
        // illegal player, an alarmed NPC or any police officer marks the player as seen; otherwise
        // the player only counts as lit.
        if (sees_player == true)
        {
            PS.PoliceManager.Update_Last_Location();

            if (PS.illegal || surprised || escape || isPolice)
            {
                PS.isSeenByNPC = true;
            }

            else
            {
                PS.isHitByLight = true;
            }


            // A police officer loses 60 peace per second while the drone is not active. Starting
            // from 255 it drops below 200 after about 0.92 seconds and becomes surprised.
            if (isPolice && !PS.droneManager.activated)
            {
                peace_amount -= Time.deltaTime * 60;

                if (peace_amount < 200f && !surprised && !escape)
                {
                    Surprised();
                }
            }

            

        }



        if (!isCar)
        {
            if (surprised || escape)
            {
                head_look.enabled = false;
            }

            else
            {
                head_look.enabled = true;
            }
        }



        // Illegal acts in view drain peace at twice the player's concernOtherAI per second. Below
        // 45 a police chase starts, unless the current story script respawns on detection; in that
        // case peace is held at 45.
        if (sees_player && PS.illegal)
        {
            peace_amount -= Time.deltaTime * PS.concernOtherAI * 2;
            PS.wasSeenIllegal = true;

            if (peace_amount < 45)
            {
                if (PS.GM.story_manager.currentStoryScript.if_detected_respawn == false)
                {
                    if (PS.isPoliceChase == false)
                    {
                        PS.StartPoliceChase(1, null);
                    }
                }

                else
                {
                    peace_amount = 45;
                }
            }
        }



        else if ((sees_player && PS.illegal == false && isPolice == false) || sees_player == false)
        {
            // Recovery applies when the player is unseen, or is seen acting legally by a
            // non-police NPC. It runs at 40 per second, so going from 45 back to 254 takes about
            // 5.2 seconds.
            if (surprised == false && escape == false)
            {
                peace_amount += Time.deltaTime * 40;
            }			
        }

        // The exclamation mark shows below 254. Its green channel equals peace, so 200 gives (204,
        // 200, 0) and 45 gives (204, 45, 0), shifting toward red as alarm grows.
        if (peace_amount < 254)
        {
            exclamation_sprite.enabled = true;
            exclamation_sprite.color = new Color32(204, (byte) (peace_amount * 1f), 0, 255);
        }

        else
        {
            exclamation_sprite.enabled = false;
        }



        if (isCar == true)
        {
			// Cars follow the global light switch in GameManager every frame.
			if (GM.car_lights_on == true)
			{
				car_lights.SetActive (true);
			} 
			else 
			{
				car_lights.SetActive (false);
			}


        }

        else
        {
            if (idling == true)
            {
                anim.CrossFade(idleAnim, 0.3f);
                agent.maxSpeed = 0;
            }

            if (surprised == true)
            {
                // An ordinary NPC freezes and drains peace at 130 per second. After 1.5 seconds it
                // picks a random walk point as its flight target and switches to escape.
                if (is_dangerous == false)
                {
                    anim.CrossFade("Surprise", 0.3f);
                    agent.maxSpeed = 0;
                    peace_amount -= Time.deltaTime * 130;
                    surprised_timer += Time.deltaTime;

                    if (surprised_timer > 1.5f)
                    {
                        agent.destination = walkPoints[Random.Range(0, walkPoints.Length)].position;
                        surprised = false;
                        escape = true;
                    }

                    

                }

                else
                {
                    // A dangerous NPC turns to face the player. catch_player ensures that
                    // PS.GetTazed with mode 0 and a random anger clip happen only once; it also
                    // blocks ChooseNewPoint.
                    anim.CrossFade(dangerous_anim, 0.3f);
                    agent.maxSpeed = 0;
                    RotateTowards(PS.transform.position);

                    if (catch_player == false)
                    {
                        catch_player = true;
                        PS.GetTazed(this.transform, 0);
                        gasp_sound.PlayOneShot(anger_clips[Random.Range(0, anger_clips.Length)]);
                    }
                }
            }


            // Escape holds peace at 1, but it lasts only while a police chase runs. Without a
            // chase the NPC goes back to walking toward point 0 in the same frame, including the
            // frame in which escape was set above.
            if (escape == true)
            {
                peace_amount = 1;

                if (PS.isPoliceChase == false)
                {
                    surprised = false;
                    idling = false;
                    escape = false;
                    currentPoint = 0;
                    agent.destination = walkPoints[0].position;
                    walking = true;
                }


                // At the end of its flight path the NPC stops and plays the scared animation;
                // otherwise it runs at 3.5.
                if (agent.reachedEndOfPath == true)
                {
                    agent.maxSpeed = 0f;
                    anim.CrossFade("Scared", 0.3f);                    
                }

                else
                {
                    anim.CrossFade(runAnim, 0.3f);
                    agent.maxSpeed = 3.5f;
                }
            }



            if (walking == true)
            {
				// An NPC flagged seeing_illegal stops and turns toward the player, while a
				// blockade ahead only pauses it.
				if (seeing_illegal == false)
				{
					if (hitBlockade == false)
					{
						agent.maxSpeed = 2;
						anim.CrossFade (walkAnim, 0.3f);

						// On arrival the NPC switches to idling and the coroutine picks the next
						// point; clearing walking keeps the coroutine from being started again on
						// the following frames.
						if (agent.reachedEndOfPath == true)
						{
							walking = false;
							idling = true;

							StartCoroutine(ChooseNewPoint());
						}
					}

					else
					{
						agent.maxSpeed = 0f;
						anim.CrossFade (idleAnim, 0.3f);
					}
				}

				else
				{
					RotateTowards(PS.transform.position);
					agent.maxSpeed = 0f;
					anim.CrossFade (idleAnim, 0.3f);
				}
            }


			// Only the walking speed of 2 falls in this band, so running at 3.5 or standing at 0
			// plays no footsteps.
			if ((agent.maxSpeed > 1.9f) && (agent.maxSpeed < 3.0f))
			{
				//Footsteps
				float NormalizedTime = anim[walkAnim].normalizedTime;

				// There are two steps per cycle, at 29% and 78% of the walk clip. Near the clip's
				// end its time is reset to 0 by hand and both guards are cleared.
				if (NormalizedTime >= 0.29f && stepped1 == false)
				{
					stepped1 = true;
					RandomFootstep ();
				}

				if (NormalizedTime >= 0.78f && stepped2 == false)
				{
					stepped2 = true;
					RandomFootstep ();
				}

				if (NormalizedTime >= 0.99f)
				{
					anim [walkAnim].normalizedTime = 0f;
					stepped1 = false;
					stepped2 = false;
				}
			}
        }



    }
}
