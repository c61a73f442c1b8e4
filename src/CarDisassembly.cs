/*
 * Runs the car part-removal mode. EditEngine switches from the whole car to a free-look camera and
 * turns on every collected part collider, and Exit reverses this. GetCarParts starts from Start,
 * waits half a second, then collects the MeshColliders of objects tagged CarPart and turns them
 * off until edit mode begins. While the player's isDismantlingCar flag is set, Update casts a
 * 1-unit ray from the camera, fills the info panel for an unlocked CarPart, and times a removal.
 * When a removal completes, Update calls the part's Dismantle and then GM.CheckCarPartItems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrisaRio.InputManager;

public class CarDisassembly : MonoBehaviour
{
	public GameObject CarObj;
	public GameObject CarSuspension;
	public GameObject Colliders;
	public GameObject FreeCam;
	FreelookCamera freelookScript;
	Rigidbody freeCamRigid;
	SphereCollider colliderCam;
	public LayerMask mask;
	public Transform camPos;
	public Text partName;
	public Text partType;
	public Text partWeight;
	public Text dismantleTxt;
	public Text buttonTxt;
	public Text valueTxt;
	public float dismantledPercent;
	public List<MeshCollider> collidersDismantleParts;
	PlayerScript PS;
	GameManager GM;

	public AudioSource unscrewSource;
	public AudioClip[] clipsUnscrew;

	bool playedSound;

	public CanvasGroup canvPartObj;
	public bool displayPartInfo;

	public BoxCollider DismantleEngineCollider;
	public Moveliftcar liftScript;

	bool canDismantle;
	public bool isDoingIt;
	public AudioSource dismantleSound;

	CarPart savePart;

	/// <summary>
	/// FindGameObjectWithTag returns null when no object has the tag, so both the Player and
	/// GameManager objects must exist before this runs.
	/// </summary>
	void Start()
	{
		PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		GM.carDismantleScript = this;
		freelookScript = FreeCam.GetComponent<FreelookCamera>();
		freeCamRigid = freelookScript.gameObject.GetComponent<Rigidbody>();
		colliderCam = freelookScript.gameObject.GetComponent<SphereCollider>();
		StartCoroutine(GetCarParts());
	}

	/// <summary>
	/// The wait gives CarPart.Start time to tag itself CarPart. FindGameObjectsWithTag finds only
	/// active objects, so parts already hidden as removed are never collected.
	/// </summary>
	public IEnumerator GetCarParts()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject[] partsObjs = GameObject.FindGameObjectsWithTag("CarPart");
		for(int i = 0; i < partsObjs.Length; i++)
		{
			collidersDismantleParts.Add(partsObjs[i].GetComponent<MeshCollider>());
		}
		foreach(MeshCollider col in collidersDismantleParts)
		{
			col.enabled = false;
		}
	}

	public void EditEngine()
	{
		// Turning the panel off and then on makes its components run their disable and enable
		// callbacks again.
		canvPartObj.gameObject.SetActive(false);
		canvPartObj.gameObject.SetActive(true);
		DismantleEngineCollider.enabled = false;
		Colliders.SetActive(true);
		CarObj.SetActive(false);
		CarSuspension.SetActive(true);
		PS.CarEditMode(true, FreeCam.transform);
		FreeCam.SetActive(true);
		foreach(MeshCollider col in collidersDismantleParts)
		{
			col.enabled = true;
		}
	}

	public void Exit()
	{
		canvPartObj.gameObject.SetActive(false);
		DismantleEngineCollider.enabled = true;
		Colliders.SetActive(false);
		CarObj.SetActive(true);
		CarSuspension.SetActive(false);
		PS.CarEditMode(false, null);
		FreeCam.SetActive(false);
		displayPartInfo = false;
		foreach(MeshCollider col in collidersDismantleParts)
		{
			col.enabled = false;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Alpha moves 3 per second, so a full fade in or out takes about a third of a second.
		if(displayPartInfo)
		{
			if(canvPartObj.alpha < 1)
			{
				canvPartObj.alpha += Time.deltaTime * 3;
			}
		}
		else
		{
			if(canvPartObj.alpha > 0)
			{
				canvPartObj.alpha -= Time.deltaTime * 3;
			}
		}

		if(PS.isDismantlingCar)
		{
			// While free-look is on, the camera is a non-kinematic body with its sphere collider,
			// so it collides with the car. During a removal it is kinematic, so physics does not
			// fight the LookAt below.
			if(freelookScript.enabled)
			{
				freeCamRigid.isKinematic = false;
				colliderCam.enabled = true;
			}
			else
			{
				colliderCam.enabled = false;
				freeCamRigid.isKinematic = true;
			}

			// Releasing Interact cancels a removal in progress and restores free-look.
			if(InputController.GetKeyActionIsUp("Interact"))
			{
				freelookScript.enabled = true;
				playedSound = false;
				unscrewSource.Stop();
				dismantledPercent = 0;
				isDoingIt = false;
			}


			// Progress rises by dismantleTime per second. With CarPart's default of 70, reaching
			// 100 takes about 100 / 70 ≈ 1.43 seconds. Zeroing dismantleOff every frame keeps the
			// part's wiggle in CarPart.Update from timing out while the key is held.
			if(isDoingIt)
			{
				dismantledPercent += Time.deltaTime * savePart.dismantleTime;
				freelookScript.enabled = false;
				freelookScript.transform.LookAt(savePart.transform.position);
				savePart.isDismantling = true;
				savePart.dismantleOff = 0;
				if(!playedSound)
				{
					playedSound = true;
					// The int overload of Random.Range excludes its maximum, so any clip in the
					// array can be picked.
					unscrewSource.clip = clipsUnscrew[Random.Range(0, clipsUnscrew.Length)];
					unscrewSource.Play();
				}
				if(dismantledPercent >= 100)
				{
					playedSound = false;
					isDoingIt = false;
					dismantledPercent = 0;
					unscrewSource.Stop();
					savePart.Dismantle();
					dismantleSound.Play();
					GM.CheckCarPartItems();
				}
			}

			if (Physics.Raycast(FreeCam.transform.position, FreeCam.transform.TransformDirection(Vector3.forward), out RaycastHit hit, 1f, mask))
			{
				if(hit.transform.tag == "CarPart")
				{
					CarPart script = hit.transform.GetComponent<CarPart>();
					if(script.isUnlocked)
					{
						displayPartInfo = true;
						script.highlightt.highlighted = true;
						partName.text = BridaVo.Manager.GetText(script.item_name);
						partType.text = BridaVo.Manager.GetText(script.item_type);
						// Shows the locker total after adding this part. With 20 kg stored, a 5 kg
						// part and a 50 kg maximum, it reads "+5kg (25/50kg)".
						if(script.item_weight > 0)
						{
							partWeight.text = "<color=cyan>+</color>" + script.item_weight.ToString() + "kg (" + (GM.currentKgsLocker + script.item_weight).ToString() + "/" + GM.maxWeightLocker.ToString() + "kg)";
						}
						else
						{
							partWeight.text = "-";
						}
						if(PS.canSeeValue == 0)
						{
							valueTxt.text = "?";
						}
						else
						{
							valueTxt.text = script.item_value.ToString() + "$";
						}
						// The comparison is strict. With 45 kg stored and a 5 kg part against a 50
						// kg maximum, 50 < 50 fails, so no_place_in_locker is shown.
						if(GM.currentKgsLocker + script.item_weight < GM.maxWeightLocker)
						{
							// The lift state must match the part: parts that need a lift require
							// the car raised, and all other parts require it lowered.
							if(script.needCarLifted)
							{
								if(liftScript.isLifted)
								{
									dismantleTxt.text = Mathf.RoundToInt(dismantledPercent).ToString() + "%";
									canDismantle = true;
									buttonTxt.text = BridaVo.Manager.GetText("e_remove_part");
								}
								else
								{
									dismantleTxt.text = "";
									canDismantle = false;
									buttonTxt.text = BridaVo.Manager.GetText("need_lifted");
								}
							}
							else
							{
								if(!liftScript.isLifted)
								{
									dismantleTxt.text = Mathf.RoundToInt(dismantledPercent).ToString() + "%";
									canDismantle = true;
									buttonTxt.text = BridaVo.Manager.GetText("e_remove_part");
								}
								else
								{
									dismantleTxt.text = "";
									canDismantle = false;
									buttonTxt.text = BridaVo.Manager.GetText("need_unlifted");
								}
							}
						}
						else
						{
							dismantleTxt.text = "";
							canDismantle = false;
							buttonTxt.text = BridaVo.Manager.GetText("no_place_in_locker");
						}
						if(canDismantle)
						{
							script.highlightt.outlineColor = script.colorBlue;
						}
						else
						{
							script.highlightt.outlineColor = script.colorRed;
						}
						// A removal can only start on the frame Interact goes down, and only for a
						// part that passed every check above.
						if(InputController.GetKeyActionIsDown("Interact"))
						{
							if(canDismantle)
							{
								savePart = script;
								isDoingIt = true;
							}
						}
					}
					else
					{
						freelookScript.enabled = true;
						unscrewSource.Stop();
						playedSound = false;
						dismantledPercent = 0;
						displayPartInfo = false;
					}
				}
				else
				{
					freelookScript.enabled = true;
					unscrewSource.Stop();
					playedSound = false;
					dismantledPercent = 0;
					displayPartInfo = false;
				}
			}
			else
			{
				freelookScript.enabled = true;
				unscrewSource.Stop();
				dismantledPercent = 0;
				displayPartInfo = false;
			}
			if(Input.GetKeyDown(KeyCode.Tab))
			{
				Exit();
			}
		}
	}
}
