/*
 * A left click, allowed at most once per 0.15 seconds, calls ClickedRight while an object tagged
 * Car_Alarm_Arrow is inside this trigger, and Failure otherwise.
 */
using System.Collections;
using UnityEngine;

public class CheckIfArrowOn : MonoBehaviour
{
	public bool arrowIsOn;
	public CarAlarmMinigame carAlarmMinigame;
	bool canClick = true;

	/// <summary>
	/// Coroutines stop when the object is disabled, which could leave canClick false, so it is
	/// reset here.
	/// </summary>
	private void OnEnable()
	{
		canClick = true;
	}

	public IEnumerator DelayClick()
	{
		canClick = false;
		yield return new WaitForSeconds(0.15f);
		canClick = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Car_Alarm_Arrow")
		{
			arrowIsOn = true;
		}
	}

	private void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(canClick)
			{
				StartCoroutine(DelayClick());
				if(arrowIsOn == true)
				{
					carAlarmMinigame.ClickedRight();
				}
				else
				{
					carAlarmMinigame.Failure();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "Car_Alarm_Arrow")
		{
			arrowIsOn = false;
		}
	}
}
