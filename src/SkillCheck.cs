/*
 * On enable, shows objectSkill and, when the SPrefs value stored under learnedPref reaches
 * learnedInt, marks the linked SelectSkill as learned and tints its image blue; the flag is never
 * cleared here.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillCheck : MonoBehaviour 
{
	public PlayerScript PS;
	public GameObject objectSkill;
	public  string requiredPrefs = "x";
	public int requiredPrefNr = 1;
	public SelectSkill SS;
	public string learnedPref;
	public int learnedInt;
	public Image skillImage;

	void OnEnable()
	{
        objectSkill.SetActive(true);
		SkillRefresh ();

	}

	public void SkillRefresh()
	{
		if (SPrefs.GetInt(learnedPref) >= learnedInt)
		{
			SS.learned = true;
			skillImage.color = new Color32 (61, 166, 255, 225);
		}
	}

}
