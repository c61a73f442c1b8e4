/*
 * Runs the skill tree screen. On enable it fills the XP and level texts, gathers skill connections
 * and halo images from their holders, fades the panel in, and refreshes the connections after a
 * short delay. Selecting a skill fills a detail panel from the Skill_Manager entry at the skill's
 * array_skill index and decides whether the learn button shows and can be pressed. LearnSkill
 * saves the skill, spends the points, stores the remaining total, and refreshes the tree and the
 * player's inventory. Fades use unscaled time, so they run while the game is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using BridaVo;

public class SkillPage : MonoBehaviour
{
	public PlayerScript PS;
	public Image XPloadBar;
	public Text XPtxt;
	public Text currentLvlTxt;
	public Text remainingSkillPoints;
	public GameObject DescObj;
	public Image skillImage1;
	public Text skillDescTxt;
	public Text skillNameTxt;
	public Button learnButton;
	public GameObject learnedAlready;
	public Text skillPointsUseTxt;
	public Text requiredLevelTxt;
	public Color32 greenColor;
	public Color32 redColor;
    public bool skillSelected;

    public Transform skill_holder;
    public List<Image> allHalos;
    public Transform skill_connections_holder;
    public List<SkillConnection> skillConnections;
    private SelectSkill skillScr;
    private Skill_Manager skillManager;
    public AudioSource clickSound;
    public AudioSource learnSound;

    public Michsky.UI.Frost.LayoutGroupPositionFix layout_fix;
    public CanvasGroup groupMain;
    public CanvasGroup skill_name_group;
    private Side_Info_Spawner SIS;

    void OnEnable()
	{
		XPloadBar.fillAmount = PS.currentXPPoints / PS.nextLevelPoints;
		XPtxt.text = PS.currentXPPoints.ToString() + "/" + PS.nextLevelPoints.ToString() + BridaVo.Manager.GetText("xp_short");
		currentLvlTxt.text = BridaVo.Manager.GetText("level") + " " + PS.currentLvl.ToString();
		remainingSkillPoints.text = " " + PS.skillXP.ToString();
        // The panel starts hidden; Update raises its alpha by 3 per second of real time, so it
        // reaches full in about a third of a second.
        groupMain.alpha = 0;
        SIS = FindObjectOfType<Side_Info_Spawner>();


        skillManager = GameObject.FindGameObjectWithTag("SkillManager").GetComponent<Skill_Manager>();
        
        // These lists are appended to; they are used to re-check connections and to clear
        // highlight halos.
        foreach (SkillConnection SC in skill_connections_holder.GetComponentsInChildren<SkillConnection>())
        {
            skillConnections.Add(SC);
        }

        foreach (SelectSkill SS in skill_holder.GetComponentsInChildren<SelectSkill>())
        {
            allHalos.Add(SS.haloImage);
        }

        StartCoroutine(CheckConnectionDelay());
	}

    void OnDisable()
    {
        groupMain.alpha = 0;
    }


    /// <summary>
    /// Waits in real time, which passes even at a timeScale of 0, so CheckIf runs after components
    /// enabled in this frame, such as SkillCheck, have set their learned flags.
    /// </summary>
    public IEnumerator CheckConnectionDelay()
    {
        yield return new WaitForSecondsRealtime(0.01f);

        foreach (SkillConnection SC in skillConnections)
        {
            SC.CheckIf();
        }
    }



    /// <summary>
    /// Needs an earlier SelectSkill call, which sets skillScr. The panel is redrawn before the
    /// points are spent, and the remaining total is then saved under XPPoints; for example, 5
    /// points and a cost of 3 leave 2.
    /// </summary>
    public void LearnSkill()
    {
        skillManager.Learn_Skill(skillScr.array_skill);
        skillScr.CheckIfLearned();

        learnSound.Play();

        SelectSkill(skillScr);
        PS.skillXP -= skillManager.skills[skillScr.array_skill].required_points;
        
        SIS.AddNew(BridaVo.Manager.GetText("new_skill_aquired"), BridaVo.Manager.GetText(skillManager.skills[skillScr.array_skill].skill_name), skillScr.skillImage.sprite);

        SPrefs.SetInt("XPPoints", PS.skillXP);

        // Re-running every connection unlocks the skills that follow the one just learned.
        foreach (SkillConnection SC in skillConnections)
        {
            SC.CheckIf();
        }

        PS.invScript.CheckSkills();


        remainingSkillPoints.text = " " + PS.skillXP.ToString();
    }



    public void UnselectHalos()
    {
        foreach (Image halos in allHalos)
        {
            halos.enabled = false;
        }
    }


    void Update()
    {
        if (groupMain.alpha < 1)
        {
            groupMain.alpha += Time.unscaledDeltaTime * 3;
        }

        // The name fades in at 5 per second only while a skill is selected and the layout fix is
        // not working; otherwise it stays hidden.
        if (skillSelected == true && layout_fix.isWorking == false)
        {
            if (skill_name_group.alpha < 1)
            {
                skill_name_group.alpha += Time.unscaledDeltaTime * 5;
            }
        }

        else
        {
            skill_name_group.alpha = 0;
        }

        // A right click closes the detail panel and clears the halos.
        if (Input.GetMouseButtonDown(1))
        {
            if (skillSelected == true)
            {
                skillSelected = false;
                DescObj.SetActive(false);
                UnselectHalos();
            }
        }
    }


    public void SelectSkill(SelectSkill skillScript)
	{
        clickSound.Play();
        UnselectHalos();

        skillSelected = true;
        DescObj.SetActive(true);
        skillImage1.sprite = skillScript.skillImage.sprite;
		learnedAlready.SetActive(false);
        skillScript.haloImage.enabled = true;
        skillScr = skillScript;
        skill_name_group.alpha = 0;

        // An unlearned skill shows its cost, in green with a clickable button when the player has
        // enough points, in red with a disabled button otherwise. A learned skill hides the
        // button.
        if (skillScript.learned == false)
        {
            learnButton.gameObject.SetActive(true);

            if (PS.skillXP >= skillManager.skills[skillScript.array_skill].required_points)
            {
                learnButton.interactable = true;
                skillNameTxt.text = BridaVo.Manager.GetText(skillManager.skills[skillScript.array_skill].skill_name);
                skillPointsUseTxt.text = " " + "[" + skillManager.skills[skillScript.array_skill].required_points.ToString() + " " + BridaVo.Manager.GetText("skill_points_short") + "]";

                skillPointsUseTxt.color = greenColor;
            }

            else
            {
                learnButton.interactable = false;
                skillNameTxt.text = BridaVo.Manager.GetText(skillManager.skills[skillScript.array_skill].skill_name);
                skillPointsUseTxt.text = " " + "[" + skillManager.skills[skillScript.array_skill].required_points.ToString() + " " + BridaVo.Manager.GetText("skill_points_short") + "]";

                skillPointsUseTxt.color = redColor;
            }
        }

        else
        {
            learnButton.gameObject.SetActive(false);
            skillNameTxt.text = BridaVo.Manager.GetText(skillManager.skills[skillScript.array_skill].skill_name);
            skillPointsUseTxt.text = " " + "[ " + BridaVo.Manager.GetText("learned_capital") + " ]";

            skillPointsUseTxt.color = greenColor;
        }



        // The button is also hidden when the skill is locked by its connection or the player is
        // below the required level, however many points the player has.
        if (skillScript.can_learn == false || PS.currentLvl < skillManager.skills[skillScript.array_skill].required_level)
        {
            learnButton.gameObject.SetActive(false);
        }

        if (PS.currentLvl < skillManager.skills[skillScript.array_skill].required_level)
        {
            requiredLevelTxt.color = redColor;
        }

        else
        {
            requiredLevelTxt.color = Color.white;
        }

        requiredLevelTxt.text = BridaVo.Manager.GetText("required_level") + ": " + skillManager.skills[skillScript.array_skill].required_level.ToString();

        skillDescTxt.text = BridaVo.Manager.GetText(skillManager.skills[skillScript.array_skill].skill_desc_translation);


        // Called last so the layout is refreshed after all the texts are set.
        layout_fix.RefreshImmidiate();
    }
}
