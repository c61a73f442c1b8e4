/*
 * Runs the in-game pause menu: the item inventory with its storage, shop, jewelry-picking and
 * hacking views, the residence notes pages, and the settings pages. Settings are saved through
 * EpicPrefs and applied in Start and by each control's handler to QualitySettings, the
 * post-processing volumes, the audio mixers and, in game, to PS. Each item view opens in the same
 * order: switch to page 0, choose a tag filter, ask each active Item_ID object to Load_Item,
 * collect the active Item_Button children with ReloadButtonList, then let SelectFirst pick a
 * button. PickedItemNewSystem then records that item and fills the detail pane. The button lists,
 * the localized filter label in CurrentSelected and the isShop, isStorage, is_picking_jewelery and
 * is_hacking_electronics flags are shared state that later selections and actions read. With
 * only_settings_working set, settings are still saved and shown, but the steps that touch PS, the
 * world or the item lists are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;

using Rewired.UI.ControlMapper;
using Rewired;
using System.Linq;
using BridaVo;

using HotTotem.EpicPrefs;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Start dereferences the settings toggles, sliders, volumes and mixers without null checks, even
/// when only_settings_working is true. Any scene using this component must assign them.
/// </summary>
public class Inventory : MonoBehaviour
{
    public GameObject PauseObj;
    public UnityEngine.UI.Text WeightInfo;
    public UnityEngine.UI.Text WeightInfo0;
    public PlayerScript PS;
    public AudioSource ButtonClick;
    public AudioSource DropSoundEffect;

    public UnityEngine.UI.Text ItemName;
    public UnityEngine.UI.Text ItemType;
    public GameObject[] ItemList;
    public GameObject[] DropableItems;
    public GameObject AssignButton;
    public Transform dropPos;

    //BUTTONS SELECT
    public GameObject ContentObj;
    public GameObject StorageContentObj;

    /// <summary>
    /// EnableInv resets this to -1 each time the inventory opens.
    /// </summary>
    public int selectedItem = 0;
    public GameObject DropButton;
    public GameObject EquipDroneButton;
    public GameObject wantedBlackBay;
    public GameObject equippedInfo;

    public float dropWeight = 0f;
    public GameObject ItemImage;
    public GameObject ItemInfo;
    public UnityEngine.UI.Text weightTxt;


    float yVelocity = 0f;

    /// <summary>
    /// Active Item_Button children of ContentObj, rebuilt by ReloadButtonList. SelectFirst,
    /// UnselectAll and the sell and drop paths index into it. Buttons hidden by a tag filter stay
    /// in it, because filters fade buttons out rather than deactivating them.
    /// </summary>
    public List<Item_Button> buttons;
    /// <summary>
    /// The same as buttons, but collected from StorageContentObj. SelectFirst reads it instead of
    /// buttons when the last picked button was in storage.
    /// </summary>
    public List<Item_Button> buttons_storage;

    public bool hasFlashlight = true;
    public bool hasBinoculars = true;
    public bool hasGlassCutter = true;
    public UnityEngine.UI.Text basicLockpickTxt;
    public LockpickSounds LS;
    public UnityEngine.UI.Text lockpickTxt;
    public GameObject[] ImportantItemsButtons;

    /// <summary>
    /// Set by BoughtCrowbar1, which also reveals the crowbar's entry in ImportantItemsButtons.
    /// </summary>
    public bool hasCrowbar = false;

    public bool hasStethoscope = true;

    public Transform parent;

    //ITEM PREVIEW
    public bool isDragging = false;
    public RotateObj RO;

    /// <summary>
    /// Filter tabs, indexed 0 All, 1 Loot, 2 Tools and 3 Keys. The active tab is drawn at alpha 1
    /// and the others at 0.6.
    /// </summary>
    public CanvasGroup[] ButtonsSelectType;
    /// <summary>
    /// Its text is the only record of the active filter. SelectFirst, SelectLastItem and
    /// SelectionReloadInventory compare it with BridaVo.Manager.GetText of "Loot", "All", "Tools"
    /// and "Keys", so it must be written through GetText for filtering to match.
    /// </summary>
    public UnityEngine.UI.Text CurrentSelected;
    /// <summary>
    /// Top tab buttons, in the same order as PauseObjects: 0 inventory, 1 skills, 2 notes, 3 game.
    /// </summary>
    public EnlargeButton[] AllButtons;

    /// <summary>
    /// Pause pages, indexed as the Select methods use them: 0 inventory, 1 skills, 2 notes, 3 game.
    /// Index 0 is also moved to y 45 for the plain inventory and to y 65 for the shop, jewelry and
    /// hacking views.
    /// </summary>
    public GameObject[] PauseObjects;
    public Animator PersonAnimator;

    /// <summary>
    /// Loaded from the "Lockpick" SPrefs key in CheckSkills.
    /// </summary>
    public int lockpickSkill;
    public UnityEngine.UI.Image LockpickBasicImg;
    public UnityEngine.UI.Text LockpickBasicTxt;
    float release1;
    float release2;

    public GameObject ResidenceSelect;
    public GameObject LootSelect;
    public GameObject MissionSelect;

    public SelectResidence SR;

    /// <summary>
    /// Highlight gradients for the notes tabs: 0 residence, 1 loot, 2 missions. The active tab gets
    /// intensity 0.6 and the others 0.
    /// </summary>
    public JoshH.UI.UIGradient[] GradientsNotesButtons;

    /// <summary>
    /// Update fades hourNameAction in when this is true and out when it is false, every frame.
    /// </summary>
    public bool showActionHour;
    public UnityEngine.UI.Text hourNameAction;
    public UnityEngine.UI.Text MissionButtonText;
    public UnityEngine.UI.Text LootButtonText;
    private string selectedItemName;
    /// <summary>
    /// True between EnableInv and DisableInv. While set, Update unlocks the cursor, shows the
    /// weight and money labels and accepts the Ctrl+E shortcut.
    /// </summary>
    public bool isEnabled = false;
    /// <summary>
    /// Set by PressQuickSelect. Nothing in this class clears it.
    /// </summary>
    public bool selectingSlot = false;

    public bool hasPDA1 = false;
    /// <summary>
    /// Weight limit of storage type 0. MoveItemToStorage compares it with current_storage_capacity
    /// plus the item's weight.
    /// </summary>
    public int max_storage_capacity = 15;

    /// <summary>
    /// Weight limit of storage type 1, used in the same way with current_locker_capacity.
    /// </summary>
    public int max_locker_capacity = 99;
    public bool hasDrill = false;
    public GameObject QuitAsk;

    public UnityEngine.UI.Text timeTxt;

    /// <summary>
    /// While true, Update keeps bindTime at 0 and isBindingX true. After it turns false, isBindingX
    /// drops only once 0.3 s of unscaled time have passed.
    /// </summary>
    public bool isBinding = false;
    float bindTime;

    public bool isBindingX = false;

    /// <summary>
    /// Option pages, indexed 0 input, 1 languages, 2 volume, 3 graphics, 4 stats, 5 gameplay.
    /// GameButtons uses the same indices for the tab highlights.
    /// </summary>
    public GameObject[] OptionButtons;
    public UnityEngine.UI.Text levelTxt;

    public Slider mainVolSlider;
    public Slider musicVolSlider;
    public Slider carRadioVolSlider;

    public AudioMixer mixerMain;
    public AudioMixer mixerMusic;
    public GameObject[] ItemButtons;

    /// <summary>
    /// Filled from Screen.resolutions by GetResolutions.
    /// </summary>
    public Resolution[] resolutions;
    public Dropdown resolutionDropDown;
    public int currentResolution = 0;

    /// <summary>
    /// Parallel to heightRes. GetResolutions selects the dropdown index where both lists match the
    /// current screen size, so both lists need the same length.
    /// </summary>
    public List<int> widthRes;
    public List<int> heightRes;
    public List<int> HzList;

    public Slider fovSlider;
    public UnityEngine.UI.Text fovText;

    public Slider shadowSlider;
    public UnityEngine.UI.Text shadowDText;

    public Slider mouseSensitivitySlider;
    public UnityEngine.UI.Text mouseStxt;

    public Slider UISlider;
    public UnityEngine.UI.Text uiText;
    public CanvasScaler CanvasScale;

    public Slider AnisoSlider;

    public Slider mouseSmoothSlider;
    public UnityEngine.UI.Text mouseSmoothTxt;

    public Dropdown vsyncDropdown;

    /// <summary>
    /// Hidden while a storage box is open and shown again by Storage_Close_Delayed.
    /// </summary>
    public GameObject[] ToDisableWhileBox;
    /// <summary>
    /// Shown while a storage box is open and hidden again by Storage_Close_Delayed.
    /// </summary>
    public GameObject[] ToEnableWhileBox;

    /// <summary>
    /// True between OpenShop and ShopCloseDelay. PickedItemNewSystem then shows sell controls
    /// instead of drop controls.
    /// </summary>
    public bool isShop = false;
    public GameObject[] ToDisableWhileShop;
    public GameObject[] ToActivateWhileShop;
    public GameObject SellButton;
    public UnityEngine.UI.Text SellValue;
    public UnityEngine.UI.Text SellComment;

    public AudioSource BuySound;

    /// <summary>
    /// True between Open_Jewelery_Picking and JeweleryPickClose_Delay. While set, picking an item
    /// offers Prepare_Jewelery_Button in place of the drop button.
    /// </summary>
    public bool is_picking_jewelery = false;
    public GameObject[] ToDisableWhileJeweleryPick;
    public GameObject[] ToActivateWhileJeweleryPick;
    public GameObject Prepare_Jewelery_Button;

    /// <summary>
    /// True between Open_Hack_Electronics and JeweleryPickClose_Delay, which also closes the
    /// hacking view. While set, picking an item offers Hack_Electronic_Button.
    /// </summary>
    public bool is_hacking_electronics = false;
    public GameObject Hack_Electronic_Button;

    //SETTINGS
    public GameObject[] AllItemButtons;

    public Image[] GameButtons;

    public UnityEngine.UI.Text GraphicSettingsText;
    public UnityEngine.UI.Text ShadowSettingsText;
    public Toggle fullScreen;
    /// <summary>
    /// While true, FullScreenToggle does nothing. Start raises it around the assignment to
    /// fullScreen.isOn, so syncing the toggle to Screen.fullScreen cannot flip the screen mode if
    /// the toggle's change event is wired to FullScreenToggle.
    /// </summary>
    bool CallScreen = false;

    public GameObject ButtonsUp;
    /// <summary>
    /// True only between OpenStorage and CloseStorage. Open_Jewelery_Picking, Open_Hack_Electronics
    /// and OpenShop clear it explicitly.
    /// </summary>
    public bool isStorage = false;
    public GameObject[] GraphicSettingsPages;

    public CarBox carBoxScript;
    public GameObject MoveButton;

    public GameObject CarBoxParent;

    public UnityEngine.UI.Text itemWorthText;
    public bool BoxItemSelected = false;

    public SelectItem[] ButtonsCarBox;

    public Slider LODSlider;

    /// <summary>
    /// Loaded from the "Perception" SPrefs key by CheckSkills.
    /// </summary>
    public int perceptionLevel = 0;
    /// <summary>
    /// CheckSkills sets this to 5 when skill 4 is learned and to 0 otherwise. timeDetect is 10 in
    /// both cases.
    /// </summary>
    public float detectNPCDistance = 0f;
    public float timeDetect = 0f;

    public Animator soldPanel;
    public UnityEngine.UI.Text soldPanelTxt;
    public UnityEngine.UI.Text stolenItemsTxt;
    /// <summary>
    /// Loaded in Start and shown by CheckStats. stolenSave keeps the value read at Start.
    /// </summary>
    public int stolenItemsNr = 0;
    public int stolenSave = 0;
    public UnityEngine.UI.Text locksOpenedTxt;
    public int locksOpenedNr = 0;
    public UnityEngine.UI.Text totalEarnedTxt;
    public int totalEarnedNr = 0;

    /// <summary>
    /// Loaded from the "StealCars" SPrefs key. CheckIfCanDrill needs at least 1 for difficulty 0
    /// and at least 2 for difficulty 1.
    /// </summary>
    public int carTheftInt = 0;

    public UnityEngine.UI.Image DrillBasicImg;
    public UnityEngine.UI.Text DrillBasicTxt;

    public UIObjectPreview previewScript;
    public bool hasAutoLockpick = false;
    GameObject objectDrop;

    public UnityEngine.UI.Text cantDropTxt;

    public ControlMapper KeyBindObject;

    public UnityEngine.UI.Toggle invertYToggle;
    public UnityEngine.UI.Toggle SSRToggle;
    public UnityEngine.UI.Toggle AbberationToggle;
    public UnityEngine.UI.Toggle SSAOToggle;

    public UnityEngine.UI.Toggle BloomToggle;
    public UnityEngine.UI.Toggle MotionBlurToggle;

    public UnityEngine.UI.Toggle show_controls_panel_toggle;
    public UnityEngine.UI.Toggle headbobToggle;
    public UnityEngine.UI.Toggle cameraSwayToggle;

    public GameObject controls_panel_object;
    /// <summary>
    /// The ItemID last passed to PickedItemNewSystem. The sell, drop, move, drone, jewelry and
    /// hacking actions all act on it, so one of those views must have picked an item first.
    /// </summary>
    private ItemID current_item_script;
    /// <summary>
    /// The button for current_item_script. Its item_amount decides whether a sell or drop removes
    /// the button or only lowers its count.
    /// </summary>
    public Item_Button current_item_button;
    public Animation backpack_UI_anim;
    public UnityEngine.UI.Text no_items_text;
    public UnityEngine.UI.Text pawn_guy_words;
    public Tutorial tutorial_script;
    private Skill_Manager skillManager;
    /// <summary>
    /// True when the last picked button was in storage. SelectFirst then picks from buttons_storage
    /// and ignores the tag filter. CloseStorage resets it.
    /// </summary>
    private bool was_selected_storage;

    /// <summary>
    /// The stored value is the inverse of the toggle: "Headbob" 0 means enabled and 1 means
    /// disabled. Start reads it back with the same mapping.
    /// </summary>
    public void HeadbobClick()
    {
        ButtonClick.Play();

        if (headbobToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Headbob", 0);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Headbob", 1);
        }
    }

    /// <summary>
    /// The same inverted convention as HeadbobClick: "Sway" 0 means the toggle is on.
    /// </summary>
    public void CameraSwayClick()
    {
        ButtonClick.Play();

        if (cameraSwayToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Sway", 0);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Sway", 1);
        }
    }

    /// <summary>
    /// Saves 1 for on and 0 for off. In game it also switches the MotionBlur override in
    /// General_Volume's profile. TryGetSettings leaves the out value null when the profile has no
    /// such override, so the profile must contain one.
    /// </summary>
    public void MotionBlurToggle1()
    {
        ButtonClick.Play();

        if (MotionBlurToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("MB", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("MB", 0);
        }

        if (only_settings_working == false)
        {
            MotionBlur MotionBlurCam;

            General_Volume.profile.TryGetSettings(out MotionBlurCam);

            MotionBlurCam.enabled.value = MotionBlurToggle.isOn;
        }
    }

    /// <summary>
    /// Saves 1 or 0 under "Bloom" and, in game, switches the Bloom override in General_Volume's
    /// profile.
    /// </summary>
    public void BloomToggle1()
    {
        ButtonClick.Play();

        if (BloomToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Bloom", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("Bloom", 0);
        }

        if (only_settings_working == false)
        {
            Bloom BloomCam;

            General_Volume.profile.TryGetSettings(out BloomCam);

            BloomCam.enabled.value = BloomToggle.isOn;
        }
    }

    /// <summary>
    /// Screen-space reflections live on their own SSR_volume, unlike the other effects, which share
    /// General_Volume.
    /// </summary>
    public void SSRToggle1()
    {
        ButtonClick.Play();

        if (SSRToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("SSR", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("SSR", 0);
        }

        if (only_settings_working == false)
        {
            ScreenSpaceReflections SSR_Cam;

            SSR_volume.profile.TryGetSettings(out SSR_Cam);

            SSR_Cam.enabled.value = SSRToggle.isOn;
        }
    }

    /// <summary>
    /// Saves 1 or 0 under "CA" and, in game, switches the ChromaticAberration override in
    /// General_Volume.
    /// </summary>
    public void AbberationToggle1()
    {
        ButtonClick.Play();

        if (AbberationToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("CA", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("CA", 0);
        }

        if (only_settings_working == false)
        {
            ChromaticAberration ChromaCam;

            General_Volume.profile.TryGetSettings(out ChromaCam);

            ChromaCam.enabled.value = AbberationToggle.isOn;
        }
    }

    /// <summary>
    /// SSAOPro is a component rather than a volume setting. Every instance found, including those
    /// on inactive objects (the second argument is true), is enabled or disabled to match the
    /// toggle.
    /// </summary>
    public void SSAOToggle1()
    {
        ButtonClick.Play();

        if (SSAOToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("SSAO", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("SSAO", 0);
        }

        if (only_settings_working == false)
        {
            if (SSAOToggle.isOn == true)
            {
                foreach (SSAOPro SSAOCam in FindObjectsOfType(typeof(SSAOPro), true))
                {
                    SSAOCam.enabled = true;
                }
            }
            else
            {
                foreach (SSAOPro SSAOCam in FindObjectsOfType(typeof(SSAOPro), true))
                {
                    SSAOCam.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// After saving, in game, the value is read back from EpicPrefs and handed to PS.PCB.invertPref
    /// as the int 1 or 0.
    /// </summary>
    public void InvertYClick()
    {
        ButtonClick.Play();

        if (invertYToggle.isOn == true)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("InvertY", 1);
        }
        else
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("InvertY", 0);
        }

        if (only_settings_working == false)
        {
            PS.PCB.invertPref = HotTotem.EpicPrefs.EpicPrefs.GetInt("InvertY");
        }
    }

    /// <summary>
    /// Inverted like HeadbobClick: "ControlsPanelShow" 0 means the panel is shown, and Start
    /// applies the same mapping. The panel object is only touched in game.
    /// </summary>
    public void ShowControlsPanelToggle()
    {
        ButtonClick.Play();

        if (show_controls_panel_toggle.isOn == false)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("ControlsPanelShow", 1);

            if (only_settings_working == false)
            {
                controls_panel_object.SetActive(false);
            }
        }
        else
        {
            if (only_settings_working == false)
            {
                controls_panel_object.SetActive(true);
            }
            HotTotem.EpicPrefs.EpicPrefs.SetInt("ControlsPanelShow", 0);
        }
    }

    public void OpenKeybind()
    {
        ButtonClick.Play();

        KeyBindObject.Open();
    }

    public void CloseKeybind()
    {
        ButtonClick.Play();

        KeyBindObject.Close(true);
    }

    /// <summary>
    /// Activates every DropableItems object for 0.5 s and then deactivates them again.
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the objects stay active until
    /// time resumes. Start runs this once in game.
    /// </summary>
    public IEnumerator DropableItemsLoad()
    {
        foreach (GameObject obj in DropableItems)
        {
            obj.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        foreach (GameObject obj in DropableItems)
        {
            obj.SetActive(false);
        }
    }

    #region ITEMS
    /// <summary>
    /// Besides the flag, this reveals ImportantItemsButtons[2] and adds a fixed 3 to
    /// PS.currentWeight.
    /// </summary>
    public void BoughtCrowbar1()
    {
        hasCrowbar = true;
        ImportantItemsButtons[2].SetActive(true);
        PS.currentWeight = PS.currentWeight + 3f;
    }
    #endregion

    /// <summary>
    /// Flips Screen.fullScreen rather than reading the toggle, so the screen mode and the toggle
    /// stay in step only while every change goes through here.
    /// </summary>
    public void FullScreenToggle()
    {
        if (CallScreen == false)
        {
            Debug.Log("CALLED FULL SCREEN");
            ButtonClick.Play();

            Screen.fullScreen = !Screen.fullScreen;
        }
    }

    #region STORAGE
    /// <summary>
    /// The order matters. DisableInv runs while ContentObj still points at storage_backpack_object,
    /// so ClearInventory destroys the buttons in the storage's backpack pane. ContentObj goes back
    /// to original_content_obj only when Storage_Close_Delayed finishes.
    /// </summary>
    public void CloseStorage()
    {
        isStorage = false;
        was_selected_storage = false;
        DisableInv();
        StartCoroutine(Storage_Close_Delayed());
    }

    /// <summary>
    /// Realtime waits run while the game is paused. The box-only objects go away after 0.05 s and
    /// the normal objects return after another 0.25 s. ContentObj is restored last.
    /// </summary>
    public IEnumerator Storage_Close_Delayed()
    {
        yield return new WaitForSecondsRealtime(0.05f);
        foreach (GameObject obj in ToEnableWhileBox)
        {
            obj.SetActive(false);
        }

        yield return new WaitForSecondsRealtime(0.25f);
        foreach (GameObject obj in ToDisableWhileBox)
        {
            obj.SetActive(true);
        }

        ContentObj = original_content_obj;
    }

    /// <summary>
    /// 0 selects the storage limits (max_storage_capacity, current_storage_capacity); other values
    /// show the locker limits. MoveItemToStorage only acts on 0 and 1.
    /// </summary>
    public int storage_Type = 0;
    public GameObject storage_backpack_object;
    /// <summary>
    /// Captured in Start before any storage opens, so CloseStorage can undo OpenStorage's swap of
    /// ContentObj.
    /// </summary>
    private GameObject original_content_obj;

    public UnityEngine.UI.Text total_storage_txt;
    public UnityEngine.UI.Text max_storage_txt;

    public UnityEngine.UI.Text total_backpack_txt;
    public UnityEngine.UI.Text max_backpack_txt;

    /// <summary>
    /// Compared with max_storage_capacity before an item moves in. After each move it is clamped to
    /// 0 and shown rounded to two decimals.
    /// </summary>
    public float current_storage_capacity = 0;

    public float current_locker_capacity = 0;

    /// <summary>
    /// ButtonClick is muted first, so the chain of selection calls below does not play a burst of
    /// clicks; RestoreButtonVolume brings it back. ContentObj is swapped before LoadInventory, so
    /// backpack buttons created through InstantiateNewItemX are parented under the storage's
    /// backpack pane.
    /// </summary>
    public void OpenStorage(int typee)
    {
        storage_Type = typee;
        ContentObj = storage_backpack_object;
        ButtonClick.volume = 0f;

        isStorage = true;

        foreach (GameObject obj in ToEnableWhileBox)
        {
            obj.SetActive(true);
        }

        // SelectInv shows page 0, SelectAll clears the filter, and then the buttons are created,
        // collected, filtered and the first one picked, in that order.
        SelectInv();
        SelectAll();
        LoadInventory();
        ReloadButtonList();
        SelectionReloadInventory();
        SelectFirst();

        foreach (GameObject obj in ToDisableWhileBox)
        {
            obj.SetActive(false);
        }

        soldPanel.gameObject.SetActive(false);

        if (typee == 0)
        {
            max_storage_txt.text = max_storage_capacity.ToString();

            // Multiplying by 100, rounding and dividing again keeps two decimals: 12.3456 becomes
            // 1234.56, rounds to 1235 and displays as 12.35.
            total_storage_txt.text = ((Mathf.Round(current_storage_capacity * 100f) / 100f).ToString());
        }
        else
        {
            max_storage_txt.text = max_locker_capacity.ToString();

            total_storage_txt.text = ((Mathf.Round(current_locker_capacity * 100f) / 100f).ToString());
        }
        
        total_backpack_txt.text = ((Mathf.Round(PS.currentWeight * 100f) / 100f).ToString());
        max_backpack_txt.text = PS.maxWeight.ToString();

        no_items_text.enabled = false;
        StartCoroutine(RestoreButtonVolume());
    }
    #endregion

    #region SHOP
    /// <summary>
    /// Sets up the shop view: page 0 is moved up to y 65 and the Loot filter is applied, so only
    /// Loot-tagged buttons are visible and selectable. The move button is hidden because items can
    /// only be sold here.
    /// </summary>
    public void OpenShop()
    {
        ButtonClick.volume = 0f;

        PauseObjects[0].transform.localPosition = new Vector3(0, 65f, 0);

        isShop = true;

        SelectInv();
        SelectLoot();
        LoadInventory();
        ReloadButtonList();
        SelectionReloadInventory();
        SelectFirst();

        MoveButton.SetActive(false);

        soldPanel.gameObject.SetActive(false);
        isStorage = false;

        foreach (GameObject obj in ToDisableWhileShop)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in ToActivateWhileShop)
        {
            obj.SetActive(true);
        }

        StartCoroutine(RestoreButtonVolume());
    }
    #endregion

    #region ELECTRONICS HACK
    /// <summary>
    /// LoadHackable creates buttons only for items with is_hackable set. This view reuses the
    /// jewelry-picking show and hide lists, and JeweleryPickClose_Delay closes it too.
    /// </summary>
    public void Open_Hack_Electronics()
    {
        ButtonClick.volume = 0f;

        PauseObjects[0].transform.localPosition = new Vector3(0, 65f, 0);

        is_hacking_electronics = true;

        SelectInv();
        SelectLoot();
        LoadHackable();
        ReloadButtonList();
        SelectionReloadInventory();
        SelectFirst();

        MoveButton.SetActive(false);

        soldPanel.gameObject.SetActive(false);
        isStorage = false;

        foreach (GameObject obj in ToDisableWhileJeweleryPick)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in ToActivateWhileJeweleryPick)
        {
            obj.SetActive(true);
        }

        StartCoroutine(RestoreButtonVolume());
    }
    #endregion

    #region JEWELERY_PICK
    /// <summary>
    /// LoadJewelery creates buttons only for objects carrying a Jewelery_Item component. Selecting
    /// one then offers Prepare_Jewelery_Button, as PickedItemNewSystem handles is_picking_jewelery.
    /// </summary>
    public void Open_Jewelery_Picking()
    {
        ButtonClick.volume = 0f;

        PauseObjects[0].transform.localPosition = new Vector3(0, 65f, 0);

        is_picking_jewelery = true;

        SelectInv();
        SelectLoot();
        LoadJewelery();
        ReloadButtonList();
        SelectionReloadInventory();
        SelectFirst();

        MoveButton.SetActive(false);

        soldPanel.gameObject.SetActive(false);
        isStorage = false;

        foreach (GameObject obj in ToDisableWhileJeweleryPick)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in ToActivateWhileJeweleryPick)
        {
            obj.SetActive(true);
        }

        StartCoroutine(RestoreButtonVolume());
    }

    /// <summary>
    /// The close is delayed by 0.3 s of real time, and the coroutine clears both the jewelry and
    /// the hacking flags.
    /// </summary>
    public void CloseJeweleryPicking()
    {
        StartCoroutine(JeweleryPickClose_Delay());
    }

    /// <summary>
    /// SelectAll and ClearInventory run before the flags drop, while ButtonClick is muted. The show
    /// and hide lists are then swapped back.
    /// </summary>
    public IEnumerator JeweleryPickClose_Delay()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        ButtonClick.volume = 0f;
        SelectAll();
        ClearInventory();

        is_picking_jewelery = false;
        is_hacking_electronics = false;

        foreach (GameObject obj in ToDisableWhileJeweleryPick)
        {
            obj.SetActive(true);
        }

        foreach (GameObject obj in ToActivateWhileJeweleryPick)
        {
            obj.SetActive(false);
        }

        StartCoroutine(RestoreButtonVolume());
    }
    #endregion
    /// <summary>
    /// Starts the delayed close of the shop view.
    /// </summary>
    public void CloseShop()
    {
        StartCoroutine(ShopCloseDelay());
    }

    /// <summary>
    /// Mirrors OpenShop: after 0.3 s of real time it resets the filter, destroys the shop's
    /// buttons, clears isShop and swaps the shop show and hide lists back.
    /// </summary>
    public IEnumerator ShopCloseDelay()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        ButtonClick.volume = 0f;
        SelectAll();
        ClearInventory();
        isShop = false;
        foreach (GameObject obj in ToDisableWhileShop)
        {
            obj.SetActive(true);
        }

        foreach (GameObject obj in ToActivateWhileShop)
        {
            obj.SetActive(false);
        }

        StartCoroutine(RestoreButtonVolume());
    }

    /// <summary>
    /// Realtime wait, so the volume comes back even while Time.timeScale is 0. The 0.3 s outlasts
    /// the selection clicks that the open and close methods trigger.
    /// </summary>
    public IEnumerator RestoreButtonVolume()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        ButtonClick.volume = 0.8f;
    }

    public void ResolutionSet()
    {
    }

    /// <summary>
    /// Formats as width, " x ", height; for example, 1920 and 1080 give "1920 x 1080".
    /// </summary>
    private string ResToString(Resolution res)
    {
        return res.width.ToString() + " x " + res.height.ToString();
    }

    public GameObject resButtonPrefab;
    public Transform resolutionGridLayout;

    public PostProcessVolume SSR_volume;
    public PostProcessVolume General_Volume;

    /// <summary>
    /// Builds one button per size. Screen.resolutions can list the same size at several refresh
    /// rates, so a button is only made when width or height differs from the last one added. For
    /// example, 1920x1080 at 60 Hz followed by 1920x1080 at 144 Hz gives a single "1920x1080"
    /// button. Only neighbouring duplicates are merged.
    /// </summary>
    public void GetResolutions()
    {
        resolutions = Screen.resolutions;

        int lastWidth = 0;
        int lastHeight = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width != lastWidth || resolutions[i].height != lastHeight)
            {
                GameObject button = Instantiate(resButtonPrefab);
                button.GetComponentInChildren<UnityEngine.UI.Text>().text = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString();
                button.transform.SetParent(resolutionGridLayout.transform, false);
                button.GetComponent<ResolutionButton>().width = resolutions[i].width;
                button.GetComponent<ResolutionButton>().height = resolutions[i].height;
                button.GetComponent<ResolutionButton>().invScript = this;
                button.gameObject.SetActive(true);

                lastWidth = resolutions[i].width;
                lastHeight = resolutions[i].height;
            }
        }

        //set pref to current
        for (int i = 0; i < widthRes.Count; i++)
        {
            if (widthRes[i] == Screen.width && heightRes[i] == Screen.height)
            {
                resolutionDropDown.value = i;
            }
        }
    }

    /// <summary>
    /// The two graphics pages are swapped by activation. Only index 0 and index 1 exist for these
    /// two handlers.
    /// </summary>
    public void GraphicSettingsPage2()
    {
        ButtonClick.Play();

        GraphicSettingsPages[0].SetActive(false);
        GraphicSettingsPages[1].SetActive(true);
    }

    public void GraphicSettingsPage1()
    {
        ButtonClick.Play();

        GraphicSettingsPages[1].SetActive(false);
        GraphicSettingsPages[0].SetActive(true);
    }

    /// <summary>
    /// The camera is only updated in game, but the value is always saved and shown in the label.
    /// </summary>
    public void SliderValueFoV()
    {
        if (only_settings_working == false)
        {
            PS.MainCam.fieldOfView = fovSlider.value;
        }
        EpicPrefs.SetFloat("FoV", fovSlider.value);
        fovText.text = "FoV (" + fovSlider.value.ToString() + ")";
    }

    /// <summary>
    /// Dropdown index 0 maps to vSyncCount 1, index 1 to 2, and index 2 ("off") to 0. Any other
    /// index leaves vSyncCount as it was.
    /// </summary>
    public void DropdownVSync()
    {
        EpicPrefs.SetInt("VSync", vsyncDropdown.value);

        int vsyncIndex = EpicPrefs.GetInt("VSync");

        // Dropdown index 0 maps to vSyncCount 1, index 1 to 2, and index 2 ("off") to 0. Any other
        // index leaves vSyncCount as it was.
        if (vsyncIndex == 0)
        {
            QualitySettings.vSyncCount = 1;
        }

        if (vsyncIndex == 1)
        {
            QualitySettings.vSyncCount = 2;
        }

        if (vsyncIndex == 2)
        {
            QualitySettings.vSyncCount = 0;
        }
    }

    /// <summary>
    /// Saves the slider value as the LOD bias without clamping; Start's defaults use 1.25.
    /// </summary>
    public void LODSliderChange()
    {
        QualitySettings.lodBias = LODSlider.value;
        EpicPrefs.SetFloat("LOD", LODSlider.value);
    }

    /// <summary>
    /// Only the slider values 0 and 1 change the filtering. Any other value is saved but leaves
    /// QualitySettings.anisotropicFiltering as it was.
    /// </summary>
    public void SliderValueAniso()
    {
        EpicPrefs.SetFloat("Aniso", AnisoSlider.value);

        if (AnisoSlider.value == 0f)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }

        if (AnisoSlider.value == 1f)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        }
    }

    /// <summary>
    /// The distance is applied at once and labelled in metres.
    /// </summary>
    public void SliderValueShadow()
    {
        QualitySettings.shadowDistance = shadowSlider.value;
        EpicPrefs.SetFloat("ShadowDistance", shadowSlider.value);
        shadowDText.text = BridaVo.Manager.GetText("shadow_distance") + " (" + shadowSlider.value.ToString() + "m)";
    }

    /// <summary>
    /// Disables the slider for 0.25 s of real time after each change. The canvas reference
    /// resolution changes underneath the slider, and this keeps it from taking input during the
    /// rescale.
    /// </summary>
    public IEnumerator UIScaleSliderDelay()
    {
        UISlider.interactable = false;
        yield return new WaitForSecondsRealtime(0.25f);
        UISlider.interactable = true;
    }

    /// <summary>
    /// Maps the slider's whole values 1 to 10 to a reference height of 780 minus 20 times the
    /// value, at a fixed width of 800. The default of 6 gives 800x660 and 10 gives 800x580. With a
    /// CanvasScaler in Scale With Screen Size mode, a smaller reference resolution draws the UI
    /// larger. Non-integer values change nothing. The value is saved and labelled even in
    /// settings-only mode.
    /// </summary>
    public void SliderValueUI()
    {
        EpicPrefs.SetFloat("UIScale", UISlider.value);
        uiText.text = BridaVo.Manager.GetText("UIScale") + " (" + UISlider.value.ToString() + ")";

        StartCoroutine(UIScaleSliderDelay());

        if (only_settings_working == true)
        {
            return;
        }

        if (UISlider.value == 10f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 580);
            // Both the referenced CanvasScale and the CanvasScaler on this object get the same
            // size, so the two canvases scale together.
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 580);
            return;
        }

        if (UISlider.value == 9f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 600);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 600);
            return;
        }

        if (UISlider.value == 8f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 620);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 620);
            return;
        }

        if (UISlider.value == 7f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 640);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 640);
            return;
        }
        if (UISlider.value == 6f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 660);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 660);
            return;
        }
        if (UISlider.value == 5f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 680);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 680);
            return;
        }
        if (UISlider.value == 4f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 700);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 700);
            return;
        }
        if (UISlider.value == 3f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 720);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 720);
            return;
        }
        if (UISlider.value == 2f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 740);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 740);
            return;
        }
        if (UISlider.value == 1f)
        {
            CanvasScale.referenceResolution = new Vector2(800, 760);
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 760);
            return;
        }
    }

    /// <summary>
    /// The label shows one decimal: 0.537 becomes 5.37, rounds to 5 and displays as 0.5. PS keeps
    /// the raw slider value.
    /// </summary>
    public void MouseSChange()
    {
        if (only_settings_working == false)
        {
            PS.mouseSensitivityOriginal = mouseSensitivitySlider.value;
            PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;
        }

        EpicPrefs.SetFloat("MouseSensitivity", mouseSensitivitySlider.value);
        mouseStxt.text = BridaVo.Manager.GetText("mouse_sensitivity") + " (" + (Mathf.Round(mouseSensitivitySlider.value * 10f) / 10f).ToString() + ")";
    }

    /// <summary>
    /// The label shows ten times the stored value. The default 0.03 becomes 3, rounds to 3 and
    /// displays as 0.3.
    /// </summary>
    public void MouseSmoothChange()
    {
        if (only_settings_working == false)
        {
            PS.PCB.mouseSmoothScale = mouseSmoothSlider.value;
        }
            EpicPrefs.SetFloat("MouseSmooth", mouseSmoothSlider.value);
            mouseSmoothTxt.text = BridaVo.Manager.GetText("mouse_smooth") + " (" + (Mathf.Round(mouseSmoothSlider.value * 100f) / 10f).ToString() + ")";
 
    }

    /// <summary>
    /// Set on the component when only the settings UI is present. Start, Update and the settings
    /// handlers then skip everything that needs PS, the item lists or the world, and Update returns
    /// at once.
    /// </summary>
    public bool only_settings_working = false;

    /// <summary>
    /// EpicPrefs.Init runs before any read. The in-game setup reads the counters from SPrefs and
    /// captures original_content_obj, which CloseStorage relies on later.
    /// </summary>
    void Start()
    {
        EpicPrefs.Init();

        if (only_settings_working == false)
        {
            skillManager = GameObject.FindGameObjectWithTag("SkillManager").GetComponent<Skill_Manager>();

            original_content_obj = ContentObj;

            soldPanel.gameObject.SetActive(false);
            totalEarnedNr = SPrefs.GetInt("TotalEarned");
            stolenItemsNr = SPrefs.GetInt("StolenItems");
            locksOpenedNr = SPrefs.GetInt("LocksOpened");
            stolenSave = stolenItemsNr;

            StartCoroutine(DropableItemsLoad());

            CurrentSelected.text = BridaVo.Manager.GetText("All");
        }

        CallScreen = true;
        fullScreen.isOn = Screen.fullScreen;
        CallScreen = false;

        // First launch only: "FirstGame" is 0, so the defaults are written once and the key is set
        // to 1. Mouse sensitivity keeps a value that was saved before this.
        if (EpicPrefs.GetInt("FirstGame") == 0)
        {
            EpicPrefs.SetInt("FirstGame", 1);

            if (EpicPrefs.GetFloat("MouseSensitivity") == 0)
            {
                EpicPrefs.SetFloat("MouseSensitivity", 0.5f);
            }

            EpicPrefs.SetFloat("CarRadioVol", -10f);
            EpicPrefs.SetFloat("ShadowDistance", 50f);
            EpicPrefs.SetFloat("LOD", 1.25f);
            EpicPrefs.SetFloat("Aniso", 1f);
            EpicPrefs.SetFloat("MouseSmooth", 0.03f);
        }

        LODSlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("LOD");
        QualitySettings.lodBias = LODSlider.value;

        AnisoSlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("Aniso");
        if (AnisoSlider.value == 0f)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }

        if (AnisoSlider.value == 1f)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        }

        //headbob, camera sway

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("Sway") == 0)
        {
            cameraSwayToggle.isOn = true;
        }
        else
        {
            cameraSwayToggle.isOn = false;
        }

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("Headbob") == 0)
        {
            headbobToggle.isOn = true;
        }
        else
        {
            headbobToggle.isOn = false;
        }

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("InvertY") == 1)
        {
            invertYToggle.isOn = true;
        }
        else
        {
            invertYToggle.isOn = false;
        }

        //SSR

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("SSR") == 1)
        {
            SSRToggle.isOn = true;
        }
        else
        {
            SSRToggle.isOn = false;
        }

        // The post-processing overrides are applied here without checking only_settings_working,
        // so the volumes and their profiles must be assigned in the settings-only scene as well.
        ScreenSpaceReflections SSR_Cam;

        SSR_volume.profile.TryGetSettings(out SSR_Cam);

        SSR_Cam.enabled.value = SSRToggle.isOn;

        //Aberration

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("CA") == 1)
        {
            AbberationToggle.isOn = true;
        }
        else
        {
            AbberationToggle.isOn = false;
        }

        ChromaticAberration ChromaCam;

        General_Volume.profile.TryGetSettings(out ChromaCam);

        ChromaCam.enabled.value = AbberationToggle.isOn;

        //Bloom

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("Bloom") == 1)
        {
            BloomToggle.isOn = true;
        }
        else
        {
            BloomToggle.isOn = false;
        }

        Bloom BloomCam;

        General_Volume.profile.TryGetSettings(out BloomCam);

        BloomCam.enabled.value = BloomToggle.isOn;

        //MOTION BLUR

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("MB") == 1)
        {
            MotionBlurToggle.isOn = true;
        }
        else
        {
            MotionBlurToggle.isOn = false;
        }

        MotionBlur MotionBlurCam;

        General_Volume.profile.TryGetSettings(out MotionBlurCam);

        MotionBlurCam.enabled.value = MotionBlurToggle.isOn;

        //SSAO

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("SSAO") == 1)
        {
            SSAOToggle.isOn = true;
        }
        else
        {
            SSAOToggle.isOn = false;
        }

        if (only_settings_working == false)
        {
            if (SSAOToggle.isOn == true)
            {
                foreach (SSAOPro SSAOCam in FindObjectsOfType(typeof(SSAOPro), true))
                {
                    SSAOCam.enabled = true;
                }
            }
            else
            {
                foreach (SSAOPro SSAOCam in FindObjectsOfType(typeof(SSAOPro), true))
                {
                    SSAOCam.enabled = false;
                }
            }
        }

        //controls panel

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ControlsPanelShow") == 0)
        {
            show_controls_panel_toggle.isOn = true;

            if (only_settings_working == false)
            {
                controls_panel_object.SetActive(true);
            }
        }
        else
        {
            if (only_settings_working == false)
            {
                controls_panel_object.SetActive(false);
            }
            show_controls_panel_toggle.isOn = false;
        }

        // Setting the dropdown value and then calling DropdownVSync writes the value back and
        // applies the matching vSyncCount.
        vsyncDropdown.value = EpicPrefs.GetInt("VSync");
        DropdownVSync();

        // Both values are saved indexes applied directly. masterTextureLimit 0 is full texture
        // size and each step halves it; ShadowResolution casts 0 to 3 onto Low through VeryHigh.
        QualitySettings.masterTextureLimit = EpicPrefs.GetInt("TextureQuality");
        QualitySettings.shadowResolution = (ShadowResolution)EpicPrefs.GetInt("ShadowQuality");

        // A stored 0 is treated as unset for FoV and UI scale, so they fall back to 60 and 6.
        if (EpicPrefs.GetFloat("FoV") == 0)
        {
            EpicPrefs.SetFloat("FoV", 60f);
        }

        if (EpicPrefs.GetFloat("UIScale") == 0)
        {
            EpicPrefs.SetFloat("UIScale", 6f);
        }

        mouseSensitivitySlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("MouseSensitivity");

        if (only_settings_working == false)
        {
            PS.mouseSensitivityOriginal = mouseSensitivitySlider.value;
            PS.PCB.mouseSensitivity = PS.mouseSensitivityOriginal;
        }

        mouseStxt.text = BridaVo.Manager.GetText("mouse_sensitivity") + " (" + (Mathf.Round(mouseSensitivitySlider.value * 10f) / 10f).ToString() + ")";

        mouseSmoothSlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("MouseSmooth");

        if (only_settings_working == false)
        {
            PS.PCB.mouseSmoothScale = mouseSmoothSlider.value;
        }
            mouseSmoothTxt.text = BridaVo.Manager.GetText("mouse_smooth") + " (" + (Mathf.Round(mouseSmoothSlider.value * 100f) / 10f).ToString() + ")";

        fovSlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("FoV");

        if (only_settings_working == false)
        {
            PS.MainCam.fieldOfView = fovSlider.value;
        }

        fovText.text = "FoV (" + fovSlider.value.ToString() + ")";

        shadowSlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("ShadowDistance");
        QualitySettings.shadowDistance = shadowSlider.value;
        shadowDText.text = BridaVo.Manager.GetText("shadow_distance") + " (" + shadowSlider.value.ToString() + "m)";

        UISlider.value = HotTotem.EpicPrefs.EpicPrefs.GetFloat("UIScale");
        uiText.text = BridaVo.Manager.GetText("UIScale") + " (" + UISlider.value.ToString() + ")";

        // Applies the loaded UI scale to the canvases. It also re-saves the value and briefly
        // disables the slider.
        SliderValueUI();

        // A stored width of 0 means no resolution was chosen yet, so the current one is kept.
        if (EpicPrefs.GetInt("ResX") != 0)
        {
            Screen.SetResolution(EpicPrefs.GetInt("ResX"), EpicPrefs.GetInt("ResY"), fullScreen.isOn);
        }

        // Errors while building the resolution buttons are swallowed, so the rest of Start
        // (volumes, option texts, skills) still runs.
        try
        {
            GetResolutions();
        }
        catch
        {

        }

        // The slider values are decibels passed straight to the exposed mixer parameters. At -20
        // or below the channel is set to -80 dB, the bottom of the mixer's range, which mutes it.
        musicVolSlider.value = EpicPrefs.GetFloat("MusicVol");
        mainVolSlider.value = EpicPrefs.GetFloat("MainVol");

        carRadioVolSlider.value = EpicPrefs.GetFloat("CarRadioVol");

        mixerMain.SetFloat("Main", mainVolSlider.value);
        mixerMusic.SetFloat("Music", musicVolSlider.value);
        mixerMusic.SetFloat("CarRadio", carRadioVolSlider.value);

        if (musicVolSlider.value <= -20)
        {
            mixerMusic.SetFloat("Music", -80f);
        }

        if (mainVolSlider.value <= -20)
        {
            mixerMain.SetFloat("Main", -80f);
        }

        if (carRadioVolSlider.value <= -20)
        {
            mixerMusic.SetFloat("CarRadio", -80f);
        }

        RefreshOptionsTexts();

        // CheckSkills runs last, once the player-facing settings are applied.
        if (only_settings_working == false)
        {
          CheckSkills();
        }
    }

    /// <summary>
    /// Rebuilds every localized settings label from the current sliders and saved indexes;
    /// SetLanguage calls it after switching. A "TextureQuality" of 0 matches neither texture branch
    /// and leaves that label unchanged.
    /// </summary>
    public void RefreshOptionsTexts()
    {
        shadowDText.text = BridaVo.Manager.GetText("shadow_distance") + " (" + shadowSlider.value.ToString() + "m)";
        uiText.text = BridaVo.Manager.GetText("UIScale") + " (" + UISlider.value.ToString() + ")";
        mouseSmoothTxt.text = BridaVo.Manager.GetText("mouse_smooth") + " (" + (Mathf.Round(mouseSmoothSlider.value * 100f) / 10f).ToString() + ")";
        mouseStxt.text = BridaVo.Manager.GetText("mouse_sensitivity") + " (" + (Mathf.Round(mouseSensitivitySlider.value * 10f) / 10f).ToString() + ")";

        //Shadow Quality

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 0)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 1)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("medium") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 2)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 3)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("ultra") + ")";
        }

        // Texture Quality

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 1)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 2)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
    }

    /// <summary>
    /// Each option tab hides all pages, shows its own and resets all tab tints to white at alpha 15
    /// before tinting its own blue at alpha 75. Index 0 is the input page.
    /// </summary>
    public void OpenInputSettings()
    {
        ButtonClick.Play();
        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }
        OptionButtons[0].SetActive(true);
        foreach (Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[0].color = new Color32(54, 93, 185, 75);
    }

    /// <summary>
    /// Shows option page 4 and refreshes the counters with CheckStats.
    /// </summary>
    public void OpenStats()
    {
        ButtonClick.Play();
        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }
        OptionButtons[4].SetActive(true);
        foreach (Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[4].color = new Color32(54, 93, 185, 75);

        CheckStats();
    }

    /// <summary>
    /// Shows the counters loaded in Start or changed since, through localized labels. Money earned
    /// gets a "$" suffix.
    /// </summary>
    public void CheckStats()
    {
        stolenItemsTxt.text = BridaVo.Manager.GetText("stolen_items") + ": " + stolenItemsNr.ToString();
        locksOpenedTxt.text = BridaVo.Manager.GetText("locks_opened") + ": " + locksOpenedNr.ToString();
        totalEarnedTxt.text = BridaVo.Manager.GetText("total_earned") + ": " + totalEarnedNr.ToString() + "$";
    }

    /// <summary>
    /// Only plays the click and refreshes the labels; the language itself is changed through
    /// SetLanguage.
    /// </summary>
    public void NextLanguage()
    {
        ButtonClick.Play();
        RefreshOptionsTexts();
    }
    /// <summary>
    /// Only "polish", "english" and "chinese" are recognised. Any other name leaves the language as
    /// it was, but the labels are still refreshed.
    /// </summary>
    public void SetLanguage(string lang_name)
    {
        if (lang_name == "polish")
        {
            BridaVo.Manager.SetCurrentLanguage(SupportedLanguages.Polish);
        }
        if (lang_name == "english")
        {
            BridaVo.Manager.SetCurrentLanguage(SupportedLanguages.English);
        }
        if (lang_name == "chinese")
        {
            BridaVo.Manager.SetCurrentLanguage(SupportedLanguages.ChineseSimplified);
        }

        RefreshOptionsTexts();
    }
    public void PrevLanguage()
    {
        ButtonClick.Play();
        RefreshOptionsTexts();
    }

    public void OpenLanguages()
    {
        ButtonClick.Play();

        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }

        foreach (Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[1].color = new Color32(54, 93, 185, 75);

        OptionButtons[1].SetActive(true);
    }

    #region SETTINGS
    #region Shadow
    /// <summary>
    /// Raises the saved index by one, up to 3, applies it as ShadowResolution and updates the
    /// label. At 3 a press only reapplies the same level.
    /// </summary>
    public void ShadowUp()
    {
        ButtonClick.Play();

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") < 3)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("ShadowQuality", HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") + 1);
        }

        QualitySettings.shadowResolution = (ShadowResolution)HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality");

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 0)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 1)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("medium") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 2)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 3)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("ultra") + ")";
        }

    }

    /// <summary>
    /// Lowers the saved index by one, down to 0, then applies and labels it the same way as
    /// ShadowUp.
    /// </summary>
    public void ShadowDown()
    {
        ButtonClick.Play();

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") > 0)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("ShadowQuality", HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") - 1);
        }

        QualitySettings.shadowResolution = (ShadowResolution)HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality");

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 0)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 1)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("medium") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 2)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("ShadowQuality") == 3)
        {
            ShadowSettingsText.text = BridaVo.Manager.GetText("shadow_quality") + " (" + BridaVo.Manager.GetText("ultra") + ")";
        }
    }
    #endregion

    #region Texture Quality
    /// <summary>
    /// "Up" means sharper, so the limit is lowered. It only steps down while the value is above 1,
    /// so TextureUp goes from 2 to 1 and then stays at 1.
    /// </summary>
    public void TextureUp()
    {
        ButtonClick.Play();

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") > 1)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("TextureQuality", HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") - 1);
        }

        QualitySettings.masterTextureLimit = HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality");

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 0)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 1)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 2)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
    }

    /// <summary>
    /// Raises the limit by one, up to 2; each step halves texture resolution, so 2 is a quarter of
    /// full size.
    /// </summary>
    public void TextureDown()
    {
        ButtonClick.Play();

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") < 2)
        {
            HotTotem.EpicPrefs.EpicPrefs.SetInt("TextureQuality", HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") + 1);
        }

        QualitySettings.masterTextureLimit = HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality");

        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 0)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 1)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("high") + ")";
        }
        if (HotTotem.EpicPrefs.EpicPrefs.GetInt("TextureQuality") == 2)
        {
            GraphicSettingsText.text = BridaVo.Manager.GetText("texture_quality") + " (" + BridaVo.Manager.GetText("low") + ")";
        }
    }

    #endregion

    /// <summary>
    /// Shows option page 3 and highlights tab 3, like the other option tabs.
    /// </summary>
    public void OpenGraphics()
    {
        ButtonClick.Play();
        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }

        foreach (Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[3].color = new Color32(54, 93, 185, 75);

        OptionButtons[3].SetActive(true);
    }

    /// <summary>
    /// Shows option page 5 and highlights tab 5.
    /// </summary>
    public void OpenGameplay()
    {
        ButtonClick.Play();
        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }

        foreach (Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[5].color = new Color32(54, 93, 185, 75);

        OptionButtons[5].SetActive(true);
    }

    /// <summary>
    /// The slider value is used as decibels. At -20 dB or below the channel is pushed to -80 dB,
    /// which mutes it.
    /// </summary>
    public void SetMasterVolume(Slider volume)
    {
        mixerMain.SetFloat("Main", volume.value);
        EpicPrefs.SetFloat("MainVol", volume.value);

        if (volume.value <= -20)
        {
            mixerMain.SetFloat("Main", -80f);
        }
    }

    /// <summary>
    /// The mixer level comes from musicVolSlider, while the saved value and the mute check use the
    /// slider passed in. The two agree when the UI passes musicVolSlider.
    /// </summary>
    public void SetMusicVolume(Slider volume)
    {
        mixerMusic.SetFloat("Music", musicVolSlider.value);
        EpicPrefs.SetFloat("MusicVol", volume.value);

        if (volume.value <= -20)
        {
            mixerMusic.SetFloat("Music", -80f);
        }
    }

    /// <summary>
    /// The car radio channel sits on mixerMusic. The mixer level comes from carRadioVolSlider,
    /// while the saved value and the mute check use the slider passed in.
    /// </summary>
    public void SetCarRadioVolume(Slider volume)
    {
        mixerMusic.SetFloat("CarRadio", carRadioVolSlider.value);
        EpicPrefs.SetFloat("CarRadioVol", volume.value);

        if (volume.value <= -20)
        {
            mixerMusic.SetFloat("CarRadio", -80f);
        }
    }

    /// <summary>
    /// Highlights tab 2 and shows option page 2, the volume page.
    /// </summary>
    public void OpenVolume()
    {
        foreach(Image img in GameButtons)
        {
            img.color = new Color32(255, 255, 255, 15);
        }
        GameButtons[2].color = new Color32(54, 93, 185, 75);

        ButtonClick.Play();
        foreach (GameObject obj in OptionButtons)
        {
            obj.SetActive(false);
        }
        OptionButtons[2].SetActive(true);
    }
    #endregion

    #region INPUTS
    /// <summary>
    /// Turns the game page and the input page on and straight off again, so their objects run their
    /// activation callbacks once. It ends on page 0 with the input page hidden.
    /// </summary>
    public void LoadInputs()
    {
        foreach (GameObject obj in PauseObjects)
        {
            obj.SetActive(false);
        }

        PauseObjects[3].SetActive(true);
        OptionButtons[0].SetActive(true);

        PauseObjects[3].SetActive(false);
        PauseObjects[0].SetActive(true);
        OptionButtons[0].SetActive(false);
    }
    #endregion

    /// <summary>
    /// Only shows the confirmation panel; QuitGame or RefuseQuit act on the answer.
    /// </summary>
    public void QuitAskk()
    {
        ButtonClick.Play();
        QuitAsk.SetActive(true);
    }

    public void RefuseQuit()
    {
        ButtonClick.Play();
        QuitAsk.SetActive(false);
    }

    /// <summary>
    /// Calls LoseGame on the SaveGame component of the object tagged "GameManager" before loading
    /// the "MainMenuNew" scene.
    /// </summary>
    public void QuitGame()
    {
        ButtonClick.Play();
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveGame>().LoseGame();
        Application.LoadLevel("MainMenuNew");
    }

    public void QuitGameDesktop()
    {
        ButtonClick.Play();
        Application.Quit();
    }

    #region RESIDENCE
    /// <summary>
    /// Counts loot and missions for the note tabs. Loot counts as known when either its display key
    /// or its "Item_" key is 1, and as taken when its "Item_" key is 1. So three loot entries, one
    /// only displayed and one taken, show "Loot (1/2)". Missions with a key of 1 or more are known;
    /// those at 2 or more, or flagged display_as_complete, count as done.
    /// </summary>
    public void ResidenceClicked()
    {
        ShowTimeResidence();
        int lootspotss = 0;

        for (int i = 0; i < SR.loot_items.Count; i++)
        {
            if (SPrefs.GetInt(SR.loot_items[i].display_loot_prefs) == 1 || SPrefs.GetInt("Item_" + SR.loot_items[i].loot_prefs) == 1)
            {
                lootspotss = lootspotss + 1;
            }
        }

        int lootspotsActual = 0;

        for (int i = 0; i < SR.loot_items.Count; i++)
        {
            if (SPrefs.GetInt("Item_" + SR.loot_items[i].loot_prefs) == 1)
            {
                lootspotsActual = lootspotsActual + 1;
            }
        }

        LootButtonText.text = BridaVo.Manager.GetText("Loot") + " (" + lootspotsActual.ToString() + "/" + lootspotss.ToString() + ")";


        int missionSpots = 0;

        for (int i = 0; i < SR.residence_missions.Count; i++)
        {
            if (SPrefs.GetInt(SR.residence_missions[i].mission_prefs) >= 1)
            {
                missionSpots = missionSpots + 1;
            }
        }

        int missionSpotsActual = 0;

        if (SR.residence_missions.Count > 0)
        {
            for (int i = 0; i < SR.residence_missions.Count; i++)
            {
                if (SPrefs.GetInt(SR.residence_missions[i].mission_prefs) >= 2 || SR.residence_missions[i].display_as_complete == true)
                {
                    missionSpotsActual = missionSpotsActual + 1;
                }
            }
        }

        MissionButtonText.text = BridaVo.Manager.GetText("Missions") + " (" + missionSpotsActual.ToString() + "/" + missionSpots.ToString() + ")";

        // Refreshes whichever of the three sub-panels is active. If none is active, nothing is
        // opened.
        if (ResidenceSelect.activeInHierarchy == true)
        {
            OpenResidence();
        }
        else
        {
            if (LootSelect.activeInHierarchy == true)
            {
                OpenLoot();
            }
            else
            {
                if (MissionSelect.activeInHierarchy == true)
                {
                    OpenMissions();
                }
            }
        }
    }

    private void ShowTimeResidence()
    {
        timeTxt.text = PS.GM.timeOfDayReal;
    }

    /// <summary>
    /// Each sub-panel activates itself, deactivates the other two and moves the gradient highlight
    /// to its own tab before asking SR to fill the content.
    /// </summary>
    public void OpenResidence()
    {
        ResidenceSelect.SetActive(true);
        LootSelect.SetActive(false);
        MissionSelect.SetActive(false);
        ShowTimeResidence();

        foreach (JoshH.UI.UIGradient gradNote in GradientsNotesButtons)
        {
            gradNote.Intensity = 0f;
        }

        GradientsNotesButtons[0].Intensity = 0.6f;

        SR.ShowResidents();
    }

    public void OpenLoot()
    {
        ResidenceSelect.SetActive(false);
        LootSelect.SetActive(true);
        MissionSelect.SetActive(false);

        foreach (JoshH.UI.UIGradient gradNote in GradientsNotesButtons)
        {
            gradNote.Intensity = 0f;
        }

        GradientsNotesButtons[1].Intensity = 0.6f;

        SR.ShowLootHouse();
    }

    public void OpenMissions()
    {
        ResidenceSelect.SetActive(false);
        LootSelect.SetActive(false);
        MissionSelect.SetActive(true);

        foreach (JoshH.UI.UIGradient gradNote in GradientsNotesButtons)
        {
            gradNote.Intensity = 0f;
        }

        GradientsNotesButtons[2].Intensity = 0.6f;

        SR.ShowMission();
    }
    #endregion

    #region LOCKPICKS
    /// <summary>
    /// Difficulty 0 needs carTheftInt of at least 1 and difficulty 1 needs at least 2. Any other
    /// difficulty returns false. The drill indicator turns green or red to match the result.
    /// </summary>
    public bool CheckIfCanDrill(int difficulty)
    {
        if (difficulty == 0 && carTheftInt >= 1)
        {
            DrillBasicImg.color = Color.green;
            DrillBasicTxt.color = Color.green;
            return true;
        }

        if (difficulty == 1 && carTheftInt >= 2)
        {
            DrillBasicImg.color = Color.green;
            DrillBasicTxt.color = Color.green;
            return true;
        }

        DrillBasicImg.color = Color.red;
        DrillBasicTxt.color = Color.red;
        return false;
    }

    /// <summary>
    /// The difficulty is passed directly as a skill index to the skill manager, found by tag in
    /// Start. That lookup is skipped in settings-only mode, so this method must not run there.
    /// </summary>
    public bool CheckIfCanLockpick(int difficulty)
    {
        if (skillManager.Check_If_Skill_Learned_Array(difficulty))
        {
            LockpickBasicImg.color = Color.green;
            LockpickBasicTxt.color = Color.green;
            return true;
        }

        LockpickBasicImg.color = Color.red;
        LockpickBasicTxt.color = Color.red;
        return false;
    }
    #endregion

    #region DISABLE + RESET
    /// <summary>
    /// ReloadButtonList runs first so UnselectAll reaches the current buttons. ClearInventory only
    /// destroys buttons that are active in the hierarchy, so a hidden page 0 is switched on just
    /// long enough to clear it.
    /// </summary>
    public void DisableInv()
    {
        ReloadButtonList();
        UnselectAll();
        if (PauseObjects[0].activeInHierarchy == false)
        {
            PauseObjects[0].SetActive(true);
            ClearInventory();
            PauseObjects[0].SetActive(false);
        }
        else
        {
            ClearInventory();
        }

        isEnabled = false;

        soldPanel.gameObject.SetActive(false);

        QuitAsk.SetActive(false);

        cantDropTxt.enabled = false;

        soldPanel.gameObject.SetActive(false);

        if (KeyBindObject.isOpen == true)
        {
            KeyBindObject.Close(true);
        }
    }

    /// <summary>
    /// Reloads the scene at build index 0.
    /// </summary>
    public void ResetLvl()
    {
        Application.LoadLevel(0);
    }
    #endregion

    /// <summary>
    /// Reads skill levels from SPrefs into this class and PS. Skill 7 adds 5 to PS.maxWeight
    /// instead of setting it, so each call raises the limit again; Start calls it once.
    /// </summary>
    public void CheckSkills()
    {
        lockpickSkill = SPrefs.GetInt("Lockpick");
        PS.canSeeValue = SPrefs.GetInt("EstimateValue");
        perceptionLevel = SPrefs.GetInt("Perception");
        carTheftInt = SPrefs.GetInt("StealCars");
        PS.climbInt  = SPrefs.GetInt("Climbing");

        if (PS.skill_manager.Check_If_Skill_Learned_Array(4))
        {
            detectNPCDistance = 5f;
            timeDetect = 10f;
        }
        else
        {
            detectNPCDistance = 0f;
            timeDetect = 10f;
        }

        if (PS.skill_manager.Check_If_Skill_Learned_Array(7))
        {
            PS.maxWeight = PS.maxWeight + 5f;
        }

        if (PS.skill_manager.Check_If_Skill_Learned_Array(9))
        {
            PS.PMB.agility_level = 1;
        }
    }

    public void PlayButtonSound()
    {
        ButtonClick.Play();
    }

    #region SELECTIONS
    /// <summary>
    /// Like the other tab methods, it clears all tab highlights, marks its own and shows only its
    /// page. Unlike them, it also selects the first item.
    /// </summary>
    public void SelectInv()
    {
        Debug.Log("CLICKED");
        ButtonClick.Play();
        foreach (EnlargeButton enlarge in AllButtons)
        {
            enlarge.ClickOff();
        }
        AllButtons[0].IsClicked();
        foreach (GameObject obj in PauseObjects)
        {
            obj.SetActive(false);
        }
        PauseObjects[0].SetActive(true);
        SelectFirst();
    }

    /// <summary>
    /// Shows page 1 and marks tab 1.
    /// </summary>
    public void SelectSkills()
    {
        ButtonClick.Play();

        foreach (EnlargeButton enlarge in AllButtons)
        {
            enlarge.ClickOff();
        }

        AllButtons[1].IsClicked();

        foreach (GameObject obj in PauseObjects)
        {
            obj.SetActive(false);
        }
        PauseObjects[1].SetActive(true);
    }

    /// <summary>
    /// Shows page 2 and marks tab 2.
    /// </summary>
    public void SelectNotes()
    {
        ButtonClick.Play();

        foreach (EnlargeButton enlarge in AllButtons)
        {
            enlarge.ClickOff();
        }

        AllButtons[2].IsClicked();

        foreach (GameObject obj in PauseObjects)
        {
            obj.SetActive(false);
        }
        PauseObjects[2].SetActive(true);
    }

    /// <summary>
    /// Shows page 3 and marks tab 3.
    /// </summary>
    public void SelectGame()
    {
        ButtonClick.Play();

        foreach (EnlargeButton enlarge in AllButtons)
        {
            enlarge.ClickOff();
        }

        AllButtons[3].IsClicked();

        foreach (GameObject obj in PauseObjects)
        {
            obj.SetActive(false);
        }
        PauseObjects[3].SetActive(true);
    }
    #endregion

    /// <summary>
    /// Called while the item preview is dragged; it sets PS.cursorLock and isDragging together, and
    /// StopDrag clears both.
    /// </summary>
    public void StartDrag()
    {
        PS.cursorLock = true;
        isDragging = true;
    }

    public void StopDrag()
    {
        PS.cursorLock = false;
        isDragging = false;
    }

    #region LIST_RELOAD
    /// <summary>
    /// Waits in real time before rebuilding. Destroy only takes effect at the end of the frame, so
    /// a rebuild right after ClearInventory would still find the old buttons.
    /// </summary>
    public IEnumerator Reload_Button_List_Delay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        ReloadButtonList();
        SelectFirst();
    }
    /// <summary>
    /// Only buttons active in the hierarchy are collected, which is why callers activate page 0
    /// before calling this. The empty catch blocks keep an exception in one pane from stopping the
    /// other list from being built.
    /// </summary>
    public void ReloadButtonList()
    {
        // This is to set up or reset the list - so that we're always working with the latest set of buttons.
        buttons.Clear();
        buttons_storage.Clear();
        try
        {
            Item_Button[] aaa = ContentObj.GetComponentsInChildren <Item_Button>();

            foreach (Item_Button button in aaa)
            {
                if (button.gameObject.activeInHierarchy == true)
                {
                    buttons.Add(button);
                }
            }
        }
        catch
        {

        }

        try
        {
            Item_Button[] aaa = StorageContentObj.GetComponentsInChildren<Item_Button>();

            foreach (Item_Button button in aaa)
            {
                if (button.gameObject.activeInHierarchy == true)
                {
                    buttons_storage.Add(button);
                }
            }
        }
        catch
        {

        }
    }
    #endregion

    #region ITEM CTRL
    /// <summary>
    /// Buttons are parented under ContentObj, or under StorageContentObj with is_in_storage set.
    /// The tag carries the filter category, such as "Loot", "Tools" or "Keys".
    /// </summary>
    public void InstantiateNewItemX(GameObject button, int itemID, int itemAmount, string buttonTag, bool isstorage)
    {
        GameObject buttonnn = Instantiate(button);

        if (isstorage == false)
        {
            // Assigning transform.parent keeps the world scale, so the prefab's local scale is
            // copied back afterwards.
            buttonnn.transform.parent = ContentObj.transform;
        }
        else
        {
            buttonnn.transform.parent = StorageContentObj.transform;
            buttonnn.GetComponent<Item_Button>().is_in_storage = true;
        }

        buttonnn.transform.localScale = button.transform.localScale;

        buttonnn.GetComponent<Item_Button>().item_ID = itemID;
        buttonnn.GetComponent<Item_Button>().item_amount = itemAmount;

        buttonnn.transform.tag = buttonTag;

        buttonnn.SetActive(true);
    }
    #endregion

    #region ENABLE
    /// <summary>
    /// Resets the detail pane and sets page 0 to y 45. If page 0 is inactive it is switched on only
    /// while the buttons are created and collected, because ReloadButtonList skips inactive
    /// buttons.
    /// </summary>
    public void EnableInv()
    {
        soldPanel.gameObject.SetActive(false);
        CheckStats();
        ButtonsUp.SetActive(true);

        selectedItem = -1;

        ItemName.text = "";

        DropButton.SetActive(false);
        EquipDroneButton.SetActive(false);
        wantedBlackBay.SetActive(false);
        equippedInfo.SetActive(false);

        ItemInfo.SetActive(false);
        MoveButton.SetActive(false);

        PauseObjects[0].transform.localPosition = new Vector3(0, 45f, 0);

        isEnabled = true;
        // Errors from SR.SelectResidence1 are swallowed, so they cannot stop the inventory from
        // loading.
        try
        {
            if (SR != null)
            {
                SR.SelectResidence1();
            }
        }
        catch
        {

        }

        if (PauseObjects[0].activeInHierarchy == false)
        {
            PauseObjects[0].SetActive(true);
            LoadInventory();
            ReloadButtonList();
            PauseObjects[0].SetActive(false);

            SelectionReloadInventory();
            SelectFirst();
        }
        else
        {
            LoadInventory();
            ReloadButtonList();
            SelectionReloadInventory();
            SelectFirst();
        }
    }

    /// <summary>
    /// Reapplies the active filter after the buttons are rebuilt, so the new buttons take the
    /// filter's alpha, raycast and layout settings.
    /// </summary>
    void SelectionReloadInventory()
    {
        if (CurrentSelected.text == BridaVo.Manager.GetText("Loot"))
        {
            SelectLoot();
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("All"))
        {
            SelectAll();
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("Tools"))
        {
            SelectTools();
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("Keys"))
        {
            SelectKeys();
        }
    }
    #endregion

    #region Selections
    /// <summary>
    /// Turns the localized label back into a tag, with an empty tag meaning All. It picks the first
    /// button with that tag, or buttons[0] for All, and calls No_Items_Left if none match. For
    /// example, with the label "Tools" and buttons tagged Loot, Tools, Tools, the second button is
    /// selected.
    /// </summary>
    public void SelectFirst()
    {
        string selectedType = "";

        if (CurrentSelected.text == BridaVo.Manager.GetText("Loot"))
        {
            selectedType = "Loot";
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("All"))
        {
            selectedType = "";
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("Tools"))
        {
            selectedType = "Tools";
        }

        if (CurrentSelected.text == BridaVo.Manager.GetText("Keys"))
        {
            selectedType = "Keys";
        }

        // For storage picks the tag filter is ignored and the first storage button is chosen.
        if (was_selected_storage == false)
        {
            int forcheckk = 0;

            if (buttons.Count > 0)
            {
                if (selectedType != "")
                {
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        if (buttons[i].transform.tag == selectedType)
                        {
                            forcheckk++;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        forcheckk++;
                    }
                }
            }

            if (forcheckk > 0)
            {
                if (selectedType != "")
                {
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        if (buttons[i].transform.tag == selectedType)
                        {
                            buttons[i].ReloadAll();
                            buttons[i].Select();
                            break;
                        }
                    }
                }
                else
                {
                    buttons[0].ReloadAll();
                    buttons[0].Select();
                }
            }
            else
            {
                No_Items_Left();
            }
        }
        else
        {
            if (buttons_storage.Count > 0)
            {
                buttons_storage[0].ReloadAll();
                buttons_storage[0].Select();
            }
            else
            {
                No_Items_Left();
            }
        }
    }

    /// <summary>
    /// Shows every child of parent tagged "Loot", "Tools" or "Keys". Children with other tags keep
    /// whatever a previous filter gave them.
    /// </summary>
    public void SelectAll()
    {
        UnselectAll();

        CurrentSelected.text = BridaVo.Manager.GetText("All");

        foreach (CanvasGroup canvas in ButtonsSelectType)
        {
            canvas.alpha = 0.6f;
        }

        ButtonsSelectType[0].alpha = 1f;

        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.tag == "Loot" || child.gameObject.tag == "Tools" || child.gameObject.tag == "Keys")
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;
            }
        }

        SelectFirst();
    }

    /// <summary>
    /// Hidden buttons stay active: alpha 0, no raycasts and ignoreLayout true. They remain in
    /// buttons, which is why SelectFirst checks the tag.
    /// </summary>
    public void SelectTools()
    {
        UnselectAll();

        CurrentSelected.text = BridaVo.Manager.GetText("Tools");

        foreach (CanvasGroup canvas in ButtonsSelectType)
        {
            canvas.alpha = 0.6f;
        }

        ButtonsSelectType[2].alpha = 1f;

        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.tag == "Tools")
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;
            }
            else
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = true;
            }
        }

        SelectFirst();
    }

    /// <summary>
    /// Shows only "Loot"-tagged children of parent and hides the rest the same way as SelectTools;
    /// OpenShop and the jewelry and hacking views rely on it.
    /// </summary>
    public void SelectLoot()
    {
        UnselectAll();

        CurrentSelected.text = BridaVo.Manager.GetText("Loot");

        foreach (CanvasGroup canvas in ButtonsSelectType)
        {
            canvas.alpha = 0.6f;
        }

        ButtonsSelectType[1].alpha = 1f;

        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.tag == "Loot")
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;
            }
            else
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = true;
            }
        }

        SelectFirst();
    }

    /// <summary>
    /// Shows only "Keys"-tagged children and selects the first match.
    /// </summary>
    public void SelectKeys()
    {
        CurrentSelected.text = BridaVo.Manager.GetText("Keys");

        foreach (CanvasGroup canvas in ButtonsSelectType)
        {
            canvas.alpha = 0.6f;
        }

        ButtonsSelectType[3].alpha = 1f;

        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.tag == "Keys")
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;
            }
            else
            {
                child.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
                child.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

                child.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = true;
            }
        }

        SelectFirst();
    }

    public void RefreshItemAmount()
    {
    }

    /// <summary>
    /// Clears the detail pane, hides every showcase object tagged "Item_ID" and every action
    /// button, then calls Unselect on every button in both lists.
    /// </summary>
    public void UnselectAll()
    {
        ItemName.text = "";
        previewScript.Clear();
        //BUTTONS
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Item_ID"))
        {
            obj.GetComponent<ItemID>().inventory_showcase_object.SetActive(false);
        }

        DropButton.SetActive(false);
        EquipDroneButton.SetActive(false);
        wantedBlackBay.SetActive(false);
        equippedInfo.SetActive(false);
        SellButton.SetActive(false);
        MoveButton.SetActive(false);
        Prepare_Jewelery_Button.SetActive(false);
        Hack_Electronic_Button.SetActive(false);
        SellValue.text = "";

        cantDropTxt.enabled = false;

        if (buttons.Count > 0)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].GetComponent<Item_Button>().Unselect();
            }
        }

        if (buttons_storage.Count > 0)
        {
            for (int i = 0; i < buttons_storage.Count; i++)
            {
                buttons_storage[i].GetComponent<Item_Button>().Unselect();
            }
        }
    }
    #endregion

    #region ITEM_PICKING
    /// <summary>
    /// Select is called on each "Loot" button in list order, so the last Loot button is the last
    /// one selected.
    /// </summary>
    public void SelectLastShop()
    {
        if (buttons.Count >= 0)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i].tag == "Loot")
                {
                    buttons[i].Select();
                }
            }
        }
    }

    public void SelectLastItemBox()
    {
    }

    /// <summary>
    /// no_items_text is only shown outside storage. In storage an empty pane is normal, since the
    /// other pane may still hold items.
    /// </summary>
    public void No_Items_Left()
    {
        ItemInfo.SetActive(false);
        SellButton.SetActive(false);
        Prepare_Jewelery_Button.SetActive(false);
        Hack_Electronic_Button.SetActive(false);
        SellValue.enabled = false;

        if (isStorage == false)
        {
            no_items_text.enabled = true;
        }
    }

    /// <summary>
    /// Rebuilds the lists, then calls Select on each matching button in turn, so the last match is
    /// selected last. Under the Tools filter, buttons whose CanvasGroup has ignoreParentGroups set
    /// are skipped. Under any other filter, every active button counts.
    /// </summary>
    public void SelectLastItem()
    {
        ReloadButtonList();

        if (buttons.Count > 0)
        {
            if (CurrentSelected.text == BridaVo.Manager.GetText("Loot"))
            {
                Debug.Log("IS LOOT");
                int selectCountt = 0;

                for (int i = 0; i <= buttons.Count - 1; i++)
                {
                    if (buttons[i].tag == "Loot")
                    {
                        selectCountt++;
                    }
                }

                Debug.Log("COUNT LOOT: " + selectCountt.ToString());

                if (selectCountt > 0)
                {
                    for (int i = 0; i <= buttons.Count - 1; i++)
                    {
                        if (buttons[i].tag == "Loot")
                        {
                            buttons[i].Select();
                        }
                    }
                }
                else
                {
                    No_Items_Left();
                }
            }
            else
            {
                if (CurrentSelected.text == BridaVo.Manager.GetText("Tools"))
                {
                    int selectCountt = 0;

                    for (int i = 0; i <= buttons.Count - 1; i++)
                    {
                        if (buttons[i].tag == "Tools")
                        {
                            selectCountt++;
                        }
                    }

                    if (selectCountt > 0)
                    {
                        for (int i = 0; i <= buttons.Count - 1; i++)
                        {
                            if (buttons[i].tag == "Tools" && buttons[i].GetComponent<CanvasGroup>().ignoreParentGroups != true)
                            {
                                buttons[i].Select();
                            }
                        }
                    }
                    else
                    {
                        No_Items_Left();
                    }
                }
                else
                {
                    if (buttons.Count > 0)
                    {
                        for (int i = 0; i <= buttons.Count - 1; i++)
                        {
                            Debug.Log("i= " + i.ToString());
                            if (buttons[i].gameObject.activeInHierarchy)
                            {
                                buttons[i].Select();
                            }
                        }
                    }
                    else
                    {
                        No_Items_Left();
                    }
                }
            }
        }
        else
        {
            No_Items_Left();
        }
    }
    #endregion

    #region ITEM_USING
    public void PressQuickSelect()
    {
        selectingSlot = true;
    }

    /// <summary>
    /// Pays the item's value rounded to a whole number: 249.6 gives 250. The last unit of a stack
    /// removes and hides its button and selects the next one. Otherwise only the shown count drops
    /// by one.
    /// </summary>
    public void Sell_Item_NewSystem()
    {
        BuySound.Play();
        backpack_UI_anim.Play("backpack_UI_anim");

        PS.moneyAm = PS.moneyAm + Mathf.RoundToInt(current_item_script.item_value);
        current_item_script.Drop_Item();

        if (current_item_button.item_amount <= 1)
        {
            buttons.Remove(current_item_button);
            current_item_button.gameObject.SetActive(false);

            // Selling an item flagged heavy_in_shop also resets the shop's heavy-item trigger and
            // sets "TrunkItem" to -1.
            if (current_item_button.itemScript.heavy_in_shop == true)
            {
                FindObjectOfType<Shop_Heavy_Trigger>().Sold_And_Reset();

                SPrefs.SetInt("TrunkItem", -1);
            }

            SelectFirst();
        }
        else
        {
            current_item_button.item_amount = current_item_button.item_amount - 1;
            current_item_button.LoadAmountText();
        }
    }

    /// <summary>
    /// The detail pane is only filled outside storage. The picked item and button are always
    /// recorded, and so is whether the button is in storage. The rest chooses which action button
    /// the active view offers.
    /// </summary>
    public void PickedItemNewSystem(ItemID item_id, Item_Button buttonn)
    {
        if (isStorage == false)
        {
            ItemInfo.SetActive(true);
            no_items_text.enabled = false;
            RO.ResetRot();
            ItemName.text = BridaVo.Manager.GetText(item_id.item_name);

            if (item_id.isStoryItem == true)
            {
                ItemName.text = ItemName.text + "<color=yellow> [" + BridaVo.Manager.GetText("story_item") + "]</color>";
            }
            ItemType.text = BridaVo.Manager.GetText(item_id.item_type_string);

            if (item_id.wanted_on_Blackbay && isShop == false)
            {
                wantedBlackBay.SetActive(true);
            }
            else
            {
                wantedBlackBay.SetActive(false);
            }

            if (PS.droneManager.assigned_drone_script == item_id && isShop == false)
            {
                equippedInfo.SetActive(true);
            }
            else
            {
                equippedInfo.SetActive(false);
            }

            item_id.inventory_showcase_object.SetActive(true);
            previewScript.SelectNewObject(item_id.inventory_showcase_object, true);

            weightTxt.text = BridaVo.Manager.GetText("weight") + ": " + item_id.item_weight.ToString() + "kg";

            // The value is only shown when the "EstimateValue" skill key is 1; otherwise it shows
            // "?".
            if (SPrefs.GetInt("EstimateValue") == 1)
            {
                itemWorthText.text = BridaVo.Manager.GetText("value") + ": " + item_id.item_value.ToString() + "$";
            }
            else
            {
                itemWorthText.text = BridaVo.Manager.GetText("value") + ": ?";
            }
        }

        current_item_script = item_id;
        current_item_button = buttonn;

        if (current_item_button.is_in_storage)
        {
            was_selected_storage = true;
        }
        else
        {
            was_selected_storage = false;
        }

        if (isShop == true)
        {
            SellValue.enabled = true;
            SellValue.text = item_id.item_value.ToString() + "$";

            ItemType.enabled = false;
            ItemName.fontSize = 35;

            SellButton.SetActive(true);
            DropButton.SetActive(false);
            EquipDroneButton.SetActive(false);

            pawn_guy_words.enabled = true;

            // The comment is chosen by value. Above 1000 is the best tier, then above 500, then
            // above 250, then above 0. For example, 600 gives "good_stuff". A value of 0 or less
            // keeps the previous text.
            if (item_id.item_value > 1000f)
            {
                pawn_guy_words.text = BridaVo.Manager.GetText("damn_thats_great");
            }
            else
            {
                if (item_id.item_value > 500f)
                {
                    pawn_guy_words.text = BridaVo.Manager.GetText("good_stuff");
                }
                else
                {
                    if (item_id.item_value > 250f)
                    {
                        pawn_guy_words.text = BridaVo.Manager.GetText("looks_good");
                    }
                    else
                    {
                        if (item_id.item_value > 0f)
                        {
                            pawn_guy_words.text = BridaVo.Manager.GetText("could_use_that");
                        }
                    }
                }
            }

            if (item_id.cant_sell == true)
            {
                SellButton.SetActive(false);

                // Range with integer arguments excludes the upper bound, so this picks 0 or 1 with
                // even odds between the two refusal lines.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    pawn_guy_words.text = BridaVo.Manager.GetText("wont_buy_this");
                }
                else
                {
                    pawn_guy_words.text = BridaVo.Manager.GetText("no_thanks");
                }

                return;
            }

            if (item_id.is_hackable == true)
            {
                SellButton.SetActive(false);
                pawn_guy_words.text = BridaVo.Manager.GetText("first_hack_it");
                return;
            }
        }
        else
        {
            // Outside the shop the first matching view wins: jewelry, then hacking, then storage.
            // Each one returns early, so the plain-inventory setup below only runs when none is
            // active.
            if (is_picking_jewelery == true)
            {
                ItemType.enabled = false;
                ItemName.fontSize = 35;

                DropButton.SetActive(false);
                Prepare_Jewelery_Button.SetActive(true);
                return;
            }

            if (is_hacking_electronics == true)
            {
                ItemType.enabled = false;
                ItemName.fontSize = 35;

                DropButton.SetActive(false);
                Hack_Electronic_Button.SetActive(true);
                return;
            }

            if (isStorage == true)
            {
                DropButton.SetActive(false);
                return;
            }

            SellValue.enabled = false;
            ItemType.enabled = true;

            // Dropping needs the player out of a vehicle and the item not to be a story item. The
            // drone button is only switched on here; UnselectAll is what hides it again.
            if (PS.is_in_vehicle == false && item_id.isStoryItem == false)
            {
                DropButton.SetActive(true);
            }
            else
            {
                DropButton.SetActive(false);
            }

            if (item_id.isDrone == true)
            {
                EquipDroneButton.SetActive(true);
            }
            ItemName.fontSize = 22;
            pawn_guy_words.enabled = false;
        }
    }

    /// <summary>
    /// The direction follows the button: a backpack item goes into storage and a stored item goes
    /// back to the backpack. Moving in needs room in the storage: with a limit of 15, 13.5 used and
    /// a 2 kg item, 15.5 exceeds it and nothing happens. Moving out needs room under PS.maxWeight.
    /// Any storage_Type other than 0 or 1 blocks both.
    /// </summary>
    public void MoveItemToStorage()
    {
        bool can_move = false;

        if (storage_Type == 0)
        {
            float targetWeight = PS.currentWeight + current_item_button.itemScript.item_weight;

            float itemCheck = current_storage_capacity + current_item_button.itemScript.item_weight;

            if (current_item_button.is_in_storage == false)
            {
                if (max_storage_capacity >= itemCheck)
                {
                    can_move = true;
                }
            }

            if (current_item_button.is_in_storage == true)
            {
                if (PS.maxWeight >= targetWeight)
                {
                    can_move = true;
                }
            }
        }
        else
        {
            if (storage_Type == 1)
            {
                float targetWeight = PS.currentWeight + current_item_button.itemScript.item_weight;

                float itemCheck = current_locker_capacity + current_item_button.itemScript.item_weight;

                if (current_item_button.is_in_storage == false)
                {
                    if (max_locker_capacity >= itemCheck)
                    {
                        can_move = true;
                    }
                }

                if (current_item_button.is_in_storage == true)
                {
                    if (PS.maxWeight >= targetWeight)
                    {
                        can_move = true;
                    }
                }
            }
        }

        Debug.Log("CAN DO: " + can_move.ToString());

        if (can_move == false)
        {
            return;
        }

        DropSoundEffect.Play();

        // An equipped drone is unassigned before it moves, so the drone manager does not keep
        // pointing at a stored item.
        if (PS.droneManager.assigned_drone_script == current_item_button.itemScript)
        {
            PS.droneManager.UnassignDrone();
        }

        if (current_item_button.is_in_storage == false)
        {
            current_item_script.Move_To_Storage(storage_Type);
        }
        else
        {
            current_item_script.Move_Out_Of_Storage(storage_Type);
        }

        // Rebuilds the buttons after the move. The collection is delayed until the destroyed
        // buttons are gone.
        ClearInventory();
        LoadInventory();

        StartCoroutine(Reload_Button_List_Delay(0.05f));

        if (current_storage_capacity < 0)
        {
            current_storage_capacity = 0;
        }

        if (current_locker_capacity < 0)
        {
            current_locker_capacity = 0;
        }

        if (storage_Type == 0)
        {
            max_storage_txt.text = max_storage_capacity.ToString();

            total_storage_txt.text = ((Mathf.Round(current_storage_capacity * 100f) / 100f).ToString());
        }
        else
        {
            max_storage_txt.text = max_locker_capacity.ToString();

            total_storage_txt.text = ((Mathf.Round(current_locker_capacity * 100f) / 100f).ToString());
        }

        total_backpack_txt.text = ((Mathf.Round(PS.currentWeight * 100f) / 100f).ToString());
        max_backpack_txt.text = PS.maxWeight.ToString();
    }

    /// <summary>
    /// Assigns the picked item as the drone and shows the equipped marker straight away.
    /// </summary>
    public void EquipDrone()
    {
        PS.droneManager.AssignDrone(current_item_script);
        DropSoundEffect.Play();
        equippedInfo.SetActive(true);
    }

    /// <summary>
    /// Hides weapons when a tool is dropped, and takes off a worn respirator before dropping it.
    /// The dropped copy is spawned at dropPos with the drop prefab's rotation.
    /// </summary>
    public void DropItemNewSystem()
    {
        DropSoundEffect.Play();

        if (current_item_script.isTool)
        {
            PS.HideWeapons();
        }

        if (current_item_script.item_name == "respirator" && PS.respirator_on == true)
        {
            PS.SelectRespirator();
        }

        //Create dropped object
        GameObject drop_object_new = Instantiate(current_item_script.drop_object, dropPos.transform.position, current_item_script.drop_object.transform.rotation);

        drop_object_new.GetComponent<Pickupable>().wasDropped = true;

        // For items that give extra XP, the first matching entry in the picked list that carries
        // more XP than this item is removed, and its name is copied onto the dropped object.
        if (current_item_script.x10xp_amount_of > 0)
        {
            drop_object_new.GetComponent<Pickupable>().x10XP = true;

            for (int i = 0; i < current_item_script.items_list_script.picked_items.Count; i++)
            {
                if (current_item_script.items_list_script.picked_items[i].item_id == current_item_script.item_ID && current_item_script.items_list_script.picked_items[i].add_xp > current_item_script.add_XP)
                {
                    drop_object_new.transform.name = current_item_script.items_list_script.picked_items[i].item_name;
                    current_item_script.items_list_script.picked_items.Remove(current_item_script.items_list_script.picked_items[i]);
                    break;
                }
            }
        }
        else
        {
            // Otherwise the first entry with the same id and the same XP is removed. If none is
            // found, the dropped object is set to give no XP when picked up again, so dropping
            // cannot create XP.
            bool didRemove = false;
            for (int i = 0; i < current_item_script.items_list_script.picked_items.Count; i++)
            {
                if (current_item_script.items_list_script.picked_items[i].item_id == current_item_script.item_ID && current_item_script.items_list_script.picked_items[i].add_xp == current_item_script.add_XP)
                {
                    didRemove = true;
                    current_item_script.items_list_script.picked_items.Remove(current_item_script.items_list_script.picked_items[i]);
                    break;
                }
            }

            if (didRemove == false)
            {
                drop_object_new.GetComponent<Pickupable>().add_any_XP = false;
            }

            drop_object_new.transform.name = "dropped";
        }

        // The dropped object is set not to be destroyed if it was already picked. Drop_Item then
        // removes the item from the inventory, and the button is removed or its count lowered, as
        // in selling.
        drop_object_new.GetComponent<Pickupable>().destroy_if_was_picked = false;
        drop_object_new.SetActive(true);
        current_item_script.Drop_Item();

        if (current_item_button.item_amount <= 1)
        {
            buttons.Remove(current_item_button);
            current_item_button.gameObject.SetActive(false);
            SelectFirst();
        }
        else
        {
            current_item_button.item_amount = current_item_button.item_amount - 1;
            current_item_button.LoadAmountText();
        }
    }
    #endregion

    #region JEWELERY_PICKING
    /// <summary>
    /// Only objects with a Jewelery_Item component create buttons, so the jewelry view lists
    /// nothing else.
    /// </summary>
    public void LoadJewelery()
    {
        //ITEM OBJECTS HERE
        foreach (GameObject item_object in GameObject.FindGameObjectsWithTag("Item_ID"))
        {
            if (item_object.GetComponent<Jewelery_Item>())
            {
                item_object.GetComponent<ItemID>().Load_Item();
            }
        }
    }

    /// <summary>
    /// Every object tagged "Item_ID" is expected to carry an ItemID; only those with is_hackable
    /// set create buttons.
    /// </summary>
    public void LoadHackable()
    {
        //ITEM OBJECTS HERE
        foreach (GameObject item_object in GameObject.FindGameObjectsWithTag("Item_ID"))
        {
            if (item_object.GetComponent<ItemID>().is_hackable == true)
            {
                item_object.GetComponent<ItemID>().Load_Item();
            }
        }
    }

    /// <summary>
    /// Looks up the minigame by its object name "Jewelery Minigame" and passes it the picked item
    /// before the inventory closes.
    /// </summary>
    public void PrepareJewelery()
    {
        GameObject.Find("Jewelery Minigame").GetComponent<Jewelery_Minigame_Manager>().Begin_Minigame(current_item_script);
        PS.DisableInventory();
    }

    /// <summary>
    /// The SPrefs flags are written before the puzzle starts, and the picked item's object is
    /// handed to PS first, so the puzzle can read both when it begins.
    /// </summary>
    public void HackElectronic()
    {
        SPrefs.SetInt("Hacking_Puzzle_Item", 1);
        SPrefs.SetInt("HackingDifficulty", 1);
        PS.DisableInventory();

        PS.current_hacked_object = current_item_script.gameObject;
        PS.HackingPuzzleEnable();
    }
    #endregion

    #region INVENTORY LOAD && CLEAR

    /// <summary>
    /// FindGameObjectsWithTag only returns active objects, so only item objects active in the scene
    /// create buttons.
    /// </summary>
    public void LoadInventory()
    {
        //ITEM OBJECTS HERE
        foreach (GameObject item_object in GameObject.FindGameObjectsWithTag("Item_ID"))
        {
            item_object.GetComponent<ItemID>().Load_Item();
        }
    }

    /// <summary>
    /// Buttons active in the hierarchy are destroyed, and both lists are emptied either way.
    /// Destroy takes effect at the end of the frame, so rebuild the lists after a delay.
    /// </summary>
    public void ClearInventory()
    {
        //CLEAR INVENTORY

        foreach (Item_Button button in ContentObj.GetComponentsInChildren<Item_Button>())
        {
            if (button.gameObject.activeInHierarchy == true)
            {
                buttons.Remove(button);
                Destroy(button.gameObject);
            }
        }

        buttons.Clear();

        foreach (Item_Button button in StorageContentObj.GetComponentsInChildren<Item_Button>())
        {
            if (button.gameObject.activeInHierarchy == true)
            {
                buttons_storage.Remove(button);
                Destroy(button.gameObject);
            }
        }

        buttons_storage.Clear();
    }
    #endregion

    //CHEATS
    public TMP_InputField cheatsField;

    /// <summary>
    /// Compares the whole field text with a few fixed phrases and adds a line to the field's child
    /// Text for each that matches. The level phrase adds a "mission" entry worth exactly the XP
    /// still missing: at 300 of 500 points it adds 200. The field is emptied afterwards whether or
    /// not anything matched.
    /// </summary>
    public void EndCheatEdit()
    {
        UnityEngine.UI.Text ButtonText = cheatsField.GetComponentInChildren<UnityEngine.UI.Text>();

        if (cheatsField.text == "Rich Boi")
        {
            Debug.Log("Money cheat!");
            ButtonText.text = ButtonText.text + "- Money cheat (25k$) \n";
            PS.moneyAm = PS.moneyAm + 25000;
        }

        if (cheatsField.text == "Highlight")
        {
            Debug.Log("Tenants highlighted!");
            ButtonText.text = ButtonText.text + "- Tenants highlight 24/7 \n";
            foreach (AI ai in FindObjectsOfType(typeof(AI)))
            {
                ai.alwaysHighlighted = true;
            }
        }

        if (cheatsField.text == "Level Me Up")
        {
            Picked_Items_List pickedList = GameObject.FindGameObjectWithTag("Picked_Items_List").GetComponent<Picked_Items_List>();

            float currentXP = PS.currentXPPoints;
            float requiredXP = PS.nextLevelPoints - currentXP;

            pickedList.AddNewItem("mission", Mathf.RoundToInt(requiredXP), -1, false, "mission");
            PS.GM.SelectHideout();
        }

        cheatsField.text = "";
    }

    /// <summary>
    /// In settings-only mode nothing below runs. The binding timer uses unscaled time so it still
    /// advances while the game is paused.
    /// </summary>
    void Update()
    {
        if (only_settings_working == true)
        {
            return;
        }
        #region BINDING
        if (isBinding == false)
        {
            bindTime = bindTime + Time.unscaledDeltaTime;

            if (bindTime > 0.3f)
            {
                isBindingX = false;
            }
        }
        else
        {
            bindTime = 0f;
            isBindingX = true;
        }
        #endregion

        if (isEnabled == true)
        {
            PS.cursorLock = false;

            // Ctrl+E shows or hides the cheat field, but only while the inventory is open; showing
            // it also clears its text.
            if (Input.GetKey(KeyCode.LeftControl) == true)
            {
                if (Input.GetKeyDown(KeyCode.E) == true)
                {
                    if (cheatsField.gameObject.activeInHierarchy == false)
                    {
                        cheatsField.gameObject.SetActive(true);
                        cheatsField.text = "";
                    }
                    else
                    {
                        cheatsField.gameObject.SetActive(false);
                    }
                }
            }
        }

        // CrossFadeAlpha is restarted every frame with ignoreTimeScale true, so the fade still
        // plays while Time.timeScale is 0.
        if (showActionHour == true)
        {
            hourNameAction.CrossFadeAlpha(1f, 0.05f, true);
        }
        else
        {
            hourNameAction.CrossFadeAlpha(0f, 0.05f, true);
        }

        // The weight is rounded to two decimals, as in the storage labels. The labels only update
        // while the inventory, shop or storage is open.
        float weightbip = Mathf.Round(PS.currentWeight * 100f) / 100f;

        if (isEnabled == true || isShop == true || isStorage == true)
        {
            WeightInfo0.text = weightbip.ToString() + "/" + PS.maxWeight.ToString() + "kg";
            WeightInfo.text = PS.moneyAm.ToString() + "$";
        }
    }
}
