using UnityEngine;
using UnityStandIn;

/// <summary>Fixture B plus a parked car in front of the player: seat prompt 1 m ahead, steering wheel behind it, body below the eye line.</summary>
public class CarScene
{
    public Rig R;
    public CarController Car;
    public SteeringWheel Wheel;
    public Door DoorL;
    public TPP_Camera_Controller Tpp;

    public PlayerScript PS { get { return R.PS; } }

    public static CarScene Build(System.Action<CarScene> setup = null)
    {
        CarScene s = new CarScene();
        Rig.Player(r =>
        {
            s.R = r;
            r.PS.mask = ~0;
            r.PS.mouseSensitivityOriginal = 2f;
            r.PS.warningSpawner = Spawner();
            new GameObject("Skills").tag = "SkillManager";
            HeadTilt head = new GameObject("Head").AddComponent<HeadTilt>();
            head.transform.SetParent(r.PS.transform, false);
            Wiring.Wire(head).PS = r.PS;
            head.PMB = r.PMB;

            GameObject car = new GameObject("Car");
            car.transform.position = new Vector3(0f, 0f, 3f);
            car.AddComponent<Rigidbody>().isKinematic = true;
            car.AddComponent<EVP.VehicleController>();
            BoxCollider body = car.AddComponent<BoxCollider>();
            body.size = new Vector3(2f, 1.4f, 4f);
            body.center = new Vector3(0f, 0.7f, 0f);
            s.Car = car.AddComponent<CarController>();
            s.DoorL = Part(car, "DoorL", new Vector3(-1f, 1f, 1f), false).AddComponent<Door>();
            s.DoorL.gameObject.AddComponent<AudioSource>();
            s.DoorL.useVectorRotation = true;
            Part(car, "Seat", new Vector3(0f, 1.7f, -2f), true, true).AddComponent<EnterCar>().car_controller = s.Car;
            s.Wheel = Part(car, "Wheel", new Vector3(0f, 1.7f, -1.2f), true, true).AddComponent<SteeringWheel>();
            s.Wheel.car_controller = s.Car;
            s.Wheel.gameObject.AddComponent<HighlightPlus.HighlightEffect>();
            Part(car, "DoorSensor", Vector3.zero, false).AddComponent<SensorToolkit.RaySensor>();
            s.Car.car_door_L = s.DoorL;
            s.Car.steering_wheel = s.Wheel.transform;
            s.Car.sit_transform = Part(car, "Sit", new Vector3(0f, 1f, -3f), false).transform;
            s.Car.ImpactParticle = new GameObject("Impact", typeof(AudioSource));
            Wiring.Wire(s.Car, "heavyItem");
            s.Car.main_light_object.SetActive(false);

            s.Tpp = new GameObject("TPP").AddComponent<TPP_Camera_Controller>();
            Wiring.Wire(s.Tpp);
            s.Tpp.objActivate.SetActive(false);
            setup?.Invoke(s);
        });
        return s;
    }

    /// <summary>A child of the car; with a body of its own a ray reports it rather than the car.</summary>
    public static GameObject Part(GameObject car, string name, Vector3 local, bool solid, bool body = false)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(car.transform, false);
        go.transform.localPosition = local;
        if (body) go.AddComponent<Rigidbody>().isKinematic = true;
        if (solid) go.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one * 0.4f) };
        return go;
    }

    /// <summary>Usable requirement prompts under a prompt object.</summary>
    public static void Prompts(GameObject info, int count)
    {
        for (int i = 0; i < count; i++) Wiring.Wire(Part(info, "Prompt", Vector3.zero, false).AddComponent<Prompt_Color>()).can_use = true;
    }

    /// <summary>Clicks with the mouse over an object, as seen through the main camera.</summary>
    public static void ClickAt(Component target)
    {
        Engine.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
        Engine.Tap(KeyCode.Mouse0);
    }

    /// <summary>A WarningTextSpawner whose template holds a Text and an Animation.</summary>
    public static WarningTextSpawner Spawner()
    {
        WarningTextSpawner w = new GameObject("Warnings").AddComponent<WarningTextSpawner>();
        w.textObject = new GameObject("Warning", typeof(UnityEngine.UI.Text), typeof(Animation));
        w.textObject.transform.SetParent(w.transform, false);
        return w;
    }

    /// <summary>Gets in by the open driver's door and starts the engine at the wheel.</summary>
    public void EnterAndStart()
    {
        Engine.Run(0.5f);
        Interact();
        Engine.Run(1f);
        Interact();
        Engine.Run(1f);
    }

    /// <summary>Presses interact for one frame.</summary>
    public static void Interact()
    {
        Engine.Tap(KeyCode.E);
    }
}
