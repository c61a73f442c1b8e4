/*
 * On enable, the price shows and the button works when the stored value is at least
 * requiredPrefInt. Otherwise Locked shows and the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckShopItem : MonoBehaviour 
{
	public string requiredPrefName;
	public int requiredPrefInt;
	public GameObject Price;
	public GameObject Locked;
	public Button button;
	
	void OnEnable()
	{
		if(SPrefs.GetInt(requiredPrefName) >= requiredPrefInt)
		{
			Price.SetActive(true);
			Locked.SetActive(false);
			button.interactable = true;
		}
		else
		{
			Price.SetActive(false);
			Locked.SetActive(true);
			button.interactable = false;
		}
	}
}
