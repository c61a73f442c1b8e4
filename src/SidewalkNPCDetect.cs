/*
 * Gives a watcher NPC a concern level from 0 to 40. Concern rises while a ray cast forward from
 * RaycastLook hits the player during an illegal act, and it decays otherwise. High concern, or a
 * loud break within 25 units, starts a police chase through PlayerScript. Concern is shown as a
 * colored "!" on a TextMesh and on a minimap icon when one is set. The ray is re-aimed at the
 * player after each cast, so each cast uses the aim from the previous frame.
 */
using UnityEngine;

public class SidewalkNPCDetect : MonoBehaviour
{
	private GameObject player;
	private GameObject car;

	public PlayerScript PS;
    public int minimapSize = 16;

	public Transform RaycastLook;
	public Transform RaycastLook2;

	public LayerMask mask;
	public float concern;
	public TextMesh ConcernTxt;
    public bl_MiniMapItem minimapItem;
    public bool Spot_Car = true;

	private float loseTime;
	public bool seeingIllegal;
	private float callPolice;
	private float illegalOff;
	public bool seeingCar;

    private Color colorNeutral;

    void Start()
	{
        colorNeutral = new Color32(159, 159, 159, 255);
        player = GameObject.FindGameObjectWithTag("Player");
		car = GameObject.FindGameObjectWithTag("Car");
		PS = player.GetComponent<PlayerScript>();
	}


	void Update()
	{
		// Every 0.25 seconds the seeing flags are cleared. A raycast hit must set seeingIllegal
		// again, or concern decays at 2 per second.
		illegalOff += Time.deltaTime;
		if (illegalOff > 0.25f)
		{
			illegalOff = 0;
			seeingIllegal = false;
			seeingCar = false;
		}
		if (seeingIllegal == false)
		{
			if (concern > 0)
				concern -= Time.deltaTime * 2;
		}

		float distance = Vector3.Distance(this.transform.position, player.transform.position);
		float distanceCar = Vector3.Distance(this.transform.position, car.transform.position);

		// A loud break near this NPC adds 30 concern and starts the chase at once.
		if (distance < 25 && PS.brokeLoud == true && PS.isPoliceChase == false)
		{
			concern += 30;
			PS.StartPoliceChase (1, null);
		}

        if (concern > 40)
            concern = 40;

		// At 30 or more with no chase running, time accumulates and the chase starts after more
		// than 1 second. With the cap at 40, a value such as 35 stays in this band until decay
		// brings it under 30.
		if (concern >= 30 && PS.isPoliceChase == false)
		{
			callPolice += Time.deltaTime;
			if (callPolice > 1f)
			{
				PS.StartPoliceChase (1, null);
				callPolice = 0;
			}
		}
			
		// Display bands are: up to 1 blank and gray, below 10 green, below 30 yellow, and 30 or
		// more red.
		if (concern <= 1)
		{
			ConcernTxt.text = "";
            if(minimapItem != null)
                minimapItem.IconColor = colorNeutral;
		}

        

        else if (concern < 10)
		{
			ConcernTxt.text = "!";
			ConcernTxt.color = Color.green;
            if (minimapItem != null)
                minimapItem.IconColor = Color.green;

        }

        else if (concern < 30)
		{
			ConcernTxt.text = "!";
			ConcernTxt.color = Color.yellow;
            if (minimapItem != null)
                minimapItem.IconColor = Color.yellow;

        }

        else if (concern >= 30)
		{
			ConcernTxt.text = "!";
			ConcernTxt.color = Color.red;
            if (minimapItem != null)
                minimapItem.IconColor = Color.red;
		}



        
        if (minimapItem != null)
        {
            minimapItem.Size = 30;
        }
        
        if (distance < 25)
		{
			// Vector3.Angle returns 0 to 180, so this is a 70 degree half-cone in front, limited
			// to players within 25 units.
			var angle = Vector3.Angle(player.transform.position - this.transform.position, this.transform.forward);

			if (angle >= -70f && angle <= 70f) 
			{
				Vector3 targetpoint;

				// A standing player is aimed at 0.25 above the pivot, a crouching one at the
				// pivot.
				if (PS.PMB.isCrouching == true)
				{
					targetpoint = new Vector3 (player.transform.position.x, player.transform.position.y, player.transform.position.z); // The main position for player viewing
				}
				else
				{
					targetpoint = new Vector3 (player.transform.position.x, player.transform.position.y + 0.25f, player.transform.position.z); // The main position for player viewing
				}

                RaycastHit hit;
				// The ray follows RaycastLook's current forward, which was aimed on the previous
				// frame, reaches up to the player's detectDistance and is filtered by mask.
				if (Physics.Raycast (RaycastLook.transform.position, RaycastLook.transform.TransformDirection (Vector3.forward), out hit, PS.detectDistance, mask)) 
				{
                    if (hit.transform.tag == "Player" && PS.illegal == true)
                    {
                        PS.wasSeenIllegal = true;
                        PS.isSeenByNPC = true;

                        // Concern rises at four times concernOtherAI per second while this holds.
                        concern += Time.deltaTime * PS.concernOtherAI * 4;
                        seeingIllegal = true;
                    }

				}

				RaycastLook.LookAt (targetpoint);

			}
		}
	}
}
