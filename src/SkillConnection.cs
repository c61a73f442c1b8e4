/*
 * Unlocks or locks the skills that follow one skill in the tree, depending on whether that skill
 * is learned. Each nextSkill entry must carry SelectSkill and CanvasGroup components on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillConnection : MonoBehaviour {
	public SelectSkill skillScript;
	private CanvasGroup thisGroup;
	public Image[] nextSkill;

	void Start()
	{
		thisGroup = this.gameObject.GetComponent<CanvasGroup>();
	}
	public void CheckIf()
	{
		// If the source skill is learned, every next skill becomes learnable and fully visible;
		// those not yet learned turn white, and learned ones keep their color. Otherwise each is
		// grayed, its icon fades to alpha 25, and it is made unlearnable.
		if (skillScript.learned == true)
		{
			foreach (Image nextSkillImg in nextSkill)
			{
				if (nextSkillImg.gameObject.GetComponent<SelectSkill> ().learned == false) 
				{
					nextSkillImg.color = Color.white;
					nextSkillImg.gameObject.GetComponent<SelectSkill> ().skillImage.color = Color.white;
				}
                nextSkillImg.GetComponent<CanvasGroup>().alpha = 1;
				nextSkillImg.gameObject.GetComponent<SelectSkill> ().can_learn = true;
			}
		} 
		else 
		{
			foreach (Image nextSkillImg in nextSkill)
			{
				nextSkillImg.color = Color.gray;
                nextSkillImg.GetComponent<CanvasGroup>().alpha = 1;
                nextSkillImg.gameObject.GetComponent<SelectSkill> ().skillImage.color = new Color32 (255, 255, 255, 25);
				nextSkillImg.gameObject.GetComponent<SelectSkill> ().can_learn = false;
			}
		}
	}
}
