/*
 * At start, this object hides itself when the pref stores 0, unless spawnRegardless is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckIfHasCar : MonoBehaviour 
{
	public string pref;
	public bool spawnRegardless;
	public GameObject Suspension;
	
	void Start()
	{
		if(!spawnRegardless)
		{
			if(SPrefs.GetInt(pref) == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				StartCoroutine(SuspensionOff());
			}
		}
		else
		{
			StartCoroutine(SuspensionOff());
		}
	}
	
	/// <summary>
	/// Suspension is turned off only after 0.25 seconds, not in the same frame.
	/// </summary>
	public IEnumerator SuspensionOff()
	{
		yield return new WaitForSeconds(0.25f);
		Suspension.SetActive(false);
	}
}
