/*
 * When the player enters this trigger, it disables the player's PlayerMotorBehavior and pulls the
 * player toward sitPos at 10 units per second on every later frame; nothing here releases the
 * player.
 */
using UnityEngine;

public class SitInTest : MonoBehaviour 
{
	private bool isIn;
	public Transform sitPos;
	public Transform playerr;

	void Start () 
	{
		
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player")
		{
			playerr = other.transform;
			other.gameObject.GetComponent<PlayerMotorBehavior>().enabled = false;
			isIn = true;
		}
	}

	void Update () 
	{
		if (isIn == true)
			playerr.position = Vector3.MoveTowards (playerr.position, sitPos.position, Time.deltaTime * 10);
	}
}
