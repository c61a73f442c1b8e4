/*
 * Runs the first-person player every frame. Update reads Rewired buttons and works out noise,
 * light exposure and an "illegal" state. It also casts rays from the camera to show prompts and
 * start interactions, and cross-fades hand, camera and FOV animations. Held items are chosen by
 * setting currentItem to a code and starting ActivateWep, which hides every held object and then
 * shows the one matching that code. Minigames and menus follow one pattern: an enable method turns
 * off PMB and PCB, unlocks the cursor and blurs the view, and a disable method restores them,
 * often through the LPDisable coroutine. Money, XP, level, gas and reputation are written through
 * SPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalsaTia;
using SensorToolkit;
using RayFire;
using Pathfinding;

/// <summary>
/// Unity calls Start once before the first Update, Update every rendered frame and FixedUpdate on
/// the fixed physics step. FixedUpdate is not called while Time.timeScale is zero, so the XP,
/// backpack and money texts it refreshes stay frozen while a menu has paused play.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Taken from Rewired player 0 in Start; every named-button check goes through it, while the W,
    /// S, R, Escape, scroll wheel and middle-mouse checks read Unity's Input class directly.
    /// </summary>
    public Rewired.Player rewiredPlayer;
    public CharacterController CC;
    public Animation L_Hand;
    public Animation R_Hand;
    public PlayerMotorBehavior PMB;
    public PlayerCameraBehavior PCB;
    public Transform handsPos;
    /// <summary>
    /// Hand rest poses are built in Start from each hand's starting local position: the "normal"
    /// pair sits 0.75 units lower on y and the "crouch" pair equals the start position. Update
    /// lerps each hand toward one pair or the other, so a hand starting at y 0.2 moves between 0.2
    /// and -0.55.
    /// </summary>
    Vector3 normalHandsPos_Left;
    Vector3 normalHandsPos_Right;
    Vector3 crouchHandsPos_Left;
    Vector3 crouchHandsPos_Right;
    /// <summary>
    /// True while crouching or sprinting (set in Update's animation block); it selects the raised
    /// crouch pose in the hand-position lerp.
    /// </summary>
    private bool handsPosition;
    /// <summary>
    /// Lerp rate for the hand positions, multiplied by Time.deltaTime; Update sets it to 8 when
    /// crouching or sprinting and to 4 otherwise.
    /// </summary>
    private float speedMove = 1f;
    private float moveSmoothScale = 0.25f;
    /// <summary>
    /// Code of the held item, as used by the select methods and ActivateWep: 0 empty hand, 1
    /// crowbar, 2 binoculars, 3 PDA, 4 hacking laptop, 5 baton, 6 blowtorch, 7 gas tank, 8 keyfob,
    /// 9 meat, 99 phone call, 102 brick. Changing it alone shows nothing; ActivateWep must run
    /// afterwards.
    /// </summary>
    public int currentItem;
    public Animation CamAnim;
    /// <summary>
    /// Latch for ResetRunAnim: once set, the sprint clips are not rewound again until ActivateWep
    /// clears it on the next item switch.
    /// </summary>
    public bool resetedAnims;
    /// <summary>
    /// True for the whole ActivateWep coroutine; scroll switching and the quick-select menu refuse
    /// to start while it is set, so two switches cannot overlap.
    /// </summary>
    private bool isSwitchingWep;
    /// <summary>
    /// Cleared when Attack begins and set again only at its end, so one use_item press runs one
    /// swing; GetTazed and the caught branch of Update clear it with nothing here setting it back.
    /// </summary>
    private bool canAttack = true;
    public bool cursorLock = true;
    /// <summary>
    /// Camera shake radius in local units; each kind of hit in CrowbarHit writes its own value
    /// together with shakeDuration.
    /// </summary>
    public float shakeAmount = 0.7f;
    /// <summary>
    /// Scales how fast shakeDuration drains; at 1, a 0.1 s shake lasts 0.1 s of unscaled time, so
    /// shakes also finish while time is paused.
    /// </summary>
    public float decreaseFactor = 1f;
    /// <summary>
    /// Backpack capacity in the same unit as item_weight; a normal pickup is refused when
    /// currentWeight plus the item's weight would exceed it.
    /// </summary>
    public float maxWeight = 15;
    /// <summary>
    /// Range of the camera ray that spots NPCs in Update; the binocular zoom raises it to 130 and
    /// releasing the zoom sets 35, so after the first zoom it does not return to the starting 25.
    /// </summary>
    float noticeDist = 25f;
    /// <summary>
    /// Field of view the main camera smooth-damps toward during the binocular close-up.
    /// </summary>
    float fovB = 10f;

    public bool currentCrowbar = false;
    public GameObject CrowbarObject;
    /// <summary>
    /// True during the active part of an Attack swing; while set Update cross-fades the swing clip,
    /// otherwise it eases the right hand back to RHand_Rotation.
    /// </summary>
    bool attacking = false;
    /// <summary>
    /// Right-hand local rotation captured in Start; the rest rotation the hand lerps back to at
    /// rate 7 whenever no swing is running.
    /// </summary>
    Quaternion RHand_Rotation;
    Quaternion RHand_Attack_Random;

    /// <summary>
    /// XP needed for the next level; CheckLevelUp doubles it on each level, so the thresholds run
    /// 500, 1000, 2000, 4000.
    /// </summary>
    public float nextLevelPoints = 500;
    public int currentLvl = 1;
    public AudioSource SwitchWepSound;
    public Animation ItemSwitch;
    public Animation ItemSwitchL;
    /// <summary>
    /// Set when the gas tank (code 7) was held at a switch, so ActivateWep replays the left hand's
    /// switch-in clip after hiding the tank.
    /// </summary>
    bool left_arm_was_occupied;
    public Animation fovAnim;
    public bool isHome = true;
    /// <summary>
    /// When false, pressing interact on a door starts no slow opening.
    /// </summary>
    public bool canUseDoorsSlowly = true;
    /// <summary>
    /// Gate on the main interaction ray; InteractDelay clears it for 0.5 s after a shop closes or a
    /// heavy item is dropped, so an interact press in that window reaches no object.
    /// </summary>
    [HideInInspector]
    public bool canInteract = true;
    public bool can_drive_car = true;
    public Text CurrentTime;

    public Transform cam;
    public LayerMask mask;
    public Image crosshair;
    public AudioSource switchSound;
    public GameObject LightObj;
    public bool torch;

    public BeautifyEffect.Beautify blur;
    public CameraFilterPack_Colors_Brightness brightnessSc;

    public GameObject LockpickingInfo;
    public GameObject LockpickActivate;
    /// <summary>
    /// CanvasGroup of LockpickActivate, cached in Start; its alpha rises at 3 per second while a
    /// "Lock1" object is aimed at and is reset to zero otherwise.
    /// </summary>
    CanvasGroup LockpickActivateCanvas;
    public GameObject lockpick_blt_prompts;
    public GameObject lockpick_lockpick_prompts;
    public bool isOnPC;
    /// <summary>
    /// Lock visuals; LockpickEnable hides all of them and shows only LockTypes[chooseType], so
    /// chooseType must hold a valid index before that call.
    /// </summary>
    public GameObject[] LockTypes;
    public int chooseType;
    public Text LockpickStyle;
    public Text requiredEquipment;
    public GameObject Left_Hand_Pickup;
    public GameObject PickupInfo;
    public GameObject CantPickup;

    /// <summary>
    /// True for the first 0.6 s of PickUp; while set Update cross-fades the left hand to its idle
    /// clip and eases it toward the lowered pose at 0.3 of the usual rate.
    /// </summary>
    public bool pickingUp;
    public Text PickInfoTxt;
    public AudioClip pickUpSound;
    public AudioSource HandFoley;

    public GameObject InstantiateParent;
    public GameObject InstantiateTxt;

    public GameObject DoorOpenInfo;
    /// <summary>
    /// Door being opened slowly; set by the interact press and cleared on success. SlowFailed is
    /// called on it when the press is released early or when the ray leaves the door.
    /// </summary>
    public Door assignDoor;

    public GameObject WindowCutInfo;
    public GameObject WindowCutInfo2;

    public LayerMask attackMask;
    public AudioSource CrowbarImpact;

    public GameObject EnterWindowInfo;

    /// <summary>
    /// Seconds of camera shake left; Update offsets the camera while it is above zero, then pins it
    /// to zero and returns the camera to originalPos.
    /// </summary>
    public float shakeDuration = 0f;
    /// <summary>
    /// Camera local position at Start; shake offsets are added to this stored value rather than to
    /// the current position, so repeated shakes cannot drift the camera.
    /// </summary>
    Vector3 originalPos;
    public AudioSource DisposableAudio;

    public Text ObjectName;
    public Image backpackFill;
    /// <summary>
    /// Carried weight, changed by AddItem and RemoveItem and shown as currentWeight / maxWeight in
    /// the backpack bar; 6 of 15 fills it to 0.4.
    /// </summary>
    public float currentWeight;

    public GameObject PauseMenuObj;
    /// <summary>
    /// Loudness built up by actions such as crowbar hits (0.45 to 0.75 each). Update drains it by 2
    /// per second and caps it at 3, and the noise bar shows it doubled plus the movement noise.
    /// </summary>
    public float MakeNoise;

    public Animation HeardAnim;
    public AudioClip SpotNPC;

    public CanvasGroup PossesionInfoObj;
    public Text PossesionName;

    public GameObject SafeCrackInfo;
    public GameObject SafeControls;
    /// <summary>
    /// True from SafeEnable until LPDisable finishes; while set FixedUpdate hides the crosshair.
    /// </summary>
    bool isCrackingSafe;

    public bool straightenCamera = false;
    public Transform CamTransform;
    /// <summary>
    /// Target local rotation for the camera straightening lerp started by StartCameraStraight.
    /// </summary>
    Quaternion camToRot;

    public Text MoneyTxt;
    public int moneyAm = 0;
    public AudioSource MoneyPickSound;
    public AudioSource ThemeMusic;
    public AudioSource PoliceSource;
    public AudioClip breakIn;
    public AudioClip policeChase;
    /// <summary>
    /// Selects the music branch in Update: while set the police track fades in and the theme fades
    /// out. StartPoliceChase also uses it to choose between starting a chase and reporting another
    /// house.
    /// </summary>
    public bool isPoliceChase;

    public GameObject MedLockInfo;
    /// <summary>
    /// Set by PossesionEntered and cleared by PossesionClear; it counts as an illegal state in
    /// Update and keeps the theme music fading in.
    /// </summary>
    public bool isOnPossesion;
    public bool isInPossesionRange;

    public CanvasGroup EyeIcon;
    public CanvasGroup EyeRed;
    /// <summary>
    /// Light exposure flag. The torch, the blowtorch, the timeOfDay band or a ShadowDetector
    /// reading over 0.8 set it, and Update clears it once a second, so it stays true only while
    /// something keeps setting it.
    /// </summary>
    public bool isHitByLight;
    /// <summary>
    /// Cleared with isHitByLight every second; while true the red eye icon fades in, and a hiding
    /// spot entered at that moment counts as entered while seen.
    /// </summary>
    public bool isSeenByNPC;
    /// <summary>
    /// Seconds since the light, seen, seen-illegal and car-spotted flags were last cleared; it
    /// resets at 1.
    /// </summary>
    float hitTurnOff;
    public Image noiseIndicator;
    public Image BLHealth;
    public GalmeNixLockpickMaster MGLM;
    public Animation[] BrokenLockpicks1;
    public GameObject[] ControlsObjects;
    /// <summary>
    /// Recomputed every Update from lockpicking, holding the crowbar, carrying, crouching, being on
    /// a property, a spotted car or an active blowtorch.
    /// </summary>
    public bool illegal;
    /// <summary>
    /// True while a minigame owns input; it suspends the enemy look-at and the caught timer, and
    /// the hands use the lowered pose.
    /// </summary>
    public bool isLockpicking;
    public Animation IllegalAnim;
    /// <summary>
    /// Cleared every second with the other sight flags; while it and illegal are both true the WSI
    /// meter rises.
    /// </summary>
    public bool wasSeenIllegal;
    /// <summary>
    /// Meter for being seen acting illegally: it rises at 3 per second while seen, caps at 2, then
    /// drains at 1 per second. The warning panel stays visible while it is above zero.
    /// </summary>
    float WSI;

    /// <summary>
    /// Drives the property-name panel fade in FixedUpdate: 2 alpha per second toward 1 while set,
    /// toward 0 otherwise.
    /// </summary>
    private bool showPossesionInfo;
    float waitHideInfo;

    public LayerMask SpotNPCMask;

    /// <summary>
    /// Hold points for a heavy item; Update lerps CarryItem to carryPos[CarryItem_PositionArray]
    /// each frame, so that index must be within the array while carrying.
    /// </summary>
    public Transform[] carryPos;
    public Transform CarryItem;
    public int CarryItem_PositionArray;
    public bool isCarrying;
    /// <summary>
    /// Walk and crouch speeds read from PMB at Start; carrying lowers them to 2.25 and 1.25, and
    /// dropping or stowing the item writes these values back.
    /// </summary>
    public float originalCrouchSpeed;
    public float originalWalkSpeed;
    public GameObject PlaceObjectInTrunk;
    public Text CrouchToClimb;
    public GameObject CarryItemInfo;
    public Text carryItemName;

    public GameObject CarEnterInfo;
    public GameObject RunCarInfo;

    public bool currentBinoculars;
    public GameObject Binoculars;

    /// <summary>
    /// Binocular zoom state; turnOnClose counts time since the zoom began, and the zoom effects
    /// start only after 0.1 s.
    /// </summary>
    public bool closeUp;
    float turnOnClose;

    public CanvasGroup visionBC;
    public Camera MainCam;
    public Camera HandCamera;
    /// <summary>
    /// Velocity state that Mathf.SmoothDamp carries between calls for the FOV change; the zoom-in
    /// and zoom-out calls share it.
    /// </summary>
    float yVelocity;
    public GameObject CrosshairBC;

    public Text WayBlocked;
    float raycastWait;
    public NPCHabits habitScript;
    public CanvasGroup markNPC;

    public GameObject MainCanvas;
    public Animator PauseMenuAnim;
    public Inventory invScript;
    /// <summary>
    /// Set when the inventory closes; after 0.5 s counted in ddX, Update deactivates PauseMenuObj
    /// so the fade-out can play first, and the inventory key is ignored until then.
    /// </summary>
    bool delayTurnOn;
    float ddX;
    int directionX;
    public ColorInfo ColorI;

    float possesionHideF;

    //Levels
    public float currentXPPoints = 0f;
    /// <summary>
    /// Skill points; CheckLevelUp adds one per level gained.
    /// </summary>
    public int skillXP;
    /// <summary>
    /// Set after a level-up so the next Update calls CheckLevelUp again, letting a large XP gain
    /// climb several levels, one per frame. With 1600 XP and a 500 threshold: level up (threshold
    /// 1000), next frame another (threshold 2000), then the third check only saves.
    /// </summary>
    private bool nextLevelCheck = false;

    public GameObject QuickSelectObj;
    public AudioSource Boop;
    public GameObject[] Slots;
    public bool showQS;
    float hideQS;
    public int pickObj;
    public List<EnlargeSlot> QSButtonList;

    public bool currentPDA;
    public GameObject PDA1;
    public Text PDADeviceTxt;
    public AudioSource SignalFoundSound, TapPDA;
    /// <summary>
    /// Set when the PDA locks onto a device in DeviceSignalPDA. It is cleared when an item with a
    /// foundSignal reset is selected, when the hacking hold completes, or when the aim leaves the
    /// device during a hold.
    /// </summary>
    public bool foundSignal;
    bool playedSignal;
    public string deviceName;
    public float distFromDevice;
    public GameObject DeviceHack;
    public AudioSource loadingSound;
    public Image loadSignalBar;
    /// <summary>
    /// True when this frame's 2.25-unit PDA ray hits the stored DeviceHack object.
    /// </summary>
    private bool lookingAtDevice;
    public GameObject PDACanvas;
    public bool isHacking;
    public AudioSource pdaClick;
    public GameObject[] HackingObjects;
    /// <summary>
    /// True while the PDA signal minigame runs; only then do the W and S keys move the carrot.
    /// </summary>
    public bool playingGame;
    public Transform carrot;
    public AudioSource PDAButton;
    /// <summary>
    /// Score of the PDA minigame; 13 hijacks win and 5 failures lose, both checked in Update.
    /// </summary>
    public int signalHijack;
    public int signalFail;
    public Text signalHijackTxt;
    public Text failuresTxt;
    public SpawnLetter SpawnL;
    /// <summary>
    /// Carrot row, kept within 0..3 by CarrotPos with wrap-around.
    /// </summary>
    int CarrotLocation;

    //Binding
    public bool isBinding;

    public GameObject GoToSleep;
    public GameObject UsePC;

    public Image LevelBar;
    /// <summary>
    /// Throttle for the FixedUpdate HUD refresh; the texts are rebuilt each time this passes 0.2 s
    /// of fixed time.
    /// </summary>
    float updateThings;
    public Animation LevelUpAnim;
    public Text LevelTxt;
    public Text XP_Amount_Txt;

    public GameObject TownSelection;
    public GameObject[] SelectionObjects;
    public bool isInside;
    public AudioReverbZone GlobalReverb;

    /// <summary>
    /// Latch so OpenTownSelectionNoDelay acts once; DisableTownSelection clears it 0.5 s later
    /// through OpenedOff.
    /// </summary>
    bool openedTownSelection;
    public Image SlowOpen;
    public bool dropBigItemBlock;
    public GameManager GM;
    public float mouseSensitivityOriginal;
    /// <summary>
    /// Set once the player is caught by a taser or by gas. It blocks crowbar hits and stops the
    /// swing animation, and when hideHands is also set it drives the timer that reports the
    /// capture.
    /// </summary>
    bool caughtUp;
    /// <summary>
    /// While set, Update turns the camera toward enemyT at rate 8, except during lockpicking and
    /// hacking.
    /// </summary>
    public bool lookAtEnemy;
    public Transform enemyT;
    public AudioClip detectedGallerySong;
    /// <summary>
    /// ShadowDetector on this object; its bright value fills the eye meter and marks the player lit
    /// above 0.8.
    /// </summary>
    ShadowDetector SD;


    public SaveGame saveGameScript;
    /// <summary>
    /// One-shot latch: the first frame the interaction ray misses, it clears the blocked text, the
    /// pickup text and blowtorch_hitting, then stays set so this clean-up is not repeated until the
    /// ray hits again.
    /// </summary>
    public bool disableOnce = false;

    /// <summary>
    /// Peek state, true while activate_peak is held and allowed; it blocks the quick-select menu
    /// and use_item attacks.
    /// </summary>
    public bool leaning;
    public int leanDirection;
    /// <summary>
    /// Whether a 1.1-unit ray to each side of the player hit nothing on mask; shown as white or red
    /// peek icons.
    /// </summary>
    public bool leftClear, rightClear;
    public GameObject PeakInfo;
    public Image[] peakImgs;
    /// <summary>
    /// True while the spotting ray rests on an NPC that has an AI; leaning is refused during that
    /// time.
    /// </summary>
    bool lookingAtNPC;

    public bool isHiding;
    /// <summary>
    /// Set by Player_Hideout_Compromised; while hidden it raises detection distance from 1 to 10
    /// and concern from 6 to 15.
    /// </summary>
    bool hidingSpotCompromised;
    public GameObject HidingInfo;
    /// <summary>
    /// Hiding spot entered through the raycast; the interact button calls Unhide on it while
    /// isHiding is true.
    /// </summary>
    HidingSpot HSscript;

    /// <summary>
    /// Detection values recomputed every Update: detectDistance and addConcernNPC follow hiding,
    /// crouching, moving and light, and concernOtherAI follows which illegal act is shown.
    /// </summary>
    public float detectDistance = 0f;
    public float addConcernNPC = 0f;
    public float concernOtherAI = 0f;
    public CanvasGroup illegal_activity;
    public Text illegalTxt;
    /// <summary>
    /// Stays true for 0.5 s, timed by loudOff, after a loud crowbar or baton hit.
    /// </summary>
    public bool brokeLoud;
    float loudOff;
    public bool carSpotted;
    /// <summary>
    /// Keeps the illegal alert sound from replaying; it re-arms only after 10 s with illegal false.
    /// </summary>
    bool playedIllegalAlert;
    float illegalSoundEnable;
    public AudioSource illegalAlert;

    /// <summary>
    /// When 0, the pickup prompt shows the item's name and weight but not its value.
    /// </summary>
    public int canSeeValue;
    public Image EyeFillAmount;
    public Animation soldPanel;
    public Text soldTxt;
    /// <summary>
    /// While set, Update zeroes noise, light, seen and detection values every frame after computing
    /// them.
    /// </summary>
    public bool isInvisible;
    public Text invisibleButtonTxt;
    public Animation reputationAnim;
    public Text reputationTxt;
    /// <summary>
    /// Loaded from SPrefs "Reputation" in Start and written back on each increase.
    /// </summary>
    public int reputationAmount = 0;
    public OnPossesion currentPossesion;
    public string namePossesion;
    public SelectResidence currentPossesionScript;
    public GameObject drillDoorInfo;
    public GameObject DrillingInfo;
    public GameObject CablesInfo;

    public GameObject CarLiftInfo;

    public GameObject InteractInfo;
    public Text InteractObjectNameTxt;
    public GameObject OpenGarageLockerInfo;

    public GameObject carDismantleCrosshair;
    public bool isDismantlingCar;
    public Animation fadeCanvAnim;
    public OtherCarController otherCarScript;
    public GameObject GarageLockerCanvas;
    public GameObject Jewelery_Cut_Info;
    public GameObject Hack_Electronics_Info;
    public GameObject Knife_Cut_Info;
    public CardboardMinigame cardboard_minigame_script;
    public GameObject Hack_ATM_Info;
    public GameObject ClimbInfo;
    public GameObject ClimbInfoReq;
    public int climbInt;
    public GameObject CarAlarmInfo;
    public GameObject CarAlarmMinigame;
    public GameObject ReadNoteInfo;

    /// <summary>
    /// Seconds the player has been unseen while aiming at a hiding spot; it starts at 1 so the
    /// first entry counts as unseen.
    /// </summary>
    float notSeenTimer;
    public bool enteredTrunk;
    public bool callIncoming;
    public GameObject phoneObj;
    public bool having_phone_convo;
    public bool isBaton;
    public GameObject batonObj;
    private bool batonExpanded;
    public bool isKeyfob;
    public GameObject keyfobObj;

    public bool isHackingLaptop;
    public GameObject hackerLaptopObj;
    /// <summary>
    /// When true, the end of a shake does not pin the camera back to originalPos.
    /// </summary>
    public bool ThirdViewCam;
    public bool wasThirdview;
    GameObject prevParentCam;
    public Transform itemIDsHolder;
    /// <summary>
    /// One ItemID per direct child of itemIDsHolder, filled in Start; AddItem, RemoveItem and
    /// SetItemBlackbay search it by item_ID.
    /// </summary>
    public List<ItemID> item_IDs;
    public WarningTextSpawner warningSpawner;
    public Text pickup_x10_EXP;
    public GameObject wanted_blackbay_icon;
    /// <summary>
    /// Quick-select entries that are reloaded before the radial menu opens and on each scroll
    /// switch.
    /// </summary>
    public GameObject quick_select_parent;
    public List<Quick_Select_Item> quick_select_reload;
    public GameObject interact_Shop_prompt;
    public GameObject hack_PDA_prompt;
    public GameObject hack_PDA_prompt_requirement_PDA_object;
    public Text hack_PDA_prompt_obj_name;
    public GameObject micro_camera_prompt;
    public GameObject current_hacked_object;
    public Police_Manager PoliceManager;
    public Text diamond_marker_txt;
    public LayerMask diamond_marker_mask;
    /// <summary>
    /// Seconds since the player stopped sprinting, capped at 10; the left hand switches to its idle
    /// clip after 0.2 s, and the raised-pose rule waits for 0.4 s.
    /// </summary>
    [HideInInspector] public float running_off;

    public bool is_in_vehicle;
    public CarController current_vehicle;
    /// <summary>
    /// Mirrors current_vehicle.engine_running each frame; while true, quick select and scroll
    /// switching are blocked.
    /// </summary>
    public bool current_vehicle_running;

    /// <summary>
    /// Car-alarm minigame state: the lie-down phase lerps toward lie_down_transform, the stand-up
    /// phase returns to the saved position and camera rotation, and alarm_lie_activate times the
    /// lie-down before the minigame appears.
    /// </summary>
    private bool alarm_lie_down;
    private Transform lie_down_transform;
    private float alarm_lie_activate;
    private bool alarm_stand_up;
    private Vector3 save_player_pos;
    private Quaternion save_cam_rot;

    public GameObject blowtorchObject;
    public bool isBlowtorch;
    public bool blowtorch_blowing;
    public bool blowtorch_hitting;
    public GameObject spark_blowtorch_object;
    /// <summary>
    /// Limits spark spawning to one per 0.1 s while welding.
    /// </summary>
    float blowtorchSparkTimer;

    public GameObject gasTankObject;
    public bool isGasTank;
    /// <summary>
    /// Gas tank contents; the fill image shows gasLeft / 100, so 100 is full. Saved to SPrefs
    /// "GasAmount".
    /// </summary>
    public float gasLeft;
    public GameObject GasPrompt;
    public Image gas_fill_image;

    public GameObject weldPrompt;
    public Text weldProgressTxt;
    public RaySensor heavy_item_sensor;

    public GameObject playerCarTrigger;

    public Animation respirator_anim;
    public AudioSource respirator_breathe_audio;
    public GameObject respirator_hand;
    public bool respirator_on;
    /// <summary>
    /// Gas breathed in; it drains 1 per second and is zeroed while the respirator is on. Above 1 it
    /// turns on the dither blur, and above 5 the player collapses.
    /// </summary>
    public float inhaled_gas;
    public CameraFilterPack_Blur_DitherOffset dither_effect;
    /// <summary>
    /// Set while the respirator is being fitted or the player is caught; it blocks interaction,
    /// attacks and leaning, and lowers the hands five times faster.
    /// </summary>
    public bool hideHands;

    public UltimateRadialMenu radial_menu;
    /// <summary>
    /// Index of the radial-menu button last selected; ScrollItem starts from it.
    /// </summary>
    public int current_button_ID;

    public GameObject pick_brick_prompt;
    public bool hasBrick;
    public GameObject brick_obj;
    public GameObject brick_prefab;
    public Transform brick_throw_position;
    public bool hasMeat;
    public GameObject meat_obj;
    public GameObject meat_prefab;

    /// <summary>
    /// CanvasGroup that fades all interaction prompts at 4 alpha per second; the individual prompts
    /// keep their active state while it fades.
    /// </summary>
    public CanvasGroup alphaInteractPrompts;

    Keyfob keyfob_script;
    public GameObject need_signal_prompt;
    public GameObject use_keyfob_prompt;
    [HideInInspector] public HidingSpot hiding_spot_script;
    public GameObject door_key_prompt_2;
    public CanvasGroup door_key_prompt_canvas;
    public Prompt_Color required_key_prompt_2;
    public GameObject retrieve_camera_prompt;

    public int totalHoursPassed;

    public GameObject detected_NPC_object;
    Pickpocket_Manager pickpocket_Manager;
    [HideInInspector] public Skill_Manager skill_manager;

    public bool opening_slowly;

    /// <summary>
    /// Seconds the caught timer has run; at 1 s Update passes caught_reason to GM.GotCaught.
    /// </summary>
    float tazed_timer;
    int caught_reason;
    bool saved_once;

    public AudioSource exhausted_source;

    public bool playerGrounded;
    public AudioSource jump_source;
    public AudioClip[] jump_clips;
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume Interior_Volume;
    /// <summary>
    /// Target weight for the interior post-processing volume, chosen from GM.currentHour.
    /// </summary>
    float InteriorVolumeValue;
    public GameObject currentPossesionTrigger;

    [HideInInspector] public DroneManager droneManager;

    public bool deactivate_interior_PP;
    public AudioSource pause_enable_sound;
    public GameObject heavy_drop_prompt;
    /// <summary>
    /// All ItemIDs under itemIDsHolder at any depth; the flashlight input requires item_IDs2[3] to
    /// have an amount above zero.
    /// </summary>
    [HideInInspector] public ItemID[] item_IDs2;
    public RaySensor crowbar_attack_sensor;
    public CanvasGroup hideCanvasObject;
    /// <summary>
    /// Order matters here. The hand poses come from the hands' starting local positions, so nothing
    /// may move the hands before this runs. The landing motion stays off until OnAwakeDelay
    /// restores it 0.5 s later, so spawning onto the ground plays none. GM is found by the
    /// "GameManager" tag, so a scene without that object throws here.
    /// </summary>
    void Start()
    {
        rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        keyfob_script = FindObjectOfType<Keyfob>();
        droneManager = FindObjectOfType<DroneManager>();

        diamond_marker_txt.CrossFadeAlpha(0, 0, true);
        pickpocket_Manager = FindObjectOfType<Pickpocket_Manager>();
        skill_manager = FindObjectOfType<Skill_Manager>();
        LockpickActivateCanvas = LockpickActivate.GetComponent<CanvasGroup>();
        // Only direct children are added to item_IDs, while item_IDs2 below takes every nested
        // ItemID, so the two collections can differ in length and order.
        foreach (Transform item in itemIDsHolder)
        {
            item_IDs.Add(item.GetComponent<ItemID>());
        }
        item_IDs2 = itemIDsHolder.GetComponentsInChildren<ItemID>();
        foreach (Quick_Select_Item item in quick_select_parent.GetComponentsInChildren<Quick_Select_Item>())
        {
            quick_select_reload.Add(item);
        }
        SD = transform.GetComponent<ShadowDetector>();
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Sets the global listener volume to 0.1 on every start, overriding whatever volume was
        // set before.
        AudioListener.volume = .1f;

        normalHandsPos_Left = new Vector3(L_Hand.transform.localPosition.x, L_Hand.transform.localPosition.y - 0.75f, L_Hand.transform.localPosition.z);
        normalHandsPos_Right = new Vector3(R_Hand.transform.localPosition.x, R_Hand.transform.localPosition.y - 0.75f, R_Hand.transform.localPosition.z);
        notSeenTimer = 1;
        crouchHandsPos_Left = new Vector3(L_Hand.transform.localPosition.x, L_Hand.transform.localPosition.y, L_Hand.transform.localPosition.z);
        crouchHandsPos_Right = new Vector3(R_Hand.transform.localPosition.x, R_Hand.transform.localPosition.y, R_Hand.transform.localPosition.z);


        RHand_Rotation = R_Hand.transform.localRotation;
        RHand_Attack_Random = Quaternion.Euler(Random.Range(1, 2), Random.Range(0, 1), Random.Range(1, 2));
        originalPos = cam.localPosition;

        PossesionInfoObj.alpha = 0;
        CC = this.gameObject.GetComponent<CharacterController>();

        // Other bodies stop colliding with the CharacterController itself; the CapsuleCollider
        // resized by the hiding methods is separate from it.
        CC.detectCollisions = false;
        originalCrouchSpeed = PMB.crouchSpeed;
        originalWalkSpeed = PMB.moveSpeed;
        // The pause menu is switched on only around invScript.LoadInputs and off again straight
        // after, so its hierarchy is active during that load and hidden from the first frame.
        PauseMenuObj.SetActive(true);
        invScript.LoadInputs();
        PauseMenuObj.SetActive(false);
        PCB.useLandingMotion = false;
        

        StartCoroutine(OnAwakeDelay());

        reputationAmount = SPrefs.GetInt("Reputation");
    }
    /// <summary>
    /// Starts InteractDelay; used after a shop or jewellery panel closes.
    /// </summary>
    public void InteractDelayed()
    {
        StartCoroutine(InteractDelay());
    }
    /// <summary>
    /// Blocks the main interaction ray for 0.5 s of scaled time; while the game is paused the wait
    /// does not advance.
    /// </summary>
    public IEnumerator InteractDelay()
    {
        canInteract = false;
        yield return new WaitForSeconds(0.5f);
        canInteract = true;
    }
    /// <summary>
    /// Every entry whose item_ID matches loses its weight from currentWeight and one from its
    /// amount; an ID with no match changes nothing. With weight 2 and amount 3, one call leaves
    /// amount 2 and currentWeight 2 lower. No bound keeps either value at or above zero.
    /// </summary>
    public void RemoveItem(int itemID1)
    {
        for (int i = 0; i < item_IDs.Count; i++)
        {
            if (item_IDs[i].item_ID == itemID1)
            {
                currentWeight -= item_IDs[i].item_weight;
                item_IDs[i].item_amount--;
            }
        }
    }
    /// <summary>
    /// Flags every ItemID with that ID as wanted; the pickup prompt then shows the wanted icon for
    /// items using that ItemID.
    /// </summary>
    public void SetItemBlackbay(int itemID1)
    {
        for (int i = 0; i < item_IDs.Count; i++)
        {
            if (item_IDs[i].item_ID == itemID1)
            {
                item_IDs[i].wanted_on_Blackbay = true;
            }
        }
    }
    /// <summary>
    /// Mirror of RemoveItem: every matching entry adds its weight and one to its amount.
    /// </summary>
    public void AddItem(int itemID1)
    {
        for (int i = 0; i < item_IDs.Count; i++)
        {
            if (item_IDs[i].item_ID == itemID1)
            {
                currentWeight += item_IDs[i].item_weight;
                item_IDs[i].item_amount++;
            }
        }
    }
    /// <summary>
    /// Code 99 makes ActivateWep show the phone and set callIncoming. From then on Update keeps
    /// PMB.canMove false and cross-fades the phone idle clips until StopPhoneCall.
    /// </summary>
    public void StartPhoneCall()
    {
        PMB.canMove = false;
        PMB.canJump = false;
        currentItem = 99;
        StartCoroutine(ActivateWep());
    }
    /// <summary>
    /// Returns to the empty hand (code 0) and resets the radial-menu index, so the next scroll
    /// starts from the first button.
    /// </summary>
    public void StopPhoneCall()
    {
        PMB.canMove = true;
        PMB.canJump = true;
        current_button_ID = 0;
        currentItem = 0;
        StartCoroutine(ActivateWep());
        callIncoming = false;
    }
    /// <summary>
    /// Flips the flag first, so the coroutine plays the equip clips when it becomes true and the
    /// unequip clips when it becomes false.
    /// </summary>
    public void SelectRespirator()
    {
        respirator_on = !respirator_on;
        StartCoroutine(PuttingRespiratorOn());
        
    }
    /// <summary>
    /// The respirator hand stays visible for 1.1 s while the clip plays, with the normal hands
    /// hidden; afterwards running is re-allowed.
    /// </summary>
    public IEnumerator PuttingRespiratorOn()
    {
        hideHands = true;
        if (respirator_on)
        {
            respirator_hand.SetActive(true);
            respirator_hand.GetComponentInChildren<Animation>().Play("respirator_equip_Rhand");
            respirator_anim.Play("respirator_on");
        }
        else
        {
            respirator_hand.SetActive(true);
            respirator_hand.GetComponentInChildren<Animation>().Play("respirator_unequip_Rhand");
            respirator_anim.Play("respirator_off");
        }
        yield return new WaitForSeconds(1.1f);
        respirator_hand.SetActive(false);
        PMB.canRun = true;
        hideHands = false;
    }
    /// <summary>
    /// The text shows the new total with the gain in cyan: from 10, adding 5 gives "...: 15 (+5)".
    /// The total is saved immediately.
    /// </summary>
    public void IncreaseReputation(int amount)
    {
        reputationAmount += amount;
        reputationTxt.text = BridaVo.Manager.GetText("reputation_increased") + ": " + reputationAmount.ToString() + " (<color=cyan>+" + amount.ToString() + "</color>)";
        reputationAnim.Play("Reputation1");
        SPrefs.SetInt("Reputation", reputationAmount);
    }
    /// <summary>
    /// Refuses to open over a paused game or an open pause menu. Otherwise it hides the HUD, stops
    /// movement and look, and freezes time until DisableGarageLocker.
    /// </summary>
    public void OpenGarageLocker()
    {
        if (Time.timeScale > 0 && !PauseMenuObj.activeInHierarchy)
        {
            invScript.soldPanel.gameObject.SetActive(false);
            GarageLockerCanvas.SetActive(true);
            blur.enabled = true;
            MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
            MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
            PCB.enabled = false;
            PMB.enabled = false;
            GarageLockerCanvas.GetComponent<Animator>().Play("FadeInCanvas");
            cursorLock = false;
            Time.timeScale = 0f;
            GM.CheckCarPartItems();
        }
    }
    /// <summary>
    /// Reverses OpenGarageLocker and resumes time at 1; reached from the inventory key in Update
    /// when movement is disabled and the locker is showing.
    /// </summary>
    public void DisableGarageLocker()
    {
        invScript.soldPanel.gameObject.SetActive(false);
        GM.UnselectGarageItems();
        GarageLockerCanvas.SetActive(false);
        blur.enabled = false;
        MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        PCB.enabled = true;
        PMB.enabled = true;
        cursorLock = true;
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Shrinks the player's capsule to radius 0.01 while hidden; Player_Hideout_Compromised grows
    /// it to 1.5 and UnhidePlayer restores 0.25.
    /// </summary>
    public void HidePlayer(HidingSpot HS)
    {
        isHiding = true;
        HidingInfo.SetActive(true);
        hiding_spot_script = HS;
        GetComponent<CapsuleCollider>().radius = 0.01f;
        
    }
    public void UnhidePlayer()
    {
        GetComponent<CapsuleCollider>().radius = 0.25f;
        isHiding = false;
        HidingInfo.SetActive(false);
        hidingSpotCompromised = false;
        hiding_spot_script = null;
    }
    public void Player_Hideout_Compromised()
    {
        hidingSpotCompromised = true;
        GetComponent<CapsuleCollider>().radius = 1.5f;
    }
    public void GalleryDetected()
    {
    }
    /// <summary>
    /// Waits 0.5 s after Start before turning the landing motion back on.
    /// </summary>
    public IEnumerator OnAwakeDelay()
    {
        yield return new WaitForSeconds(0.5f);
        PCB.useLandingMotion = true;
    }

    /// <summary>
    /// Writes money, XP, skill points, next threshold, level and gas to SPrefs under separate keys;
    /// CheckLevelUp calls it on every check.
    /// </summary>
    public void SaveMoneyAmount()
    {
        SPrefs.SetInt("Money", moneyAm);
        SPrefs.SetFloat("XP", currentXPPoints);
        SPrefs.SetInt("XPPoints", skillXP);
        SPrefs.SetFloat("MaxXP", nextLevelPoints);
        SPrefs.SetInt("Lvl", currentLvl);
        SPrefs.SetFloat("GasAmount", gasLeft);
    }
    /// <summary>
    /// Opens the town menu after half a second.
    /// </summary>
    public void OpenTownSelection()
    {
        StartCoroutine(ShowTownSelection(0.5f));
    }
    /// <summary>
    /// Flips invisibility and writes one of two fixed labels on the button, the green-tagged one
    /// when it is on.
    /// </summary>
    public void InvisibleOnOff()
    {
        invScript.ButtonClick.Play();
        isInvisible = !isInvisible;
        if (isInvisible)
        {
            invisibleButtonTxt.text = "Tryb niewidzialności <color=green>(Wł.)</color>";
        }
        else
        {
            invisibleButtonTxt.text = "Tryb niewidzialności <color=red>(Wył.)</color>";
        }
    }
    /// <summary>
    /// For the player's own car, saves the trunk item's ID, or -1 when the trunk is empty.
    /// Otherwise it saves the carried heavy item's ID. With no car and nothing carried, the
    /// "TrunkItem" key keeps its old value.
    /// </summary>
    public void TrySaveTrunkItem()
    {
        if (current_vehicle != null && current_vehicle.is_player_car)
        {
            if (current_vehicle.heavyItem != null)
            {
                current_vehicle.heavyItem.GetComponent<Pickupable>().HeavyItemSaveXP();
                Debug.Log("CURRENT TRUNK ITEM ID: " + current_vehicle.heavyItem.GetComponent<Pickupable>().item_ID.ToString());
                SPrefs.SetInt("TrunkItem", current_vehicle.heavyItem.GetComponent<Pickupable>().item_ID);
            }
            else
            {
                Debug.Log("NO TRUNK ITEM!");
                SPrefs.SetInt("TrunkItem", -1);
            }
        }
        else
        {
            if (isCarrying && CarryItem != null)
            {
                CarryItem.GetComponent<Pickupable>().HeavyItemSaveXP();
                SPrefs.SetInt("TrunkItem", CarryItem.GetComponent<Pickupable>().item_ID);
            }
        }
    }
    /// <summary>
    /// The latch stops repeated calls from stacking menus. In a car that is not the player's, the
    /// car is recorded as a picked item and GM.SelectHideout runs instead of the menu.
    /// </summary>
    public void OpenTownSelectionNoDelay()
    {
        if (!openedTownSelection)
        {
            if (current_vehicle != null)
            {
                if (current_vehicle.is_player_car)
                {
                    openedTownSelection = true;
                    StartCoroutine(ShowTownSelection(0.0f));
                }
                else
                {
                    FindObjectOfType<Picked_Items_List>().AddNewItem(current_vehicle.car_pref, current_vehicle.XP_add, -1, true, current_vehicle.car_name);
                    openedTownSelection = true;
                    GM.SelectHideout();
                }
            }
            else
            {
                openedTownSelection = true;
                StartCoroutine(ShowTownSelection(0.0f));
            }
        }
    }
    /// <summary>
    /// Mutes audio and hides the HUD, waits the delay in scaled time, then shows the buttons for
    /// the saved location. Time is frozen only at the end, so the wait still runs. Button 4 is
    /// interactable only when "StealCars" is at least 1. The story overrides run last and can hide
    /// buttons again, but index 3 survives every override.
    /// </summary>
    public IEnumerator ShowTownSelection(float delay)
    {
        delayTurnOn = true;
        AudioListener.volume = 0f;
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        GM.StoryObject.alpha = 0;
        foreach (GameObject item in SelectionObjects)
        {
            item.SetActive(false);
        }
        yield return new WaitForSeconds(delay);
        if (SPrefs.GetInt("StealCars") < 1)
        {
            SelectionObjects[4].GetComponent<Button>().interactable = false;
        }
        else
        {
            SelectionObjects[4].GetComponent<Button>().interactable = true;
        }
        // Location 0 shows buttons 1, 3 and 5; location 3 shows 1, 2, 3 and 5. Any location not
        // listed leaves every button hidden except the override's button 3.
        if (SPrefs.GetInt("CurrentLocation") == 0)
        {
            SelectionObjects[1].SetActive(true);
            SelectionObjects[3].SetActive(true);
            SelectionObjects[5].SetActive(true);
        }
        else if (SPrefs.GetInt("CurrentLocation") == 2)
        {
            // In story step 1 at location 2 only one of two buttons appears: under 250 money
            // button 3, otherwise button 2. With 240 money only button 3 shows.
            if (SPrefs.GetInt("Story") == 1)
            {
                if (moneyAm < 250)
                {
                    SelectionObjects[3].SetActive(true);
                }
                else
                {
                    SelectionObjects[2].SetActive(true);
                }
            }
            else
            {
                SelectionObjects[3].SetActive(true);
                SelectionObjects[2].SetActive(true);
                SelectionObjects[5].SetActive(true);
            }
        }
        else if (SPrefs.GetInt("CurrentLocation") == 3)
        {
            SelectionObjects[1].SetActive(true);
            SelectionObjects[2].SetActive(true);
            SelectionObjects[3].SetActive(true);
            SelectionObjects[5].SetActive(true);
        }
        else if (SPrefs.GetInt("CurrentLocation") == 99) //For story mode purpose, big room with almost everything player needs + save point
        {
            SelectionObjects[1].SetActive(true);
            SelectionObjects[2].SetActive(true);
            SelectionObjects[3].SetActive(true);
        }

        TownSelection.SetActive(true);
        cursorLock = false;

        //========================= Story mode overwrite options available ======================

        if (GM.story_manager.currentStoryScript.block_home_button)
        {
            SelectionObjects[2].SetActive(false);
        }
        if (GM.story_manager.currentStoryScript.block_pawn_shop_button)
        {
            SelectionObjects[1].SetActive(false);
        }
        // Clears everything the location logic turned on, so this override wins over the earlier
        // block rules.
        if (GM.story_manager.currentStoryScript.block_all_buttons)
        {
            foreach (GameObject item in SelectionObjects)
            {
                item.SetActive(false);
            }
            SelectionObjects[3].SetActive(true);
        }
        if (GM.story_manager.currentStoryScript.can_only_leave_in_car && !is_in_vehicle)
        {
            foreach (GameObject item in SelectionObjects)
            {
                item.SetActive(false);
            }
            SelectionObjects[3].SetActive(true); //Sleep button only can be used.
        }

        Time.timeScale = 0f;
    }

    /// <summary>
    /// Movement and look come back only when not in a car; the latch is released 0.5 s later so the
    /// closing press cannot reopen the menu.
    /// </summary>
    public void DisableTownSelection(bool is_in_car)
    {
        MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
        GM.StoryObject.alpha = 1;
        TownSelection.SetActive(false);
        if (!is_in_car)
        {
            PMB.enabled = true;
            PCB.enabled = true;
        }
        cursorLock = true;
        Time.timeScale = 1f;
        StartCoroutine(OpenedOff());
    }
    public IEnumerator OpenedOff()
    {
        yield return new WaitForSeconds(0.5f);
        openedTownSelection = false;
    }
    /// <summary>
    /// Tells the lockpick minigame to pause and plays the two broken-pick clips together.
    /// </summary>
    public void BrokeLockpick1()
    {
        MGLM.BreakWait();
        BrokenLockpicks1[0].Play("Break1");
        BrokenLockpicks1[1].Play("Break2");
    }
    /// <summary>
    /// In story parts that respawn on detection no chase starts. Otherwise the first call starts a
    /// chase with the given stars, and later calls during a chase only report the new house.
    /// </summary>
    public void StartPoliceChase(int stars, AI npcCalled)
    {
        if (!GM.story_manager.currentStoryScript.if_detected_respawn)
        {
            if (!isPoliceChase)
            {
                PoliceManager.Activate_Chase(stars, npcCalled);
            }
            else
            {
                PoliceManager.NewHouseCalled(npcCalled);
            }
        }
        else
        {
            GM.story_manager.RespawnOnDetect();
        }   
    }
    public void Detection()
    {
        PoliceManager.Detection();
    }
    public void Detection_Hide()
    {
        PoliceManager.Detection_Hide();
    }
    public void StopPoliceChase()
    {
        PoliceManager.End_Chase();
    }
    public void PickUpMoney(int amountt)
    {
        MoneyPickSound.Play();
        moneyAm += amountt;
    }
    /// <summary>
    /// Reloads the quick-select entries and mutes Boop, so the select methods invoked here play
    /// silently. The loop walks the radial buttons in the chosen direction, wrapping at both ends.
    /// It skips disabled buttons and the one named "respirator", invokes the first usable button's
    /// event (which selects that item) and stores its index.
    /// </summary>
    public void ScrollItem(bool forward)
    {
        foreach (Quick_Select_Item item in quick_select_reload)
        {
            item.ReloadButton();
        }
        Boop.volume = 0f;
        Debug.Log("Button count: " + radial_menu.menuButtonCount);
        if (forward)
        {
            // With 5 buttons and index 4, stepping forward gives 5, which wraps to 0 before the
            // search starts.
            current_button_ID++;
            if (current_button_ID >= radial_menu.menuButtonCount)
            {
                current_button_ID = 0;
            }
            for (int i = current_button_ID; i <= radial_menu.menuButtonCount; i++)
            {
                // Resetting i to 0 inside the loop turns the forward search into a wrap-around
                // scan.
                if (i >= radial_menu.menuButtonCount)
                {
                    i = 0;
                }
                if (!radial_menu.GetUltimateRadialButton(i).buttonDisabled)
                {
                    if (radial_menu.GetUltimateRadialButton(i).name != "respirator")
                    {
                        radial_menu.GetUltimateRadialButton(i).unityEvent.Invoke();
                        current_button_ID = i;
                        return;
                    }
                }
            }
        }
        else
        {
            current_button_ID--;
            if (current_button_ID < 0)
            {
                current_button_ID = radial_menu.menuButtonCount - 1;
            }
            // The loop condition always holds while i counts down; the exits are the return on a
            // usable button and the wrap to the last index below zero.
            for (int i = current_button_ID; i < radial_menu.menuButtonCount; i--)
            {
                if (i < 0)
                {
                    i = radial_menu.menuButtonCount - 1;
                }
                if (!radial_menu.GetUltimateRadialButton(i).buttonDisabled)
                {
                    if (radial_menu.GetUltimateRadialButton(i).name != "respirator")
                    {
                        radial_menu.GetUltimateRadialButton(i).unityEvent.Invoke();
                        current_button_ID = i;
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only when no chase runs and the theme has faded to silence is a new random clip from clipp
    /// started, so re-entering a property while music still plays keeps the current track.
    /// </summary>
    public void PossesionEntered(AudioClip[] clipp)
    {
        if (!isPoliceChase && ThemeMusic.volume <= 0f)
        {
            ThemeMusic.Stop();
            ThemeMusic.volume = 0f;
            ThemeMusic.clip = clipp[Random.Range(0, clipp.Length)];
            ThemeMusic.Play();
        }
        isOnPossesion = true;
    }
    /// <summary>
    /// Tells every AI of the current property to flee and call the police; currentPossesion must be
    /// set by ShowPossesionInfo first.
    /// </summary>
    public void TriggerEscapeForAIs()
    {
        foreach (AI item in currentPossesion.ais)
        {
            item.EscapeHomeAndCallCops();
        }
    }
    /// <summary>
    /// Skips exclude_AI and AIs flagged outOfHouseAndDisabled. Severity 0 only makes them hear a
    /// sound, 1 also lowers peace_amount by 200 and triggers the broken-window call, and 2 lowers
    /// it by 100. Any other value does nothing.
    /// </summary>
    public void AlertNPCsOnPossesion(int severity, AI exclude_AI)
    {
        foreach (AI item in currentPossesion.ais)
        {
            if (exclude_AI == null || item != exclude_AI)
            {
                if (!item.outOfHouseAndDisabled)
                {
                    if (severity == 0)
                    {
                        item.HeardSound();
                    }
                    else if (severity == 1) //Broke a window or destroyed something.
                    {
                        item.peace_amount -= 200f;
                        item.HeardSound();
                        item.BrokenWindowCallCops();
                    }
                    else if (severity == 2) //AI heard something heavy going on.
                    {
                        item.peace_amount -= 100f;
                        item.HeardSound();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resets the panel to transparent so each new property fades in from zero, at 2 per second in
    /// FixedUpdate, about 0.5 s.
    /// </summary>
    public void ShowPossesionInfo(string name, OnPossesion possesionScript)
    {
        PossesionInfoObj.alpha = 0;
        namePossesion = name;
        currentPossesion = possesionScript;
        PossesionName.text = name;
        showPossesionInfo = true;
    }
    public void HidePossesionInfo()
    {
        currentPossesionScript = null;
        showPossesionInfo = false;
    }
    public void PossesionClear()
    {
        namePossesion = "";
        isOnPossesion = false;
    }
    /// <summary>
    /// Levels up at most once per call: the threshold doubles, level and skill points rise, a stock
    /// refresh is flagged and GM is told to play the level-up. nextLevelCheck makes Update call
    /// this again next frame for any remaining surplus. Both branches save progress.
    /// </summary>
    public void CheckLevelUp()
    {
        if (currentXPPoints >= nextLevelPoints)
        {
            nextLevelPoints *= 2;
            currentLvl += 1;
            skillXP += 1;
            SPrefs.SetInt("RefreshStock", 1);
            SaveMoneyAmount();
            GM.play_next_level_when_can = true;
            nextLevelCheck = true;
        }
        else
        {
            SaveMoneyAmount();
        }
    }
    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed step, so the timer and the panel fade
    /// advance per physics step. None of this runs while time is frozen.
    /// </summary>
    private void FixedUpdate()
    {
        updateThings += Time.deltaTime;

        if (updateThings > 0.2f)
        {
            updateThings = 0;
            // Fill is the fraction of the threshold reached: 250 of 500 XP gives 0.5.
            LevelBar.fillAmount = currentXPPoints / nextLevelPoints;
            LevelTxt.text = currentLvl.ToString() + " LVL";
            XP_Amount_Txt.text = currentXPPoints.ToString() + "/" + nextLevelPoints.ToString() + "EXP";

            //Backpack fill
            backpackFill.fillAmount = currentWeight / maxWeight;
        }



        if (showPossesionInfo)
        {
            possesionHideF = 0;
            waitHideInfo = 0f;
            if (PossesionInfoObj.alpha < 1)
            {
                PossesionInfoObj.alpha += Time.deltaTime * 2;
            }
        }
        else
        {
            if (PossesionInfoObj.alpha > 0)
            {
                PossesionInfoObj.alpha -= Time.deltaTime * 2;
            }
        }

        CurrentTime.text = GM.timeOfDayReal;

        // && binds tighter than ||, so an active drone shows the crosshair no matter what the
        // other conditions say.
        if (PMB.enabled && PCB.enabled && !radial_menu.RadialMenuActive && !isCrackingSafe && !closeUp || droneManager.activated)
        {
            crosshair.enabled = true;
        }
        else
        {
            crosshair.enabled = false;
        }

        MoneyTxt.text = moneyAm.ToString();
        // Cleared every fixed step; any name written elsewhere lasts at most until the next step.
        ObjectName.text = "";
    }
    /// <summary>
    /// Rewinds the sprint clips once per switch so the new item starts its sprint from the
    /// beginning.
    /// </summary>
    public void ResetRunAnim()
    {
        if (!resetedAnims)
        {
            resetedAnims = true;
            R_Hand["sprint_Rhand"].normalizedTime = 0;
            R_Hand["crowbar_sprint_Rhand"].normalizedTime = 0;
            L_Hand["sprint_Lhand"].normalizedTime = 0;
        }
    }
    /// <summary>
    /// Shares the minigame-enable pattern: movement and look stop, the cursor unlocks, blur and
    /// brightness turn on, and isLockpicking marks the minigame for the rest of the code. The
    /// matching disable method restores control through LPDisable.
    /// </summary>
    public void DrillEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        DrillingInfo.SetActive(true);

        isLockpicking = true;
    }
    /// <summary>
    /// Same lock as the other minigames, with control set 9.
    /// </summary>
    public void CablesEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        ActivateControls(9);

        isLockpicking = true;
    }
    /// <summary>
    /// Generic minigame lock taking the control-hint index, used here for the security panel with
    /// index 0.
    /// </summary>
    public void Lock_Player_Minigame(int activate_controls)
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        ActivateControls(activate_controls);

        isLockpicking = true;
    }
    /// <summary>
    /// Shows only the lock model picked by chooseType and the lockpick controls (set 1).
    /// </summary>
    public void LockpickEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        LockpickingInfo.SetActive(true);

        foreach (GameObject item in LockTypes)
        {
            item.SetActive(false);
        }

        LockTypes[chooseType].SetActive(true);
        ActivateControls(1);

        isLockpicking = true;
    }
    /// <summary>
    /// Finds the autopick manager by its object name on each call, so renaming that object breaks
    /// autopicking; control returns through AutoPickDisable.
    /// </summary>
    public void AutoPickEnable(GameObject obj)
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        //Begin autopick
        GameObject.Find("AUTO LOCKPICK MANAGER").GetComponent<AutoLockpick_Manager>().Begin(obj);

        isLockpicking = true;
    }
    /// <summary>
    /// Ignored while in a vehicle, so entering or leaving interior triggers from a car does not
    /// change isInside.
    /// </summary>
    public void Set_IsInside(bool isIn)
    {
        if (current_vehicle == null)
        {
            isInside = isIn;
        }
    }

    public void AutoPickDisable()
    {
        isLockpicking = false;
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    /// <summary>
    /// Saves the position and camera rotation to stand back up to, then leaves the animation to
    /// Update: the lie-down lerp runs for one second before the minigame and blur appear.
    /// </summary>
    public void CarAlarmEnable(Transform lieDownT)
    {
        save_player_pos = transform.position;
        save_cam_rot = cam.transform.rotation;
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        isLockpicking = true;
        lie_down_transform = lieDownT;
        alarm_lie_down = true;
    }
    /// <summary>
    /// Starts the stand-up phase; Update moves the player back and calls LPDisable once the camera
    /// rotation matches the saved one exactly.
    /// </summary>
    public void CarAlarmDisable()
    {
        alarm_lie_down = false;
        alarm_stand_up = true;
        blur.enabled = false;
        CarAlarmMinigame.SetActive(false);
    }
    /// <summary>
    /// Unlike the lockpicking methods this sets isHacking, which drives the PDA signal minigame in
    /// Update.
    /// </summary>
    public void PDAEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        PDACanvas.SetActive(true);
        isHacking = true;
        ActivateControls(7);
    }
    /// <summary>
    /// Restores control at once, without LPDisable's delay, and clears the spawned minigame
    /// letters.
    /// </summary>
    public void PDADisable()
    {
        PMB.enabled = true;
        PCB.enabled = true;
        cursorLock = true;
        blur.enabled = false;
        brightnessSc.enabled = false;
        PDACanvas.SetActive(false);
        isHacking = false;
        SpawnL.ClearAll();
        ActivateControls(0);
    }
    public void PDA_Car_Disable()
    {
        PMB.enabled = true;
        PCB.enabled = true;
        cursorLock = true;
        blur.enabled = false;
        brightnessSc.enabled = false;
        isLockpicking = false;
        ActivateControls(0);
    }
    /// <summary>
    /// Hides every control-hint object and shows only index nr, so exactly one hint set is visible;
    /// 0 is the default set restored by the disable methods. An index outside the array throws
    /// after everything is hidden.
    /// </summary>
    public void ActivateControls(int nr)
    {
        foreach (GameObject item in ControlsObjects)
        {
            item.SetActive(false);
        }

        ControlsObjects[nr].SetActive(true);
    }

    /// <summary>
    /// Hands the puzzle to GM; the Electric lock prompt sets the difficulty and item keys in SPrefs
    /// just before calling this.
    /// </summary>
    public void HackingPuzzleEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        GM.LoadHackingPuzzle();
        isLockpicking = true;
    }
    public void HackingPuzzleDisable()
    {
        PMB.enabled = true;
        PCB.enabled = true;
        cursorLock = true;
        blur.enabled = false;
        brightnessSc.enabled = false;
        GM.CloseHackingPuzzle();
        isLockpicking = false;
    }
    /// <summary>
    /// Unlike the other minigame locks this keeps cursorLock true, so the cursor stays locked
    /// during this lockpick.
    /// </summary>
    public void LockpickMediumEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = true;
        blur.enabled = true;
        brightnessSc.enabled = true;
        MedLockInfo.SetActive(true);
        ActivateControls(2);

        isLockpicking = true;
    }
    public void WindowCutEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        WindowCutInfo2.SetActive(true);
        ActivateControls(4);

        isLockpicking = true;
    }
    public void SafeEnable()
    {
        PMB.enabled = false;
        PCB.enabled = false;
        cursorLock = false;
        blur.enabled = true;
        brightnessSc.enabled = true;
        SafeControls.SetActive(true);

        isCrackingSafe = true;
        isLockpicking = true;
        ActivateControls(3);
    }
    /// <summary>
    /// Both directions play the same fade clip. Entering disables the player camera object and
    /// movement; leaving restores them and resets the control hints.
    /// </summary>
    public void CarEditMode(bool onOff, Transform new_camera)
    {
        if (onOff)
        {
            fadeCanvAnim.Play("fade_canv");
            isDismantlingCar = true;
            carDismantleCrosshair.SetActive(true);

            PMB.enabled = false;
            PCB.enabled = false;   
            cam.gameObject.SetActive(false);
        }
        else
        {
            fadeCanvAnim.Play("fade_canv");
            isDismantlingCar = false;
            ActivateControls(0);

            cam.gameObject.SetActive(true);
            carDismantleCrosshair.SetActive(false);

            PMB.enabled = true;
            PCB.enabled = true;
        }
        
    }
    /// <summary>
    /// Each of these disable methods hides its own panel and resets the hints; the delay inside
    /// LPDisable gives movement back 0.15 s later.
    /// </summary>
    public void SafeDisable()
    {
        isLockpicking = false;
        SafeControls.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    public void MedLockDisable()
    {
        isLockpicking = false;
        LockpickActivate.SetActive(false);
        MedLockInfo.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    public void LockpickDisable()
    {
        isLockpicking = false;
        LockpickingInfo.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    public void DrillDisable()
    {
        isLockpicking = false;
        DrillingInfo.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    public void CablesDisable()
    {
        isLockpicking = false;
        CablesInfo.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }

    public void CutDisable()
    {
        isLockpicking = false;
        WindowCutInfo2.SetActive(false);
        StartCoroutine(LPDisable());
        ActivateControls(0);
    }
    /// <summary>
    /// Opens the radial menu once; Boop goes back to full volume, so selections made in the menu
    /// play the click that scrolling mutes.
    /// </summary>
    public void ShowQuickSelect()
    {
        if (!radial_menu.RadialMenuActive)
        {
            radial_menu.EnableRadialMenu();
            Boop.volume = 1f;
            radial_menu.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            foreach (Quick_Select_Item item in quick_select_reload)
            {
                item.ReloadButton();
            }
        }
    }
    /// <summary>
    /// Effects turn off at once, but movement, look and the cursor lock return only after 0.15 s of
    /// scaled time. The flags are cleared again at the end, so both are false however the minigame
    /// ended.
    /// </summary>
    public IEnumerator LPDisable()
    {
        blur.enabled = false;
        brightnessSc.enabled = false;
        yield return new WaitForSeconds(0.15f);
        PMB.enabled = true;
        PCB.enabled = true;
        cursorLock = true;
        isLockpicking = false;
        isCrackingSafe = false;
    }
    public void CheckItem()
    {
        StartCoroutine(ActivateWep());
    }
    /// <summary>
    /// Only the gas tank uses both hands; switching away from it plays the left-hand switch-out
    /// and, if gas is being released, calls Release again on the tank.
    /// </summary>
    public void CheckIfLeftArmOccupied()
    {
        if (currentItem == 7)
        {
            ItemSwitchL.Play("ItemSwitchB");
            left_arm_was_occupied = true;
            if (gasTankObject.GetComponent<SleepingGas>().is_released)
            {
                gasTankObject.GetComponent<SleepingGas>().Release();
            }
        }
    }
    /// <summary>
    /// Each select method follows one pattern: if the code differs, play the switch-out clip, set
    /// currentItem, start ActivateWep and play Boop. Selecting the item already held only re-allows
    /// running, which the quick-select menu had turned off.
    /// </summary>
    public void SelectCrowbar()
    {
        if (currentItem != 1)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            currentItem = 1;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectBino()
    {
        if (currentItem != 2)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            currentItem = 2;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectPDA()
    {
        if (currentItem != 3)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 3;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectHackingLaptop()
    {
        if (currentItem != 4)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            currentItem = 4;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectBaton()
    {
        if (currentItem != 5)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 5;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    /// <summary>
    /// Plays no Boop. Picking up a brick in the world calls this as well as the radial menu does.
    /// </summary>
    public void SelectBrick()
    {
        if (currentItem != 102)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 102;
            CheckItem();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectBlowtorch()
    {
        if (currentItem != 6)
        {
            CheckIfLeftArmOccupied();
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 6;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    /// <summary>
    /// Skips CheckIfLeftArmOccupied and plays the switch-out on both hands, since the tank uses
    /// both.
    /// </summary>
    public void SelectGasTank()
    {
        if (currentItem != 7)
        {
            ItemSwitch.Play("ItemSwitchB");
            ItemSwitchL.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 7;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    /// <summary>
    /// Meat and keyfob skip CheckIfLeftArmOccupied, so switching to them straight from the gas tank
    /// does not replay the left hand's switch-in.
    /// </summary>
    public void SelectMeat()
    {
        if (currentItem != 9)
        {
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 9;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectKeyfob()
    {
        if (currentItem != 8)
        {
            ItemSwitch.Play("ItemSwitchB");
            foundSignal = false;
            currentItem = 8;
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }
    public void SelectHand()
    {
        if (currentItem != 0)
        {
            CheckIfLeftArmOccupied();
            currentItem = 0;
            ItemSwitch.Play("ItemSwitchB");
            CheckItem();
            Boop.Play();
        }
        else
        {
            PMB.canRun = true;
        }
    }

    /// <summary>
    /// Stores the highlighted button as the scroll start only while Boop is still playing, that is,
    /// when a selection was just made in the menu.
    /// </summary>
    public void CloseQS()
    {
        if (radial_menu.RadialMenuActive)
        {
            radial_menu.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            PCB.enabled = true;
            PMB.canRun = true;
            cursorLock = true;
            if (Boop.isPlaying)
            {
                current_button_ID = radial_menu.CurrentButtonIndex;
            }
            radial_menu.DisableRadialMenu();
        }
    }
    /// <summary>
    /// Outside the demo map this just closes the menu and drops out of any car. In the demo map the
    /// player or car is moved 5 units from the player toward the "MapCenter" object, then snapped
    /// to the nearest walkable A* node. The car is also turned around, stopped and raised 0.5 above
    /// the node.
    /// </summary>
    public void GoBack_InCar()
    {
        if (GM.loaded_map_name != "Demo Map")
        {
            DisableTownSelection(current_vehicle != null);
            if (current_vehicle != null)
            {
                current_vehicle.ExitCarImmidiately();
            }
        }
        else
        {
            if (current_vehicle != null)
            {
                GameObject mapCenter = GameObject.FindGameObjectWithTag("MapCenter");
                DisableTownSelection(true);
                current_vehicle.transform.eulerAngles += 180 * Vector3.up;
                current_vehicle.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // MoveTowards starts from the player's position, not the car's; a player 20 units
                // from the centre ends up 15 units from it.
                current_vehicle.transform.position = Vector3.MoveTowards(transform.position, mapCenter.transform.position, 5f);
                var nodeNear = AstarPath.active.GetNearest(current_vehicle.transform.position);
                GraphNode node = nodeNear.node;
                if (node.Walkable)
                {
                    Vector3 nodePos = (Vector3)node.position;
                    current_vehicle.transform.position = new Vector3(nodePos.x, nodePos.y + 0.5f, nodePos.z);
                }
            }
            else
            {
                GameObject mapCenter = GameObject.FindGameObjectWithTag("MapCenter");
                transform.position = Vector3.MoveTowards(transform.position, mapCenter.transform.position, 5f);
                var nodeNear = AstarPath.active.GetNearest(transform.position);
                GraphNode node = nodeNear.node;
                if (node.Walkable)
                {
                    Vector3 nodePos = (Vector3)node.position;
                    transform.position = nodePos;
                }
                DisableTownSelection(false);
            }
        }
    }
    /// <summary>
    /// Runs in three phases. A brick already in hand is dropped as a new prefab at dropPos. After
    /// 0.35 s every held object and flag is cleared, then only the object for currentItem is shown,
    /// and after another 0.1 s switching is allowed again. The empty hand and items 1 to 4 wait an
    /// extra 0.05 s before appearing.
    /// </summary>
    public IEnumerator ActivateWep()
    {
        isSwitchingWep = true;

        // A thrown brick has hasBrick cleared before HideWeapons runs, so only a brick still in
        // hand is spawned here.
        if (hasBrick)
        {
            Instantiate(brick_prefab, invScript.dropPos.position, Quaternion.identity);
        }

        yield return new WaitForSeconds(0.35f);
        currentCrowbar = false;
        CrowbarObject.SetActive(false);

        currentBinoculars = false;
        Binoculars.SetActive(false);

        currentPDA = false;
        PDA1.SetActive(false);

        callIncoming = false;
        phoneObj.SetActive(false);

        isBaton = false;
        batonObj.SetActive(false);

        isKeyfob = false;
        keyfobObj.SetActive(false);

        isHackingLaptop = false;
        hackerLaptopObj.SetActive(false);

        isBlowtorch = false;
        blowtorchObject.SetActive(false);

        isGasTank = false;
        gasTankObject.SetActive(false);
        GasPrompt.SetActive(false);
        hasBrick = false;
        brick_obj.SetActive(false);
        hasMeat = false;
        meat_obj.SetActive(false);

        if (left_arm_was_occupied)
        {
            left_arm_was_occupied = false;
            ItemSwitchL.Play("ItemSwitch");
        }

        // Clearing the latch first makes ResetRunAnim rewind the sprint clips for the new item.
        resetedAnims = false;
        ResetRunAnim();

        if (currentItem == 102)
        {
            ItemSwitch.Play("ItemSwitch");
            hasBrick = true;
            brick_obj.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 99)
        {
            callIncoming = true;
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            phoneObj.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 9)
        {
            ItemSwitch.Play("ItemSwitch");
            hasMeat = true;
            meat_obj.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 8)
        {
            isKeyfob = true;
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            keyfobObj.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 7)
        {
            isGasTank = true;
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            ItemSwitchL.Play("ItemSwitch");
            gasTankObject.SetActive(true);
            GasPrompt.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 6)
        {
            isBlowtorch = true;
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            blowtorchObject.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 5)
        {
            isBaton = true;
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            batonObj.SetActive(true);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();
        }

        if (currentItem == 4)
        {
            yield return new WaitForSeconds(0.05f);
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            isHackingLaptop = true;
            ItemSwitch.Play("ItemSwitch");
            hackerLaptopObj.SetActive(true);
            SwitchWepSound.pitch = 1f;
            SwitchWepSound.Play();
        }

        if (currentItem == 3)
        {
            yield return new WaitForSeconds(0.05f);
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            currentPDA = true;
            ItemSwitch.Play("ItemSwitch");
            PDA1.SetActive(true);
            SwitchWepSound.pitch = 1f;
            SwitchWepSound.Play();
        }

        // Without the binocular part the hands stay empty even though currentItem is 2.
        if (currentItem == 2)
        {
            yield return new WaitForSeconds(0.05f);
            //Check if part is installed
            if (invScript.hasBinoculars)
            {
                R_Hand.transform.localPosition = crouchHandsPos_Right;
                currentBinoculars = true;
                ItemSwitch.Play("ItemSwitch");
                Binoculars.SetActive(true);
                SwitchWepSound.pitch = 1f;
                SwitchWepSound.Play();
            }
        }
        if (currentItem == 1)
        {
            yield return new WaitForSeconds(0.05f);
            currentCrowbar = true;
            R_Hand.CrossFade("crowbar_idle_Rhand", 0.1f);
            CrowbarObject.SetActive(true);
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            ItemSwitch.Play("ItemSwitch");
            SwitchWepSound.pitch = 1f;
            SwitchWepSound.Play();
        }
        if (currentItem == 0)
        {
            yield return new WaitForSeconds(0.05f);
            R_Hand.transform.localPosition = crouchHandsPos_Right;
            currentCrowbar = false;
            ItemSwitch.Play("ItemSwitch");
            CrowbarObject.SetActive(false);
            PDA1.SetActive(false);
            SwitchWepSound.pitch = 0.85f;
            SwitchWepSound.Play();

            R_Hand.Play("crouch_idle_Rhand");
            
        }
        yield return new WaitForSeconds(0.1f);
        isSwitchingWep = false;
    }
    public void TrailerPickup()
    {
        StartCoroutine(PickUp());
    }
    /// <summary>
    /// Pulses the ray sensor and reacts to each detected object by tag. Untagged rigidbodies are
    /// pushed with force 200 along the view. Windows, destructibles, RayFire objects and padlocks
    /// break. Guards and NPCs are put to sleep only with the baton. Most hits set a shake and add
    /// noise or flag a loud break. Nothing happens once the player is caught.
    /// </summary>
    public void CrowbarHit()
    {
        if (caughtUp)
        {
            return;
        }
        RaySensor crowbarSensor = crowbar_attack_sensor;
        crowbarSensor.Pulse();
        for (int i = 0; i < crowbarSensor.DetectedObjects.Count; i++)
        {
            if (crowbarSensor.DetectedObjects[i].transform.tag == "Untagged" && crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Rigidbody>() != null)
            {
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.03f; shakeDuration = .1f;

                MakeNoise += 0.45f;
                if (!crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Rigidbody>().AddForce(cam.transform.forward * 200);
                }
            }

            // GetComponent runs before canBreak is read, so a "Window"-tagged object without a
            // LockedWindow throws; Attack wraps the whole call in a try.
            if (crowbarSensor.DetectedObjects[i].transform.tag == "Window" && crowbarSensor.DetectedObjects[i].gameObject.GetComponent<LockedWindow>().canBreak)
            {
                crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<LockedWindow>().BrokeWindow();

                loudOff = 0;
                brokeLoud = true;
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.06f;
                shakeDuration = .1f;
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "Guard" && isBaton)
            {
                crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<GuardAI>().HitSleep();

                loudOff = 0;
                brokeLoud = true;
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.15f;
                shakeDuration = .1f;
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "NPC")
            {
                if (isBaton)
                {
                    loudOff = 0;
                    brokeLoud = true;
                    CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                    CrowbarImpact.Play();
                    shakeAmount = 0.15f;
                    shakeDuration = .1f;

                    // Both branches put the NPC to sleep; the only difference is that hitting one
                    // not flagged can_be_attacked also reports a capture with reason 4.
                    if (crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<AI>().can_be_attacked) //Only attackable people can be tazed
                    {
                        crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<AI>().FallAsleep();
                    }
                    else
                    {
                        GM.GotCaught(4); //Player has been caught tazing the guy
                        crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<AI>().FallAsleep();
                    }
                    
                }
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "Destructible")
            {
                crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<DestroyObject>().Destroy_Thing();
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.06f;
                shakeDuration = .1f;

                MakeNoise += 0.75f;
                loudOff = 0;
                brokeLoud = true;
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "RayfireObject")
            {
                crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<RayfireRigid>().ApplyDamage(125f, crowbarSensor.DetectedObjects[i].transform.position, 5f);
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.06f;
                shakeDuration = .1f;

                MakeNoise += 0.75f;
                loudOff = 0;
                brokeLoud = true;
            }

            // Any swing that reaches a "SidewalkNPC" reports a capture with reason 1, whatever
            // item is held.
            if (crowbarSensor.DetectedObjects[i].transform.tag == "SidewalkNPC")
            {
                CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                CrowbarImpact.Play();
                shakeAmount = 0.06f;
                shakeDuration = .1f;
                MakeNoise += 0.5f;
                GM.GotCaught(1);
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "Door")
            {
                if (crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Door>().isWindow)
                {
                    // The empty catch means a door flagged isWindow without a LockedWindow
                    // component is simply ignored.
                    try
                    {
                        crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<LockedWindow>().BrokeWindow();
                        CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                        CrowbarImpact.Play();
                        shakeAmount = 0.06f;
                        shakeDuration = .1f;
                    }
                    catch
                    {

                    }
                }
            }

            if (crowbarSensor.DetectedObjects[i].transform.tag == "Lock1")
            {
                if (crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Lockpick>().isPadlock)
                {
                    try
                    {
                        crowbarSensor.DetectedObjects[i].transform.gameObject.GetComponent<Lockpick>().BreakPadlock();
                        CrowbarImpact.pitch = Random.Range(0.8f, 1.2f);
                        CrowbarImpact.Play();
                        shakeAmount = 0.06f;
                        shakeDuration = .1f;

                        loudOff = 0;
                        brokeLoud = true;
                    }
                    catch
                    {

                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving a "Trunk" trigger clears enteredTrunk, and leaving a property trigger forgets it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Trunk")
        {
            enteredTrunk = false;
        }
        if (other.tag == "PossesionTrigger")
        {
            currentPossesionTrigger = null;
        }
    }
    /// <summary>
    /// Stops movement, look and attacks and hides the hands, which sends Update into its caught
    /// branch. That branch reports the capture with this reason after one second. A hiding spot in
    /// use is told it was found open.
    /// </summary>
    public void GetTazed(Transform enemy, int reason)
    {
        tazed_timer = 0;
        caught_reason = reason;
        caughtUp = true;
        hideHands = true;
        PMB.isMoving = false;
        PMB.enabled = false;
        PCB.enabled = false;
        canAttack = false;
        if (enemy != null)
        {
            enemyT = enemy;
            lookAtEnemy = true;
        }
        if (hiding_spot_script != null)
        {
            hiding_spot_script.WasFoundOpen();
        }
    }
    /// <summary>
    /// Reports reason 2 only once; later calls while caught do nothing.
    /// </summary>
    public void CollapseFromGas()
    {
        if (!caughtUp)
        {
            caughtUp = true;
            GM.GotCaught(2);
        }
    }
    /// <summary>
    /// Timing differs per item. Gas tank: valve sound at 0.3 s, release at 1.3 s, ready again at
    /// 1.5 s. Brick: thrown at 0.45 s with force 200. Meat: thrown with force 900 and removed as
    /// item 50. Others: hit at 0.45 s, swing over at 0.85 s, ready at 1.2 s.
    /// </summary>
    public IEnumerator Attack()
    {
        canAttack = false;
        if (currentItem == 7)
        {
            R_Hand["gastank_turnoff_Rhand"].normalizedTime = 0;
            L_Hand["gastank_turnoff_Lhand"].normalizedTime = 0;

            attacking = true;
            yield return new WaitForSeconds(0.3f);
            gasTankObject.GetComponent<SleepingGas>().turning_valve.Play();
            yield return new WaitForSeconds(1f);
            gasTankObject.GetComponent<SleepingGas>().Release();

            R_Hand["gastank_idle_Rhand"].normalizedTime = 0;
            L_Hand["gastank_idle_Lhand"].normalizedTime = 0;
            R_Hand["gastank_sprint_RHand"].normalizedTime = 0;
            L_Hand["gastank_sprint_LHand"].normalizedTime = 0;
            attacking = false;
            yield return new WaitForSeconds(0.2f);
            canAttack = true;
        }
        else if (currentItem == 102)
        {
            R_Hand["brick_throw_Rhand"].normalizedTime = 0;

            attacking = true;
            yield return new WaitForSeconds(0.45f);
            brick_obj.SetActive(false);
            brick_throw_position.GetComponent<AudioSource>().Play();
            GameObject spawnedBrick = Instantiate(brick_prefab, brick_throw_position.position, brick_throw_position.rotation);
            spawnedBrick.GetComponent<Rigidbody>().AddForce(brick_throw_position.forward * 200);

            yield return new WaitForSeconds(0.2f);
            hasBrick = false;
            // The brick flag is cleared before HideWeapons, so ActivateWep does not drop a second
            // brick.
            HideWeapons();
            yield return new WaitForSeconds(0.1f);
            attacking = false;
            canAttack = true;
        }
        else if (currentItem == 9)
        {
            R_Hand["brick_throw_Rhand"].normalizedTime = 0;

            attacking = true;
            yield return new WaitForSeconds(0.45f);
            meat_obj.SetActive(false);
            brick_throw_position.GetComponent<AudioSource>().Play();
            GameObject spawnedBrick = Instantiate(meat_prefab, brick_throw_position.position, brick_throw_position.rotation);
            spawnedBrick.GetComponent<Rigidbody>().AddForce(brick_throw_position.forward * 900);

            yield return new WaitForSeconds(0.2f);
            RemoveItem(50);
            hasMeat = false;
            HideWeapons();
            yield return new WaitForSeconds(0.1f);
            attacking = false;
            canAttack = true;
        }
        else
        {
            R_Hand.GetComponentInChildren<AudioSource>().pitch = Random.Range(0.9f, 1.2f);
            R_Hand["crowbar_attack_Rhand"].normalizedTime = 0;
            attacking = true;
            yield return new WaitForSeconds(0.45f);
            // The baton plays its expand clip on the first swing only; batonExpanded is never
            // cleared here.
            if (currentItem == 5 && !batonExpanded)
            {
                batonObj.GetComponent<Animation>().Play("baton_expand");
                batonExpanded = true;
            }
            // Any exception in CrowbarHit is swallowed, so one bad target cannot stop canAttack
            // from being restored.
            try { CrowbarHit(); } catch { }
            yield return new WaitForSeconds(0.4f);
            attacking = false;
            yield return new WaitForSeconds(0.35f);
            canAttack = true;
        }
    }

    public void PlaySpotted()
    {
        DisposableAudio.volume = 0.4f;
        DisposableAudio.PlayOneShot(SpotNPC);
    }

    /// <summary>
    /// Movement and mouse look are frozen for 0.85 s in total. The pickup sound plays at 0.6 s and
    /// the left pickup hand is shown from 0.05 s to 0.85 s. Sensitivity returns to
    /// mouseSensitivityOriginal, not to any zoomed value.
    /// </summary>
    public IEnumerator PickUp()
    {
        PMB.enabled = false;
        PCB.mouseSensitivity = 0f;
        pickingUp = true;
        HandFoley.Play();
        yield return new WaitForSeconds(0.05f);
        Left_Hand_Pickup.SetActive(true);
        yield return new WaitForSeconds(0.55f);
        DisposableAudio.volume = 0.8f;
        DisposableAudio.PlayOneShot(pickUpSound);
        pickingUp = false;
        yield return new WaitForSeconds(0.25f);
        Left_Hand_Pickup.SetActive(false);
        PMB.enabled = true;
        PCB.mouseSensitivity = mouseSensitivityOriginal;
    }
    /// <summary>
    /// Builds a target with the first angle zeroed and turns straightening on; Update then lerps
    /// CamTransform toward it at rate 5 with no step that turns it off.
    /// </summary>
    public void StartCameraStraight()
    {
        camToRot = Quaternion.EulerAngles(0f, CamTransform.localRotation.y, CamTransform.localRotation.z);
        straightenCamera = true;
    }
    /// <summary>
    /// Clears isCarrying a second time half a second after HeavyItemPlacedInCar.
    /// </summary>
    public IEnumerator DisableDelay()
    {
        yield return new WaitForSeconds(0.5f);
        isCarrying = false;
    }
    /// <summary>
    /// Returns to the empty hand through the same switch-out clip and ActivateWep.
    /// </summary>
    public void HideWeapons()
    {
        currentItem = 0;
        ItemSwitch.Play("ItemSwitchB");
        StartCoroutine(ActivateWep());
    }
    /// <summary>
    /// The shop, jewellery and electronics panels open the same way: hide the HUD, freeze time,
    /// show the pause menu with a fade and let invScript open its panel. DisableInventory closes
    /// them.
    /// </summary>
    public void Pawn_Shop_Activate()
    {
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        GM.StoryObject.alpha = 0;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        PCB.enabled = false;
        PauseMenuObj.SetActive(true);
        PauseMenuAnim.Play("FadeInCanvas");
        invScript.OpenShop();
        cursorLock = false;
        Time.timeScale = 0f;
    }
    public void Pick_Jewelery_Activate()
    {
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        GM.StoryObject.alpha = 0;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        PCB.enabled = false;
        PauseMenuObj.SetActive(true);
        PauseMenuAnim.Play("FadeInCanvas");
        invScript.Open_Jewelery_Picking();
        cursorLock = false;
        Time.timeScale = 0f;
    }
    public void Hack_Electronics_Activate()
    {
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        GM.StoryObject.alpha = 0;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        PCB.enabled = false;
        PauseMenuObj.SetActive(true);
        PauseMenuAnim.Play("FadeInCanvas");
        invScript.Open_Hack_Electronics();
        cursorLock = false;
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Opens only when time runs and the pause object is hidden, so a second press cannot stack
    /// storage over an open menu.
    /// </summary>
    public void OpenStorage(int typee)
    {
        if (Time.timeScale > 0 && !invScript.PauseObj.activeInHierarchy)
        {
            MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
            GM.StoryObject.alpha = 0;
            MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
            PCB.enabled = false;
            PauseMenuObj.SetActive(true);
            PauseMenuAnim.Play("FadeInCanvas");
            invScript.OpenStorage(typee);
            cursorLock = false;
            Time.timeScale = 0f;
        }
    }
    /// <summary>
    /// A drop is refused while the heavy-item sensor is obstructed or dropBigItemBlock is set.
    /// Otherwise the item is dropped and pushed forward with throwPower (100 for interact, 500 for
    /// R), speeds are restored and interaction pauses for 0.5 s.
    /// </summary>
    public void StopCarryingItem(float throwPower)
    {
        if (CarryItem != null)
        {
            if (!heavy_item_sensor.IsObstructed && !dropBigItemBlock)
            {
                heavy_drop_prompt.SetActive(false);
                StartCoroutine(InteractDelay());
                PMB.canRun = true;
                ActivateControls(0);
                CarryItemInfo.SetActive(false);
                PMB.moveSpeed = originalWalkSpeed;
                PMB.crouchSpeed = originalCrouchSpeed;
                CarryItem.GetComponent<Pickupable>().DropHeavy();
                CarryItem.GetComponent<Rigidbody>().AddForce(transform.forward * throwPower);
                CarryItem = null;
                isCarrying = false;
                SwitchWepSound.pitch = 0.8f;
                SwitchWepSound.Play();
            }
        }
    }
    /// <summary>
    /// Unlike StopCarryingItem there is no obstruction check; CarryItem must be set, and it is
    /// nulled after the trunk takes the item.
    /// </summary>
    public void HeavyItemPlacedInCar()
    {
        StartCoroutine(DisableDelay());
        PMB.canRun = true;
        heavy_drop_prompt.SetActive(false);
        ActivateControls(0);
        CarryItemInfo.SetActive(false);
        PMB.moveSpeed = originalWalkSpeed;
        PMB.crouchSpeed = originalCrouchSpeed;
        CarryItem.GetComponent<Pickupable>().PlacedInTrunk();
        CarryItem = null;
        isCarrying = false;
    }
    /// <summary>
    /// Stores what the PDA ray hit; the hold-to-hack logic in Update reads these values.
    /// </summary>
    public void DeviceSignalPDA(string devicename, GameObject dev, float dis)
    {
        deviceName = devicename;
        DeviceHack = dev;
        distFromDevice = dis;
        foundSignal = true;
        SignalFoundSound.Play();
    }
    /// <summary>
    /// Look stays disabled only when driving a third-person car with the engine running. The panel
    /// that is open decides how it closes; shop and jewellery closes also pause interaction for 0.5
    /// s. The prompt group is toggled off and on to reset its children, and PauseMenuObj is
    /// deactivated 0.5 s later by the delayTurnOn timer.
    /// </summary>
    public void DisableInventory()
    {
        if (current_vehicle == null)
        {
            PCB.enabled = true;
        }
        else if (current_vehicle.is_TPP && current_vehicle.engine_running)
        {
            PCB.enabled = false;
        }
        else
        {
            PCB.enabled = true;
        }
        MainCanvas.GetComponent<CanvasGroup>().alpha = 1f;
        GM.StoryObject.alpha = 1;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        if (invScript.isShop)
        {
            invScript.CloseShop();
            alphaInteractPrompts.alpha = 0;
            InteractDelayed();
        }
        else if (invScript.is_picking_jewelery || invScript.is_hacking_electronics)
        {
            invScript.CloseJeweleryPicking();
            alphaInteractPrompts.alpha = 0;
            InteractDelayed();
        }
        else
        {
            invScript.DisableInv();
        }
        if (invScript.isStorage)
        {
            invScript.CloseStorage();
        }
        Time.timeScale = 1f;

        PauseMenuAnim.Play("FadeOutCanvas");
        ddX = 0;
        delayTurnOn = true;
        cursorLock = true;
        alphaInteractPrompts.gameObject.SetActive(false);
        alphaInteractPrompts.gameObject.SetActive(true);
    }
    /// <summary>
    /// Freezes time and frees the cursor for the tutorial; DisableTutorial reverses it and
    /// re-enables raycasts on the HUD.
    /// </summary>
    public void EnableTutorial()
    {
        GM.StoryObject.alpha = 0;
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        cursorLock = false;
        Time.timeScale = 0f;
    }
    public void DisableTutorial()
    {
        GM.StoryObject.alpha = 1;
        MainCanvas.GetComponent<CanvasGroup>().alpha = 1f;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        cursorLock = true;
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Stops the story panel's animation before hiding it, so the animation cannot make it visible
    /// again while the inventory is open.
    /// </summary>
    public void EnableInventory()
    {
        GM.StoryObject.GetComponent<Animation>().Stop();
        GM.StoryObject.alpha = 0;
        MainCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        pause_enable_sound.Play();
        PCB.enabled = false;
        PauseMenuObj.SetActive(true);
        PauseMenuAnim.Play("FadeInCanvas");
        invScript.EnableInv();
        cursorLock = false;
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Calls the completion handler of every matching component on the hacked object; an object can
    /// have several.
    /// </summary>
    public void Hacking_Complete()
    {
        if ((bool)current_hacked_object.GetComponent<HackingLaptop>())
        {
            current_hacked_object.GetComponent<HackingLaptop>().Panel_Deactivate();
        }
        if ((bool)current_hacked_object.GetComponent<ElectricLock>())
        {
            current_hacked_object.GetComponent<ElectricLock>().DisableLock();
        }
        if ((bool)current_hacked_object.GetComponent<ItemID>())
        {
            current_hacked_object.GetComponent<ItemID>().HackedElectronic();
        }
    }
    /// <summary>
    /// Wraps the index first (4 becomes 0, -1 becomes 3) and then places the carrot on one of four
    /// rows at y 40, -10, -60 and -110.
    /// </summary>
    public void CarrotPos()
    {
        PDAButton.Play();
        if (CarrotLocation > 3)
        {
            CarrotLocation = 0;
        }
        if (CarrotLocation < 0)
        {
            CarrotLocation = 3;
        }

        if (CarrotLocation == 0)
        {
            carrot.localPosition = new Vector3(-175f, 40, 0f);
        }
        if (CarrotLocation == 1)
        {
            carrot.localPosition = new Vector3(-175f, -10, 0f);
        }
        if (CarrotLocation == 2)
        {
            carrot.localPosition = new Vector3(-175f, -60, 0f);
        }
        if (CarrotLocation == 3)
        {
            carrot.localPosition = new Vector3(-175f, -110, 0f);
        }
    }
    public void NextHour()
    {
        invScript.ButtonClick.Play();
    }

    /// <summary>
    /// Runs the player's per-frame logic in a fixed order: HUD toggles and noise, post-processing,
    /// gas and sound fades, alarm and caught motion, and detection values. Then come peeking, PDA
    /// hacking, spotting, carrying, illegal state and music. Last are menus, items, the two camera
    /// rays for interaction, hand poses and animations.
    /// </summary>
    void Update()
    {
        if (rewiredPlayer.GetButtonDown("hide_UI"))
        {
            if (hideCanvasObject.alpha >= 1)
            {
                hideCanvasObject.alpha = 0;
            }
            else
            {
                hideCanvasObject.alpha = 1;
            }
        }


        // Movement noise: crouching adds none, walking 0.4 and sprinting 0.75, roughly halved in
        // rain (0.2 and 0.5). Walking dry with MakeNoise 0.2 shows 0.2 × 2 + 0.4 = 0.8 on the bar.
        float small_noise_static = 0;
        if (!PMB.isCrouching)
        {
            if (PMB.isRunning)
            {
                if (GM.rain_manager.is_raining)
                {
                    small_noise_static = 0.5f;
                }
                else
                {
                    small_noise_static = 0.75f;
                }
            }
            else if (PMB.isMoving)
            {
                if (GM.rain_manager.is_raining)
                {
                    small_noise_static = 0.2f;
                }
                else
                {
                    small_noise_static = 0.4f;
                }
            }
            else
            {
                small_noise_static = 0;
            }
        }

        // The bar is clamped to 1, so anything from MakeNoise 0.5 upward fills it even while
        // standing still.
        float total_noise = (MakeNoise * 2) + small_noise_static;
        if (total_noise > 1f)
        {
            total_noise = 1;
        }
        noiseIndicator.fillAmount = Mathf.Lerp(noiseIndicator.fillAmount, total_noise, Time.deltaTime * 8);

        // Target weight by hour: 0.3 from 21 to 23, 0.35 before 4 and 0.4 otherwise. The weight
        // rises at 0.5 per second only while below the target and is not lowered while inside.
        // Outside it falls at about 0.67 per second and the volume is disabled below 0.02.
        if (isInside && !is_in_vehicle && !deactivate_interior_PP)
        {
            if (GM.currentHour >= 21f && GM.currentHour <= 23f)
            {
                InteriorVolumeValue = 0.3f;
            }
            else if (GM.currentHour < 4f)
            {
                InteriorVolumeValue = 0.35f;
            }
            else if (GM.currentHour < 5f)
            {
                InteriorVolumeValue = 0.4f;
            }
            else
            {
                InteriorVolumeValue = 0.4f;
            }
            Interior_Volume.enabled = true;
            if (Interior_Volume.weight < InteriorVolumeValue)
            {
                Interior_Volume.weight += Time.deltaTime / 2f;
            }
        }
        else
        {
            if (Interior_Volume.weight > 0.02f)
            {
                Interior_Volume.weight -= Time.deltaTime / 1.5f;
            }
            else
            {
                Interior_Volume.enabled = false;
            }
        }
        // Breathing fades in slowly (to 0.05 over about 1.25 s) when exhaustedSpeed drops below
        // 0.85, and fades out faster, unless in a vehicle.
        if (PMB.exhaustedSpeed < 0.85f && !is_in_vehicle)
        {
            if (exhausted_source.volume < 0.05f)
            {
                exhausted_source.volume += Time.deltaTime / 25;
            }
        }
        else
        {
            if (exhausted_source.volume > 0f)
            {
                exhausted_source.volume -= Time.deltaTime / 15;
            }
        }
        // Shows the rounded countdown while the current property's FBS is set, fading the timer in
        // at 3 per second and out the same way.
        if (currentPossesionScript != null && currentPossesionScript.FBS != null)
        {
            if (GM.power_on_timer_alpha.alpha < 1)
            {
                GM.power_on_timer_alpha.alpha += Time.deltaTime * 3f;
            }
            GM.power_on_time_text.text = Mathf.RoundToInt(currentPossesionScript.FBS.timeUp).ToString() + "s";
        }
        else
        {
            if (GM.power_on_timer_alpha.alpha > 0)
            {
                GM.power_on_timer_alpha.alpha -= Time.deltaTime * 3f;
            }
        }

        fovAnim.transform.rotation = cam.transform.rotation;
        hitTurnOff += Time.deltaTime;

        if (currentItem == 7)
        {
            gas_fill_image.fillAmount = gasLeft / 100f;
        }
        // With the respirator on, any gas is cleared at once; otherwise it drains 1 per second.
        if (inhaled_gas > 0)
        {
            if (respirator_on)
            {
                inhaled_gas = 0;
            }
            else
            {
                inhaled_gas -= Time.deltaTime;
            }
        }
        if (inhaled_gas > 5)
        {
            CollapseFromGas();
        }
        // Dither distance eases toward (inhaled_gas + 1) × 5: at 3 units of gas it heads for 20.
        // Below 1 it shrinks by 3 per second and the effect turns off at 2.
        if (inhaled_gas > 1)
        {
            dither_effect.enabled = true;
            dither_effect.Distance.x = Mathf.Lerp(dither_effect.Distance.x, (inhaled_gas + 1f) * 5f, Time.deltaTime * 3f);
        }
        else
        {
            if (dither_effect.Distance.x > 2f)
            {
                dither_effect.Distance.x -= Time.deltaTime * 3f;
            }
            else
            {
                dither_effect.enabled = false;
            }
        }
        if (respirator_on)
        {
            if (respirator_breathe_audio.volume < 0.4f)
            {
                respirator_breathe_audio.volume += Time.deltaTime;
            }
        }
        else
        {
            if (respirator_breathe_audio.volume > 0f)
            {
                respirator_breathe_audio.volume -= Time.deltaTime;
            }
        }
        // The car trigger object is active only while a vehicle is assigned.
        if (current_vehicle != null)
        {
            playerCarTrigger.SetActive(true);
            if (current_vehicle.engine_running)
            {
                current_vehicle_running = true;
            }
            else
            {
                current_vehicle_running = false;
            }
        }
        else
        {
            playerCarTrigger.SetActive(false);
            current_vehicle_running = false;
        }

        // Lerps position and camera toward the lie-down point at rate 1. After one second the
        // blur, minigame and control set 1 appear; the timer resets and counts again, so these
        // calls repeat each second while lying.
        if (alarm_lie_down)
        {
            transform.position = Vector3.Lerp(transform.position, lie_down_transform.position, Time.deltaTime);
            cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, lie_down_transform.rotation, Time.deltaTime);
            alarm_lie_activate += Time.deltaTime;
            if (alarm_lie_activate > 1)
            {
                alarm_lie_activate = 0;
                blur.enabled = true;
                brightnessSc.enabled = true;
                CarAlarmMinigame.SetActive(true);
                ActivateControls(1);
            }
        }
        if (alarm_stand_up)
        {
            // Moves back at 2 units per second and turns at 120 degrees per second; the phase ends
            // only on exact rotation equality, which RotateTowards reaches once within its step.
            transform.position = Vector3.MoveTowards(transform.position, save_player_pos, Time.deltaTime * 2f);
            cam.transform.rotation = Quaternion.RotateTowards(cam.transform.rotation, save_cam_rot, Time.deltaTime * 120f);
            if (cam.transform.rotation == save_cam_rot)
            {
                alarm_stand_up = false;
                alarm_lie_activate = 0;
                StartCoroutine(LPDisable());
                ActivateControls(0);
            }
        }


        // Runs at most one level check per frame, continuing a multi-level climb.
        if (nextLevelCheck)
        {
            nextLevelCheck = false;
            CheckLevelUp();
        }

        // While a call is active movement is forced off every frame and the phone clips are
        // cross-faded.
        if (callIncoming)
        {
            PMB.canMove = false;
            R_Hand.CrossFade("phone_idle_Rhand", 0.3f);
            L_Hand.CrossFade("Lhand_none", 0.3f);
        }
        // Counts time with illegal false; after 10 s the alert may play again.
        if (playedIllegalAlert && !illegal)
        {
            illegalSoundEnable += Time.deltaTime;
            if (illegalSoundEnable > 10f)
            {
                playedIllegalAlert = false;
                illegalSoundEnable = 0;
            }
        }
        if (brokeLoud)
        {
            loudOff += Time.deltaTime;
            if (loudOff > 0.5f)
            {
                loudOff = 0;
                brokeLoud = false;
            }
        }
        // Sets how easily NPCs notice the player. Crouching still in shadow gives concern 4 and
        // distance 8; standing lit and moving gives 15 and 25. Hidden: 6 and 1, or 15 and 10 once
        // compromised.
        if (!isHiding)
        {
            if (PMB.isCrouching)
            {
                if (!isHitByLight)
                {
                    if (PMB.isMoving)
                    {
                        addConcernNPC = 7f;
                        detectDistance = 12f;
                    }
                    else
                    {
                        addConcernNPC = 4f;
                        detectDistance = 8f;
                    }
                }
                else
                {
                    if (PMB.isMoving)
                    {
                        addConcernNPC = 12f;
                        detectDistance = 17f;
                    }
                    else
                    {
                        addConcernNPC = 8f;
                        detectDistance = 12f;
                    }
                }
                    
            }
            else
            {
                if (!isHitByLight)
                {
                    if (PMB.isMoving)
                    {
                        addConcernNPC = 9f;
                        detectDistance = 12f;
                    }
                    else
                    {
                        addConcernNPC = 6f;
                        detectDistance = 8f;
                    }
                }
                else
                {
                    if (PMB.isMoving)
                    {
                        addConcernNPC = 15f;
                        detectDistance = 25f;
                    }
                    else
                    {
                        addConcernNPC = 10f;
                        detectDistance = 20f;
                    }
                }
            }
        }
        else
        {
            if (!hidingSpotCompromised)
            {
                detectDistance = 1f;
                addConcernNPC = 6f;
            }
            else
            {
                detectDistance = 10f;
                addConcernNPC = 15f;
            }
        }
        if (isInvisible)
        {
            MakeNoise = 0;
            isHitByLight = false;
            isSeenByNPC = false;
            detectDistance = 0;
            addConcernNPC = 0;
        }
        if (noiseIndicator.fillAmount > 1f)
        {
            noiseIndicator.fillAmount = 1f;
        }
        // Peeking needs no NPC in sight, time running, no sprint, no car lift prompt, call,
        // carried item, vehicle or hidden hands. The icons are coloured from the previous frame's
        // results before this frame's rays update leftClear and rightClear.
        if (rewiredPlayer.GetButton("activate_peak") && PMB.enabled && !lookingAtNPC && Time.timeScale > 0f && !PMB.isRunning && ! CarLiftInfo.activeInHierarchy && !callIncoming && !isCarrying && !is_in_vehicle && !hideHands)
        {
            {
                PMB.canMove = false;
                leaning = true;
                PeakInfo.SetActive(true);
                if (leftClear)
                {
                    peakImgs[0].color = Color.white;
                }
                else
                {
                    peakImgs[0].color = Color.red;
                }
                if (rightClear)
                {
                    peakImgs[1].color = Color.white;
                }
                else
                {
                    peakImgs[1].color = Color.red;
                }

                // Both rays start at the player's origin and reach 1.1 units sideways on mask; any
                // hit marks that side blocked.
                Ray rayyy = new Ray();
                rayyy.origin = transform.position;
                rayyy.direction = transform.TransformDirection(Vector3.left);
                RaycastHit rayhit_;
                if (Physics.Raycast(rayyy, out rayhit_, 1.1f, mask))
                {
                    if (rayhit_.transform != null)
                    {
                        leftClear = false;
                    }
                    else
                    {
                        leftClear = true;
                    }
                }
                else
                {
                    leftClear = true;
                }
                rayyy.direction = transform.TransformDirection(Vector3.right);
                RaycastHit rayhit_1;
                if (Physics.Raycast(rayyy, out rayhit_1, 1.1f, mask))
                {
                    if (rayhit_1.transform != null)
                    {
                        rightClear = false;
                    }
                    else
                    {
                        rightClear = true;
                    }
                }
                else
                {
                    rightClear = true;
                }
            }
        }
        // Releasing the peak button restores rotation and movement even if peeking never started
        // that press.
        if (rewiredPlayer.GetButtonUp("activate_peak") && PMB.enabled && !is_in_vehicle && Time.timeScale > 0f)
        {
            {
                PeakInfo.SetActive(false);
                PCB.allowRotation = true;
                leaning = false;
                PMB.canMove = true;
            }
        }

        // The look target is the vector from the player to enemyT, so enemyT must be set whenever
        // lookAtEnemy is; GetTazed sets both.
        if (lookAtEnemy && !isLockpicking && !isHacking)
        {
            PCB.useHeadBob = false;
            Vector3 look_pos = enemyT.position - transform.position;
            cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, Quaternion.LookRotation(look_pos), Time.deltaTime * 8);
        }
        // Interact while hidden leaves the spot through HSscript, which is set only when the spot
        // was entered through the raycast.
        if (rewiredPlayer.GetButtonDown("interact"))
        {
            if (isHiding)
            {
                HSscript.Unhide();
            }
        }

        // PDA hacking runs in panels: HackingObjects[0] is the intro, [1] the game, [2] the win
        // screen and [3] the loss screen.
        if (isHacking)
        {
            // Leaving the PDA screen restores control and re-equips the PDA, since entering it hid
            // the hands through HideWeapons.
            if (rewiredPlayer.GetButtonDown("interact") && PDACanvas.activeInHierarchy)
            {
                PDADisable();
                currentItem = 3;
                StartCoroutine(ActivateWep());
            }

            if (rewiredPlayer.GetButtonDown("use_item"))
            {
                // A use_item press starts the game only from the intro panel, resetting both
                // scores and the carrot to row 0.
                if (!playingGame)
                {
                    if (HackingObjects[0].activeInHierarchy)
                    {
                        foreach (GameObject item in HackingObjects)
                        {
                            item.SetActive(false);
                        }
                        HackingObjects[1].SetActive(true);
                        signalHijack = 0;
                        signalFail = 0;
                        CarrotLocation = 0;
                        CarrotPos();
                        PDAButton.Play();
                        playingGame = true;
                    }
                }
                
            }
            if (playingGame) 
            {
                signalHijackTxt.text = "W - Move up \nS - Move down \n\nSignals hijacked: " + signalHijack.ToString() + "/13";
                failuresTxt.text = "Failures: " + signalFail.ToString() + "/5";
                // Winning disables a camera for 240 or unlocks an electric lock, whichever
                // DeviceHack has; both checks run, so a device with both components gets both.
                if (signalHijack >= 13)
                {
                    playingGame = false;
                    SpawnL.ClearAll();
                    foreach (GameObject item in HackingObjects)
                    {
                        item.SetActive(false);
                    }
                    HackingObjects[2].SetActive(true);
                    if ((bool)DeviceHack.GetComponent<SecurityCamera>())
                    {
                        DeviceHack.GetComponent<SecurityCamera>().DisableCamera(240f);
                    }
                    if ((bool)DeviceHack.GetComponent<ElectricLock>())
                    {
                        DeviceHack.GetComponent<ElectricLock>().DisableLock();
                    }
                }
                if (signalFail >= 5)
                {
                    playingGame = false;
                    SpawnL.ClearAll();
                    foreach (GameObject item in HackingObjects)
                    {
                        item.SetActive(false);
                    }
                    HackingObjects[3].SetActive(true);
                }
                // W moves the carrot one row up (a lower index) and S one row down, wrapping at
                // the ends.
                if (Input.GetKeyDown(KeyCode.W))
                {
                    CarrotLocation--;
                    CarrotPos();
                }
                if (Input.GetKeyDown(KeyCode.S))
                {
                    CarrotLocation++;
                    CarrotPos();
                }
            }
        }
        // With the PDA held, a 2.25-unit ray from the camera finds the device; pressing use_item
        // on a camera or electric lock stores it as the signal source.
        if (currentItem == 3)
        {
            RaycastHit deviceHit;
            bool aimed = Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward), out deviceHit, 2.25f, mask);
            if (rewiredPlayer.GetButtonDown("use_item") && Time.timeScale > 0f && PCB.enabled)
            {
                TapPDA.Play();
                if (aimed && ((bool)deviceHit.transform.GetComponent<SecurityCamera>() || (bool)deviceHit.transform.GetComponent<ElectricLock>()))
                {
                    DeviceSignalPDA(deviceHit.transform.name, deviceHit.transform.gameObject, deviceHit.distance);
                }
            }
            lookingAtDevice = aimed && deviceHit.transform.gameObject == DeviceHack;

            if (foundSignal)
            {
                playedSignal = true;
                // Holding use_item while aiming at the stored device fills the bar by 0.8 per
                // second, so a full hack takes 1.25 s. The percentage appears once the bar passes
                // 0.1.
                if (rewiredPlayer.GetButton("use_item") && Time.timeScale > 0f && PCB.enabled)
                {
                    if (lookingAtDevice)
                    {
                        if ((bool)DeviceHack.GetComponent<SecurityCamera>() && !DeviceHack.gameObject.GetComponent<SecurityCamera>().isDisabled || (bool)DeviceHack.GetComponent<ElectricLock>() && DeviceHack.gameObject.GetComponent<ElectricLock>().locked)
                        {
                        if (!loadingSound.isPlaying)
                        {
                            loadingSound.Play();
                        }
                        loadSignalBar.fillAmount += Time.deltaTime * 0.8f;
                        if (loadSignalBar.fillAmount > 0.1f)
                        {
                            PDADeviceTxt.text = "<color=cyan>" + deviceName + "</color> \nHacking (" + Mathf.RoundToInt(loadSignalBar.fillAmount * 100).ToString() + "%)";
                        }
                        }
                        else if ((bool)DeviceHack.GetComponent<SecurityCamera>())
                        {
                        // Only a disabled camera counts down; an unlocked electric lock shows no
                        // countdown.
                        PDADeviceTxt.text = "<color=cyan>" + deviceName + "</color> \nDisabled for " + DeviceHack.gameObject.GetComponent<SecurityCamera>().reenable.ToString() + " seconds";
                        }
                        // A full bar resets the bar and the game state, shows the intro panel,
                        // hides the held item and opens the PDA screen.
                        if (loadSignalBar.fillAmount >= 1)
                        {
                            loadSignalBar.fillAmount = 0;
                            playingGame = false;
                            foreach (GameObject item in HackingObjects)
                            {
                                item.SetActive(false);
                            }
                            HackingObjects[0].SetActive(true);
                            HideWeapons();
                            PDAEnable();
                            foundSignal = false;
                        }
                    }
                    else
                    {
                        // Holding while aiming away drops the signal; the device must be tapped
                        // again.
                        foundSignal = false;
                    }
                }
                else
                {
                    // Releasing the button keeps the signal but empties the bar, so an interrupted
                    // hack starts from zero.
                    PDADeviceTxt.text = "Signal received! \nHold <color=yellow>LMB</color> to hack";
                    if (loadingSound.isPlaying)
                    {
                        loadingSound.Stop();
                    }
                    loadSignalBar.fillAmount = 0;
                }
            }
            else
            {
                playedSignal = false;
                PDADeviceTxt.text = "No signal received. \nLook directly at the object of interest and press <color=yellow>LMB</color> to hijack the signal.";
                if (loadingSound.isPlaying)
                {
                    loadingSound.Stop();
                }
                loadSignalBar.fillAmount = 0;
            }
        }
        {
            // A 30-unit ray on diamond_marker_mask shows the marker's text only when it hits a
            // "DiamondMarker" whose sprite is enabled; every other case fades the text out over
            // 0.2 s.
            RaycastHit hitt;
            if (Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward), out hitt, 30f, diamond_marker_mask))
            {
                if (hitt.transform.tag == "DiamondMarker" && hitt.transform.GetComponent<SpriteRenderer>().enabled)
                {
                    diamond_marker_txt.CrossFadeAlpha(1f, 0.2f, true);
                    diamond_marker_txt.text = hitt.transform.GetComponent<Diamond_Marker>().what_to_say;
                }
                else
                {
                    diamond_marker_txt.CrossFadeAlpha(0, 0.2f, true);
                }
            }
            else
            {
                diamond_marker_txt.CrossFadeAlpha(0, 0.2f, true);
            }
        }
        // Spotting ray of length noticeDist: from the player camera when no drone is active and
        // nothing blocks it, otherwise from the drone's forward direction. While pickpocketing, a
        // hit is stored but ignored.
        RaycastHit hit;
        if ((!droneManager.activated &&
            PMB.enabled && !callIncoming && !isKeyfob && !EnterWindowInfo.activeInHierarchy &&
            !radial_menu.RadialMenuActive &&
            Time.timeScale > 0f &&
            Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward),
            out hit, noticeDist, SpotNPCMask))
            ||
            (droneManager.activated &&
            Physics.Raycast(droneManager.droneObj.transform.position, droneManager.droneObj.transform.TransformDirection(Vector3.forward),
            out hit, noticeDist, SpotNPCMask)))
        {
            detected_NPC_object = hit.transform.gameObject;
            if (!pickpocket_Manager.isOn)
            {
                // NPCs are spotted every frame they are aimed at. When the story allows habit
                // learning, the mark icon fades in and mark_npc records a habit. On a property, or
                // in range of one, it also starts the habit display.
                if (hit.transform.tag == "NPC")
                {
                    if ((bool)hit.transform.gameObject.GetComponent<AI>())
                    {
                        hit.transform.gameObject.GetComponent<AI>().SpotNPC();
                    }
                    if (GM.story_manager.currentStoryScript.block_habit_learning == false && (bool)hit.transform.gameObject.GetComponent<AI>())
                    {
                        if (markNPC.alpha < 1)
                        {
                            markNPC.alpha += Time.deltaTime * 2f;
                        }
                        lookingAtNPC = true;
                        if (rewiredPlayer.GetButtonDown("mark_npc"))
                        {
                            hit.transform.gameObject.GetComponent<AI>().DiscoverHabit();
                            if (isOnPossesion || isInPossesionRange)
                            {
                                habitScript.Begin();
                            }
                        }
                    }
                    else
                    {
                        markNPC.alpha = 0;
                    }
                }
                else if (hit.transform.tag == "SecurityCam" && !hit.transform.GetComponent<SecurityCamera>().spotted)
                {
                    // An unspotted security camera can be marked with the middle mouse button,
                    // which plays the spotted sound.
                    if (markNPC.alpha < 1)
                    {
                        markNPC.alpha += Time.deltaTime * 2f;
                    }
                    lookingAtNPC = false;
                    if (Input.GetMouseButtonDown(2))
                    {
                        PlaySpotted();
                        hit.transform.gameObject.GetComponent<SecurityCamera>().SpotCamera();
                    }
                }
                else
                {
                    lookingAtNPC = false;
                    if (markNPC.alpha > 0)
                    {
                        markNPC.alpha -= Time.deltaTime * 4f;
                    }
                }
                // Police and guards are notified on every hit, independently of the NPC branch
                // above.
                if (hit.transform.tag == "Policeman")
                {
                    hit.transform.gameObject.GetComponent<PolicemanAI>().HighlightMe();
                }
                if (hit.transform.tag == "Guard")
                {
                    hit.transform.gameObject.GetComponent<GuardAI>().playerSees = true;
                }
            }
            else
            {
                lookingAtNPC = false;
                if (markNPC.alpha > 0)
                {
                    markNPC.alpha -= Time.deltaTime * 4f;
                }
            }
        }
        else
        {
            detected_NPC_object = null;
            lookingAtNPC = false;
            if (markNPC.alpha > 0)
            {
                markNPC.alpha -= Time.deltaTime * 4f;
            }
        }

        // While carrying, the sensor is pulsed each frame. The item follows its hold point at lerp
        // rate 20 and speed is capped at 2.25 walking and 1.25 crouching. Interact drops it with
        // force 100 and R throws it with force 500.
        if (isCarrying)
        {
            heavy_item_sensor.Pulse();
            if (CarryItem != null)
            {
                PMB.canRun = false;
                CarryItem.transform.position = Vector3.Lerp(CarryItem.transform.position, carryPos[CarryItem_PositionArray].position, Time.deltaTime * 20);
                CarryItem.transform.rotation = Quaternion.Lerp(CarryItem.transform.rotation, carryPos[CarryItem_PositionArray].rotation, Time.deltaTime * 20);
                PMB.moveSpeed = 2.25f;
                PMB.crouchSpeed = 1.25f;
                if (heavy_item_sensor.IsObstructed)
                {
                    CarryItem.GetComponent<Pickupable>().IsObstructed();
                }
                else
                {
                    CarryItem.GetComponent<Pickupable>().NotObstructed();
                }
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    StopCarryingItem(100);
                }
                if (Input.GetKeyDown(KeyCode.R))
                {
                    StopCarryingItem(500);
                }
            }
        }

        // Seen and illegal: the meter climbs at 3 per second and reaches its cap of 2 after about
        // 0.67 s; only then does the panel fade in and the alert play once.
        if (wasSeenIllegal && illegal) //Seen doing something illegal.
        {
            WSI += Time.deltaTime * 3;

            if (WSI >= 2f)
            {
                WSI = 2f;

                if (illegal_activity.alpha < 1f)
                {
                    illegal_activity.alpha += Time.deltaTime*2;
                }

                if (!playedIllegalAlert)
                {
                    illegalSoundEnable = 0;
                    playedIllegalAlert = true;
                    illegalAlert.Play();
                }
            }
        }
        else
        {
            // Once no longer seen, the panel stays up while the meter drains at 1 per second, up
            // to 2 s.
            if (WSI > 0f)
            {
                WSI -= Time.deltaTime;
                if (illegal_activity.alpha < 1f)
                {
                    illegal_activity.alpha += Time.deltaTime * 2;
                }
            }
            else
            {
                if (illegal_activity.alpha > 0f)
                {
                    illegal_activity.alpha -= Time.deltaTime * 2;
                }
            }
        }
        // The first matching cause sets the text and concern level: breaking in (40), a wrongly
        // parked car (1), trespassing (35), holding the crowbar or carrying (8), then crouching
        // (10). Breaking in and trespassing also report a detection while seen.
        if (isLockpicking || currentItem == 1 || isCarrying || PMB.isCrouching || isOnPossesion || carSpotted || blowtorch_blowing) //Doing something illegal
        {
            illegal = true;

            if (isLockpicking || blowtorch_blowing)
            {
                illegalTxt.text = BridaVo.Manager.GetText("breakingin_info");
                concernOtherAI = 40f;
                if (wasSeenIllegal)
                {
                    Detection();
                }
            }
            else if (carSpotted)
            {
                illegalTxt.text = BridaVo.Manager.GetText("parkedwrong_info");
                concernOtherAI = 1f;
            }
            else if (isOnPossesion)
            {
                illegalTxt.text = BridaVo.Manager.GetText("trespassing_info");
                concernOtherAI = 35f;
                if (wasSeenIllegal)
                {
                    Detection();
                }
            }
            else if (currentItem == 1 || isCarrying)
            {
                illegalTxt.text = BridaVo.Manager.GetText("holdingitem_info");
                concernOtherAI = 8f;
            }
            else if (PMB.isCrouching)
            {
                illegalTxt.text = BridaVo.Manager.GetText("suspicious_info");
                concernOtherAI = 10f;
            }
        }
        else
        {
            illegal = false;
        }

        // The sight flags last at most one second unless something sets them again, so callers
        // must keep setting them while the condition holds.
        if (hitTurnOff >= 1f)
        {
            hitTurnOff = 0f;
            isHitByLight = false;
            isSeenByNPC = false;
            wasSeenIllegal = false;
            carSpotted = false;
        }

        if (torch || blowtorch_blowing)
        {
            isHitByLight = true;
        }
        // Outside hiding spots, a timeOfDay between 0.2 and 0.78 or a ShadowDetector reading over
        // 0.8 marks the player lit.
        if (!isHiding)
        {
            if (GM.sky_module.timeOfDay >= 0.2f && GM.sky_module.timeOfDay <= 0.78f)
            {
                isHitByLight = true;
            }
            if (SD.bright > 0.8f)
            {
                isHitByLight = true;
            }
        }
        EyeFillAmount.fillAmount = Mathf.Lerp(EyeFillAmount.fillAmount, SD.bright, Time.deltaTime * 4);


        // The white eye fades between 0.3 and 1 with light exposure; the red eye fades between 0
        // and 1 with being seen.
        if (isHitByLight)
        {
            if (EyeIcon.alpha < 1)
            {
                EyeIcon.alpha += Time.deltaTime;
            }
        }
        else
        {
            if (EyeIcon.alpha > 0.3f)
            {
                EyeIcon.alpha -= Time.deltaTime;
            }
        }
        if (isSeenByNPC)
        {
            if (EyeRed.alpha < 1)
            {
                EyeRed.alpha += Time.deltaTime;
            }
        }
        else
        {
            if (EyeRed.alpha > 0)
            {
                EyeRed.alpha -= Time.deltaTime;
            }
        }

        // Outside a chase the theme fades in slowly (to 0.35 over 7 s) on a property and out over
        // about 5 s elsewhere. During a chase the police track rises to 0.35 in about 1 s and the
        // theme falls.
        if (!isPoliceChase)
        {
            if (isOnPossesion)
            {
                if (!ThemeMusic.isPlaying)
                {
                    ThemeMusic.Play();
                }
                if (PoliceSource.volume > 0f)
                {
                    PoliceSource.volume -= Time.deltaTime;
                }
                if (ThemeMusic.volume < 0.35f)
                {
                    ThemeMusic.volume += Time.deltaTime / 20;
                }
            }
            else
            {
                if (PoliceSource.volume > 0f)
                {
                    PoliceSource.volume -= Time.deltaTime;
                }
                if (ThemeMusic.volume > 0f)
                {
                    ThemeMusic.volume -= Time.deltaTime/15;
                }
            }
        }
        else
        {
            if (PoliceSource.volume < 0.35f)
            {
                PoliceSource.volume += Time.deltaTime/3;
            }
            if (ThemeMusic.volume > 0f)
            {
                ThemeMusic.volume -= Time.deltaTime / 5;
            }
        }

        if (straightenCamera)
        {
            CamTransform.localRotation = Quaternion.Lerp(CamTransform.localRotation, camToRot, Time.deltaTime * 5f);
        }

        // The shake uses unscaled time, so it also ends during paused menus; without third-person
        // view the camera snaps back to originalPos afterwards.
        if (shakeDuration > 0)
        {
            cam.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.unscaledDeltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            if (!ThirdViewCam)
            {
                cam.localPosition = originalPos;
            }
        }

        // Noise drains 2 per second before the cap, so a capped value of 3 takes 1.5 s to reach
        // zero.
        if (MakeNoise > 0) { MakeNoise -= Time.deltaTime * 2f; }
        if (MakeNoise > 3) { MakeNoise = 3f; }

        // ddX uses scaled time, so the pause object is hidden 0.5 s after play has resumed.
        if (delayTurnOn)
        {
            ddX += Time.deltaTime;
            if (ddX > 0.5f)
            {
                ddX = 0;
                PauseMenuObj.SetActive(false);
                delayTurnOn = false;
            }
        }
        // The inventory key or Escape toggles the inventory, unless key binding, the radial menu,
        // the close delay, the binding window, the tutorial or car dismantling is active, or the
        // camera is off. When movement is off and the garage locker is showing, the press closes
        // the locker.
        if (rewiredPlayer.GetButtonDown("open_inv") || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!invScript.isBindingX && !radial_menu.RadialMenuActive && !delayTurnOn && !invScript.KeyBindObject.isOpen && cam.gameObject.activeInHierarchy && !invScript.tutorial_script.is_on && !isDismantlingCar)
            {
                if (PMB.enabled || isHiding)
                {
                    if (!PauseMenuObj.activeInHierarchy)
                    {
                        EnableInventory();
                    }
                    else
                    {
                        DisableInventory();
                    }
                }
                else if (GarageLockerCanvas.activeInHierarchy)
                {
                    DisableGarageLocker();
                }
            }
        }
        // The quick-select menu opens only from a settled state: time running, no switch, sprint,
        // swing, carry, zoom, peek, call, running engine or dismantling. Releasing the button
        // closes it and restores look and running.
        if (rewiredPlayer.GetButtonDown("quick_select") && Time.timeScale > 0 && ! ItemSwitch.isPlaying && !PMB.isRunning && !attacking && PMB.enabled && !isSwitchingWep && !isCarrying && !closeUp && !radial_menu.RadialMenuActive && !leaning && PMB.canMove && !callIncoming && !current_vehicle_running && !isDismantlingCar)
        {
            PMB.canRun = false;
            PCB.enabled = false;
            cursorLock = false;
            ShowQuickSelect();
        }
        if (rewiredPlayer.GetButtonUp("quick_select") && radial_menu.RadialMenuActive)
        {
            PMB.canRun = true;
            PCB.enabled = true;
            cursorLock = true;
            CloseQS();
        }
        // Flashlight mode switches between a strong beam (intensity 2, range 50) and a weak one
        // (1.25, range 25).
        if (rewiredPlayer.GetButtonDown("flashlight_mode") && torch)
        {
            switchSound.pitch = 1.1f;
            switchSound.Play();
            if (LightObj.GetComponent<Light>().intensity < 2f)
            {
                LightObj.GetComponent<Light>().intensity = 2f;
                LightObj.GetComponent<Light>().range = 50f;
            }
            else
            {
                LightObj.GetComponent<Light>().intensity = 1.25f;
                LightObj.GetComponent<Light>().range = 25f;
            }
        }

        // The torch toggles only with time running, flashlight stock above zero, and no hacking,
        // vehicle or call.
        if (rewiredPlayer.GetButtonDown("flashlight") && Time.timeScale > 0 && item_IDs2[3].item_amount > 0 && !isHacking && !is_in_vehicle && !callIncoming)
        {
            //Flashlight
            torch = !torch;
            if (torch)
            {
                LightObj.SetActive(true);
                switchSound.pitch = 1f;
                switchSound.Play();
            }
            else
            {
                LightObj.SetActive(false);
                switchSound.pitch = 0.8f;
                switchSound.Play();
            }
        }
        // Without the flashlight part the torch is forced off every frame.
        if (torch && !invScript.hasFlashlight)
        {
            torch = false;
            LightObj.SetActive(false);
        }

        if (pickingUp)
        {
            L_Hand.CrossFade("crouch_idle_Lhand", 0.3f);
        }
        // use_item swings only for items with an attack (crowbar, baton, gas tank, brick, meat),
        // and not while carrying, peeking, switching, with hands hidden or with the radial menu
        // open.
        if (Time.timeScale > 0 && rewiredPlayer.GetButtonDown("use_item") && PMB.enabled && !leaning)
        {
            if (!isCarrying)
            {
                if (currentItem == 1 || currentItem == 5 || currentItem == 7 || currentItem == 102 || currentItem == 9)
                {
                    if (!attacking)
                    {
                        if (canAttack && !radial_menu.RadialMenuActive && !ItemSwitch.isPlaying && !hideHands)
                        {
                            StartCoroutine(Attack());
                        }
                    }
                }
            }
        }
        // The close-up effects begin 0.1 s after the zoom starts: FOV smooth-damps toward fovB,
        // the hand camera's near clip moves to 1 and the vignette fades in.
        if (closeUp)
        {
            PMB.canRun = false;
            turnOnClose += Time.deltaTime;
            if (turnOnClose > 0.1f)
            {
                MainCam.fieldOfView = Mathf.SmoothDamp(MainCam.fieldOfView, fovB, ref yVelocity, Time.deltaTime * 3f);
                HandCamera.nearClipPlane = 1f;
                CrosshairBC.SetActive(true);
                if (visionBC.alpha < 1)
                {
                    visionBC.alpha += Time.deltaTime*7;
                }
            }
        }
        else
        {
            // Outside close-up the FOV returns to the slider value from invScript and the vignette
            // fades at 13 per second.
            if (visionBC.alpha > 0)
            {
                visionBC.alpha -= Time.deltaTime*13;
            }
            if (MainCam.fieldOfView != invScript.fovSlider.value)
            {
                MainCam.fieldOfView = Mathf.SmoothDamp(MainCam.fieldOfView, invScript.fovSlider.value, ref yVelocity, Time.deltaTime * 2f);
            }            
        }
        // Binoculars zoom only while use_item is held, halving mouse sensitivity; releasing
        // restores sensitivity, the near clip and running.
        if (currentItem == 2 && Time.timeScale > 0 && PMB.enabled && !PMB.isRunning)
        {
            if (rewiredPlayer.GetButton("use_item"))
            {
                if (!radial_menu.RadialMenuActive && !closeUp)
                {
                    noticeDist = 130;
                    turnOnClose = 0;
                    PCB.mouseSensitivity = mouseSensitivityOriginal / 2;
                    closeUp = true;
                }
            }
            else if (closeUp)
            {
                noticeDist = 35;
                HandCamera.nearClipPlane = 0.1f;
                turnOnClose = 0;
                PCB.mouseSensitivity = mouseSensitivityOriginal;
                closeUp = false;
                PMB.canRun = true;
                CrosshairBC.SetActive(false);
            }
        }
        // Being caught ends a swing's animation at once; the swing clip depends on the item.
        if (attacking)
        {
            if (caughtUp)
            {
                attacking = false;
            }
            if (currentItem == 7)
            {
                R_Hand.CrossFade("gastank_turnoff_Rhand", 0.2f);
                L_Hand.CrossFade("gastank_turnoff_Lhand", 0.2f);
            }
            else if (currentItem == 102)
            {
                R_Hand.CrossFade("brick_throw_Rhand", 0.2f);
            }
            else
            {
                R_Hand.CrossFade("crowbar_attack_Rhand", 0.2f);
            }
        }
        else
        {
            R_Hand.transform.localRotation = Quaternion.Lerp(R_Hand.transform.localRotation, RHand_Rotation, 7 * Time.deltaTime);
        }

        // The cursor state is applied every frame, so methods only need to set cursorLock.
        if (cursorLock)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // A short 0.75-unit ray on mask handles window entry separately from the main interaction
        // ray.
        if (Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward), out hit, 0.75f, mask) && PMB.enabled && !radial_menu.RadialMenuActive && Time.timeScale > 0f && !isCarrying && !closeUp && !callIncoming && !pickpocket_Manager.isOn)
        {
            disableOnce = false;
            if (hit.transform.tag == "WindowEnter")
            {
                EnterWindowInfo.SetActive(true);
                EnterWindowInfo.GetComponentInChildren<Image>().enabled = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.gameObject.GetComponent<WindowUse>().UseWindow();
                }
            }
            else
            {
                EnterWindowInfo.SetActive(false);
            }
        }
        else
        {
            EnterWindowInfo.SetActive(false);
        }
        // Slow door opening holds the player in place. Releasing interact cancels it through
        // SlowFailed. Once SlowOpen passes 0.8 the door counts as opened, movement returns and
        // interaction pauses for 0.5 s.
        if (opening_slowly)
        {
            if (alphaInteractPrompts.alpha < 1)
            {
                alphaInteractPrompts.alpha += Time.deltaTime * 4f;
            }
            DoorOpenInfo.SetActive(true);
            PMB.canMove = false;
            if (rewiredPlayer.GetButtonUp("interact"))
            {
                opening_slowly = false;
                assignDoor.load_slow = false;
                assignDoor.SlowFailed();
                PMB.canMove = true;
                
                
            }
            if (SlowOpen.fillAmount > 0.8f)
            {
                PMB.canMove = true;
                assignDoor.load_slow = false;
                opening_slowly = false;
                StartCoroutine(InteractDelay());
                assignDoor = null;
            }
        }

        // Main interaction ray of 2.25 units, gated on movement, look, time, free hands, no
        // sprint, swing, carry, zoom, call, pickpocketing, slow opening or interaction pause. Each
        // tag block below shows its own prompt and hides it when the hit has another tag, and each
        // reacts to interact independently.
        if (Physics.Raycast(cam.transform.position, cam.transform.TransformDirection(Vector3.forward), out hit, 2.25f, mask) && PMB.enabled && !PMB.isRunning && !radial_menu.RadialMenuActive && Time.timeScale > 0f && !attacking && !isCarrying && !closeUp && canInteract && PCB.enabled && !hideHands && !callIncoming && !pickpocket_Manager.isOn && !opening_slowly)
        {
            if (alphaInteractPrompts.alpha < 1)
            {
                alphaInteractPrompts.alpha += Time.deltaTime * 4f;
            }
            disableOnce = false;
            // Interact on a usable door starts slow opening on foot; inside a vehicle the same
            // press exits it.
            if (hit.transform.tag == "Door" && hit.transform.gameObject.GetComponent<Door>().canUse)
            {
                DoorOpenInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (current_vehicle == null)
                    {
                        if (canUseDoorsSlowly)
                        {
                            assignDoor = hit.transform.gameObject.GetComponent<Door>();
                            assignDoor.load_slow = true;
                            opening_slowly = true;
                        }
                    }
                    else
                    {
                        current_vehicle.ExitVehicle();
                    }
                }

                // Releasing interact on a door while GM.currentLoc is -1 opens the town menu after
                // half a second.
                if (rewiredPlayer.GetButtonUp("interact"))
                {
                    if (GM.currentLoc == -1)
                    {
                        OpenTownSelection();
                    }
                }
            }
            else
            {
                // Looking at anything other than a usable door cancels a pending slow opening.
                if (assignDoor != null)
                {
                    assignDoor.SlowFailed();
                    assignDoor = null;
                }
                DoorOpenInfo.SetActive(false);
            }
            if (hit.transform.tag == "ReadNote")
            {
                ReadNoteInfo.SetActive(true);
                hit.transform.GetComponent<ReadNote>().highlight.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.GetComponent<ReadNote>().BeginRead();
                }
            }
            else
            {
                ReadNoteInfo.SetActive(false);
            }
            // A door needing a key shows the key prompt; with no key requirement can_use is
            // cleared so the lockpick prompts show instead. The prompt set depends on
            // LockpickDifficulty, 0 or 1.
            if (hit.transform.tag == "Lock1" && isLockpicking == false)
            {
                LockpickActivate.SetActive(true);
                if (LockpickActivateCanvas.alpha < 1)
                {
                    LockpickActivateCanvas.alpha += Time.deltaTime * 3;
                }
                Lockpick scr1 = hit.transform.gameObject.GetComponent<Lockpick>();
                if (scr1.highlightWork)
                {
                    scr1.highlightt.highlighted = true;
                    scr1.highlightOff = 0;
                }

                Door D3 = null;
                try
                {
                    D3 = hit.transform.gameObject.GetComponent<Door>();
                }
                catch
                {
                    
                }
                if (D3 != null && D3.requires_key)
                {
                    required_key_prompt_2.required_item_ID = D3.key_item_ID;
                    door_key_prompt_2.SetActive(true);
                }
                else
                {
                    required_key_prompt_2.can_use = false;
                }
                if (!required_key_prompt_2.can_use)
                {
                    door_key_prompt_canvas.alpha = 0f;
                    if (scr1.LockpickDifficulty == 0)
                    {
                        lockpick_blt_prompts.SetActive(true);
                        lockpick_lockpick_prompts.SetActive(false);
                    }
                    if (scr1.LockpickDifficulty == 1)
                    {
                        lockpick_blt_prompts.SetActive(false);
                        lockpick_lockpick_prompts.SetActive(true);
                    }
                }
                else
                {
                    lockpick_blt_prompts.SetActive(false);
                    lockpick_lockpick_prompts.SetActive(false);
                    door_key_prompt_canvas.alpha = 1f;
                }

                // With the key prompt hidden, lockpicking starts only when every Prompt_Color
                // under LockpickActivate is usable, for example 2 of 2. With the key prompt
                // showing, the press unlocks the door with the key.
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (door_key_prompt_canvas.alpha <= 0f)
                    {
                        door_key_prompt_2.SetActive(false);
                        Prompt_Color[] item_prompts = LockpickActivate.GetComponentsInChildren<Prompt_Color>();
                        int found_count = 0;
                        int max_count = item_prompts.Length;
                        for (int i = 0; i < item_prompts.Length; i++)
                        {
                            if (item_prompts[i].can_use)
                            {
                                found_count++;
                            }
                        }
                        if (found_count >= max_count)
                        {
                            hit.transform.gameObject.GetComponent<Lockpick>().StartLockpicking();
                        }
                    }
                    else
                    {
                        hit.transform.gameObject.GetComponent<Lockpick>().DoorUnlockKey();
                    }
                }
            }
            else
            {
                door_key_prompt_2.SetActive(false);
                LockpickActivate.SetActive(false);
                LockpickActivateCanvas.alpha = 0f;
            }
            if (hit.transform.tag == "MailBox_Retrieve")
            {
                retrieve_camera_prompt.SetActive(true);

                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.gameObject.GetComponent<MailBox>().RetrieveCamera();
                }
            }
            else
            {
                retrieve_camera_prompt.SetActive(false);
            }
            // The camera is placed only when exactly one requirement prompt is usable.
            if (hit.transform.tag == "MailBox")
            {
                micro_camera_prompt.SetActive(true);

                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = micro_camera_prompt.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 1)
                    {
                        hit.transform.gameObject.GetComponent<MailBox>().PlaceCamera();
                    }
                }
            }
            else
            {
                micro_camera_prompt.SetActive(false);
            }
            if (hit.transform.tag == "ElectricLock")
            {
                // An electric lock needs exactly two usable prompts. It then resets the SPrefs
                // hacking difficulty and item to 0, remembers the object for Hacking_Complete and
                // opens the puzzle.
                hack_PDA_prompt.SetActive(true);
                hack_PDA_prompt_requirement_PDA_object.SetActive(true);
                hack_PDA_prompt_obj_name.text = "Electric lock";
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = hack_PDA_prompt.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 2)
                    {
                        SPrefs.SetInt("HackingDifficulty", 0);
                        SPrefs.SetInt("Hacking_Puzzle_Item", 0);
                        current_hacked_object = hit.transform.gameObject;
                        HackingPuzzleEnable();
                    }
                }
            }
            else if (hit.transform.tag == "Security_Panel" && hit.transform.GetComponent<SecurityPanel>().working)
            {
                // A working security panel counts only active usable prompts and needs exactly
                // one. It spawns the minigame prefab, renames it so GameObject.Find can fetch it,
                // locks the player and starts it with this panel.
                hack_PDA_prompt.SetActive(true);
                hack_PDA_prompt_requirement_PDA_object.SetActive(false);
                hack_PDA_prompt_obj_name.text = BridaVo.Manager.GetText("security_panel") + " - " + BridaVo.Manager.GetText(hit.transform.GetComponent<SecurityPanel>().security_panel_name);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = hack_PDA_prompt.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].gameObject.activeInHierarchy && prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 1)
                    {
                        Instantiate(GM.alarm_cables_minigame, Vector3.zero, Quaternion.identity).transform.name = "Security Panel Minigame";
                        Security_Panel_Minigame minigame = GameObject.Find("Security Panel Minigame").GetComponent<Security_Panel_Minigame>();
                        Lock_Player_Minigame(0);
                        minigame.Begin_Minigame(hit.transform.GetComponent<SecurityPanel>());
                    }
                }
            }
            else if (hit.transform.tag == "CarPDAHack")
            {
                // Car PDA hacking needs at least two active usable prompts.
                hack_PDA_prompt.SetActive(true);
                hack_PDA_prompt_requirement_PDA_object.SetActive(true);
                hack_PDA_prompt_obj_name.text = "";
                hit.transform.GetComponent<SteeringWheel>().highlight.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = hack_PDA_prompt.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].gameObject.activeInHierarchy && prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count >= 2)
                    {
                        hit.transform.gameObject.GetComponent<SteeringWheel>().PDA_Minigame_Begin();
                    }
                }
            }
            else
            {
                hack_PDA_prompt.SetActive(false);
            }

            if (hit.transform.tag == "Ivy_Climb")
            {
                // Ivy shows its requirements and needs one usable prompt; a ladder skips the
                // requirement check.
                ClimbInfo.SetActive(true);
                if (!hit.transform.gameObject.GetComponent<ClimbIvy>().is_ladder)
                {
                    ClimbInfoReq.SetActive(true);
                }
                else
                {
                    ClimbInfoReq.SetActive(false);
                }
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = ClimbInfo.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 1 || hit.transform.gameObject.GetComponent<ClimbIvy>().is_ladder)
                    {
                        hit.transform.gameObject.GetComponent<ClimbIvy>().ClimbIvy1();
                    }
                }
            }
            else
            {
                ClimbInfo.SetActive(false);
            }

            if (hit.transform.tag == "CourierCarDoor" && isBlowtorch)
            {
                // With the blowtorch aimed at a courier car door, blowing adds 14 percent per
                // second, so 0 to 100 takes about 7 s. Sparks spawn at the hit point facing along
                // its normal.
                CourierCarDoor scc = hit.transform.GetComponent<CourierCarDoor>();
                weldPrompt.SetActive(true);
                weldProgressTxt.text = BridaVo.Manager.GetText("use_blowtorch") + " [" + Mathf.RoundToInt(scc.courier_car_script.weldProgress).ToString() + "%]";

                if (blowtorch_blowing)
                {
                    scc.courier_car_script.weldProgress += Time.deltaTime * 14f;
                    blowtorch_hitting = true;
                    blowtorchSparkTimer += Time.deltaTime;
                    if (blowtorchSparkTimer > 0.1f)
                    {
                        blowtorchSparkTimer = 0f;
                        Instantiate(spark_blowtorch_object, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                    }
                }
                else
                {
                    blowtorch_hitting = false;
                }
            }
            else if (hit.transform.tag == "WeldDoor" && isBlowtorch)
            {
                WeldDoor svv = hit.transform.GetComponent<WeldDoor>();
                weldPrompt.SetActive(true);
                weldProgressTxt.text = BridaVo.Manager.GetText("use_blowtorch") + " [" + Mathf.RoundToInt(svv.weld_progress).ToString() + "%]";

                if (blowtorch_blowing)
                {
                    svv.weld_progress += Time.deltaTime * 14f;
                    blowtorch_hitting = true;
                    blowtorchSparkTimer += Time.deltaTime;
                    if (blowtorchSparkTimer > 0.1f)
                    {
                        blowtorchSparkTimer = 0f;
                        Instantiate(spark_blowtorch_object, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                    }
                }
                else
                {
                    blowtorch_hitting = false;
                }
            }
            else
            {
                blowtorch_hitting = false;
                weldPrompt.SetActive(false);
            }

            if (hit.transform.tag == "Car_Alarm" && !is_in_vehicle)
            {
                // The alarm minigame starts only if the car's alarm is not already flashing; its
                // controller is handed to the minigame before the lie-down begins.
                CarAlarmInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (!hit.transform.gameObject.GetComponent<CarAlarm>().car_controller.alarm_flashing)
                    {
                        CarAlarmMinigame.GetComponent<CarAlarmMinigame>().car_controller = hit.transform.GetComponent<CarAlarm>().car_controller;
                        CarAlarmEnable(hit.transform.GetComponent<CarAlarm>().lie_down_transform);
                    }
                }
            }
            else
            {
                CarAlarmInfo.SetActive(false);
            }

            if (hit.transform.tag == "CarDoorLocked")
            {
                RunCarInfo.SetActive(false);
                LockedCarDoor scc = hit.transform.gameObject.GetComponent<LockedCarDoor>();
                CablesInfo.SetActive(false);

                // A door not needing a signal can be drilled when both drill prompts are usable. A
                // signal door opens only with the keyfob held and caught on this very car, which
                // also disarms the car's alarm.
                if (!scc.requires_signal)
                {
                    drillDoorInfo.SetActive(true);
                    need_signal_prompt.SetActive(false);
                    use_keyfob_prompt.SetActive(false);
                    Prompt_Color[] item_prompts = drillDoorInfo.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;
                    for (int i = 0; i < item_prompts.Length; i++)
                    {
                        if (item_prompts[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (rewiredPlayer.GetButtonDown("interact") && found_count == 2)
                    {
                        hit.transform.gameObject.GetComponent<LockedCarDoor>().BeginDrill();
                    }
                }
                else
                {
                    drillDoorInfo.SetActive(false);
                    if (isKeyfob)
                    {
                        if (keyfob_script.catched_car)
                        {
                            if (hit.transform.gameObject.GetComponent<LockedCarDoor>().otherCarSc == keyfob_script.car_script)
                            {
                                need_signal_prompt.SetActive(false);
                                use_keyfob_prompt.SetActive(true);
                                if (rewiredPlayer.GetButtonDown("interact"))
                                {
                                    if (keyfob_script.car_script.has_alarm)
                                    {
                                        keyfob_script.car_script.alarm_script.AlarmDisarmed();
                                    }
                                    keyfob_script.unlock_car_door.Play();
                                    hit.transform.gameObject.GetComponent<LockedCarDoor>().UnlockDoor();
                                }
                            }
                            else
                            {
                                need_signal_prompt.SetActive(true);
                                use_keyfob_prompt.SetActive(false);
                            }
                        }
                        else
                        {
                            need_signal_prompt.SetActive(true);
                            use_keyfob_prompt.SetActive(false);
                        }
                    }
                    else
                    {
                        need_signal_prompt.SetActive(true);
                        use_keyfob_prompt.SetActive(false);
                    }
                }
            }
            else if (hit.transform.tag == "SteeringWheel" && current_vehicle != null)
            {
                // In a vehicle, a wheel not needing a signal runs the car on interact. A signal
                // wheel needs the keyfob caught on this car; the press drops the signal and
                // unlocks and runs it.
                drillDoorInfo.SetActive(false);
                SteeringWheel SW = hit.transform.gameObject.GetComponent<SteeringWheel>();
                SW.highlight.highlighted = true;
                if (!SW.signal_required)
                {
                    RunCarInfo.SetActive(true);
                    need_signal_prompt.SetActive(false);
                    use_keyfob_prompt.SetActive(false);
                    if (rewiredPlayer.GetButtonDown("interact") && Time.timeScale > 0)
                    {
                        hit.transform.gameObject.GetComponent<SteeringWheel>().RunCar();
                    }
                }
                else
                {
                    RunCarInfo.SetActive(false);
                    if (isKeyfob)
                    {
                        if (keyfob_script.catched_car)
                        {
                            if (SW.car_controller == keyfob_script.car_script)
                            {
                                need_signal_prompt.SetActive(false);
                                use_keyfob_prompt.SetActive(true);
                                if (rewiredPlayer.GetButtonDown("interact"))
                                {
                                    keyfob_script.SignalGone();
                                    hit.transform.gameObject.GetComponent<SteeringWheel>().Unlock_And_Run_Car_Signal();
                                }
                            }
                            else
                            {
                                need_signal_prompt.SetActive(true);
                                use_keyfob_prompt.SetActive(false);
                            }
                        }
                        else
                        {
                            need_signal_prompt.SetActive(true);
                            use_keyfob_prompt.SetActive(false);
                        }
                    }
                    else
                    {
                        need_signal_prompt.SetActive(true);
                        use_keyfob_prompt.SetActive(false);
                    }
                }



            }
            else
            {
                need_signal_prompt.SetActive(false);
                use_keyfob_prompt.SetActive(false);
                RunCarInfo.SetActive(false);
                drillDoorInfo.SetActive(false);
            }

            if (hit.transform.tag == "OtherCarCables" && current_vehicle != null)
            {
                // Cables start when at least one active prompt is usable.
                hit.transform.GetComponent<SteeringWheel>().highlight.highlighted = true;
                CablesInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact") && Time.timeScale > 0f)
                {
                    Prompt_Color[] cable_colors = CablesInfo.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < cable_colors.Length; i++)
                    {
                        if (cable_colors[i].gameObject.activeInHierarchy && cable_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count >= 1)
                    {
                        hit.transform.gameObject.GetComponent<SteeringWheel>().Cable_Minigame_Begin();
                    }

                }
            }
            else
            {
                CablesInfo.SetActive(false);
            }

            if (hit.transform.tag == "Blocked")
            {
                WayBlocked.enabled = true;
            }
            else
            {
                WayBlocked.enabled = false;
            }

            if (hit.transform.tag == "CarLift")
            {
                // The car lift reacts only when time runs.
                CarLiftInfo.SetActive(true);
                Moveliftcar mlCscript = hit.transform.GetComponent<Moveliftcar>();
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        mlCscript.Interact();
                    }
                }
            }
            else
            {
                CarLiftInfo.SetActive(false);
            }
            if (hit.transform.tag == "ATM")
            {
                // ATM hacking needs at least two active usable prompts, time running and movement
                // enabled.
                Hack_ATM_Info.SetActive(true);
                hit.transform.GetComponent<ATM_Object>().highlight.highlighted = true;
                if (Time.timeScale > 0 && PMB.enabled)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        Prompt_Color[] item_prompts = Hack_ATM_Info.GetComponentsInChildren<Prompt_Color>();
                        int found_count = 0;
                        for (int i = 0; i < item_prompts.Length; i++)
                        {
                            if (item_prompts[i].gameObject.activeInHierarchy && item_prompts[i].can_use)
                            {
                                found_count++;
                            }
                        }
                        if (found_count >= 2)
                        {
                            hit.transform.gameObject.GetComponent<ATM_Object>().Begin_Minigame();
                        }
                    }
                }
            }
            else
            {
                Hack_ATM_Info.SetActive(false);
            }

            if (hit.transform.tag == "Jewelery_Table")
            {
                // Jewellery cutting needs one usable prompt and no open pause menu.
                Jewelery_Cut_Info.SetActive(true);
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        if (!PauseMenuObj.activeInHierarchy)
                        {
                            Prompt_Color[] item_prompts = Jewelery_Cut_Info.GetComponentsInChildren<Prompt_Color>();
                            int found_count = 0;
                            for (int i = 0; i < item_prompts.Length; i++)
                            {
                                if (item_prompts[i].gameObject.activeInHierarchy && item_prompts[i].can_use)
                                {
                                    found_count++;
                                }
                            }
                            if (found_count >= 1)
                            {
                                Pick_Jewelery_Activate();
                            }
                        }
                    }

                }
            }
            else
            {
                Jewelery_Cut_Info.SetActive(false);
            }

            if (hit.transform.tag == "CardboardTrigger")
            {
                Knife_Cut_Info.SetActive(true);
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        cardboard_minigame_script.ActivateMinigame();
                    }

                }
            }
            else
            {
                Knife_Cut_Info.SetActive(false);
            }

            if (hit.transform.tag == "HackLaptopTrigger")
            {
                // Electronics hacking follows the jewellery rule: one usable active prompt and no
                // open pause menu.
                Hack_Electronics_Info.SetActive(true);
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        if (!PauseMenuObj.activeInHierarchy)
                        {
                            Prompt_Color[] item_prompts = Hack_Electronics_Info.GetComponentsInChildren<Prompt_Color>();
                            int found_count = 0;
                            for (int i = 0; i < item_prompts.Length; i++)
                            {
                                if (item_prompts[i].gameObject.activeInHierarchy && item_prompts[i].can_use)
                                {
                                    found_count++;
                                }
                            }
                            if (found_count >= 1)
                            {
                                Hack_Electronics_Activate();
                            }
                        }
                    }

                }
            }
            else
            {
                Hack_Electronics_Info.SetActive(false);
            }

            if (hit.transform.tag == "GarageLocker")
            {
                // The locker opens through OpenGarageLocker, which has its own pause checks.
                OpenGarageLockerInfo.SetActive(true);
                hit.transform.GetComponent<GarageLocker>().highlightt.highlighted = true;
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        OpenGarageLocker();
                    }
                }
            }
            else
            {
                OpenGarageLockerInfo.SetActive(false);
            }

            if (hit.transform.tag == "DismantleCar")
            {
                // These tags share InteractInfo: engine and suspension open the dismantle editor,
                // a lift target fades the screen and places the car, and the switches call their
                // components.
                InteractInfo.SetActive(true);
                InteractObjectNameTxt.text = hit.transform.GetComponent<CarEngine>().engineName;
                hit.transform.GetComponent<CarEngine>().highlightt.highlighted = true;
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        GM.carDismantleScript.EditEngine();
                    }
                }
            }
            else if (hit.transform.tag == "PutOnLift")
            {
                InteractInfo.SetActive(true);
                hit.transform.GetComponent<PutOnLift>().highlightt.highlighted = true;
                InteractObjectNameTxt.text = hit.transform.GetComponent<PutOnLift>().carName;
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        fadeCanvAnim.Play("fade_canv");
                        hit.transform.GetComponent<PutOnLift>().PlaceOnLift();
                    }
                }
            }
            else if (hit.transform.tag == "CarSuspension")
            {
                InteractInfo.SetActive(true);
                InteractObjectNameTxt.text = BridaVo.Manager.GetText("suspension");
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        GM.carDismantleScript.EditEngine();
                    }
                }
            }
            else if (hit.transform.tag == "GateSwitch")
            {
                InteractInfo.SetActive(true);
                InteractObjectNameTxt.text = BridaVo.Manager.GetText("gate_switch");
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        hit.transform.gameObject.GetComponent<GateSwitch>().Use();
                    }
                }
            }
            else if (hit.transform.tag == "LightSwitch")
            {
                InteractInfo.SetActive(true);
                InteractObjectNameTxt.text = "Light switch";
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        hit.transform.gameObject.GetComponent<LightSwitch>().FlipSwitch();
                    }
                }
            }
            else if (hit.transform.tag == "FuseSwitch")
            {
                InteractInfo.SetActive(true);
                InteractObjectNameTxt.text = "Power switch";
                if (Time.timeScale > 0)
                {
                    if (rewiredPlayer.GetButtonDown("interact"))
                    {
                        hit.transform.gameObject.GetComponent<FuseBoxSwitch>().PowerOff();
                    }
                }
            }
            else
            {
                InteractInfo.SetActive(false);
            }
            if (hit.transform.tag == "Bed")
            {
                // The bed sleeps on interact; no other condition is checked here.
                GoToSleep.SetActive(true);
                hit.transform.gameObject.GetComponent<Bed>().highlight.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.gameObject.GetComponent<Bed>().Sleep();
                }
            }
            else
            {
                GoToSleep.SetActive(false);
            }
            if (hit.transform.tag == "Computer")
            {
                // The PC is usable only when the current story part allows it; otherwise a locked
                // warning appears. The same prompt serves the car box, heist board, radio and
                // hiding spots below.
                UsePC.SetActive(true);
                hit.transform.gameObject.GetComponent<UseComputer>().highlight.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (GM.story_manager.currentStoryScript.can_use_PC)
                    {
                        hit.transform.gameObject.GetComponent<UseComputer>().UsePC();
                    }
                    else
                    {
                        warningSpawner.SpawnWarning("locked");
                    }
                }
            }
            else if (hit.transform.tag == "CarBox")
            {
                UsePC.SetActive(true);
                hit.transform.gameObject.GetComponent<CarBox>().highlightt.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (!invScript.isShop)
                    {
                        OpenStorage(hit.transform.gameObject.GetComponent<CarBox>().storage_type);
                    }                    
                }
            }
            else if (hit.transform.tag == "HeistBoard")
            {
                UsePC.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    warningSpawner.SpawnWarning("heist_unavailable");
                    
                }
            }
            else if (hit.transform.tag == "HideoutRadio")
            {
                UsePC.SetActive(true);
                hit.transform.gameObject.GetComponent<HideoutRadio>().highlight_effect.highlighted = true;
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.gameObject.GetComponent<HideoutRadio>().SwitchOffOn();

                }
            }
            else if (hit.transform.tag == "HidingSpot")
            {
                // notSeenTimer grows only while aiming at a hiding spot unseen. Entering after
                // more than 0.5 s passes false to GetIn, entering sooner passes true.
                if (isSeenByNPC)
                {
                    notSeenTimer = 0;
                }
                else
                {
                    notSeenTimer += Time.deltaTime;
                }
                UsePC.SetActive(true);
                if (hit.transform.gameObject.GetComponent<HidingSpot>().highlightt != null)
                {
                    hit.transform.gameObject.GetComponent<HidingSpot>().highlightt.highlighted = true;
                }
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (notSeenTimer > 0.5f)
                    {
                        HSscript = hit.transform.gameObject.GetComponent<HidingSpot>();
                        hit.transform.gameObject.GetComponent<HidingSpot>().GetIn(false);
                    }
                    else
                    {
                        HSscript = hit.transform.gameObject.GetComponent<HidingSpot>();
                        hit.transform.gameObject.GetComponent<HidingSpot>().GetIn(true);
                    }
                }
            }
            else
            {
                UsePC.SetActive(false);
            }
            
            if (hit.transform.tag == "SitCar")
            {
                // A sit trigger enters the car only if it has EnterCar; another car's trigger
                // enters through its parent's OtherCarController.
                CarEnterInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (hit.transform.GetComponent<EnterCar>())
                    {
                        hit.transform.GetComponent<EnterCar>().EnterVehicle();
                    }
                }
            }
            else if (hit.transform.tag == "GetOutCar")
            {
                CarEnterInfo.SetActive(true);
            }
            else if (hit.transform.tag == "EnterOtherCar")
            {
                CarEnterInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    hit.transform.parent.GetComponent<OtherCarController>().EnterCar();
                }
            }
            else
            {
                CarEnterInfo.SetActive(false);
            }
            if (hit.transform.tag == "Shop_Interact")
            {
                // The pawn shop opens only when the pause menu is hidden.
                interact_Shop_prompt.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    if (!PauseMenuObj.activeInHierarchy)
                    {
                        Pawn_Shop_Activate();
                    }
                }
            }
            else
            {
                interact_Shop_prompt.SetActive(false);
            }
            if (hit.transform.tag == "Safe")
            {
                // Cracking needs exactly two usable prompts under SafeCrackInfo.
                hit.transform.gameObject.GetComponent<HighlightPlus.HighlightEffect>().highlighted = true;
                SafeCrackInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] item_prompts = SafeCrackInfo.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;
                    for (int i = 0; i < item_prompts.Length; i++)
                    {
                        if (item_prompts[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 2)
                    {
                        hit.transform.gameObject.GetComponent<SafeCrack>().CrackSafe();
                    }
                }
            }
            else
            {
                SafeCrackInfo.SetActive(false);
            }
            // Pickups are ignored while sprinting, holding the gas tank, in a vehicle or carrying.
            // The prompt shows name and weight, plus value when canSeeValue is non-zero and the
            // value is positive, or just the amount for money.
            if (hit.transform.tag == "Pickupable" && !PMB.isRunning && !isGasTank && !is_in_vehicle && !isCarrying)
            {
                Pickupable pickScript = hit.transform.gameObject.GetComponent<Pickupable>();
                pickScript.highlight.highlighted = true;
                PickupInfo.SetActive(true);
                if (pickScript.itemScript.wanted_on_Blackbay)
                {
                    wanted_blackbay_icon.SetActive(true);
                }
                else
                {
                    wanted_blackbay_icon.SetActive(false);
                }
                if (!pickScript.is_money)
                {
                    if (pickScript.x10XP)
                    {
                        pickup_x10_EXP.enabled = true;
                    }
                    else
                    {
                        pickup_x10_EXP.enabled = false;
                    }
                    if (canSeeValue == 0 || pickScript.itemScript.item_value <= 0f)
                    {
                        PickInfoTxt.text = BridaVo.Manager.GetText(pickScript.itemScript.item_name) + "\n" + pickScript.itemScript.item_weight.ToString() + "kg";
                    }
                    else
                    {
                        PickInfoTxt.text = BridaVo.Manager.GetText(pickScript.itemScript.item_name) + "\n" + pickScript.itemScript.item_value.ToString() + "$\n" + pickScript.itemScript.item_weight.ToString() + "kg";
                    }
                }
                else
                {
                    pickup_x10_EXP.enabled = false;
                    PickInfoTxt.text = pickScript.add_money.ToString() + "$";
                }
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    // A normal item is taken when it fits: with maxWeight 15 and 13.5 carried, a 2
                    // kg item fails (15 < 15.5) and the full warning appears. Money ignores
                    // weight, and heavy items are lifted without a check.
                    if (!pickScript.is_heavy_item)
                    {
                        if (maxWeight >= currentWeight + pickScript.itemScript.item_weight || pickScript.is_money)
                        {
                            pickScript.PickUp();
                            TrailerPickup();
                        }
                        else
                        {
                            warningSpawner.SpawnWarning("inventory_full");
                        }
                    }
                    else
                    {
                        SwitchWepSound.pitch = 1f;
                        SwitchWepSound.Play();
                        pickScript.PickUpHeavy();
                    }
                }
            }
            else
            {
                PickInfoTxt.text = "";
                PickupInfo.SetActive(false);
                CantPickup.SetActive(false);
            }

            // Picking up a brick destroys the scene copy and equips code 102 through SelectBrick.
            if (hit.transform.tag == "Brick" && currentItem != 102)
            {
                hit.transform.gameObject.GetComponent<Brick>().highlight.highlighted = true;
                pick_brick_prompt.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Destroy(hit.transform.gameObject);
                    SelectBrick();
                }
            }
            else
            {
                pick_brick_prompt.SetActive(false);
            }

            if (hit.transform.tag == "Window")
            {
                // Cutting a window needs exactly two usable prompts.
                WindowCutInfo.SetActive(true);
                if (rewiredPlayer.GetButtonDown("interact"))
                {
                    Prompt_Color[] prompt_colors = WindowCutInfo.GetComponentsInChildren<Prompt_Color>();
                    int found_count = 0;

                    for (int i = 0; i < prompt_colors.Length; i++)
                    {
                        if (prompt_colors[i].can_use)
                        {
                            found_count++;
                        }
                    }
                    if (found_count == 2)
                    {
                        hit.transform.gameObject.GetComponent<LockedWindow>().BeginCut();
                    }
                }
            }
            else
            {
                WindowCutInfo.SetActive(false);
            }

        }
        else
        {
            // When the ray finds nothing usable the whole prompt group fades out, and a pending
            // slow door fails while it fades. The latch clears the remaining texts once.
            if (alphaInteractPrompts.alpha > 0f && !opening_slowly)
            {
                alphaInteractPrompts.alpha -= Time.deltaTime * 4f;
                if (assignDoor != null)
                {
                    assignDoor.SlowFailed();
                    assignDoor = null;
                }
            }
            if (!disableOnce)
            {
                disableOnce = true;
                WayBlocked.enabled = false;
                PickInfoTxt.text = "";
                blowtorch_hitting = false;
            }
        }
        // Scrolling switches items under the same settled-state rule as quick select, one step per
        // frame the wheel moves.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (!ItemSwitch.isPlaying && !PMB.isRunning && !attacking && PMB.enabled && !isSwitchingWep && Time.timeScale > 0 && !isCarrying && !closeUp && !current_vehicle_running && !callIncoming)
            {
                ScrollItem(true);
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (!ItemSwitch.isPlaying && !PMB.isRunning && !attacking && PMB.enabled && !isSwitchingWep && Time.timeScale > 0 && !isCarrying && !closeUp && !current_vehicle_running && !callIncoming)
            {
                ScrollItem(false);
            }
        }

        // With free hands: the raised pose while sprinting, or while crouched once running_off
        // exceeds 0.4 s. Otherwise the left hand lowers (raised for the gas tank) and the right
        // hand is raised when anything is held.
        if (!isCarrying && !isHiding && !isLockpicking && !hideHands)
        {
            if (!pickingUp)
            {
                if (handsPosition == true && (PMB.isRunning || (!PMB.isRunning && running_off > 0.4f)))
                {
                    L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, crouchHandsPos_Left, Time.deltaTime * speedMove * 0.75f);
                    R_Hand.transform.localPosition = Vector3.Lerp(R_Hand.transform.localPosition, crouchHandsPos_Right, Time.deltaTime * speedMove * 0.75f);
                }
                else
                {
                    if (isGasTank)
                    {
                        L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, crouchHandsPos_Left, Time.deltaTime * speedMove);
                    }
                    else
                    {
                        L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, normalHandsPos_Left, Time.deltaTime * speedMove);
                    }

                    if (currentCrowbar || currentBinoculars || currentPDA || callIncoming || isBaton || isKeyfob || isHackingLaptop || isBlowtorch || isGasTank || hasBrick || hasMeat)
                    {
                        R_Hand.transform.localPosition = Vector3.Lerp(R_Hand.transform.localPosition, crouchHandsPos_Right, Time.deltaTime * speedMove);

                    }
                    else
                    {
                        R_Hand.transform.localPosition = Vector3.Lerp(R_Hand.transform.localPosition, normalHandsPos_Right, Time.deltaTime * speedMove);
                    }
                }
            }
            else
            {
                // During a pickup only the left hand moves, lowering at 0.3 of the normal rate.
                L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, normalHandsPos_Left, Time.deltaTime * speedMove * 0.3f);
            }
        }
        else
        {
            // Carrying, hiding or minigames lower both hands; when hands are hidden they move five
            // times faster.
            if (!hideHands)
            {
                L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, normalHandsPos_Left, Time.deltaTime * speedMove);
                R_Hand.transform.localPosition = Vector3.Lerp(R_Hand.transform.localPosition, normalHandsPos_Right, Time.deltaTime * speedMove);
            }
            else
            {
                L_Hand.transform.localPosition = Vector3.Lerp(L_Hand.transform.localPosition, normalHandsPos_Left, Time.deltaTime * speedMove * 5f);
                R_Hand.transform.localPosition = Vector3.Lerp(R_Hand.transform.localPosition, normalHandsPos_Right, Time.deltaTime * speedMove * 5f);
            }

        }
        // Hand and camera animations run on foot with the hands shown; otherwise (also in a
        // vehicle) the else branch sets the idle camera and runs the caught timer.
        if (!hideHands && !is_in_vehicle)
        {
            if (!leaning)
            {
                // Animations run only with movement enabled and allowed and no pickup. Sprint and
                // walk camera clips depend on the head-bob toggle, with fixed FOV clip speeds:
                // sprint 1.75, walk 1.2, crouch 0.8.
                if (!pickingUp && PMB.enabled && PMB.canMove)
                {
                    if (PMB.isMoving && PMB.landedafterjump)
                    {
                        if (PMB.isRunning)
                        {
                            if (invScript.headbobToggle.isOn)
                            {
                                CamAnim.CrossFade("RunCam", 0.3f);
                            }
                            else
                            {
                                CamAnim.CrossFade("IdleCam", 0.3f);
                            }
                            fovAnim.CrossFade("WalkFOV", 0.3f);
                            fovAnim["WalkFOV"].speed = 1.75f;
                        }
                        else if (PMB.isCrouching)
                        {
                            fovAnim["CrouchWalkFOV"].speed = 0.8f;
                            fovAnim.CrossFade("CrouchWalkFOV", 0.3f);
                            CamAnim.CrossFade("CrouchWalkCam", 0.3f);

                        }
                        else
                        {
                            fovAnim.CrossFade("WalkFOV", 0.3f);
                            fovAnim["WalkFOV"].speed = 1.2f;

                            if (invScript.headbobToggle.isOn)
                            {
                                CamAnim.CrossFade("WalkCam", 0.3f);
                            }
                            else
                            {
                                CamAnim.CrossFade("IdleCam", 0.3f);
                            }
                        }
                    }
                    else
                    {
                        fovAnim.CrossFade("IdleFOV", 0.4f);
                        CamAnim.CrossFade("IdleCam", 0.3f);
                    }
                    // When not sprinting, running_off counts up to 10, walk-clip speeds drop when
                    // crouched, and the right-hand clip follows the held item. Crouching sets the
                    // raised pose and move rate 8; standing sets rate 4.
                    if (!PMB.isRunning)
                    {
                        if (isGasTank)
                        {
                            if (!attacking)
                            {
                                L_Hand.CrossFade("gastank_idle_Lhand", 0.3f);
                            }
                        }
                        else
                        {
                            running_off += Time.deltaTime;
                            if (running_off > 10f)
                            {
                                running_off = 10f;
                            }
                            if (running_off > 0.2f)
                            {
                                L_Hand.CrossFade("crouch_idle_Lhand", 0.3f);
                            }
                        }
                        if (PMB.isCrouching)
                        {
                            R_Hand["crowbar_walk_Rhand"].speed = 0.3f;
                            R_Hand["binoculars_walk_Rhand"].speed = 0.3f;
                            R_Hand["brick_walk_Rhand"].speed = 0.3f;

                        }
                        else
                        {
                            R_Hand["crowbar_walk_Rhand"].speed = 0.75f;
                            R_Hand["binoculars_walk_Rhand"].speed = 0.8f;
                            R_Hand["brick_walk_Rhand"].speed = 0.9f;
                        }

                        if (currentCrowbar || isBaton)
                        {
                            if (!attacking)
                            {
                                if (!PMB.isMoving)
                                {
                                    R_Hand.CrossFade("crowbar_idle_Rhand", 0.5f);
                                }
                                else
                                {
                                    R_Hand.CrossFade("crowbar_walk_Rhand", 0.3f);
                                }
                            }
                        }
                        else if (currentBinoculars)
                        {
                            if (!PMB.isMoving)
                            {
                                R_Hand.CrossFade("binoculars_idle_Rhand", 0.3f);
                            }
                            else
                            {
                                R_Hand.CrossFade("binoculars_walk_Rhand", 0.3f);
                            }
                        }
                        else if (isKeyfob)
                        {
                            R_Hand.CrossFade("keyfob_idle_Rhand", 0.3f);
                        }
                        else if (isHackingLaptop)
                        {
                            R_Hand.CrossFade("Idle_Rhand_laptop", 0.3f);
                        }
                        else if (hasBrick || hasMeat)
                        {
                            if (!attacking)
                            {
                                if (!PMB.isMoving)
                                {
                                    R_Hand.CrossFade("brick_idle_Rhand", 0.3f);
                                }
                                else
                                {
                                    R_Hand.CrossFade("brick_walk_Rhand", 0.3f);
                                }
                            }
                        }
                        else if (currentPDA)
                        {
                            R_Hand.CrossFade("phone_idle_Rhand", 0.3f);
                        }
                        else if (isBlowtorch)
                        {
                            if (!blowtorch_blowing)
                            {
                                R_Hand.CrossFade("blowtorch_idle_Rhand", 0.3f);
                            }
                            else
                            {
                                R_Hand.CrossFade("blowtorch_blowing_Rhand", 0.3f);
                            }
                        }
                        else if (isGasTank)
                        {
                            if (!attacking)
                            {
                                R_Hand.CrossFade("gastank_idle_Rhand", 0.3f);
                            }
                        }
                        else
                        {
                            R_Hand.CrossFade("crouch_idle_Rhand", 0.3f);
                        }
                        if (PMB.isCrouching)
                        {
                            handsPosition = true;
                            speedMove = 8f;
                        }
                        else
                        {
                            handsPosition = false;
                            speedMove = 4f;
                        }
                    }
                    else if (PMB.isRunning)
                    {
                        // Sprinting resets running_off and scales the sprint clips by
                        // exhaustedSpeed: at 0.8 they play at 1.2 times. The hand clips follow the
                        // held item.
                        handsPosition = true;
                        speedMove = 8f;
                        running_off = 0;
                        L_Hand["sprint_Lhand"].speed = 1.5f * PMB.exhaustedSpeed;
                        R_Hand["sprint_Rhand"].speed = 1.5f * PMB.exhaustedSpeed;

                        if (currentCrowbar || isBaton)
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            if (!attacking)
                            {
                                R_Hand.CrossFade("crowbar_sprint_Rhand", 0.3f);

                            }
                        }
                        else if (currentBinoculars)
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            R_Hand.CrossFade("binoculars_sprint_Rhand", 0.3f);
                        }
                        else if (currentPDA)
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            R_Hand.CrossFade("Sprint_Rhand_pda", 0.3f);
                        }
                        else if (isHackingLaptop)
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            R_Hand.CrossFade("Sprint_RHand_Laptop", 0.3f);
                        }
                        else if (isKeyfob)
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            R_Hand.CrossFade("keyfob_sprint_Rhand", 0.3f);
                        }
                        else if (isBlowtorch)
                        {
                            L_Hand.CrossFade("Lhand_none", 0.3f);
                            R_Hand.CrossFade("blowtorch_sprint_Rhand", 0.3f);
                        }
                        else if (hasBrick || hasMeat)
                        {
                            L_Hand.CrossFade("Lhand_none", 0.3f);
                            if (!attacking)
                            {
                                R_Hand.CrossFade("brick_sprint_Rhand", 0.3f);
                            }
                        }
                        else if (isGasTank)
                        {
                            if (!attacking)
                            {
                                L_Hand.CrossFade("gastank_sprint_LHand", 0.3f);
                                R_Hand.CrossFade("gastank_sprint_RHand", 0.3f);
                            }
                        }
                        else
                        {
                            L_Hand.CrossFade("sprint_Lhand", 0.3f);
                            R_Hand.CrossFade("sprint_Rhand", 0.3f);
                        }
                    }
                }
                else
                {
                    // With movement disabled, the camera and FOV return to idle.
                    CamAnim.CrossFade("IdleCam", 0.5f);
                    fovAnim.CrossFade("IdleFOV", 0.4f);
                }
            }
            else
            {
                // While peeking the camera idles and the hands show their idle clip for the held
                // item; an idle swing is not cross-faded over an attack.
                CamAnim.CrossFade("IdleCam", 0.5f);
                fovAnim.CrossFade("IdleFOV", 0.4f);
                if (isGasTank)
                {
                    if (!attacking)
                    {
                        L_Hand.CrossFade("gastank_idle_Lhand", 0.3f);
                    }        
                }
                else
                {
                    L_Hand.CrossFade("crouch_idle_Lhand", 0.3f);
                }
                if (currentCrowbar)
                {
                    R_Hand.CrossFade("crowbar_idle_Rhand", 0.5f);
                }
                else if (currentBinoculars)
                {
                    R_Hand.CrossFade("binoculars_idle_Rhand", 0.3f);
                }
                else if (currentPDA)
                {
                    R_Hand.CrossFade("phone_idle_Rhand", 0.3f);
                }
                else if (isBaton)
                {
                    R_Hand.CrossFade("crowbar_idle_Rhand", 0.5f);
                }
                else if (isKeyfob)
                {
                    R_Hand.CrossFade("keyfob_idle_Rhand", 0.3f);
                }
                else if (isHackingLaptop)
                {
                    R_Hand.CrossFade("Idle_Rhand_laptop", 0.3f);
                }
                else if (isBlowtorch)
                {
                    R_Hand.CrossFade("blowtorch_idle_Rhand", 0.3f);
                }
                else if (hasBrick || hasMeat)
                {
                    if (!attacking)
                    {
                        R_Hand.CrossFade("brick_idle_Rhand", 0.3f);
                    }
                }
                else if (isGasTank)
                {
                    if (!attacking)
                    {
                        R_Hand.CrossFade("gastank_idle_Rhand", 0.3f);
                    }
                }
            }
        }
        else
        {
            if (is_in_vehicle)
            {
                // In a vehicle the camera and FOV idle.
                CamAnim.CrossFade("IdleCam", 0.5f);
                fovAnim.CrossFade("IdleFOV", 0.4f);
            }
            // Caught outside a minigame: control is forced off each frame, and after one second
            // the capture is reported with caught_reason and the timer restarts, so the report
            // repeats each second until something else ends this state.
            if (caughtUp)
            {
                if (!isLockpicking && !isHacking)
                {
                    PMB.isMoving = false;
                    PMB.enabled = false;
                    PCB.enabled = false;
                    canAttack = false;

                    CamAnim.CrossFade("IdleCam", 0.5f);
                    fovAnim.CrossFade("IdleFOV", 0.4f);
                    tazed_timer += Time.deltaTime;
                    if (tazed_timer >= 1f)
                    {
                        tazed_timer = 0;
                        GM.GotCaught(caught_reason);
                    }
                }
            }
        }
    }
}
