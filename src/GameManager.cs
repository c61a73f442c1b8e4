/*
 * Runs one gameplay scene. At Start it reads the saved location code, loads that location's map
 * scene additively and places the player and car at its spawn points. It holds time and sound at
 * zero until the load ends and a continue prompt appears. Pressing E then resumes play and either
 * shows a heist summary with XP, stealth stars and a letter grade, or starts the story. Each
 * frame, Update turns the sky controller's day fraction into a clock that drives fog and car
 * lights. Town selection saves the game, stores a new location code and reloads MainScene, so
 * Start runs again with that code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class GameManager : MonoBehaviour
{
    //Base manager for all functions
    public bl_MiniMap minimapScript;
    /// <summary>
    /// Its timeOfDay is read every frame as a fraction of a day, which TimeStringFromPercent turns
    /// into hours and minutes.
    /// </summary>
    public Funly.SkyStudio.TimeOfDayController sky_module;

    /// <summary>
    /// A zero-padded "HH:MM" string, rebuilt every frame from the sky fraction.
    /// </summary>
    public string timeOfDayReal;
    /// <summary>
    /// Both are set from the same fraction each frame; the hour picks the fog target and the car
    /// light state in Update.
    /// </summary>
    public int currentHour, currentMinute;

    public GameObject Player, Car;

    public GameObject trailerObj;
    /// <summary>
    /// TrailerFunction passes it a heard-sound event at the trailer's position.
    /// </summary>
    public AI npcTrailer;

    //Save data for each location
    public Transform SpawnHideoutPlayer;
    public Transform SpawnHideoutCar;

    /// <summary>
    /// True while StartSequence runs; during that time Update eases the player toward
    /// playerMoveSequence every frame.
    /// </summary>
    private bool isSequence;
    /// <summary>
    /// Used as the intro placement when FirstGame is nonzero, and again as the teleport target at
    /// the end of StartSequence.
    /// </summary>
    public Transform spawnPlayerFirstGame;

    public Transform SpawnVerwoodPlayer;
    public Transform SpawnVerwoodCar;

    public Transform SpawnPawnShopPlayer;
    public Transform SpawnPawnShopCar;

    public Transform SpawnGaragePlayer;
    public Transform SpawnGarageCar;

    public Transform SpawnOfficePlayer;

    //All lights, save data
    public GameObject[] LightObjects;

    //Town select screen
    public GameObject TownSelectObj;

    /// <summary>
    /// Plays "ShowLoad" before every checkpoint, menu or location reload.
    /// </summary>
    public Animation LoadPanel;

    public AudioSource UIClick;
    /// <summary>
    /// When true, Update lowers AudioListener volume at twice real speed instead of raising it; the
    /// load paths set it before leaving the scene.
    /// </summary>
    bool disablesound;

    public AudioSource NatureSound;

    public Tips tips;

    public GameObject[] ImportantObjectsLocate;
    /// <summary>
    /// ContinueButtonActivate shows pressEtoContinue once a map is ready, and Update reacts to E
    /// only while it is active in the hierarchy.
    /// </summary>
    public GameObject TextItem3d, pressEtoContinue, loading_txt;

    /// <summary>
    /// Holds the location code read from SPrefs in Start; it selects the map scene, the spawn
    /// points and the light group.
    /// </summary>
    public int currentLoc;
    //*****************************************
    public CanvasGroup MainCanvas;

    public GameObject LevelUpCanvas;
    public Text collectedXP;

    public GameObject nextLevelText;
    bool nextLevel;
    /// <summary>
    /// While true, Update waits for the player to be able to move with time running, then plays the
    /// level-up animation once and clears the flag.
    /// </summary>
    public bool play_next_level_when_can;

    public SelectResidence[] Residences;

    public StorySequence[] StorySequences;
    public Text storyText;

    public Animation StoryAnim;

    /// <summary>
    /// When true, pressing E runs StartSequence instead of giving the player control at once.
    /// </summary>
    bool startSequence;

    public Transform playerSpawnFirst2;

    public GameObject SequenceObject;

    public Animation ScreenFade;

    public Transform playerMoveSequence;

    public GameObject[] DeactivateDebug;

    public GameObject CaughtObject;
    public Text caughtTxt;

    /// <summary>
    /// Found by the Player tag in Start; most methods below dereference it, so they assume Start
    /// has already run.
    /// </summary>
    PlayerScript PS;

    public UnityEngine.Rendering.PostProcessing.PostProcessVolume volume1;
    public UnityEngine.Rendering.PostProcessing.PostProcessProfile standardProfile1;
    public UnityEngine.Rendering.PostProcessing.PostProcessProfile profileGallery;

    public GameObject IntroSceneObject;

    public GameObject EnviroLight;

    public Text reputationTxt;

    public CanvasGroup StoryObject;

    public GameObject[] AIs;

    /// <summary>
    /// Other code sets these flags. Update clears both about 0.25 s after either was last found
    /// set, so a caller must keep setting them for the warning to stay.
    /// </summary>
    public bool isBlockingCar;
    public bool isBlockingPlayer;
    public Text carBlockText;
    /// <summary>
    /// Counts scaled time while either blocking flag is set; once it passes 0.25 it resets and
    /// clears both flags.
    /// </summary>
    float checkTurnOff;
    /// <summary>
    /// Rises while blocking, stopping near 2. The warning shows once it passes 1, and it falls at
    /// five times the rate when nothing is blocking.
    /// </summary>
    float checkTurnOn;

    public CarDisassembly carDismantleScript;
    public Transform garageContentHolder;
    public List<GameObject> GarageLockerButtons = new List<GameObject>();
    public GameObject carPartScriptHolder;
    public List<CarPartItem> carPartItemScripts = new List<CarPartItem>();
    /// <summary>
    /// Only written into the locker weight label here, as the right side of "current/max kg".
    /// </summary>
    public int maxWeightLocker = 50; //Kg
    public UIObjectPreview previewGarageScript;
    public GameObject SelectedGarageWindow;
    /// <summary>
    /// Reset to 0 before the item scripts run, so the label written afterwards shows only what they
    /// add.
    /// </summary>
    public float currentKgsLocker;
    /// <summary>
    /// Set by PickGarageItem. SellGarageItem reads its SelectGarageItem and then destroys it.
    /// </summary>
    public GameObject currentButtonCarPart;
    public Text currentWeightTxt;
    public Text cashAmGarage;
    public int repairCosts;

    public Transform spawnVilla;

    public GameObject Picked_Items_List_Prefab;
    public GameObject picked_item_button;
    public bool showLevelUp;
    public GameObject Level_Up_Popup;
    public GameObject Level_Up_Popup_2;
    /// <summary>
    /// Total XP granted by the last heist summary, including the stealth bonus.
    /// </summary>
    [HideInInspector] public int earned_XP_save;
    public GameObject alarm_cables_minigame;
    public Animation mission_complete_popup;
    public Image mission_complete_image;
    public HighlightPlus.HighlightProfile item_flash_profile, item_cannotdrop_profile;

    public List<string> mission_strings_to_set = new List<string>();

    private Rewired.Player rewiredPlayer;
    public bool is_Xbox_controller; //If player is using xbox controller as input

    /// <summary>
    /// Set true only by the hideout and pawn shop start branches.
    /// </summary>
    public bool open_town_selection_on_car;
    /// <summary>
    /// Worked out again only when the hour changes: on from 19 through 5, off from 6 through 18.
    /// </summary>
    public bool car_lights_on;

    /// <summary>
    /// Subscribes the two controller logging handlers and takes Rewired player 0. It sets
    /// hourUpdated to -1, which no real hour (0 to 23) equals, so the first Update always works out
    /// the car light state.
    /// </summary>
    void Awake()
    {
        //Rewired Player input
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        rewiredPlayer = ReInput.players.GetPlayer(0);

        //Game manager values
        hourUpdated = -1;
        sky_module.automaticIncrementSpeed = 0.0004F;
    }

    /// <summary>
    /// Last hour for which car_lights_on was worked out.
    /// </summary>
    int hourUpdated;

    /// <summary>
    /// Target fog value picked by hour band; fog_intensity eases toward it every frame.
    /// </summary>
    float _fogIntensity;

    [HideInInspector] public float fog_intensity;

    public Animation controls_animation;
    public bool controls_shown;

    public CanvasGroup power_on_timer_alpha;

    public Text power_on_time_text;
    /// <summary>
    /// Set only by LoadNewSceneAsync; scenes loaded with LoadScene leave it unchanged.
    /// </summary>
    public string loaded_map_name;

    public Image load_main_bg;
    /// <summary>
    /// LoadWait picks a random index into this array and stores it as Random_BG. Start shows the
    /// same picture after the reload, so the loading screen does not change across it.
    /// </summary>
    public Sprite[] load_random_BGs;

    public Transform robTipsHolder;
    public Sprite new_tips_sprite;
    public Sprite new_jobs_available;

    /// <summary>
    /// Handles the car damages
    /// </summary>
    public UnityEngine.GameObject CarDamagesObj;
    public Text carDamagesTxt;
    public int carDamagesValue;

    /// <summary>
    /// Adds damage to a running total capped at 500 and shows it as a negative amount. For example,
    /// 450 plus 80 gives 530, which is clamped to 500 and shown as "-500$". A negative value lowers
    /// the total with no floor.
    /// </summary>
    public void UpdateCarDamageValue(int damage)
    {
        carDamagesValue += damage;

        if (carDamagesValue > 500)
        {
            carDamagesValue = 500;
        }

        CarDamagesObj.SetActive(true);
        carDamagesTxt.text = "-" + carDamagesValue.ToString() + "$";
    }
    /// <summary>
    /// Handles the car damages end.
    /// </summary>

    bool caught;
    /// <summary>
    /// Runs once. It freezes time, hides both canvases, turns off player movement and camera, frees
    /// the cursor and picks a message by reason 0 to 4. Any other reason leaves caughtTxt as it
    /// was. caught is never cleared in this class, so later calls do nothing until the scene
    /// reloads.
    /// </summary>
    public void GotCaught(int reason)
    {
        if (!caught)
        {
            caught = true;

            Time.timeScale = 0;
            CaughtObject.SetActive(true);
            MainCanvas.alpha = 0;
            StoryObject.alpha = 0;
            Player.GetComponent<PlayerMotorBehavior>().enabled = false;
            Player.GetComponent<PlayerCameraBehavior>().enabled = false;

            PS.cursorLock = false;

            // Update raises volume by Time.deltaTime, which is zero while timeScale is 0, so this
            // level stays until time resumes.
            AudioListener.volume = 0.4f;

            if (reason == 0)
            {
                caughtTxt.text =  BridaVo.Manager.GetText("got_caught");
            }

            if (reason == 1)
            {
                caughtTxt.text = BridaVo.Manager.GetText("ran_over");
            }

            if (reason == 2)
            {
                caughtTxt.text = BridaVo.Manager.GetText("collapsed_from_gas");
            }

            if (reason == 3)
            {
                caughtTxt.text = BridaVo.Manager.GetText("killed_person");
            }

            if (reason == 4)
            {
                caughtTxt.text = BridaVo.Manager.GetText("only_guards");
            }
        }
    }

    /// <summary>
    /// Called from Start, so the story UI animation starts on every scene load.
    /// </summary>
    public void CheckStory()
    {
        StoryAnim.Play("story_UI2");
    }

    public List<Location_Manager> location_scripts = new List<Location_Manager>();
    public int current_location;

	public Transform blackBayHolder;


	/// <summary>
	/// Scans every BlackBay_Object under blackBayHolder, inactive ones included. Where the SPrefs
	/// int stored under the object's name is 0, it hands each child item's required_item_ID to the
	/// player script. ContinueButtonActivate calls it after the map scene has loaded.
	/// </summary>
	public void SetItemsBlackBay()
    {
		BlackBay_Object[] objects = blackBayHolder.GetComponentsInChildren<BlackBay_Object>(true);

		for (int i = 0; i < objects.Length; i++)
        {
			if (SPrefs.GetInt(objects[i].transform.name) == 0)
            {
				BlackBay_Item[] items = objects[i].GetComponentsInChildren<BlackBay_Item>(true);

				for (int a = 0; a < items.Length; a++)
                {
                    Debug.Log("SET ITEM: " + items[a].required_item_ID);
					PS.SetItemBlackbay(items[a].required_item_ID);
				}
			}
		}
    }


    public bool was_heard_stealth, was_seen_stealth, was_police_stealth;

    /// <summary>
    /// Multiplies the fraction by 24, takes the whole part as hours and turns the remainder into
    /// minutes. For example, 0.7604 gives 18.25, so hour 18, minute 15, shown as "18:15". A
    /// fraction of exactly 1 gives hour 24.
    /// </summary>
    public void TimeStringFromPercent(float percent)
    {
        float time = percent * 24;
        int hours = (int)time;
        int mins = (int)((time - hours) * 60);

        currentHour = hours;
        currentMinute = mins;

        string hoursLabel;
        string minLabel;
        if (hours < 10)
        {
            hoursLabel = "0" + hours.ToString();
        }
        else
        {
            hoursLabel = hours.ToString();
        }
        if (mins < 10)
        {
            minLabel = "0" + mins.ToString();
        }
        else
        {
            minLabel = mins.ToString();
        }
        timeOfDayReal = hoursLabel + ":" + minLabel;
    }

    /// <summary>
    /// Only logs the controller's name, id and type; input handling does not change.
    /// </summary>
    private void OnControllerConnected(ControllerStatusChangedEventArgs args) {
        Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
    }

    private void OnControllerDisconnected(ControllerStatusChangedEventArgs args) {
        Debug.Log("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
    }

    /// <summary>
    /// Raises the minimap camera height and lowers the icon scale; ZoomInMinimap does the reverse
    /// with 50 and 1.25.
    /// </summary>
    public void ZoomOutMinimap()
    {
        minimapScript.DefaultHeight = 70;
        minimapScript.IconMultiplier = 1.15f;
    }

    public void ZoomInMinimap()
    {
        minimapScript.DefaultHeight = 50;
        minimapScript.IconMultiplier = 1.25f;
    }

    /// <summary>
    /// Loaded additively so the gameplay scene stays. CloseHackingPuzzle unloads it by the same
    /// name.
    /// </summary>
    public void LoadHackingPuzzle()
    {
        SceneManager.LoadScene("HackingPuzzle", LoadSceneMode.Additive);
    }

	public void CloseHackingPuzzle()
	{
		SceneManager.UnloadScene("HackingPuzzle");
	}

    //TRAILER
    public void TrailerFunction()
    {
        // Activates the trailer first so its position is current when the AI is told it heard a
        // sound there.
        trailerObj.SetActive(true);
        npcTrailer.HeardSoundAction(trailerObj.transform.position, false);
    }

    /// <summary>
    /// Credits the rounded item value to money and to the running total earned, shows the sold
    /// panel and stores 2 under the item's pref key. It saves money, destroys the button, rebuilds
    /// the locker list and then selects the new last entry.
    /// </summary>
    public void SellGarageItem()
    {
        PS.moneyAm += Mathf.RoundToInt(currentButtonCarPart.GetComponent<SelectGarageItem>().itemValue);

        PS.invScript.soldPanel.gameObject.SetActive(true);
        PS.invScript.soldPanelTxt.text = BridaVo.Manager.GetText("sold") + ": " + BridaVo.Manager.GetText(currentButtonCarPart.GetComponent<SelectGarageItem>().itemName)+ "<color=yellow> (" + currentButtonCarPart.GetComponent<SelectGarageItem>().itemValue.ToString() + "$)";
        PS.invScript.totalEarnedNr += Mathf.RoundToInt(currentButtonCarPart.GetComponent<SelectGarageItem>().itemValue);
        PS.invScript.BuySound.Play();
        SPrefs.SetInt(currentButtonCarPart.GetComponent<SelectGarageItem>().item_pref, 2);
        PS.invScript.soldPanel.Play("Sold_Panel", -1, 0);

        // The color tag opened in the sold text is closed here, after the panel animation has
        // started.
        PS.invScript.soldPanelTxt.text += "</color>";

        PS.SaveMoneyAmount();

        // Runs before the destroy so the window is hidden and every listed button loses its
        // highlight while the sold button still exists.
        UnselectGarageItems();
        Destroy(currentButtonCarPart);
        // CheckCarPartItems clears GarageLockerButtons before the item scripts run, so
        // SelectLastItem sees only the entries they add back.
        CheckCarPartItems();

        // Refreshed after the rebuild so the garage cash label includes this sale.
        cashAmGarage.text = PS.moneyAm.ToString() + "$";

        //Select last Item on list
        SelectLastItem();
    }

    /// <summary>
    /// Does nothing when the list is empty, for example after the last part has been sold.
    /// </summary>
    public void SelectLastItem()
    {
        if (GarageLockerButtons.Count > 0)
        {
            GarageLockerButtons[GarageLockerButtons.Count - 1].GetComponent<SelectGarageItem>().SelectNewItem();
            Debug.Log("SELECTED NEW GARAGE ITEM");
        }
    }

    /// <summary>
    /// Opens the detail window with a preview and remembers the clicked button, then turns off
    /// every other listed button. Only after that does it enable this item and its highlight. The
    /// window needs children named "item_name", "Weight" and "Value". The price is shown only when
    /// canSeeValue is 1; otherwise it shows "?".
    /// </summary>
    public void PickGarageItem(GameObject itemObj, string itemName, float itemWeight, int itemValue, Image selectedNew, GameObject button)
    {
        SelectedGarageWindow.SetActive(true);
        previewGarageScript.SelectNewObject(itemObj, false);
        SelectedGarageWindow.transform.Find("item_name").GetComponent<Text>().text = BridaVo.Manager.GetText(itemName);
        PS.invScript.ButtonClick.Play();
        currentButtonCarPart = button;

        foreach (GameObject obj in GarageLockerButtons)
        {
            // Destroyed buttons compare equal to null in Unity, so they are skipped.
            if (obj != null)
            {
                obj.GetComponent<SelectGarageItem>().DisableItem();
            }
        }

        // Enabled after the loop above, so the DisableItem calls cannot switch off the item just
        // picked.
        itemObj.gameObject.SetActive(true);
        selectedNew.enabled = true;

        SelectedGarageWindow.transform.Find("Weight").GetComponent<Text>().text = BridaVo.Manager.GetText("weight") + ": " + itemWeight.ToString() + "kg";

        var valueTxt = SelectedGarageWindow.transform.Find("Value").GetComponent<Text>();
        if (PS.canSeeValue == 1)
        {
            valueTxt.text = BridaVo.Manager.GetText("value") + ": " + itemValue.ToString() + "$";
        }
        else
        {
            valueTxt.text = BridaVo.Manager.GetText("value") + ": ?";
        }
    }

    public void UnselectGarageItems()
    {
        // Hides the detail window and clears the highlight gradient on every button in the list.
        SelectedGarageWindow.SetActive(false);
        foreach (GameObject i in GarageLockerButtons)
        {
            i.GetComponent<SelectGarageItem>().SelectedGradient.enabled = false;

        }
    }

    public void CheckLockerCapacityOnStart()
    {
        StartCoroutine(CheckLocker());
    }

    /// <summary>
    /// Waits one scaled second, so it does not move on while timeScale is 0. It then resets the
    /// weight, lets each part script add its weight, and writes the weight and cash labels.
    /// </summary>
    public IEnumerator CheckLocker()
    {
        yield return new WaitForSeconds(1f);
        currentKgsLocker = 0;
        foreach (CarPartItem i in carPartItemScripts)
        {
            i.AddKGs();
        }

        currentWeightTxt.text = currentKgsLocker.ToString() + "/" + maxWeightLocker.ToString() + "kg";

        cashAmGarage.text = PS.moneyAm.ToString() + "$";
    }

    /// <summary>
    /// Clears the button list and destroys all holder children, then lets each part script check
    /// itself before the weight label is written. The layout group is turned off during the
    /// teardown and back on before the rebuild. Destroy is deferred to the end of the frame, so the
    /// old children still exist while the new ones are added.
    /// </summary>
    public void CheckCarPartItems()
    {
        currentKgsLocker = 0;
        cashAmGarage.text = PS.moneyAm.ToString() + "$";
        GarageLockerButtons.Clear();
        garageContentHolder.GetComponent<VerticalLayoutGroup>().enabled = false;
        foreach (Transform child in garageContentHolder.transform)
        {
            Destroy(child.gameObject);
        }
        Debug.Log("CHECKED PARTS");
        garageContentHolder.GetComponent<VerticalLayoutGroup>().enabled = true;

        foreach (CarPartItem i in carPartItemScripts)
        {
            i.CheckIfHas();
        }

        currentWeightTxt.text = currentKgsLocker.ToString() + "/" + maxWeightLocker.ToString() + "kg";
    }

    /// <summary>
    /// Moves the player to the pawn shop spawn point and leaves the car where it is.
    /// </summary>
    public void ResetPlayerPositionInRon()
    {
        Player.transform.position = SpawnPawnShopPlayer.transform.position;
        Player.transform.rotation = SpawnPawnShopPlayer.transform.rotation;
    }

    /// <summary>
    /// Uses real time because Start freezes timeScale during loading, and a scaled wait would never
    /// end. Black Bay items are set here because the map scene is loaded by now.
    /// </summary>
    public IEnumerator ContinueButtonActivate()
    {
        yield return new WaitForSecondsRealtime(0.5f);

        pressEtoContinue.gameObject.SetActive(true);
        loading_txt.SetActive(false);
        SetItemsBlackBay();
    }

    /// <summary>
    /// Records the scene name, polls once per frame until the additive load is done, then starts
    /// the continue prompt.
    /// </summary>
    public IEnumerator LoadNewSceneAsync(string SceneName)
    {
        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
        loaded_map_name = SceneName;
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        StartCoroutine(ContinueButtonActivate());
    }

	bool loadingSceneOnStart;

	/// <summary>
	/// Sets quality from the saved level, then mutes audio, freezes time and disables movement
	/// until the player presses E. All location lights are switched off so that only the chosen
	/// branch turns one back on.
	/// </summary>
	void Start()
    {
        //In Start() instead of Awake() because level selection can load another map afterwards
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        QualitySettings.SetQualityLevel(SPrefs.GetInt("Quality"));

        AudioListener.volume = 0f;
        Time.timeScale = 0f;
        Player.GetComponent<PlayerMotorBehavior>().enabled = false;

        // Reuses the index LoadWait saved before the reload, so the index must be within
        // load_random_BGs.
        load_main_bg.sprite = load_random_BGs[SPrefs.GetInt("Random_BG")];

        foreach (GameObject i in LightObjects)
        {
            i.SetActive(false);
        }
        
        // FindGameObjectWithTag returns null when nothing has the tag, and a null object converts
        // to false, so the list is created only when none exists yet.
        if (GameObject.FindGameObjectWithTag("Picked_Items_List") == false)
        {
            Instantiate(Picked_Items_List_Prefab, Picked_Items_List_Prefab.transform.position, Quaternion.identity);
        }

        CheckStory();

        // Location codes: -1 intro gallery, 0 hideout, 1 Verwood, 2 pawn shop, 3 garage, 98 office,
        // 99 demo map.
        currentLoc = SPrefs.GetInt("CurrentLocation");

        // The intro gallery loads with LoadScene, which finishes on a later frame, while the
        // continue prompt waits half a real second. The gallery post-processing profile replaces
        // the standard one.
        if (currentLoc == -1)
        {
            IntroSceneObject.SetActive(true);
            EnviroLight.SetActive(false);

            SceneManager.LoadScene("GalleryIntro", LoadSceneMode.Additive);
            StartCoroutine(ContinueButtonActivate());

            PS.canUseDoorsSlowly = false;

            volume1.profile = profileGallery;

            // The second pair of assignments wins, so the player ends at spawnPlayerFirstGame.
            if (SPrefs.GetInt("FirstGame") != 0)
            {
                Player.transform.position = SpawnHideoutPlayer.transform.position;
                Player.transform.rotation = SpawnHideoutPlayer.transform.rotation;
                Player.transform.position = spawnPlayerFirstGame.transform.position;
                Player.transform.rotation = spawnPlayerFirstGame.transform.rotation;
            }
        }

        if (currentLoc == 0)
        {
            StartCoroutine(LoadNewSceneAsync("HideoutNew2"));
            // Index into location_scripts that Level_Up_Check uses to clear a location alert.
            current_location = 1;

            open_town_selection_on_car = true;

            Player.transform.position = SpawnHideoutPlayer.transform.position;
            Player.transform.rotation = SpawnHideoutPlayer.transform.rotation;
            Car.transform.position = SpawnHideoutCar.transform.position;
            Car.transform.rotation = SpawnHideoutCar.transform.rotation;
            LightObjects[0].SetActive(true);

            // carPartItemScripts is filled only in this branch, so the locker methods find part
            // scripts only after a hideout start.
            foreach (Transform child in carPartScriptHolder.transform)
            {
                carPartItemScripts.Add(child.GetComponent<CarPartItem>());
            }
        }

        if (currentLoc == 1)
        {
            SceneManager.LoadScene("Verwood", LoadSceneMode.Additive);
            StartCoroutine(ContinueButtonActivate());

            // Only when the stored XPlayer float is 0 are the player and car placed at the Verwood
            // spawns; otherwise their positions are left as they are.
            if (SPrefs.GetFloat("XPlayer") == 0)
            {
                Player.transform.position = SpawnVerwoodPlayer.transform.position;
                Player.transform.rotation = SpawnVerwoodPlayer.transform.rotation;
                Car.transform.position = SpawnVerwoodCar.transform.position;
                Car.transform.rotation = SpawnVerwoodCar.transform.rotation;
            }

            PS.isHome = false;
            LightObjects[1].SetActive(true);
        }

        if (currentLoc == 2)
        {
            open_town_selection_on_car = true;

            StartCoroutine(LoadNewSceneAsync("PawnShop"));

            Player.transform.position = SpawnPawnShopPlayer.transform.position;
            Player.transform.rotation = SpawnPawnShopPlayer.transform.rotation;
            Car.transform.position = SpawnPawnShopCar.transform.position;
            Car.transform.rotation = SpawnPawnShopCar.transform.rotation;

            PS.isHome = false;

            LightObjects[2].SetActive(true);
        }

        if (currentLoc == 3)
        {
            // The garage loads with LoadScene and gets no light group from LightObjects.
            SceneManager.LoadScene("DisassemblyCar", LoadSceneMode.Additive);
            StartCoroutine(ContinueButtonActivate());

            Player.transform.position = SpawnGaragePlayer.transform.position;
            Player.transform.rotation = SpawnGaragePlayer.transform.rotation;

            Car.transform.position = SpawnGarageCar.transform.position;
            Car.transform.rotation = SpawnGarageCar.transform.rotation;
            PS.isHome = false;
        }

        if (currentLoc == 98)
        {
            StartCoroutine(LoadNewSceneAsync("Office"));

            Player.transform.position = SpawnOfficePlayer.transform.position;
            Player.transform.rotation = SpawnOfficePlayer.transform.rotation;
            PS.isHome = false;
        }

        // With Story above 0, a Saved_Pos of 0 sets up the starting car; any other value restores
        // the saved player position instead.
        if (currentLoc == 99)
        {
            //Demo Map
            StartCoroutine(LoadNewSceneAsync("Demo Map"));

            PS.isHome = false;
            current_location = 0;

            if (SPrefs.GetInt("Story") > 0)
            {
                if (SPrefs.GetInt("Saved_Pos") == 0)
                {
                    Car.gameObject.GetComponent<CarController>().IsStartingCar();
                }
                else
                {
                    PS.saveGameScript.LoadPlayerPosition();
                }
            }
        }

        // Collects the objects tagged NPC that exist at this moment; if the call throws, AIs keeps
        // its old contents.
        try
        {
            AIs = GameObject.FindGameObjectsWithTag("NPC");
        }
        catch
        {

        }
    }

    /// <summary>
    /// Shows the sequence object and lets Update drift the player for 5.25 scaled seconds. It then
    /// plays the fade, waits 2 s and removes the object, teleports the player to the first-game
    /// spawn, and gives back controls and the HUD. The waits use scaled time, so they depend on
    /// Update setting timeScale to 1 right after starting this.
    /// </summary>
    public IEnumerator StartSequence()
    {
        SequenceObject.SetActive(true);
        isSequence = true;

        yield return new WaitForSeconds(5.25f);

        ScreenFade.Play("Fade1");

        yield return new WaitForSeconds(2f);
        Destroy(SequenceObject);

        Player.transform.position = spawnPlayerFirstGame.position;
        Player.transform.rotation = spawnPlayerFirstGame.rotation;

        Player.GetComponent<PlayerMotorBehavior>().enabled = true;
        Player.GetComponent<PlayerCameraBehavior>().enabled = true;
        MainCanvas.alpha = 1;

        StoryObject.gameObject.SetActive(true);

        isSequence = false;
    }

    public UnityEngine.GameObject valueDroneTextObj;

    /// <summary>
    /// Runs the save system's LoseGame and restarts time so Update's audio fade-out has a nonzero
    /// deltaTime. It then shows the loading panel with a random tip and reloads after a real-time
    /// second.
    /// </summary>
    public void LoadCheckpoint()
    {
        gameObject.GetComponent<SaveGame>().LoseGame();
        Time.timeScale = 1;
        disablesound = true;

        UIClick.Play();

        CaughtObject.SetActive(false);

        LoadPanel.Play("ShowLoad");
        loading_txt.SetActive(true);
        tips.RandomTip();

        StartCoroutine(LoadCheckpointIE());
    }

    /// <summary>
    /// Works like LoadCheckpoint but hides the tip, waits half a real second and loads MainMenuNew
    /// instead of the current level.
    /// </summary>
    public void LoadMenu()
    {
        gameObject.GetComponent<SaveGame>().LoseGame();

        Time.timeScale = 1;
        disablesound = true;
        UIClick.Play();

        CaughtObject.SetActive(false);

        LoadPanel.Play("ShowLoad");
        tips.HideTip();

        StartCoroutine(LoadMenuIE());
    }

    public IEnumerator LoadCheckpointIE()
    {
        yield return new WaitForSecondsRealtime(1f);
        // Time is frozen again just before the reload, so the new scene's Start begins from a
        // stopped world.
        Time.timeScale = 0;
        Application.LoadLevel(Application.loadedLevel);
    }

    public IEnumerator LoadMenuIE()
    {
        yield return new WaitForSecondsRealtime(0.5f);

        Time.timeScale = 0;

        Application.LoadLevel("MainMenuNew");
    }

    /// <summary>
    /// Closes the XP summary, starts the story and gives control back through DeactivateLevelUp.
    /// </summary>
    public void ContinueXP()
    {
        LevelUpCanvas.GetComponent<Animation>().Play("HideCanvas");

        story_manager.BeginStory();

        StartCoroutine(DeactivateLevelUp());
        UIClick.Play();
    }

    /// <summary>
    /// Locks the cursor and, after 0.4 scaled seconds, hides the summary canvas. Outside a vehicle
    /// it turns movement and camera back on. In a vehicle it turns movement on but keeps the
    /// CharacterController off. The second level-up popup appears half a second later.
    /// </summary>
    public IEnumerator DeactivateLevelUp()
    {
        PS.cursorLock = true;
        yield return new WaitForSeconds(0.4f);
        LevelUpCanvas.SetActive(false);

        if(!PS.is_in_vehicle)
        {
            Player.GetComponent<PlayerMotorBehavior>().enabled = true;
            Player.GetComponent<PlayerCameraBehavior>().enabled = true;
        }
        else
        {
            Player.GetComponent<PlayerMotorBehavior>().enabled = true;
            Player.GetComponent<CharacterController>().enabled = false;
        }

        PS.can_drive_car = true;
        MainCanvas.alpha = 1;

        yield return new WaitForSeconds(0.5f);

        Level_Up_Popup_2.SetActive(true);
    }

    public void Check_If_Leveled_Up()
    {
        StartCoroutine(Level_Up_Check());
    }

    /// <summary>
    /// Levels up repeatedly while XP covers the threshold, carrying the rest over and raising the
    /// threshold by 20 percent, rounded. For example, 250 XP at 100 gives level+1 with 150 XP and a
    /// threshold of 120. Again, that gives 30 XP and a threshold of 144, where it stops. Each level
    /// adds one skill point and sets showLevelUp. XP and level are saved at the end.
    /// </summary>
    public IEnumerator Level_Up_Check()
    {
        while(PS.currentXPPoints >= PS.nextLevelPoints)
        {
            // A missing entry in location_scripts or a failing RemoveAlert is ignored so that
            // levelling continues.
            try
            {
                location_scripts[current_location].RemoveAlert();
            }
            catch
            {

            }
            float amountOff = PS.currentXPPoints;
            amountOff -= PS.nextLevelPoints;
            PS.currentLvl += 1;

            PS.skillXP += 1;
            PS.currentXPPoints = amountOff;
            PS.nextLevelPoints = PS.nextLevelPoints * 1.2f;
            PS.nextLevelPoints = Mathf.RoundToInt(PS.nextLevelPoints);

            showLevelUp = true;

            yield return new WaitForSeconds(0.02f);
        }
        PS.saveGameScript.Save_XP_And_Level();
    }

    /// <summary>
    /// Moves every dropped Pickupable that is not heavy to storage. The whole loop sits inside one
    /// try, so an exception on any object stops the rest from being handled.
    /// </summary>
    public void TryToMoveDroppedItemsToStorage()
    {
        try
        {
            GameObject[] PickupableObjs = GameObject.FindGameObjectsWithTag("Pickupable");

			foreach (GameObject i in PickupableObjs)
            {
                if (i.GetComponent<Pickupable>().wasDropped == true)
                {
                    if (i.GetComponent<Pickupable>().is_heavy_item == false)
                    {
                        
                        i.GetComponent<Pickupable>().itemScript.MoveToStorageOnDrop();
                    }
                    
                }
            }
        }
        catch
        {

        }
    }

    void Update()
    {
        //Open Controls

        if (Input.GetKeyDown(KeyCode.H))
        {
            // H toggles the controls overlay and plays the matching show or hide animation.
            controls_shown = !controls_shown;

            if (controls_shown)
            {
                controls_animation.Play("controls_show");
            }
            else
            {
                controls_animation.Play("controls_hide");
            }
        }


        // The clock is updated first so the fog bands and car lights below use this frame's hour.
        TimeStringFromPercent(sky_module.timeOfDay);

        // Eases the current fog toward the target by deltaTime/10 of the gap each frame; at 60 fps
        // each step covers 1/600 of the gap. The target set below takes effect from the next
        // frame.
        fog_intensity = Mathf.Lerp(fog_intensity, _fogIntensity, Time.deltaTime / 10);


        // The seven bands cover hours 0 to 23 with no overlap: 0–4 is 0.07, 4–5 is 0.15, 5–6 is
        // 0.25, 6–18 is 0.4, 18–19 is 0.25, 19–20 is 0.1 and 20–24 is 0.07.
        if (currentHour >= 18 && currentHour < 19)
        {
            _fogIntensity = 0.25f;
        }

        if (currentHour >= 19 && currentHour < 20)
        {
            _fogIntensity = 0.1f;
        }

        if (currentHour >= 20 && currentHour < 24)
        {
            _fogIntensity = 0.07f;
        }

        if (currentHour >= 4 && currentHour < 5)
        {
            _fogIntensity = 0.15f;
        }

        if (currentHour >= 5 && currentHour < 6)
        {
            _fogIntensity = 0.25f;
        }

        if (currentHour >= 6 && currentHour < 18)
        {
            _fogIntensity = 0.4f;
        }

        if (currentHour >= 0 && currentHour < 4)
        {
            _fogIntensity = 0.07f;
        }

        // Runs only when the hour changes. For example, hour 5 sets the lights on and hour 6 sets
        // them off.
        if (hourUpdated != currentHour)
        {
            hourUpdated = currentHour;

            if (currentHour >= 19 && currentHour <= 24)
            {
                car_lights_on = true;
            }
            else if (currentHour <= 5)
            {
                car_lights_on = true;
            }
            else
            {
                car_lights_on = false;
            }
        }

        //XP LEVEL UP
        if(play_next_level_when_can)
        {
            // The level-up animation waits until movement is enabled, time is running and the
            // player can move, so it never plays over a menu or a frozen screen.
            if (PS.PMB.enabled == true && Time.timeScale > 0 && PS.PMB.canMove == true)
            {
                //CALL LEVEL UP
                PS.LevelUpAnim.Play("Level_Up_Anim");
                
                play_next_level_when_can = false;
            }
        }

        // Both flags are cleared together about every quarter second, and the warning text starts
        // fading out.
        if (isBlockingPlayer || isBlockingCar)
        {
            checkTurnOff += Time.deltaTime;
            if (checkTurnOff > 0.25f)
            {
                checkTurnOff = 0;
                isBlockingPlayer = false;
                isBlockingCar = false;

                carBlockText.CrossFadeAlpha(0, 0.5f, true);
            }
        }

        // The car warning wins when both flags are set. Text appears only after about one second
        // of continuous blocking.
        if (isBlockingCar == true)
        {
            if (checkTurnOn < 2)
            {
                checkTurnOn += Time.deltaTime;
            }

            if (checkTurnOn > 1)
            {     
                carBlockText.CrossFadeAlpha(1, 0.5f, true);
                carBlockText.enabled = true;
                carBlockText.text = BridaVo.Manager.GetText("car_blocking_way");
            }
        }
        else if (isBlockingPlayer == true)
        {
            if (checkTurnOn < 2)
            {
                checkTurnOn += Time.deltaTime;
            }

            if (checkTurnOn > 1)
            {
                checkTurnOn += Time.deltaTime;
                carBlockText.CrossFadeAlpha(1, 0.5f, true);
                carBlockText.enabled = true;
                carBlockText.text = BridaVo.Manager.GetText("me_blocking_way");
            }
        }
        else
        {
            // With no blocking, the counter falls five times faster than it rose, so a new warning
            // must build up again.
            if (checkTurnOn > 0)
            {
                checkTurnOn -= Time.deltaTime * 5;
            }
        }

        // Eases about 35 percent of the remaining gap per second toward the sequence target.
        if (isSequence)
        {
            Player.transform.position = Vector3.Lerp(Player.transform.position, playerMoveSequence.transform.position, Time.deltaTime * 0.35f);
            Player.transform.rotation = Quaternion.Lerp(Player.transform.rotation, playerMoveSequence.transform.rotation, Time.deltaTime * 0.35f);
        }

        KeyCode pressKey = KeyCode.E;

        // E counts only while the continue prompt is visible, and the prompt is hidden at once, so
        // one press is handled one time.
        if (pressEtoContinue.gameObject.activeInHierarchy && Input.GetKeyDown(pressKey))
        {
            pressEtoContinue.gameObject.SetActive(false);
            if (!startSequence)
            {

                Destroy(SequenceObject);
                Player.GetComponent<PlayerMotorBehavior>().enabled = true;

                // The first-person camera stays off when the TPP setting is on and the player is
                // in a vehicle.
                if (!(SPrefs.GetBool("TPP") && PS.is_in_vehicle == true))
                {
                    Player.GetComponent<PlayerCameraBehavior>().enabled = true;
                }
            }
            else
            {
                StartCoroutine(StartSequence());
                MainCanvas.alpha = 0;
                Player.GetComponent<PlayerMotorBehavior>().enabled = false;
                Player.GetComponent<PlayerCameraBehavior>().enabled = false;
            }

            // Time resumes on both paths; until now Start had held it at 0.
            Time.timeScale = 1;

            // Start makes sure one Picked_Items_List exists, so this lookup has an object to find.
            Picked_Items_List Items_List = GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>();

            if(Items_List.picked_money.Count > 0)
            {
                for (int i = 0; i < Items_List.picked_money.Count; i++)
                {
                    // Every picked money item is marked with 1 under its "Item_" key.
                    SPrefs.SetInt("Item_" + Items_List.picked_money[i].item_name, 1);
                }
            }

            // Any picked items open the summary screen with controls, driving and HUD turned off
            // and the cursor freed.
            if(Items_List.picked_items.Count > 0)
            {
                Player.GetComponent<PlayerMotorBehavior>().enabled = false;
                Player.GetComponent<PlayerCameraBehavior>().enabled = false;
                PS.can_drive_car = false;

                LevelUpCanvas.SetActive(true);
                PS.cursorLock = false;
                MainCanvas.alpha = 0;

                // The saved stealth rating is used as the number of stars to light, so it must not
                // exceed the length of stealth_rating_stars.
                int aclStealth = SPrefs.GetInt("StealthRating");
                //Set Stealth Stars

                foreach(Image star in stealth_rating_stars)
                {
                    star.enabled = false;
                }

                for(int i = 0; i < aclStealth; i++)
                {
                    stealth_rating_stars[i].enabled = true;
                }

                int totalAddedXP = 0;

                for (int i = 0; i < Items_List.picked_items.Count; i++)
                {
                    // Each clone goes under the template's parent with the template's scale, and
                    // gets the item's name, XP and 10-XP flag.
                    GameObject item_instance = Instantiate(picked_item_button);

                    item_instance.transform.parent = picked_item_button.transform.parent;
                    item_instance.transform.localScale = picked_item_button.transform.localScale;

                    item_instance.GetComponent<Picked_Item_Panel_Button>().Item_Info(Items_List.picked_items[i].real_name, Items_List.picked_items[i].add_xp, Items_List.picked_items[i].is10XP);

                    totalAddedXP += Items_List.picked_items[i].add_xp;

                    // Items flagged is10XP are also marked with 1 under their "Item_" key.
                    if(Items_List.picked_items[i].is10XP)
                    {
                        SPrefs.SetInt("Item_" + Items_List.picked_items[i].item_name, 1);
                    }

                    item_instance.SetActive(true);
                }

                //Add XP for stealth rating
                int addToStealth = Mathf.RoundToInt(aclStealth / 3f * Items_List.picked_items.Count);

                totalAddedXP += addToStealth;

                if(addToStealth > 0)
                {
                    collectedXP.text = totalAddedXP.ToString() + " (+" + addToStealth.ToString() + ")";
                }
                else
                {
                    collectedXP.text = totalAddedXP.ToString();
                }

                PS.currentXPPoints += totalAddedXP;

                //Check rating
                earned_XP_save = totalAddedXP;

                // The score is total XP plus ten per star. For example, 120 XP and 3 stars give
                // 150, which is not above 150 but is above 100, so the grade is "B".
                int rating_score = 0;

                string rating_str = "";

                rating_score += totalAddedXP;
                rating_score += aclStealth * 10;

                if (rating_score > 300)
                {
                    rating_str = "A++";
                }
                else if (rating_score > 250)
                {
                    rating_str = "A+";
                }
                else if (rating_score > 150)
                {
                    rating_str = "A";
                }
                else if (rating_score > 100)
                {
                    rating_str = "B";
                }
                else if (rating_score > 50)
                {
                    rating_str = "C";
                }
                else if (rating_score > 25)
                {
                    rating_str = "D";
                }
                else
                {
                    rating_str = "E";
                }

                rating_txt.text = rating_str;

                // Runs after the XP has been added. The popup coroutine waits 2.25 s, so it reads
                // showLevelUp after the level loop has set it.
                Check_If_Leveled_Up();

                StartCoroutine(Activate_Level_Up_Popup());

                // Cleared here so the same items do not appear in the next summary.
                Items_List.ClearList();
            }
            else
            {
                 // With no picked items, the summary is skipped and the story starts at once.
                 story_manager.BeginStory();
            }
        }

        // Volume rises 1 per scaled second and falls 2 per scaled second, so a full fade-in takes
        // about a second and a fade-out about half that.
        if (!disablesound)
        {
            if (AudioListener.volume < 1)
            {
                AudioListener.volume += Time.deltaTime;
            }
        }
        else
        {
            if (AudioListener.volume > 0)
            {
                AudioListener.volume -= Time.deltaTime * 2;
            }
        }
    }

	public Image[] stealth_rating_stars;

	public Text rating_txt;

	/// <summary>
	/// After 2.25 scaled seconds, it shows the level-up popup if a level was gained. It also posts
	/// side messages when any rob tip or residence mission requires exactly the new level. Without
	/// a level-up it only tells the second popup not to show.
	/// </summary>
	public IEnumerator Activate_Level_Up_Popup()
    {
        yield return new WaitForSeconds(2.25f);

        if (showLevelUp)
        {
            bool show_tips_message = false;

            bool show_missions_message = false;

            Level_Up_Popup.SetActive(true);
            Level_Up_Popup_2.GetComponent<Level_Up_Popup>().show_level_up = true;

            //CHECK FOR NEW TIP

            BuyTip[] tips = robTipsHolder.GetComponentsInChildren<BuyTip>(true);

            foreach (BuyTip t in tips)
            {
                if (t.level_required == PS.currentLvl)
                {
                    show_tips_message = true;
                }
            }

			// FindObjectsOfType returns only active residences, so missions on inactive ones do
			// not trigger the message.
			SelectResidence[] residences = FindObjectsOfType<SelectResidence>();

			for (int c = 0; c < residences.Length; c++)
            {
                if (residences[c].residence_missions.Count > 0)
                {
					for (int j = 0; j < residences[c].residence_missions.Count; j++)
                    {
                        if (residences[c].residence_missions[j].required_level == PS.currentLvl)
                        {
                            show_missions_message = true;
                        }
                    }
                }
            }

            Debug.Log("Spawn message?: " + show_missions_message);

            // An object tagged SideInfoSpawner must exist whenever either message is due.
            GameObject side_info_spawner = GameObject.FindGameObjectWithTag("SideInfoSpawner");

            if (show_tips_message)
            {
                side_info_spawner.GetComponent<Side_Info_Spawner>().AddNew(BridaVo.Manager.GetText("new_tips_available"), BridaVo.Manager.GetText("check_robtips"), new_tips_sprite);
            }

            if(show_missions_message)
            {
                side_info_spawner.GetComponent<Side_Info_Spawner>().AddNew(BridaVo.Manager.GetText("new_missions_available"), BridaVo.Manager.GetText("check_hellneighbour"), new_jobs_available);
            }
        }
        else
        {
            Level_Up_Popup_2.GetComponent<Level_Up_Popup>().show_level_up = false;
        }
    }


    /// <summary>
    /// Saves the game, resets the stored player and car positions, resumes time and stores location
    /// code 1 before LoadWait reloads MainScene.
    /// </summary>
    public void SelectVerwood()
    {
        AudioListener.volume = 1f;
        pressEtoContinue.gameObject.SetActive(false);
        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        gameObject.GetComponent<SaveGame>().ResetPlayerPosition();
        gameObject.GetComponent<SaveGame>().ResetCarPosition();
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();

        SPrefs.SetInt("CurrentLocation", 1);
        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Stores code 99 without resetting stored positions, so the demo branch of Start can restore a
    /// saved position.
    /// </summary>
    public void SelectTestMap()
    {
        AudioListener.volume = 1f;
        pressEtoContinue.gameObject.SetActive(false);
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();
        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        SPrefs.SetInt("CurrentLocation", 99);

        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Stores code 98 after saving and resetting positions, then reloads through LoadWait.
    /// </summary>
    public void SelectOffice()
    {
        pressEtoContinue.gameObject.SetActive(false);
        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        gameObject.GetComponent<SaveGame>().ResetPlayerPosition();
        gameObject.GetComponent<SaveGame>().ResetCarPosition();
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();

        SPrefs.SetInt("CurrentLocation", 98);

        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Stores code 3 after saving and resetting positions, so Start places the player and car at
    /// the garage spawns.
    /// </summary>
    public void SelectGarage()
    {
        AudioListener.volume = 1f;
        pressEtoContinue.gameObject.SetActive(false);
        // Save older car
        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        gameObject.GetComponent<SaveGame>().ResetPlayerPosition();
        gameObject.GetComponent<SaveGame>().ResetCarPosition();
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();

        SPrefs.SetInt("CurrentLocation", 3);
        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Stores code 2, which Start turns into the pawn shop map and spawns.
    /// </summary>
    public void SelectParking()
    {
        AudioListener.volume = 1f;
        pressEtoContinue.gameObject.SetActive(false);

        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        gameObject.GetComponent<SaveGame>().ResetPlayerPosition();
        gameObject.GetComponent<SaveGame>().ResetCarPosition();
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();

        SPrefs.SetInt("CurrentLocation", 2);
        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Reports job success, starts the audio fade and the loading panel, and picks a random loading
    /// picture whose index Start reads back. It also stores the total earned. After one real second
    /// time freezes, and after another the scene reload starts.
    /// </summary>
    public IEnumerator LoadWait()
    {
        GameObject.FindGameObjectWithTag("JobManager").GetComponent<JobManager>().JobSuccess();

        disablesound = true;

        LoadPanel.Play("ShowLoad");

        // The int overload of Random.Range excludes the upper bound, so the index stays within
        // load_random_BGs.
        int random_background = Random.Range(0, load_random_BGs.Length);

        load_main_bg.sprite = load_random_BGs[random_background];
        SPrefs.SetInt("Random_BG", random_background);

        loading_txt.SetActive(true);
        tips.RandomTip();
        SPrefs.SetInt("TotalEarned", PS.invScript.totalEarnedNr);

        yield return new WaitForSecondsRealtime(1f);

        Time.timeScale = 0;

        yield return new WaitForSecondsRealtime(1f);

        LoadMain();
    }

    private void LoadMain()
    {
        StartCoroutine(LoadYourAsyncScene());
    }

    /// <summary>
    /// Loads MainScene as a single scene, which replaces everything loaded now. The new
    /// GameManager's Start then reads the location code stored just before.
    /// </summary>
    IEnumerator LoadYourAsyncScene()
    {
        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainScene");

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        Debug.Log("LOADED");
    }

    /// <summary>
    /// Stores code 0 after saving and resetting positions, so Start loads the hideout and fills the
    /// garage part scripts.
    /// </summary>
    public void SelectHideout()
    {
        AudioListener.volume = 1f;
        pressEtoContinue.gameObject.SetActive(false);
        gameObject.GetComponent<SaveGame>().SaveGameNewSystem(false);
        gameObject.GetComponent<SaveGame>().ResetPlayerPosition();
        gameObject.GetComponent<SaveGame>().ResetCarPosition();
        Time.timeScale = 1;
        TownSelectObj.SetActive(false);
        UIClick.Play();

        SPrefs.SetInt("CurrentLocation", 0);
        StartCoroutine(LoadWait());
    }

    public RainManager rain_manager;

	/// <summary>
	/// BeginStory is called on it after the heist summary closes, or straight away when nothing was
	/// picked.
	/// </summary>
	public StoryManager story_manager;
}
