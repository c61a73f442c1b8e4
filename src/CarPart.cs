/*
 * A removable car part. In Start it saves its local position, tags itself CarPart and turns its
 * collider off while locked. A valuable part builds itemPref and starts hidden when that key
 * stores 1 or more. A part unlocks when another part's UnlockParts reaches it, or when all of its
 * screw objects are inactive. Dismantle records valuable parts, hides the part and unlocks the
 * parts that depend on it, and Update wiggles the part while isDismantling.
 */
using UnityEngine;
using HighlightPlus;

public class CarPart : MonoBehaviour 
{
	[HideInInspector]
	public HighlightEffect highlightt;
	float highlightOff;
	public bool isUnlocked;
	public string item_name;
	public float item_weight;
	public int item_value;
	public int item_array;
	[HideInInspector]
	public string item_type;
	public bool isJunk;
	public bool isValueable;
	public bool needCarLifted;
	public CarPart[] PartsToUnlock;
	public bool screws;
	int screwsOff;
	public GameObject[] screwsObjs;
	float checkScrews;
	public GameObject[] ObjectsToDisableToo;
	public Vector3 moveAmount;
	Vector3 savePos;
	Vector3 movePos;
	public bool isDismantling;
	public float dismantleOff;
	public string itemPref;
	public int dismantleTime = 70;
	public bool dismantleMove;
	public bool dismantleRotate;
	public int dismantleMoveInt;
	[HideInInspector]
	public Color32 colorBlue;
	[HideInInspector]
	public Color32 colorRed;
	GameManager GM;
	
	void Start()
	{
		highlightt = gameObject.GetComponent<HighlightEffect>();
		savePos = transform.localPosition;
		movePos = new Vector3(savePos.x + moveAmount.x, savePos.y + moveAmount.y, savePos.z + moveAmount.z);
		colorBlue = highlightt.outlineColor;
		// Used as the outline colour when removal is blocked. colorBlue keeps the effect's
		// starting outline colour.
		colorRed = new Color32(245,89,89,255);
		GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		
		// With the collider off, a locked part cannot be hit by the camera ray.
		if(!isUnlocked)
		{
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}
		
		gameObject.tag = "CarPart";
		
		if(isJunk)
		{
			item_type = "junk";
		}
		
		// This check runs after isJunk, so a part with both flags gets the valuable type.
		if(isValueable)
		{
			item_type = "car_part_type_value";
			// For example, item_name "door" with item_array 2 gives the key "carpart_door_2". Two
			// parts that share both values share one key.
			itemPref = "carpart_" + item_name + "_" + item_array.ToString();
			if(SPrefs.GetInt(itemPref) >= 1)
			{
				gameObject.SetActive(false);
				UnlockParts();
				if(screwsObjs.Length != 0)
				{
					foreach(GameObject screwObj in screwsObjs)
					{
						screwObj.SetActive(false);
					}
				}
			}
		}
	}
	
	public void UnlockThisPart()
	{
		isUnlocked = true;
		gameObject.GetComponent<MeshCollider>().enabled = true;
	}
	
	public void UnlockParts()
	{
		if(PartsToUnlock.Length != 0)
		{
			foreach(CarPart partScript in PartsToUnlock)
			{
				partScript.UnlockThisPart();
			}
		}

		if(ObjectsToDisableToo.Length != 0)
		{
			foreach(GameObject obj in ObjectsToDisableToo)
			{
				obj.SetActive(false);
			}
		}
	}
	
	public void Dismantle()
	{
		if(isValueable)
		{
			SPrefs.SetInt(itemPref, 1);
		}
		gameObject.SetActive(false);
		UnlockParts();
	}
	
	void Update()
	{
		if(isDismantling)
		{
			// CarDisassembly sets dismantleOff back to 0 every frame while the key is held. The
			// 0.2 second timeout below therefore fires only after the hold stops, and then the
			// part snaps back to its saved position.
			dismantleOff += Time.deltaTime;
			if(dismantleMove)
			{
				// dismantleMoveInt values 0 to 5 pick +right, -right, +up, -up, +forward or
				// -forward at 0.02 units per second. Any other value moves nothing.
				if(dismantleMoveInt == 0)
				{
					transform.position = transform.position + transform.right * Time.deltaTime * 0.02f;
				}
				if(dismantleMoveInt == 1)
				{
					transform.position = transform.position - transform.right * Time.deltaTime * 0.02f;
				}
				if(dismantleMoveInt == 2)
				{
					transform.position = transform.position + transform.up * Time.deltaTime * 0.02f;
				}
				if(dismantleMoveInt == 3)
				{
					transform.position = transform.position - transform.up * Time.deltaTime * 0.02f;
				}
				if(dismantleMoveInt == 4)
				{
					transform.position = transform.position + transform.forward * Time.deltaTime * 0.02f;
				}
				if(dismantleMoveInt == 5)
				{
					transform.position = transform.position - transform.forward * Time.deltaTime * 0.02f;
				}
			}
			
			if(dismantleRotate)
			{
				// Spins the part at 250 degrees per second about its negative local right axis.
				transform.Rotate(-Vector3.right * Time.deltaTime * 250);
			}
				
			if(dismantleOff > 0.2f)
			{
				isDismantling = false;
				dismantleOff = 0;
				transform.localPosition = savePos;
			}
		}
		else
		{
			// Outside a removal, the part is pinned to its saved local position every frame.
			transform.localPosition = savePos;
		}
		if(!isUnlocked)
		{
			if(screwsObjs.Length != 0)
			{
				// Screws are polled every half second instead of every frame.
				checkScrews += Time.deltaTime;
				if(checkScrews > 0.5f)
				{
					checkScrews = 0;
					screwsOff = 0;
					foreach(GameObject screw in screwsObjs)
					{
						if(!screw.activeInHierarchy)
						{
							screwsOff += 1;
						}
					}
					// Every screw must be inactive in the hierarchy. With 4 screws, all 4 must be
					// off.
					if(screwsOff >= screwsObjs.Length)
					{
						isUnlocked = true;
						gameObject.GetComponent<MeshCollider>().enabled = true;
					}
				}
			}
		}
		if(highlightt.highlighted == true)
		{
			highlightOff += Time.deltaTime;
			if(highlightOff > 0.15f)
			{
				highlightOff = 0;
				highlightt.highlighted = false;
			}
		}
	}
}
