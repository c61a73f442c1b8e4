/*
 * Drives a guard that patrols waypoints, notices the player by raycast sight and by noise, builds
 * an anger value, and calls the player's GetTazed when close and angry. Update runs in a fixed
 * order each frame: vision raises anger and a sight meter, closeness can latch shot, anger decays
 * and sets the indicator colour, noise redirects the guard, then the state flags heardCheck,
 * isIdle, isDown, shot and isWalking set the animation and agent speed. Later blocks override
 * earlier ones in the same frame. HeardNoise, HeardNoiseObject, StartChase and HitSleep are called
 * from outside, and the highlight and minimap size follow the player's distance.
 */
using HighlightPlus;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UIElements;
using static GuardAI;

using Random = UnityEngine.Random;

public class GuardAI : MonoBehaviour
{
    public Animation anim;
    public string idleAnim;
    public string walkAnim;
    public string lookAnim;
    public string runAnim;
    public string knockOutAnim = "DownAnim";

    /// <summary>
    /// Scales both the raycast range and the distance bands. It is rewritten only in frames where
    /// the ray hits the player, so other frames reuse the last value.
    /// </summary>
    public float extraMultiplier = 1;

    public HighlightEffect highlight;
    bool shown;

    GameObject player;
    PlayerScript PS;

    NavMeshAgent agent;

    /// <summary>
    /// Time the guard has stayed shown while the player is beyond detectNPCDistance.
    /// </summary>
    float timeAdd;

    bool isIdle;
    bool isWalking;

    bool heardCheck;
    bool isChasing;
    bool playLookAnim;

    /// <summary>
    /// currentPoint starts at 0, but the first NextPoint call moves to index 1, so index 0 is
    /// reached only after wrapping.
    /// </summary>
    public Transform[] pointsWalk;
    int currentPoint;
    public float StopDuration;
    float durationTime;

    /// <summary>
    /// One footstep at each of two points in the walk or run clip cycle, rearmed when the clip is
    /// rewound.
    /// </summary>
    bool stepped1;
    bool stepped2;

    public bl_MiniMapItem minimapItem;

    public AudioSource footstep;
    public AudioClip[] footstepClips;

    /// <summary>
    /// Decays by 1 per second. Above 10 it allows the taser, and at 20 or more the guard runs to
    /// investigate.
    /// </summary>
    public float anger;
    Vector3 heardPosSave;

    float checkTimer;

    public bool shot;
    public string shootAnim;

    public Transform RayCastLookAt;
    public LayerMask RayCastMask;
    bool seesPlayer;

    public TextMesh ConcernTxt;

    /// <summary>
    /// Sight meter: once it passes 1 while not chasing, it triggers HeardNoise(1) and resets.
    /// </summary>
    float seeCheckOut;

    public GameObject TaserPants;

    public bool detected;

    /// <summary>
    /// Cooldown for the heard/seen popup, set to 30 s after each showing.
    /// </summary>
    float delayHeard;

    public bool isBlind;

    public bool isDown;

    public bool playerSees;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        PS = player.GetComponent<PlayerScript>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        isIdle = true;
    }

    /// <summary>
    /// Wraps to 0 past the last point, so with 3 points index 2 is followed by 0.
    /// </summary>
    public void NextPoint()
    {
        isIdle = false;
        currentPoint = currentPoint + 1;
        if(currentPoint >= pointsWalk.Length)
        {
            currentPoint = 0;
        }
        agent.destination = pointsWalk[currentPoint].position;
        isWalking = true;
    }

    /// <summary>
    /// Sends the guard to investigate an object's position, with no popup and no change to anger.
    /// </summary>
    public void HeardNoiseObject(Transform obj)
    {
        isWalking = false;
        isIdle = false;
        heardCheck = true;
        durationTime = 0;
        agent.destination = obj.transform.position;
        heardPosSave = obj.transform.position;
    }
    /// <summary>
    /// Ignored once shot is latched. typee 0 shows the "heard" text and 1 the "seen" text, each
    /// fetched by key. The popup only appears when the cooldown is under 1 s, but the redirect
    /// happens every call.
    /// </summary>
    public void HeardNoise(int typee)
    {
        if (!shot)
        {
            isWalking = false;
            isIdle = false;
            heardCheck = true;
            durationTime = 0;
            agent.destination = player.transform.position;
            heardPosSave = player.transform.position;
            
                if(delayHeard < 1)
                {
                    PS.HeardAnim.Play("HeardAnim");
                    if (typee == 0)
                    {
                        PS.HeardAnim.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = BridaVo.Manager.GetText("youwereheard");
                    }
                    else if (typee == 1)
                    {
                        PS.HeardAnim.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = BridaVo.Manager.GetText("youwereseen");
                    }
                    delayHeard = 30;
                }
        }
    }

    /// <summary>
    /// Slerp rate 5 gives a slow turn while looking around; RotateTowardsCaught uses 25 to face the
    /// player quickly.
    /// </summary>
    void RotateTowards(Vector3 target)
    {
        Quaternion Direction = Quaternion.LookRotation((target - transform.position).normalized);
        transform.rotation = Quaternion.Slerp(transform.rotation, Direction, Time.deltaTime * 5);
    }
    void RotateTowardsCaught(Vector3 target)
    {
        Quaternion Direction = Quaternion.LookRotation((target - transform.position).normalized);
        transform.rotation = Quaternion.Slerp(transform.rotation, Direction, Time.deltaTime * 25);
    }

    public void RandomFootstep()
    {
        footstep.PlayOneShot(footstepClips[Random.Range(0, footstepClips.Length)]);
    }

    /// <summary>
    /// Runs only once, guarded by detected. Anger 35 is above the 20 threshold, so the
    /// investigation that follows is a run.
    /// </summary>
    public void StartChase()
    {
        if (!detected)
        {
            anger = 35;
            HeardNoise(1);
            detected = true;
        }
    }
    /// <summary>
    /// Nothing in this class clears isDown, so the knockout pose persists.
    /// </summary>
    public void HitSleep()
    {
        isIdle = false;
        isWalking = false;
        isDown = true;
    }
    // Update is called once per frame
    void Update()
    {
        checkTimer += Time.deltaTime;

        float dist = Vector3.Distance(transform.position, player.transform.position);

        // Vector3.Angle returns 0 to 180, so the check below admits 70° either side of forward.
        float angle = Vector3.Angle(player.transform.position - transform.position, transform.forward);

        if (delayHeard > 0)
        {
            delayHeard -= Time.deltaTime;
        }

        // Vision is only evaluated within 25 m; beyond that, seesPlayer keeps whatever it was last
        // set to.
        if (dist < 25)
        {
            if (angle >= -70 && angle <= 70)
            {
                //// ### LOOK AT PLAYER ### ///
                RaycastHit hit;

                Vector3 targetPos;

                // A crouching player is aimed at their origin; otherwise the ray aims 0.25 higher.
                if (PS.PMB.isCrouching)
                {
                    targetPos = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
                }
                else
                {
                    targetPos = new Vector3(player.transform.position.x, player.transform.position.y + 0.25f, player.transform.position.z);
                }

                RayCastLookAt.LookAt(targetPos);

                if (seeCheckOut > 1 && !isChasing)
                {
                    seeCheckOut = 0;
                    HeardNoise(1);
                }

                // The range uses the multiplier from the previous sighting, so it is 50 m before
                // the first hit and 15 m after a still, unlit one.
                if (Physics.Raycast(RayCastLookAt.transform.position, RayCastLookAt.transform.TransformDirection(Vector3.forward), out hit, 50 * extraMultiplier, RayCastMask))
                {
                    if (hit.transform.tag == "Player" && !isBlind)
                    {
                        seesPlayer = true;

                        PS.isSeenByNPC = true;

                        // Moving and lit gives 1.5, moving and dark 0.5, still and lit 0.75, still
                        // and dark 0.3.
                        if (PS.PMB.isMoving)
                        {
                            if (PS.isHitByLight)
                            {
                                extraMultiplier = 1.5f;
                            }
                            else
                            {
                                extraMultiplier = 0.5f;
                            }
                        }
                        else
                        {
                            if (PS.isHitByLight)
                            {
                                extraMultiplier = 0.75f;
                            }
                            else
                            {
                                extraMultiplier = 0.3f;
                            }
                        }
                        // Example: a standing player, moving and lit (1.5) at 12 m, is inside the
                        // first band (under 15 m), adding 30 anger and 3 meter per second, so the
                        // meter passes 1 in about 0.33 s. A crouched player, moving and dark
                        // (0.5), has bands at 5, 7.5 and 12.5 m; at 6 m that adds 3.5 anger per
                        // second.
                        if (!PS.PMB.isCrouching)
                        {
                            if (dist < 10 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 20 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 2 * extraMultiplier;
                            }
                            else if (dist < 15 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 10 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 1 * extraMultiplier;
                            }
                            else if (dist < 25 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 5 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 0.5f * extraMultiplier;
                            }
                        }
                        else
                        {
                            if (dist < 10 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 10 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 1f * extraMultiplier;
                            }
                            else if (dist < 15 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 7 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 0.7f * extraMultiplier;
                            }
                            else if (dist < 25 * extraMultiplier)
                            {
                                anger += Time.deltaTime * 3 * extraMultiplier;
                                seeCheckOut += Time.deltaTime * 0.3f * extraMultiplier;
                            }
                        }

                        // Inside 3 m times the multiplier, anger jumps straight to 35.
                        if (dist < 3 * extraMultiplier)
                        {
                            anger = 35;
                        }
                    }
                    else
                    {
                        seesPlayer = false;
                    }
                }
                else
                {
                    seesPlayer = false;
                }
            }
            else
            {
                seesPlayer = false;
            }
        }

        // shot is a latch: once set, this class never clears it, and GetTazed runs only that once.
        if (dist < 5 && !isDown)
        {
            if (seesPlayer)
            {
                if (anger > 10 && !shot)
                {
                    isWalking = false;
                    isIdle = false;
                    isChasing = false;
                    shot = true;
                    player.GetComponent<PlayerScript>().GetTazed(transform, 0);
                }
            }
        }

        // Anger can dip slightly below 0 by the last frame's delta.
        if (anger > 0)
        {
            anger -= Time.deltaTime;
        }
        // The indicator refreshes every 0.2 s: above 20 is red, above 10 yellow, above 0 green,
        // otherwise white with no text.
        if(checkTimer > 0.2f)
        {
            checkTimer = 0;
            if(anger > 20)
            {
                minimapItem.IconColor = Color.red;
				ConcernTxt.color = Color.red;
				ConcernTxt.text = "!";
            }
            else if (anger > 10)
            {
                minimapItem.IconColor = Color.yellow;
				ConcernTxt.color = Color.yellow;
				ConcernTxt.text = "!";
			}
            else if (anger > 0)
            {
                minimapItem.IconColor = Color.green;
				ConcernTxt.color = Color.green;
				ConcernTxt.text = "!";
			}
            else
            {
                minimapItem.IconColor = Color.white;

                ConcernTxt.text = "";
            }
        }


        // The bands are checked nearest first, so only one applies. At 12 m, noise over 0.6 adds
        // 10 anger, and it adds again on every frame the noise stays above the threshold.
        if(dist < 7)
        {
            if (PS.MakeNoise > 0.3f)
            {
                anger += 15;
                HeardNoise(0);
            }
        }
        else if (dist < 15)
        {
            if (PS.MakeNoise > 0.6f)
            {
                anger += 10;
                HeardNoise(0);
            }
        }
        else if (dist < 20)
        {
            if (PS.MakeNoise > 1f)
            {
                anger += 5;
                HeardNoise(0);
            }
        }
        else if (dist < 25)
        {
            if (PS.MakeNoise > 1.5f)
            {
                anger += 5;
                HeardNoise(0);
            }
        }

        // Calm investigation walks at 2.2; anger of 20 or more, or an earlier detection, runs at
        // 5. The first sighting while running reports detection once through GalleryDetected.
        if (heardCheck)
        {
            float distT = Vector3.Distance(transform.position, heardPosSave);

            if(anger < 20 && !detected)
            {
                anim.CrossFade(walkAnim, 0.35f);
                agent.speed = 2.2f;
            }
            else
            {
                anim.CrossFade(runAnim, 0.35f);
                

                agent.speed = 5f;

                if (seesPlayer && !detected)
                {
                    detected = true;
                    PS.GalleryDetected();
                }
            }

            // Within 3 m of the heard spot, it switches to idle with the look animation facing
            // that spot.
            if (distT < 3)
            {
                playLookAnim = true;
                heardCheck = false;
                isIdle = true;
            }
        }



        // Speed 2.2 falls in the walk band and 5 in the run band. Steps fire at 29% and 78% of the
        // clip, and at 99% the clip is rewound and both steps rearmed.
        if (agent.speed > 1.9 && agent.speed < 3)
        {
            float f = anim[walkAnim].normalizedTime;
            if (f >= 0.29f && !stepped1)
            {
                stepped1 = true;
                RandomFootstep();
            }
            if (f >= 0.78f && !stepped2)
            {
                stepped2 = true;
                RandomFootstep();
            }
            if (f >= 0.99f)
            {
                anim[walkAnim].normalizedTime = 0;
                stepped1 = false;
                stepped2 = false;
            }
        }
        else if (agent.speed > 3)
        {
            float f = anim[runAnim].normalizedTime;
            if (f >= 0.29f && !stepped1)
            {
                stepped1 = true;
                RandomFootstep();
            }
            if (f >= 0.78f && !stepped2)
            {
                stepped2 = true;
                RandomFootstep();
            }
            if (f >= 0.99f)
            {
                anim[runAnim].normalizedTime = 0;
                stepped1 = false;
                stepped2 = false;
            }
        }


		// Idle holds speed at 0 and counts up to StopDuration, then clears the look flag and heads
		// to the next waypoint.
		if (isIdle)
		{
            if (!playLookAnim)
            {
                anim.CrossFade(idleAnim, 0.3f);
            }
            else
            {
                anim.CrossFade(lookAnim, 0.3f);
                RotateTowards(heardPosSave);

            }
			durationTime += Time.deltaTime;
			agent.speed = 0;

			if (durationTime > StopDuration)
			{
                playLookAnim = false;
				durationTime = 0;
				NextPoint();
			}
		}

        // Placed after the idle and hearing blocks so its zero speed and knockout clip win for
        // this frame.
        if (isDown)
        {
            anim.CrossFade(knockOutAnim, 0.3f);
            agent.speed = 0;

        }

        // Runs every frame after the latch: it mutes footsteps, hides TaserPants, plays the shoot
        // clip and snaps round to face the player.
        if (shot)
        {
            if (!detected)
            {
                detected = true;
                PS.GalleryDetected();
            }
            footstep.volume = 0f;
            TaserPants.SetActive(false);
            anim.CrossFade(shootAnim, 0.2f);
            agent.speed = 0;
            RotateTowardsCaught(player.transform.position);
        }

		if (isWalking && !isDown)
		{
			anim.CrossFade(walkAnim, 0.3f);
			float dist1 = Vector3.Distance(transform.position, pointsWalk[currentPoint].transform.position);
			agent.speed = 2.2f;
			// Arrival is within 2 m of the current waypoint, which hands over to the idle
			// countdown next frame.
			if (dist1 < 2f)
			{
				isWalking = false;
				isIdle = true;
			}
		}


		if (shown)
		{
			minimapItem.Size = 30;
		}
		else
		{
			minimapItem.Size = 0;
		}


		// The guard becomes shown, with highlight and a minimap icon of size 30, when within
		// detectNPCDistance or when playerSees is set, but only while the player's motor component
		// is enabled.
		if (dist < PS.invScript.detectNPCDistance || playerSees)
		{
			if (!shown && PS.PMB.enabled)
			{
				shown = true;
				highlight.highlighted = true;

			}
		}

		// It hides again only after timeDetect seconds spent continuously beyond the distance,
		// because any frame back inside resets the count.
		if (dist > PS.invScript.detectNPCDistance)
		{
			if (shown)
			{
				timeAdd += Time.deltaTime;

				if (timeAdd > PS.invScript.timeDetect)
				{
					timeAdd = 0;
					shown = false;
					highlight.highlighted = false;
				}
			}
		}
		else
		{
			timeAdd = 0;
		}
	}
}
