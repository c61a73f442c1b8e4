/*
 * Exercises the story and help systems end to end: story steps that save progress and ring the
 * phone, the tutorial browser and note reader, the hideout PC tutorial, the intro exit, side
 * notices, warning text clones and load-screen tips. Each test wires components by hand, mostly
 * inside the Rig.Player setup lambda, and seeds SPrefs where the outcome depends on earlier
 * progress. It then advances the engine and asserts on UI text, active flags and saved keys. The
 * Tutorials helper is shared so that the tutorial and note tests see the same two-entry tutorial
 * list with the HUD and inventory built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Story steps and phone calls, tutorials, notes, the intro exit, notices and tips.</summary>
public class StoryTests : EngineTest
{
    /// <summary>
    /// When story1_Call is already saved as 1, the call_only_once step does not ring, so that row
    /// stops early. Space answers and plays "hi" then "bye", while R ends the call with no
    /// conversation.
    /// </summary>
    [Theory]
    [InlineData(KeyCode.Space, 0)]
    [InlineData(KeyCode.R, 0)]
    [InlineData(KeyCode.None, 1)]
    public void AStoryStepRingsThePhone(KeyCode key, int calledBefore)
    {
        SPrefs.SetInt("story1_Call", calledBefore);
        StorySequence hello = null, bye = null;
        StoryManager sm = null;
        Rig rig = Rig.Player(r =>
        {
            hello = new GameObject("Hello").AddComponent<StorySequence>();
            bye = new GameObject("Bye").AddComponent<StorySequence>();
            // This step saves progress when it starts and rings hello. Hello chains to bye through
            // nextSequence.
            StoryScript step = new StoryScript { story_description = "story1", save_story_on_start = true, on_story_begin_start_call = true, call_only_once = true, call_sequence = hello };
            sm = SessionScene.Story(r, new StoryScript { story_description = "story0" }, step);
            hello.Manager = bye.Manager = sm;
            hello.whatToSay = "hi";
            bye.whatToSay = "bye";
            hello.nextSequence = bye;
            r.GM.StorySequences = new[] { hello, bye };
        });
        sm.BeginStory();
        Assert.Equal("story0", sm.story_txt.text);
        sm.AdvanceStory();
        Assert.Equal("story1", sm.story_txt.text);
        // Advancing from story0 to story1 saves Story as 1 because save_story_on_start is set.
        Assert.Equal(1, SPrefs.GetInt("Story"));
        Engine.Run(1f);
        Assert.Equal(calledBefore == 0, rig.GM.mission_strings_to_set.Contains("story1_Call"));
        Assert.Equal(calledBefore == 0 ? 99 : 0, rig.PS.currentItem);
        if (calledBefore == 1) return;
        Assert.True(rig.PS.phoneObj.activeSelf);
        Assert.False(rig.PMB.canMove);
        Engine.Tap(key);
        // After a key press the phone item goes back to 0 and movement returns, whichever key was
        // pressed.
        Engine.Run(0.6f);
        Assert.Equal(0, rig.PS.currentItem);
        Assert.True(rig.PMB.canMove);
        Assert.Equal(key == KeyCode.Space ? "hi" : "", sm.textSay.text);
        Assert.Equal(key == KeyCode.Space, sm.showWindow.gameObject.activeSelf);
        Assert.Equal(key == KeyCode.Space, rig.PS.having_phone_convo);
        // The chained bye line follows 0.6 seconds after hi, and the conversation flag clears 0.1
        // seconds after that.
        Engine.Run(0.6f);
        Assert.Equal(key == KeyCode.Space ? "bye" : "", sm.textSay.text);
        Engine.Run(0.1f);
        Assert.False(rig.PS.having_phone_convo);
    }

    /// <summary>
    /// Builds a tutorial component with tut_a at index 0 and tut_b at index 1 and registers it on
    /// the inventory. It also builds the HUD and inventory that the browser hides and shows.
    /// </summary>
    static Tutorial Tutorials(Rig r)
    {
        Tutorial t = new GameObject("Tutorial").AddComponent<Tutorial>();
        t.PS = r.PS;
        t.invScript = r.PS.invScript;
        Wiring.Wire(t);
        t.all_tutorials.Add(new Tutorial_Object { tutorial_name = "tut_a" });
        t.all_tutorials.Add(new Tutorial_Object { tutorial_name = "tut_b" });
        r.PS.invScript.tutorial_script = t;
        SessionScene.Hud(r);
        SessionScene.Inventory(r);
        return t;
    }

    [Fact]
    public void ATriggerUnlocksATutorialThatTheBrowserOpensOn()
    {
        // Tutorial_0 is pre-unlocked so that the browser has an earlier entry to step back to.
        SPrefs.SetInt("Tutorial_0", 1);
        Tutorial t = null;
        Rig rig = Rig.Player(r => t = Tutorials(r));
        Engine.Step();
        // The trigger zone is created only after the first step. The unlock of tut_b, index 1,
        // therefore happens during the following three steps.
        BoxCollider zone = new GameObject("Zone").AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.gameObject.AddComponent<TutorialTrigger>().tutorial_name = "tut_b";
        Engine.Step(3);
        Assert.Equal(1, SPrefs.GetInt("Tutorial_1"));
        Assert.Equal(1, SPrefs.GetInt("Tutorial_Popup"));
        Assert.Equal("tut_b", SPrefs.GetString("Tutorial_Info"));
        Assert.True(t.tutorial_popup.activeSelf);

        // T opens the browser on the popup's tutorial. It pauses time, frees the cursor, hides the
        // HUD and story overlay, and disables Next because tut_b is the last entry.
        Engine.Tap(KeyCode.T);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0f, rig.PS.MainCanvas.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0f, rig.GM.StoryObject.alpha);
        Assert.False(t.tutorial_popup.activeSelf);
        Assert.Equal("tut_b", t.tutorialName.text);
        Assert.False(t.next.interactable);
        // Stepping back to tut_a, the first entry, enables Next and disables Prev.
        t.Prev();
        Assert.Equal("tut_a", t.tutorialName.text);
        Assert.True(t.next.interactable && !t.prev.interactable);

        // Escape undoes the pause and closes the browser.
        Engine.Tap(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(t.main_obj.activeSelf);
        Assert.Equal(1f, rig.GM.StoryObject.alpha);
    }

    [Fact]
    public void InteractingWithANoteOpensItInTheReader()
    {
        Tutorial t = null;
        Rig rig = Rig.Player(r => t = Tutorials(r));
        GameObject note = new GameObject("Note", typeof(BoxCollider), typeof(HighlightPlus.HighlightEffect));
        note.AddComponent<ReadNote>().NoteText = "note_text";
        // The note is placed a metre ahead at head height, so half a second is enough for the read
        // prompt to show.
        note.transform.position = new Vector3(0f, 1.7f, 1f);
        Engine.Run(0.5f);
        Assert.True(rig.PS.ReadNoteInfo.activeSelf);
        Engine.Tap(KeyCode.E);
        // The note opens in the same reader as the tutorials, with the tutorial part hidden and
        // time paused.
        Assert.True(t.noteObj.activeSelf && t.main_obj.activeSelf);
        Assert.False(t.mainTutorialObj.activeSelf);
        Assert.Equal("note_text", t.noteText.text);
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// Only the story5_pc step drives the PC tutorial; under story4 it stays idle and shows no
    /// prompt.
    /// </summary>
    [Theory]
    [InlineData("story5_pc")]
    [InlineData("story4")]
    public void TheHideoutPcTutorialWalksItsSteps(string step)
    {
        Tutorial_PC pc = null;
        StoryManager sm = null;
        Rig.Player(r =>
        {
            sm = SessionScene.Story(r, new StoryScript { story_description = step }, new StoryScript { story_description = "story6" });
            pc = SessionScene.Off<Tutorial_PC>();
            pc.story_manager = sm;
            pc.transform_computer = new GameObject("Screen").AddComponent<RectTransform>();
            Wiring.Wire(pc);
            pc.allButtonsUp = new[] { 0, 1, 2 }.Select(i => new GameObject("Up" + i).AddComponent<Button>()).ToArray();
            pc.buyTipsTut = new[] { 0, 1, 2, 3 }.Select(i => SessionScene.Off<BuyTip>()).ToArray();
            pc.buyCrowbarTutString = "crowbar";
            pc.buyTipsTutString = "tips";
            pc.CheckBlackBayString = "blackbay";
            pc.acceptTaskString = "accept";
        });
        sm.BeginStory();
        pc.gameObject.SetActive(true);
        Assert.Equal(step == "story5_pc" ? "crowbar" : "", pc.tutObjTxt.text);
        // Owning one crowbar moves the screen to (85, 0), switches to the tips prompt and enables
        // the first two up-buttons only ("TTF").
        pc.crowbar_item_script.item_amount = 1;
        Engine.Step();
        if (step != "story5_pc")
        {
            Assert.Equal(Vector2.zero, pc.transform_computer.anchoredPosition);
            Assert.Equal("", pc.tutObjTxt.text);
            return;
        }
        Assert.Equal(new Vector2(85f, 0f), pc.transform_computer.anchoredPosition);
        Assert.Equal("tips", pc.tutObjTxt.text);
        Assert.Equal("TTF", string.Concat(pc.allButtonsUp.Select(b => b.interactable ? "T" : "F")));
        // Buying all four tips leads, 1.1 seconds later, to the blackbay prompt with the third
        // button and outline enabled. After another 1.1 seconds the accept prompt appears.
        foreach (BuyTip tip in pc.buyTipsTut) tip.tipBought = true;
        Engine.Run(1.1f);
        Assert.Equal("blackbay", pc.tutObjTxt.text);
        Assert.True(pc.allButtonsUp[2].interactable && pc.blackbayOutline.enabled);
        Engine.Run(1.1f);
        Assert.Equal("accept", pc.tutObjTxt.text);
        Assert.True(pc.acceptOutline.enabled);
        // Accepting the job advances the story to story6, shows the leave image and hides the
        // tutorial text.
        pc.missionObject.job_accepted = true;
        Engine.Step(2);
        Assert.Equal("story6", sm.story_txt.text);
        Assert.True(pc.leaveImg.enabled);
        Assert.False(pc.tutorialTextObj.activeSelf);
    }

    /// <summary>
    /// The exit stays hidden until the vase, the Brass_Key object and the Mind_Painting object are
    /// all destroyed. Each removal is followed by 2.5 seconds of running before the check.
    /// </summary>
    [Fact]
    public void TheIntroExitOpensOnceTheVaseKeyAndPaintingAreGone()
    {
        IntroCheckStatus intro = null;
        Rig.Player(r =>
        {
            SessionScene.Off<ItemID>().transform.SetParent(r.PS.itemIDsHolder);
            r.GM.valueDroneTextObj.AddComponent<TMPro.TextMeshPro>();
            intro = new GameObject("Intro").AddComponent<IntroCheckStatus>();
            intro.VaseObj = new GameObject("Vase");
            intro.exitDoor = new GameObject("Exit");
        });
        GameObject[] loot = new[] { "Brass_Key", "Mind_Painting" }.Select(n => new GameObject(n, typeof(HighlightPlus.HighlightEffect), typeof(Pickupable))).ToArray();
        Engine.Run(2.6f);
        Assert.False(intro.exitDoor.activeSelf);
        Object.Destroy(intro.VaseObj);
        Engine.Run(2.5f);
        Assert.False(intro.exitDoor.activeSelf);
        Object.Destroy(loot[0]);
        Engine.Run(2.5f);
        Assert.False(intro.exitDoor.activeSelf);
        Object.Destroy(loot[1]);
        Engine.Run(2.5f);
        Assert.True(intro.exitDoor.activeSelf);
    }

    /// <summary>
    /// While the player cannot move, queued notices do not spawn, even after five steps. Once
    /// released, h1 shows first with its image, stays alone for half a second, and h2 follows at
    /// child index 1.
    /// </summary>
    [Fact]
    public void NoticesQueueWhileThePlayerIsHeldAndFollowEachOther()
    {
        Side_Info_Spawner spawner = null;
        Rig rig = Rig.Player(r =>
        {
            Side_Info_Object notice = SessionScene.Off<Side_Info_Object>("Notice");
            Wiring.Wire(notice);
            // The show clip is one second long, which sets the pace at which notices follow each
            // other.
            AnimationClip clip = new AnimationClip { name = "show" };
            clip.SetCurve("", typeof(Transform), "x", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            notice.gameObject.AddComponent<Animation>().clip = clip;
            spawner = new GameObject("Spawner").AddComponent<Side_Info_Spawner>();
            spawner.side_object = notice;
            Wiring.Wire(spawner);
        });
        Sprite img = Sprite.Create(null, new Rect(), Vector2.zero);
        Engine.Step();
        rig.PMB.canMove = false;
        spawner.AddNew("h1", "d1", img);
        spawner.AddNew("h2", "d2", null);
        Engine.Step(5);
        Assert.Equal(0, spawner.spawn_container.childCount);
        rig.PMB.canMove = true;
        Engine.Step(2);
        Side_Info_Object first = spawner.spawn_container.GetChild(0).GetComponent<Side_Info_Object>();
        Assert.Equal("h1", first.headerTxt.text);
        Assert.Equal("d1", first.descTxt.text);
        Assert.Same(img, first.headerImage.sprite);
        Engine.Run(0.5f);
        Assert.Equal(1, spawner.spawn_container.childCount);
        Engine.Run(1f);
        Assert.Equal("h2", spawner.spawn_container.GetChild(1).GetComponent<Side_Info_Object>().headerTxt.text);
    }

    /// <summary>
    /// Each call clones the template line under the same panel. Skip(1) drops the template's own
    /// Text, which comes first.
    /// </summary>
    [Fact]
    public void WarningsMessagesAndRepairCostsSpawnTextClones()
    {
        WarningTextSpawner warn = new GameObject("Warnings").AddComponent<WarningTextSpawner>();
        Transform panel = new GameObject("Panel").transform;
        warn.textObject = new GameObject("Line", typeof(Animation));
        warn.textObject.transform.SetParent(panel);
        new GameObject("Text").AddComponent<Text>().transform.SetParent(warn.textObject.transform);
        warn.SpawnWarning("locked");
        warn.SpawnCostRepair(50);
        warn.SpawnMessage("saved");
        Text[] lines = panel.GetComponentsInChildren<Text>().Skip(1).ToArray();
        // The repair cost is formatted as "repair_cost: 50$", and a plain message is white.
        Assert.Equal(new[] { "locked", "repair_cost: 50$", "saved" }, lines.Select(t => t.text));
        Assert.Equal(Color.white, lines[2].color);
        Assert.True(lines[0].GetComponentInParent<Animation>().IsPlaying("signal_hijacked"));
    }

    /// <summary>
    /// A saved TipSave of 2 makes the load screen open on n2. A saved tip_house of 1 turns on its
    /// marker, while the unsaved tip_bank marker stays off.
    /// </summary>
    [Fact]
    public void TipsRotateOnTheLoadScreenAndTipPagesShowMarkersAndCash()
    {
        SPrefs.SetInt("TipSave", 2);
        SPrefs.SetInt("tip_house", 1);
        Tips tips = null;
        TipIndicator[] marks = new TipIndicator[2];
        RobTips_Manager rob = null;
        Rig.Player(r =>
        {
            tips = SessionScene.Off<Tips>();
            Wiring.Wire(tips);
            tips.TipNames = new[] { "n0", "n1", "n2" };
            tips.TipContents = new[] { "c0", "c1", "c2" };
            tips.TipImages = new Sprite[3];
            tips.gameObject.SetActive(true);
            for (int i = 0; i < 2; i++)
            {
                marks[i] = new GameObject("Mark").AddComponent<TipIndicator>();
                marks[i].tipString = i == 0 ? "tip_house" : "tip_bank";
                marks[i].ObjActivate = Rig.Objects(1)[0];
                marks[i].ObjActivate.SetActive(false);
            }
            rob = Wiring.Wire(new GameObject("RobTips").AddComponent<RobTips_Manager>());
            r.PS.moneyAm = 1500;
        });
        Engine.Step();
        Assert.Equal("n2", tips.TipName.text);
        Assert.Equal("c2", tips.TipContent.text);
        Assert.True(marks[0].ObjActivate.activeSelf);
        Assert.False(marks[1].ObjActivate.activeSelf);
        Assert.Equal("1500$", rob.current_cash_txt.text);
        // Even with timeScale at 0 the tip rotates. It is unchanged after 14 * 60 steps but has
        // moved to a different saved index after 16 * 60.
        Time.timeScale = 0f;
        Engine.Step(14 * 60);
        Assert.Equal("n2", tips.TipName.text);
        Engine.Step(2 * 60);
        int tip = SPrefs.GetInt("TipSave");
        Assert.NotEqual(2, tip);
        Assert.Equal(tips.TipNames[tip], tips.TipName.text);
    }
}
