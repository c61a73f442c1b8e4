/*
 * Carries the player over a climbable in three timed stages. ClimbIvy1 hides the hands, saves and
 * clears crouch, disables PMB and PCB, and starts GetIn. GetIn turns on moving1, moving2 and
 * moving3 for 0.5, 0.6 and 1.15 seconds in turn. Update eases the player toward Move1, Move2 and
 * Move3 and toward the target yaw. GetIn then restores control, camera yaw and crouch.
 */
using UnityEngine;
using System.Collections;

public class ClimbIvy : MonoBehaviour
{
	public Transform Move1;
	public Transform Move2;
	public Transform Move3;
	[HideInInspector]
	public PlayerScript PS;
	[HideInInspector]
	public Transform playerTransform;
	bool moving1;
	bool moving2;
	bool moving3;

	[HideInInspector]
	public Transform camObj;

	public AudioClip[] MovementSound;

	bool wasCrouched;

	Quaternion rotatePlayer;

	public float actualRotate;
	public float addToRotate;

	public bool is_ladder;
	
	void Start()
	{
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		PS = playerTransform.gameObject.GetComponent<PlayerScript>();
		camObj = PS.cam;
		// The target yaw is this object's yaw plus an offset. A yaw of 90 with addToRotate 180
		// gives 270.
		actualRotate = transform.eulerAngles.y;
		actualRotate += addToRotate;
		gameObject.tag = "Ivy_Climb";
	}

	public void ClimbIvy1()
	{
		PS.hideHands = true;
		// Crouch is saved and cleared for the climb, then restored at the end of GetIn.
		wasCrouched = PS.PMB.isCrouching;
		PS.PMB.isCrouching = false;
		PS.PMB.enabled = false;
		PS.PCB.enabled = false;
		PS.StartCameraStraight();
		StartCoroutine(GetIn());
	}

	public IEnumerator GetIn()
	{
		moving1 = true;
		yield return new WaitForSeconds(0.5f);
		moving1 = false;
		moving2 = true;
		yield return new WaitForSeconds(0.6f);
		moving2 = false;
		moving3 = true;
		yield return new WaitForSeconds(1.15f);
		PS.InteractDelayed();
		PS.straightenCamera = false;
		moving3 = false;
		PS.PMB.enabled = true;
		PS.PCB.ResetCamRot();
		// The body's yaw is read before PCB is turned back on, then passed to SetYaw so the camera
		// faces where the body ended up.
		float _speed = PS.transform.localEulerAngles.y;
		PS.PCB.enabled = true;
		PS.PCB.SetYaw(_speed);
		PS.hideHands = false;
		if(wasCrouched)
		{
			PS.PMB.isCrouching = true;
		}
	}

	public void Update()
	{
		if(moving1)
		{
			// A Lerp with a Time.deltaTime factor covers about that fraction of the remaining
			// distance each frame, about 1.7% at 60 fps. The player slows near each point and may
			// not reach it before the next stage starts.
			playerTransform.position = Vector3.Lerp(playerTransform.position, Move1.transform.position, Time.deltaTime);
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.Euler(new Vector3(0, actualRotate, 0)), Time.deltaTime * 3);
			PS.cam.transform.localRotation = Quaternion.Lerp(PS.cam.transform.localRotation, Quaternion.Euler(0, 0, PS.cam.transform.localRotation.z), Time.deltaTime * 3);
		}
		if(moving2)
		{
			playerTransform.position = Vector3.Lerp(playerTransform.position, Move2.transform.position, Time.deltaTime);
			// A pitch of -30 tilts the camera upward during the middle stage. The first and last
			// stages bring it back to level.
			PS.cam.transform.localRotation = Quaternion.Lerp(PS.cam.transform.localRotation, Quaternion.Euler(-30, 0, PS.cam.transform.localRotation.z), Time.deltaTime * 2);
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.Euler(new Vector3(0, actualRotate, 0)), Time.deltaTime * 3);
		}
		if(moving3)
		{
			playerTransform.position = Vector3.Lerp(playerTransform.position, Move3.transform.position, Time.deltaTime);
			PS.cam.transform.localRotation = Quaternion.Lerp(PS.cam.transform.localRotation, Quaternion.Euler(0, 0, PS.cam.transform.localRotation.z), Time.deltaTime * 2);
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.Euler(new Vector3(0, actualRotate, 0)), Time.deltaTime * 3);
		}
	}
}
