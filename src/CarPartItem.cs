/*
 * For a part whose item_pref key stores 1, CheckIfHas makes a copy of the locker button under GM's
 * garage holder, registers it and adds add_weight to the locker total. AddKGs adds only the
 * weight.
 */
using UnityEngine;

public class CarPartItem : MonoBehaviour 
{
	public string item_pref;
	public GameObject item_button;
	public float add_weight;
	GameManager GM;
	
	void Start()
	{
		GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	public void CheckIfHas()
	{
		if(SPrefs.GetInt(item_pref) == 1)
		{
			GameObject obj = Instantiate(item_button);
			// Assigning parent keeps the world transform, so the scale is reset to match the
			// template.
			obj.transform.parent = GM.garageContentHolder.transform;
			obj.transform.localScale = item_button.transform.localScale;
			obj.SetActive(true);
			GM.GarageLockerButtons.Add(obj);
			GM.currentKgsLocker += add_weight;
			
			obj.GetComponent<SelectGarageItem>().item_pref = item_pref;
		}
	}
	
	public void AddKGs()
	{
		if(SPrefs.GetInt(item_pref) == 1)
		{
			GM.currentKgsLocker += add_weight;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
