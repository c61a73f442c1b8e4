/*
 * Each time this object is enabled, it shows each entry in Objs only when the matching Prefs key
 * stores 1. Prefs must be at least as long as Objs.
 */
using UnityEngine;

public class CheckIfDiscovered : MonoBehaviour 
{
	public GameObject[] Objs;
	public string[] Prefs;
	
	void OnEnable()
	{
		for(int i = 0; i < Objs.Length; i++)
		{
			if(SPrefs.GetInt(Prefs[i]) == 1)
			{
				Objs[i].SetActive(true);
			}
			else
			{
				Objs[i].SetActive(false);
			}
		}
	}
}
