using System.Reflection;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The player baseline that every job starting in PlayerScript needs: a player on a floor
/// with its motor, mouse look and light detector, the main camera, the GameManager (present but not running:
/// its Start would begin a location load) with its SaveGame, a DroneManager and a Pickpocket_Manager. Every
/// other field is wired as a loaded scene would leave it, with what every such job reads (the HUD's canvas groups,
/// no vehicle, the hubs pointing at the player as their Start would); a test sets what its job reads.
/// </summary>
public class Rig
{
    public PlayerScript PS;
    public PlayerMotorBehavior PMB;
    public PlayerCameraBehavior PCB;
    public GameManager GM;
    public SaveGame Save;
    public Camera Cam;

    public static Rig Player(System.Action<Rig> setup = null)
    {
        Rig rig = new Rig();
        Engine.Build(() =>
        {
            GameObject floor = new GameObject("Floor");
            floor.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);

            GameObject player = new GameObject("Player");
            player.tag = "Player";
            player.transform.position = new Vector3(0f, 1f, 0f);
            player.AddComponent<CharacterController>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<ShadowDetector>();
            rig.PMB = player.AddComponent<PlayerMotorBehavior>();
            rig.PCB = player.AddComponent<PlayerCameraBehavior>();
            rig.PS = player.AddComponent<PlayerScript>();

            GameObject cam = new GameObject("MainCamera");
            cam.tag = "MainCamera";
            cam.transform.SetParent(player.transform, false);
            cam.transform.localPosition = new Vector3(0f, 0.7f, 0f);
            rig.Cam = cam.AddComponent<Camera>();
            rig.PCB.cameraTransform = cam.transform;
            rig.PS.cam = cam.transform;
            rig.PS.MainCam = rig.Cam;
            rig.PS.PMB = rig.PMB;
            rig.PS.PCB = rig.PCB;

            GameObject gm = new GameObject("GameManager");
            gm.tag = "GameManager";
            rig.GM = gm.AddComponent<GameManager>();
            rig.GM.enabled = false;
            rig.GM.Player = player;
            rig.Save = gm.AddComponent<SaveGame>();
            rig.Save.enabled = false;
            rig.PS.saveGameScript = rig.Save;

            new GameObject("DroneManager").AddComponent<DroneManager>().enabled = false;
            new GameObject("Pickpocket").AddComponent<Pickpocket_Manager>().enabled = false;

            Wiring.Wire(rig.PS, "current_vehicle", "CC");
            Wiring.Wire(rig.GM);
            Wiring.Wire(rig.Save);
            rig.PS.GM = rig.GM;
            rig.Save.PS = rig.PS;
            Started(rig.GM, "PS", rig.PS);
            Started(rig.Save, "invScript", rig.PS.invScript);
            rig.PS.LockpickActivate.AddComponent<CanvasGroup>();
            rig.PS.MainCanvas.AddComponent<CanvasGroup>();
            rig.PS.SlowOpen.fillAmount = 0f;
            rig.PS.ControlsObjects = Objects(13);
            Inventory inv = rig.PS.invScript;
            inv.PS = rig.PS;
            inv.PauseObjects = Objects(4);
            inv.OptionButtons = Objects(1);
            inv.fovSlider.maxValue = 120f;
            inv.fovSlider.value = 60f;
            setup?.Invoke(rig);
        });
        return rig;
    }

    /// <summary>Sets a private field that the component's Start would have looked up (its Start doesn't run).</summary>
    static void Started(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);
    }

    /// <summary>Blank objects for an array field that the code indexes.</summary>
    public static GameObject[] Objects(int count, string name = "Object")
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++) objects[i] = new GameObject(name + i);
        return objects;
    }
}
