/*
 * Exercises levelling from XP, the end-of-heist loot summary and its rating, the skill tree, PC
 * job offers, residence missions and the home computer. Each test builds a Rig with
 * SessionScene.Session or Rig.Player, fills in the managers and UI it needs in the setup callback,
 * steps the engine, and then checks both live fields and the values saved through SPrefs. The
 * level-up and summary flows only move on after pressEtoContinue is active and E is tapped.
 * Several helpers create panels inactive through SessionScene.Off and activate them later, so
 * their enable-time logic runs at a chosen point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>XP and levels, the loot summary, skills, PC jobs, residence missions, the home computer.</summary>
public class ProgressionTests : EngineTest
{
    [Fact]
    public void XpPastTheThresholdLevelsUpAndTheCueWaitsForPlay()
    {
        // Reputation 10 is stored before the session is built, so the later +5 reads 15.
        SPrefs.SetInt("Reputation", 10);
        SPrefs.SetInt("CurrentLocation", 5);
        Rig rig = SessionScene.Session();
        Engine.Step();
        rig.PS.nextLevelPoints = 500f;
        // 1100 XP against a threshold of 500 yields level 3, a new threshold of 2000 and 2 skill
        // points, and CheckLevelUp also saves each of these along with RefreshStock 1.
        rig.PS.currentXPPoints = 1100f;
        rig.PS.CheckLevelUp();
        Engine.Step(3);
        Assert.Equal(3, rig.PS.currentLvl);
        Assert.Equal(2, rig.PS.skillXP);
        Assert.Equal(2000f, SPrefs.GetFloat("MaxXP"));
        Assert.Equal(3, SPrefs.GetInt("Lvl"));
        Assert.Equal(1100f, SPrefs.GetFloat("XP"));
        Assert.Equal(2, SPrefs.GetInt("XPPoints"));
        Assert.Equal(1, SPrefs.GetInt("RefreshStock"));
        // The level-up animation is held back until the continue prompt is active and E is tapped.
        Assert.False(rig.PS.LevelUpAnim.IsPlaying("Level_Up_Anim"));
        rig.GM.pressEtoContinue.SetActive(true);
        Engine.Tap(KeyCode.E);
        Assert.True(rig.PS.LevelUpAnim.IsPlaying("Level_Up_Anim"));
        Engine.Run(0.3f);
        Assert.Equal("3 LVL", rig.PS.LevelTxt.text);
        Assert.Equal("1100/2000EXP", rig.PS.XP_Amount_Txt.text);
        // The fill is XP over the threshold: 1100 / 2000 = 0.55, compared to three decimals.
        Assert.Equal(0.55f, rig.PS.LevelBar.fillAmount, 3);
        rig.PS.IncreaseReputation(5);
        // The text shows the new total and the gain in cyan.
        Assert.Equal("reputation_increased: 15 (<color=cyan>+5</color>)", rig.PS.reputationTxt.text);
        Assert.Equal(15, SPrefs.GetInt("Reputation"));
        Assert.True(rig.PS.reputationAnim.IsPlaying("Reputation1"));
    }

    /// <summary>
    /// Builds a session with the given stealth rating and one loot item per xp value, the player
    /// starting 10 XP short of a 100 threshold; only the first item passes true as its fourth
    /// argument. After one step it activates the continue prompt and taps E.
    /// </summary>
    static Rig Summary(int stealth, params int[] xp)
    {
        SPrefs.SetInt("CurrentLocation", 5);
        SPrefs.SetInt("StealthRating", stealth);
        Rig rig = SessionScene.Session(r =>
        {
            // Five star images, of which the summary enables as many as the stealth rating.
            r.GM.stealth_rating_stars = Enumerable.Range(0, 5).Select(i => new GameObject("Star").AddComponent<Image>()).ToArray();
            // The row template is parented under Rows, and the summary's item rows are added
            // beside it.
            r.GM.picked_item_button = Wiring.Wire(new GameObject("Row").AddComponent<Picked_Item_Panel_Button>()).gameObject;
            r.GM.picked_item_button.transform.SetParent(new GameObject("Rows").transform);
            r.GM.LevelUpCanvas.AddComponent<Animation>();
            // The level-up popup is created inactive and given PS and GM before wiring.
            Level_Up_Popup popup = SessionScene.Off<Level_Up_Popup>();
            popup.PS = r.PS;
            popup.GM = r.GM;
            r.GM.Level_Up_Popup_2 = Wiring.Wire(popup).gameObject;
            r.PS.nextLevelPoints = 100f;
            r.PS.currentXPPoints = 90f;
        });
        Picked_Items_List list = Object.FindObjectOfType<Picked_Items_List>();
        for (int i = 0; i < xp.Length; i++) list.AddNewItem("item" + i, xp[i], i, i == 0, "Item " + i);
        Engine.Step();
        rig.GM.pressEtoContinue.SetActive(true);
        Engine.Tap(KeyCode.E);
        return rig;
    }

    [Fact]
    public void TheLootSummaryAddsXpRatesTheHeistAndShowsTheLevelUp()
    {
        // Stealth 3, with items worth 20 and 30 XP.
        Rig rig = Summary(3, 20, 30);
        Transform rows = rig.GM.picked_item_button.transform.parent;
        // The template plus one row per item, with item 1 last at index 2.
        Assert.Equal(3, rows.childCount);
        Assert.Equal("Item 1", rows.GetChild(2).GetComponent<Picked_Item_Panel_Button>().item_name_text.text);
        // 20 + 30 = 50 is shown as 52 with a +2 bonus.
        Assert.Equal("52 (+2)", rig.GM.collectedXP.text);
        Assert.Equal("C", rig.GM.rating_txt.text);
        Assert.Equal(3, rig.GM.stealth_rating_stars.Count(s => s.enabled));
        // Only item0, the one passed true, is saved with Item_item0 = 1.
        Assert.Equal(1, SPrefs.GetInt("Item_item0"));
        Assert.Equal(0, SPrefs.GetInt("Item_item1"));
        // The summary empties picked_items and disables the player motor until the player
        // continues.
        Assert.Empty(Object.FindObjectOfType<Picked_Items_List>().picked_items);
        Assert.False(rig.PMB.enabled);
        Engine.Run(2.5f);
        Assert.Equal(2, SPrefs.GetInt("Lvl"));
        // 90 + 52 = 142 XP passes the 100 threshold, leaving level 2 with 42 XP and a new
        // threshold of 120.
        Assert.Equal(42f, SPrefs.GetFloat("XP"));
        Assert.Equal(120f, SPrefs.GetFloat("MaxXP"));
        Assert.True(rig.GM.Level_Up_Popup.activeSelf);
        rig.GM.ContinueXP();
        Engine.Run(1f);
        Assert.True(rig.PMB.enabled);
        Level_Up_Popup popup = rig.GM.Level_Up_Popup_2.GetComponent<Level_Up_Popup>();
        Assert.True(popup.gameObject.activeSelf && popup.level_up_obj.activeSelf);
        // The popup reports the full gain of 52, not the 42 left after levelling.
        Assert.Equal("+52EXP", popup.exp_text.text);
        Engine.Run(3f);
        // The bar ends near 42 / 120 = 0.35.
        Assert.InRange(popup.fill_bar.fillAmount, 0.35f, 0.37f);
    }

    [Theory]
    [InlineData(0, 25, "E")]
    [InlineData(0, 26, "D")]
    [InlineData(0, 101, "B")]
    [InlineData(5, 300, "A++")]
    public void TheHeistRatingCountsXpAndStealth(int stealth, int xp, string rating)
    {
        Assert.Equal(rating, Summary(stealth, xp).GM.rating_txt.text);
    }

    /// <summary>
    /// Creates the notice spawner tagged SideInfoSpawner and adds an Animation to its side object;
    /// spawned notices are read back from spawn_container.
    /// </summary>
    static Side_Info_Spawner Notices()
    {
        Side_Info_Spawner sis = Wiring.Wire(new GameObject("Notices") { tag = "SideInfoSpawner" }.AddComponent<Side_Info_Spawner>());
        sis.side_object.gameObject.AddComponent<Animation>();
        return sis;
    }

    [Theory]
    [InlineData(4)]
    [InlineData(7)]
    [InlineData(9)]
    public void LearningASkillSpendsPointsUnlocksTheNextAndAppliesIt(int skill)
    {
        // All five stored skill levels start at 2, and the end of the test checks that learning a
        // tree skill leaves them at 2.
        foreach (string key in new[] { "Lockpick", "EstimateValue", "Perception", "StealCars", "Climbing" }) SPrefs.SetInt(key, 2);
        SelectSkill[] s = new SelectSkill[10];
        SkillPage page = null;
        Side_Info_Spawner sis = null;
        Rig rig = Rig.Player(r =>
        {
            // Ten skills each cost 1 point and need level 2, matching the player's single skill
            // point and level 2.
            new GameObject("Skills") { tag = "SkillManager" }.AddComponent<Skill_Manager>().skills =
                Enumerable.Range(0, 10).Select(i => new Skill_Instance { skill_name = "skill" + i, required_points = 1, required_level = 2 }).ToList();
            page = SessionScene.Off<SkillPage>();
            page.PS = r.PS;
            Wiring.Wire(page);
            for (int i = 0; i < 10; i++)
            {
                GameObject go = new GameObject("Skill" + i, typeof(Image), typeof(CanvasGroup));
                go.transform.SetParent(page.skill_holder);
                s[i] = Wiring.Wire(go.AddComponent<SelectSkill>());
                s[i].array_skill = i;
                s[i].SkillPageScript = page;
            }
            // The link joins the chosen skill to skill 0's image, and the test expects learning
            // the chosen skill to make skill 0 learnable.
            SkillConnection link = new GameObject("Link").AddComponent<SkillConnection>();
            link.transform.SetParent(page.skill_connections_holder);
            link.skillScript = s[skill];
            link.nextSkill = new[] { s[0].GetComponent<Image>() };
            // Only the chosen skill starts learnable, which the check on s[0] before learning
            // confirms.
            s[skill].can_learn = true;
            sis = Notices();
            r.PS.skillXP = 1;
            r.PS.currentLvl = 2;
        });
        Engine.Step();
        page.gameObject.SetActive(true);
        Engine.Step(2);
        Assert.False(s[0].can_learn);
        s[skill].SelectedSkill();
        Assert.True(page.learnButton.interactable && page.learnButton.gameObject.activeSelf);
        // Learning spends the only point, leaving skillXP and XPPoints at 0, saves Skill_n as 1
        // and unlocks skill 0.
        page.LearnSkill();
        Assert.Equal(1, SPrefs.GetInt("Skill_" + skill));
        Assert.Equal(0, rig.PS.skillXP);
        Assert.Equal(0, SPrefs.GetInt("XPPoints"));
        Assert.True(s[0].can_learn);
        // Only skill 4 sets detectNPCDistance to 5, only skill 7 raises maxWeight from 15 to 20,
        // and only skill 9 sets agility_level to 1.
        Assert.Equal(skill == 4 ? 5f : 0f, rig.PS.invScript.detectNPCDistance);
        Assert.Equal(skill == 7 ? 20f : 15f, rig.PS.maxWeight);
        Assert.Equal(skill == 9 ? 1 : 0, rig.PMB.agility_level);
        Inventory inv = rig.PS.invScript;
        Assert.Equal(new[] { 2, 2, 2, 2, 2 }, new[] { inv.lockpickSkill, rig.PS.canSeeValue, inv.perceptionLevel, inv.carTheftInt, rig.PS.climbInt });
        s[0].SelectedSkill();
        // Skill 0 is now learnable, yet with skillXP at 0 its learn button stays disabled.
        Assert.False(page.learnButton.interactable);
        Engine.Step(2);
        // Two steps later a new_skill_aquired notice is in the container.
        Assert.Equal("new_skill_aquired", sis.spawn_container.GetComponentInChildren<Side_Info_Object>().headerTxt.text);
    }

    [Theory]
    [InlineData(20)]
    [InlineData(5)]
    public void APcJobIsAcceptedDoneByDestroyingItsTargetAndClaimed(int reputation)
    {
        SPrefs.SetInt("Reputation", reputation);
        JobOffer offer = null;
        JobManager jobs = null;
        GameObject done = null;
        Rig rig = Rig.Player(r =>
        {
            jobs = Wiring.Wire(new GameObject("Jobs") { tag = "JobManager" }.AddComponent<JobManager>());
            done = new GameObject("Done", typeof(Animation)) { tag = "job_complete_UI" };
            new GameObject("job_complete_name", typeof(Text)).transform.SetParent(done.transform);
            offer = SessionScene.Off<JobOffer>();
            Wiring.Wire(offer);
            // job_pref names the SPrefs key that follows the job: 1 after accepting, 2 when done,
            // 3 when claimed.
            offer.job_pref = "job_1";
            offer.jobOfferName = "deliver";
        });
        Engine.Step();
        offer.gameObject.SetActive(true);
        if (reputation < 10)
        {
            Assert.False(offer.jobOfferObj.activeSelf);
            Assert.Equal("required_reputation: 10 (5)", offer.requiredRepTxt.text);
            return;
        }
        offer.OpenJobDetails();
        Assert.True(offer.jobAcceptButton.activeSelf);
        offer.AcceptJob();
        Assert.Equal(1, SPrefs.GetInt("job_1"));
        Assert.True(offer.MoreButton.activeSelf);

        // The target shares the job's pref and name and has destroyThisToComplete set; while the
        // job is active its indicator is shown, and destroying it plays mission_complete with the
        // job name.
        Job_Object target = new GameObject("Target").AddComponent<Job_Object>();
        target.job_pref = "job_1";
        target.job_name = "deliver";
        target.destroyThisToComplete = true;
        target.Indicator = new GameObject("Marker");
        Engine.Step();
        Assert.True(target.Indicator.activeSelf);
        Object.Destroy(target.gameObject);
        Engine.Step();
        Assert.True(done.GetComponent<Animation>().IsPlaying("mission_complete"));
        Assert.Equal("job_done: deliver", done.GetComponentInChildren<Text>().text);
        // JobSuccess moves the job key to 2.
        jobs.JobSuccess();
        Assert.Equal(2, SPrefs.GetInt("job_1"));

        // The offer is turned off and on again before the claim button is checked.
        offer.gameObject.SetActive(false);
        offer.gameObject.SetActive(true);
        Assert.True(offer.ClaimRewardsButton.activeSelf);
        offer.ClaimRewards();
        // Claiming pays 200 money, also saved, 100 XP and 50 reputation (20 + 50 = 70), moves the
        // key to 3, counts one completed job and closes the offer.
        Assert.Equal(200, rig.PS.moneyAm);
        Assert.Equal(200, SPrefs.GetInt("Money"));
        Assert.Equal(100f, SPrefs.GetFloat("XP"));
        Assert.Equal(70, SPrefs.GetInt("Reputation"));
        Assert.Equal(3, SPrefs.GetInt("job_1"));
        Assert.Equal(1, SPrefs.GetInt("Jobs_Complete"));
        Assert.False(offer.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void AResidenceMissionIsAcceptedMarkedAndCompleted(int level)
    {
        Mission_UI_Object card = null;
        SelectResidence house = null;
        Side_Info_Spawner sis = null;
        Rig rig = Rig.Player(r =>
        {
            house = new GameObject("House") { tag = "Residence_Script" }.AddComponent<SelectResidence>();
            Wiring.Wire(house);
            // The mission pays 300 money and 40 XP and needs two completions.
            house.residence_missions.Add(new Mission_Inventory { mission_description = "steal_tv", mission_pay = 300, mission_add_XP = 40, required_level = 1, required_number_complete = 2 });
            GameObject marker = new GameObject("Marker", typeof(SpriteRenderer)) { tag = "DiamondMarker" };
            marker.AddComponent<Diamond_Marker>();
            card = SessionScene.Off<Mission_UI_Object>();
            card.gameObject.AddComponent<AudioSource>();
            card.Residence_Script = house;
            Wiring.Wire(card);
            sis = Notices();
            new GameObject("List") { tag = "Picked_Items_List" }.AddComponent<Picked_Items_List>();
            r.PS.currentLvl = level;
        });
        Engine.Step();
        card.gameObject.SetActive(true);
        Assert.Equal(level == 1, card.gameObject.activeSelf);
        if (level == 0) return;
        Assert.Equal("300$ <color=white>[40XP]</color>", card.pay_txt.text);
        Assert.True(card.accept_button.gameObject.activeSelf);
        card.Accept_Job();
        // The saved key holds house 101 and mission index 0, with value 1 once accepted.
        Assert.Equal(1, SPrefs.GetInt("101_mission_0"));
        Assert.True(card.accepted_prompt.activeSelf && card.job_accepted);
        Engine.Step(2);
        Assert.Equal("new_task", sis.spawn_container.GetComponentInChildren<Side_Info_Object>().headerTxt.text);

        Mission_Item target = new GameObject("TV").AddComponent<Mission_Item>();
        // House 101 matches the accepted mission, so after one step the item carries a green
        // Diamond_Marker with the mission description.
        target.house_number = 101;
        Engine.Step();
        Diamond_Marker mark = target.GetComponentInChildren<Diamond_Marker>();
        Assert.Equal(Color.green, mark.GetComponent<SpriteRenderer>().color);
        Assert.Equal("steal_tv", mark.what_to_say);
        // The first completion leaves mission_strings_to_set empty; the second pays 300, queues
        // the mission key, adds a 40 XP loot entry and marks the mission complete.
        target.Mission_Complete();
        Assert.Empty(rig.GM.mission_strings_to_set);
        target.Mission_Complete();
        Assert.Equal(300, rig.PS.moneyAm);
        Assert.Equal(new[] { "101_mission_0" }, rig.GM.mission_strings_to_set);
        Assert.Equal(40, Object.FindObjectOfType<Picked_Items_List>().picked_items[0].add_xp);
        Assert.True(house.residence_missions[0].display_as_complete);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SittingAtTheHomeComputer(bool canUse)
    {
        UseComputer pc = null;
        Rig rig = Rig.Player(r =>
        {
            SessionScene.Hud(r);
            r.GM.story_manager.currentStoryScript.can_use_PC = canUse;
            // A fixed time string that the computer's clock text must echo.
            r.GM.timeOfDayReal = "21:30";
            r.PS.warningSpawner.textObject = new GameObject("Line", typeof(Animation));
            new GameObject("Text", typeof(Text)).transform.SetParent(r.PS.warningSpawner.textObject.transform);
            GameObject desk = new GameObject("PC", typeof(BoxCollider), typeof(HighlightPlus.HighlightEffect)) { tag = "Computer" };
            desk.transform.position = new Vector3(0f, 1.7f, 1f);
            pc = desk.AddComponent<UseComputer>();
            pc.PS = r.PS;
            pc.highlight = desk.GetComponent<HighlightPlus.HighlightEffect>();
            Wiring.Wire(pc);
            pc.Websites = Rig.Objects(2, "Site");
            pc.gradient_buttons = pc.Websites.Select(w => w.AddComponent<JoshH.UI.UIGradient>()).ToArray();
            // The player must end up within 0.05 of this sit point 1.6 seconds after pressing E.
            pc.SitPoint.position = new Vector3(0f, 1f, 0.5f);
            // The canvas starts hidden and must stay so right after E, appearing only once the
            // sit-down run has passed.
            pc.ComputerCanv.SetActive(false);
        });
        Engine.Run(0.5f);
        Engine.Tap(KeyCode.E);
        Assert.Equal(!canUse, rig.PMB.enabled);
        if (!canUse)
        {
            Assert.Equal("locked", GameObject.Find("Line(Clone)").GetComponentInChildren<Text>().text);
            return;
        }
        // Sitting disables camera control, unlocks the cursor, hides the HUD and story, and shows
        // only the first website.
        Assert.True(rig.PS.isOnPC && !rig.PCB.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0f, rig.PS.MainCanvas.GetComponent<CanvasGroup>().alpha);
        Assert.False(rig.GM.StoryObject.gameObject.activeSelf);
        Assert.True(pc.Websites[0].activeSelf && !pc.Websites[1].activeSelf);
        Assert.False(pc.ComputerCanv.activeSelf);
        Engine.Run(1.6f);
        Assert.True(pc.ComputerCanv.activeSelf);
        Assert.True(Vector3.Distance(rig.PS.transform.position, pc.SitPoint.position) < 0.05f);
        Assert.Equal("21:30", pc.timeTxt.text);
        // Switching to website 1 shows it and moves the enabled gradient from button 0 to button
        // 1.
        pc.ActivateWebsite(1);
        Assert.True(pc.Websites[1].activeSelf && pc.gradient_buttons[1].enabled && !pc.gradient_buttons[0].enabled);
        // The first two names are rejected with distinct errors and disable acceptance; Crew1
        // passes with an empty error.
        foreach (var (name, error) in new[] { ("abc", "name_error1"), ("Fuckboys", "name_error2"), ("Crew1", "") })
        {
            pc.GroupNameField.text = name;
            pc.CheckIfCanAccept();
            Assert.Equal(error, pc.whatsWrongText.text);
            Assert.Equal(error == "", pc.acceptName.interactable);
        }
        // Tab closes the computer and returns the motor and story, but the CharacterController
        // stays off until 0.6 seconds later, when movement is allowed again.
        Engine.Tap(KeyCode.Tab);
        Assert.False(pc.ComputerCanv.activeSelf);
        Assert.True(rig.PMB.enabled && rig.GM.StoryObject.gameObject.activeSelf);
        Assert.False(rig.PS.GetComponent<CharacterController>().enabled);
        Engine.Run(0.6f);
        Assert.True(rig.PS.GetComponent<CharacterController>().enabled && rig.PMB.canMove);
    }
}
