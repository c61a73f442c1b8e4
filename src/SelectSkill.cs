/*
 * A skill icon on a skill page. When enabled it asks the Skill_Manager whether its skill index is
 * learned and tints the outline light blue if so, white if not. A click passes the icon to the
 * SkillPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectSkill : MonoBehaviour
{
    public int array_skill;
    Skill_Manager skillMgr;
    public bool learned;

    public SkillPage SkillPageScript;
    public Image haloImage;
    public Image skillImage;
    public Image skillOutline;
    UnityEngine.Color32 learnedColor;

    public bool can_learn;

    /// <summary>
    /// The manager is looked up on every enable, before CheckIfLearned uses it.
    /// </summary>
    private void OnEnable()
    {
        learnedColor = new UnityEngine.Color32(102, 187, 255, 255);
        skillMgr = GameObject.FindGameObjectWithTag("SkillManager").GetComponent<Skill_Manager>();
        CheckIfLearned();
    }

    /// <summary>
    /// learned is only ever set to true here. A failed check changes the outline colour but leaves
    /// learned as it was.
    /// </summary>
    public void CheckIfLearned()
    {
        if (skillMgr.Check_If_Skill_Learned_Array(array_skill)) {
            learned = true;
            skillOutline.color = learnedColor;
        }
        else {
            skillOutline.color = UnityEngine.Color.white;
        }
    }


    public void SelectedSkill()
    {
        SkillPageScript.SelectSkill(this);
    }
}
