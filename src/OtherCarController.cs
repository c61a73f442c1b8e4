/*
 * Handles a car the player can sit in and hot-wire. EnterCar toggles between sitting in the
 * driver's seat and climbing out, UnlockCar finishes the cable minigame and starts the engine, and
 * RunEngine switches driving, lights and camera on or off. Update keeps the enter and exit
 * prompts, steering-wheel tag, dashboard needles and player position in step with isInCar and
 * EngineOn. It also blinks the lights and horn while an alarm runs. The door's tag is removed
 * whenever the door must not be used, such as while the engine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherCarController : MonoBehaviour
{
    public Door leftDoor;
    public GameObject enterCarObj;
    public GameObject exitCarObj;

    public Transform GetOutPos;

    public Transform player;
    PlayerScript PS;

    public Transform sittingPos;

    public bool isInCar;

    public bool EngineOn;

    public float runEngineRotationCam = 30;
    public bool gettingOut;

    public GameObject SteeringWheel;

    SCC_Drivetrain driveScript;
    SCC_Inputs inputScript;

    float WheelRotation;

    public Material carEmmision;

    public GameObject[] EnableOnEngineOn;

    public string car_prefs = "Car1";

    public string car_name = "SUV";

    public Transform speedPointer;
    public Transform rpmPointer;

    Rigidbody rigid;

    public CableMinigame cableScript;

    public bool cablesJumped;

    [Header("Important Stuff")] 

    public int AddXP;

    public AudioSource engineTurnSound;
    public AudioClip engineOnClip;
    public AudioClip engineOffClip;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        PS = player.GetComponent<PlayerScript>();
        driveScript = GetComponentInParent<SCC_Drivetrain>();
        inputScript = GetComponentInParent<SCC_Inputs>();
        rigid = this.gameObject.GetComponent<Rigidbody>();
        carEmmision.SetColor("_EmissionColor", Color.black);

        SPrefs.GetInt(car_prefs);
    }

    public void BeginMinigame ()
    {
    }
    public void EnterCar ()
    {
        // Getting in freezes the player's movement and turns off its CharacterController and
        // CapsuleCollider, so Update can place the player at the seat directly. Setting isInside
        // to true also lowers the ambient sound volume.
        if(isInCar == false)
        {
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
            PS.PMB.canMove = false;
            PS.PMB.isCrouching = false;
            PS.isInside = true;
            PS.gameObject.GetComponent<CharacterController>().enabled = false;
            PS.gameObject.GetComponent<CapsuleCollider>().enabled = false;
            isInCar = true;
            StartCoroutine(DoorCloseAuto());
        }
        else
        {
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            // The exit yaw is the car's local yaw minus 90, e.g. a car at 180 gives 90.
            float pos = transform.localEulerAngles.y - 90;
            PS.isInside = false;
            PS.otherCarScript = null;
            isInCar = false;
            PS.CamAnim.Play("GetOutCar");
            // gettingOut makes Update walk the player to GetOutPos, where movement and colliders
            // are restored.
            gettingOut = true;
            player.transform.parent = null;

            PS.PCB.CarExitRot(pos);
            
            StartCoroutine(DoorCloseAuto());
        }


    }


    /// <summary>
    /// The door is untagged during the 0.3-second wait so it is not treated as a Door while the
    /// automatic close is pending. Use is then called and the tag restored.
    /// </summary>
    public IEnumerator DoorCloseAuto()
    {
        leftDoor.tag = "Untagged";
        yield return new WaitForSeconds(0.3f);
        leftDoor.Use();
        leftDoor.tag = "Door";

    }

    /// <summary>
    /// cablesJumped lets Update tag the steering wheel for driving instead of for the cable
    /// minigame.
    /// </summary>
    public void UnlockCar()
    {
        cablesJumped = true;
        cableScript.QuitIt();
        RunEngine();
    }

    /// <summary>
    /// alarmSetOff starts the blinking in Update; alarmOn is cleared now and set again when the
    /// blinking ends.
    /// </summary>
    public void SetOffAlarm()
    {
        alarmSetOff = true;
        alarmOn = false;
        PS.AlertNPCsOnPossesion(1, null);
        PS.StartPoliceChase(2, null);
    }

    public void RunEngine ()
    {
        // Starting parents the player to sittingPos so they ride with the car, and untags the door
        // so it cannot be used while the engine runs. Stopping zeroes the drivetrain's velocity
        // and disables driving, but the player stays parented until EnterCar's exit branch.
        if(EngineOn == false)
        {
            PS.otherCarScript = this;
            PS.HideWeapons();
            EngineOn = true;
            PS.AlertNPCsOnPossesion(0, null);

            engineTurnSound.PlayOneShot(engineOnClip);
            PS.GM.ZoomOutMinimap();

            if (leftDoor.isOpen)
            {
                leftDoor.Use();
            }

            carEmmision.SetColor("_EmissionColor", Color.white);
            foreach (GameObject go in EnableOnEngineOn)
            {
                go.SetActive(true);
            }
            driveScript.enabled = true;
            inputScript.enabled = true;
            leftDoor.tag = "Untagged";

            player.transform.parent = sittingPos.transform;

            PS.PCB.CarEnterRot(runEngineRotationCam);

            PS.shakeAmount = 0.0020f;
            PS.shakeDuration = 0.8f;

        }
        else
        {
            engineTurnSound.PlayOneShot(engineOffClip);
            PS.otherCarScript = null;
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            PS.GM.ZoomInMinimap();

            foreach (GameObject go in EnableOnEngineOn)
            {
                go.SetActive(false);
            }

            driveScript.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

            carEmmision.SetColor("_EmissionColor", Color.black);
            driveScript.enabled = false;
            inputScript.enabled = false;
            PS.shakeAmount = 0.0015f;
            PS.shakeDuration = 0.4f;
            EngineOn = false;
            leftDoor.tag = "Door";

        }
    }
    public bool alarmOn;
    public bool alarmSetOff;
    float alarmOff;

    bool beep;
    float alarmChange;
    public GameObject CarLights;

    float carlightsF;

    public AudioSource hornSource;
    // Update is called once per frame
    void Update()
    {
        // Every half second beep flips, turning the lights, emission and horn on or off. Once
        // alarmOff passes 15 seconds, the next tick forces beep off, ends the alarm and sets
        // alarmOn, so the alarm runs for about thirty half-second ticks.
        if(alarmSetOff == true)
        {
            alarmOff += Time.deltaTime;
            alarmChange += Time.deltaTime;
            if(alarmChange > 0.5f)
            {
                alarmChange = 0;
                beep = !beep;
                if(alarmOff > 15)
                {
                    beep = false;
                    alarmOff = 0;
                    alarmSetOff = false;
                    alarmOn = true;
                }
                if (beep)
                {
                    carEmmision.SetColor("_EmissionColor", Color.white);
                    CarLights.SetActive(true);
                    hornSource.Play();
                } else
                {
                    // A running engine keeps its emission white between beeps.
                    if (EngineOn == false)
                    {
                        carEmmision.SetColor("_EmissionColor", Color.black);
                    }
                    CarLights.SetActive(false);
                    hornSource.Stop();
                }
            }

        }
        if (EngineOn == true)
        {

            if (alarmSetOff == false)
            {
                carlightsF += Time.deltaTime;
            }
        } else
        {
            // With the engine off and no alarm running, the car lights stay off.
            if(alarmSetOff == false)
            {
                CarLights.SetActive(false);
            }
        }

        // The enter prompt needs a fully opened door, the player outside and the engine off. The
        // exit prompt needs an open door, the player inside and the engine off.
        if (leftDoor.opening == false && leftDoor.isOpen == true && isInCar == false && EngineOn == false)
        {
            enterCarObj.SetActive(true);
        } else
        {
            enterCarObj.SetActive(false);
        }

        if (leftDoor.isOpen == true && EngineOn == false && isInCar == true)
        {
            exitCarObj.SetActive(true);
        }
        else
        {
            exitCarObj.SetActive(false);
        }


        if (isInCar == true)
        {
            // Above speed 5 the wheel is untagged. Below that, it is tagged for driving once the
            // cables are jumped, otherwise for the cable minigame.
            if(driveScript.speed > 5)
            {
                SteeringWheel.tag = "Untagged";
            } else
            {
                if(cablesJumped == true)
                {
                    SteeringWheel.tag = "OtherCarSteering";
                } else
                {
                    SteeringWheel.tag = "OtherCarCables";
                }
            }

            if (EngineOn == false)
            {
                // With the engine off, the player eases toward the seat and both needles return to
                // their rest angle of 20.
                player.position = Vector3.Lerp(player.position, sittingPos.position, Time.deltaTime * 4);
                speedPointer.transform.localRotation = Quaternion.Lerp(speedPointer.transform.localRotation, Quaternion.Euler(25, 0, 20f), Time.deltaTime * 4);
                rpmPointer.transform.localRotation = Quaternion.Lerp(rpmPointer.transform.localRotation, Quaternion.Euler(25, 0, 20), Time.deltaTime * 4);
            }
            else
            {
                // The speed needle angle is 10 minus twice the speed, e.g. 15 gives -20. The rpm
                // needle is 12 minus rpm/100, e.g. 3000 gives -18. Full right steering input turns
                // the wheel to -120.
                speedPointer.transform.localRotation = Quaternion.Lerp(speedPointer.transform.localRotation, Quaternion.Euler(25, 0, 10f + -(rigid.velocity.magnitude * 2f)), Time.deltaTime * 6);
                rpmPointer.transform.localRotation = Quaternion.Lerp(rpmPointer.transform.localRotation, Quaternion.Euler(25, 0, 12 + (-driveScript.engineRPM / 100f)), Time.deltaTime * 8);
                WheelRotation = Input.GetAxis("Horizontal") * 120;
                SteeringWheel.transform.localRotation = Quaternion.Lerp(SteeringWheel.transform.localRotation, Quaternion.Euler(25, 0, -WheelRotation), Time.deltaTime * 4);
                // The player is snapped to the seat every frame while the engine runs.
                player.position = sittingPos.position;
            }
        }
        else
        {
            SteeringWheel.tag = "Untagged";
        }

        if (gettingOut == true)
        {
            // MoveTowards moves 2.5 units per second and lands exactly on the target, so the
            // equality below is reached.
            player.transform.position = Vector3.MoveTowards(player.transform.position, GetOutPos.transform.position, Time.deltaTime * 2.5f);
            if (player.transform.position == GetOutPos.position)
            {
                gettingOut = false;
                PS.PMB.canMove = true;
                PS.PCB.allowRotation = true;
                PS.gameObject.GetComponent<CharacterController>().enabled = true;
                PS.gameObject.GetComponent<CapsuleCollider>().enabled = true;
            }
        }
    }
}
