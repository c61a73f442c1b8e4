/*
 * Acts as a car's ignition point. At start, its tag picks the interaction: OtherCarCables for the
 * cable minigame, CarPDAHack for the voltage minigame, or a plain SteeringWheel. Each unlock path
 * clears its own requirement, and the cable and PDA paths restore the SteeringWheel tag before
 * starting the engine with RunEngine(false). The collider is off while the engine runs, and the
 * highlight switches itself off 0.1 seconds after it is set.
 */
using UnityEngine;
using UnityEngine.UI;
using HighlightPlus;

public class SteeringWheel : MonoBehaviour
{
    [HideInInspector]
    public HighlightEffect highlight;
    float highlightOff;
    public CarController car_controller;
    Rigidbody car_rigidbody;
    public bool minigame_cables_active;
    public bool minigame_pda_active;
    public bool signal_required;
    CableMinigame cable_minigame;
    Voltage_Minigame voltage_minigame;
    MeshCollider thisCollider;

    // Start is called before the first frame update
    void Start()
    {
        car_rigidbody = car_controller.gameObject.GetComponent<Rigidbody>();
        thisCollider = gameObject.GetComponent<MeshCollider>();
        // The cable minigame takes precedence when both minigame flags are set.
        if (minigame_cables_active)
        {
            this.gameObject.tag = "OtherCarCables";
        }
        else if (minigame_pda_active)
        {
            this.gameObject.tag = "CarPDAHack";
        }
        else
        {
            this.gameObject.tag = "SteeringWheel";
        }
        highlight = gameObject.GetComponent<HighlightEffect>();
        cable_minigame = FindObjectOfType<CableMinigame>();
        voltage_minigame = FindObjectOfType<Voltage_Minigame>();
    }

    public void Cable_Minigame_Begin()
    {
        cable_minigame.StartMinigame(this);
    }

    public void PDA_Minigame_Begin()
    {
        voltage_minigame.BeginMinigame(this);
    }

    public void Unlock_And_Run_Car()
    {
        // The cable minigame is closed before the engine starts.
        cable_minigame.QuitIt();
        minigame_cables_active = false;
        this.gameObject.tag = "SteeringWheel";
        RunCar();
    }

    public void Unlock_And_Run_Car_PDA()
    {
        minigame_pda_active = false;
        this.gameObject.tag = "SteeringWheel";
        RunCar();
    }

    public void Unlock_And_Run_Car_Signal()
    {
        // The signal unlock clears only its flag and leaves the current tag unchanged.
        signal_required = false;
        RunCar();
    }

    public void RunCar()
    {
        car_controller.RunEngine(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Disabling the mesh collider while the engine runs takes the wheel out of raycast and
        // collision hits until the engine stops.
        if (car_controller.engine_running)
        {
            thisCollider.enabled = false;
        }
        else
        {
            thisCollider.enabled = true;
        }

        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;

            // The highlight has to be set again within 0.1 seconds to stay visible.
            if(highlightOff > 0.1f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }
    }
}
