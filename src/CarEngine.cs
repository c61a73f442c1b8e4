/*
 * Switches two colliders on or off each frame from the door, lift and dismantling state. The
 * engine collider is on only with the door open, not dismantling, and the lift fully down and not
 * moving. The suspension plane is on only when the car is lifted, not moving and not being
 * dismantled.
 */
using UnityEngine;
using HighlightPlus;
using BrisaRio.InputManager;

public class CarEngine : MonoBehaviour 
{
	[HideInInspector]
	public HighlightEffect highlightt;
	float highlightOff;
	public Door doorScript;
	BoxCollider thisCol;
	public BoxCollider suspensionPlane;
	public Moveliftcar liftScript;
	PlayerScript PS;
	public string engineName;
	
	void Start()
	{
		thisCol = gameObject.GetComponent<BoxCollider>();
		highlightt = gameObject.GetComponent<HighlightEffect>();
		PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		// From here on, engineName holds the text GetText returned for the key set in the
		// inspector.
		engineName = BridaVo.Manager.GetText(engineName);
	}
	
	void Update()
	{
		if(doorScript.isOpen && !PS.isDismantlingCar && !liftScript.isLifted && !liftScript.goingDown && !liftScript.goingUp)
		{
			thisCol.enabled = true;
		}
		else
		{
			thisCol.enabled = false;
		}
		if(!PS.isDismantlingCar && liftScript.isLifted && !liftScript.goingDown && !liftScript.goingUp)
		{
			suspensionPlane.enabled = true;
		}
		else
		{
			suspensionPlane.enabled = false;
		}
		// The highlight clears 0.15 seconds after it is set, so a caller must set it again every
		// frame to keep the outline showing.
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
