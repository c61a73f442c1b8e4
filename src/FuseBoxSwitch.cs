/*
 * Cuts power for a set time when the switch is used. PowerOff is ignored while power is already
 * off; otherwise it starts the countdown from timeTurnOff, registers itself on the matching
 * SelectResidence, plays its sound, passes the same duration to each listed SecurityCamera and
 * calls PowerOut on each LightSwitch. Update swings the lever toward OpenRot while power is off
 * and back otherwise. When the countdown ends it clears the residence link and sets powerOn on the
 * lights, while the cameras rely on the duration they were given.
 */
using UnityEngine;

public class FuseBoxSwitch : MonoBehaviour
{
    public SecurityCamera[] CamerasOff;
    public LightSwitch[] lightSwitches;
    public float timeTurnOff;
    [HideInInspector]
    public float timeUp;
    bool powerTurnedOff;
    public int residence_number;
    SelectResidence residenceScript;
    public Transform switchObj;
    public Quaternion OpenRot;
    private Quaternion originalRot;
    public AudioSource soundPlay;
    PlayerScript PS;

    void Start()
    {
        originalRot = switchObj.transform.localRotation;
        PS = FindObjectOfType<PlayerScript>();
        gameObject.tag = "FuseSwitch";
        // A residence_number of 0 links to no residence; if several match, the last one found
        // wins.
        if(residence_number != 0)
        {
            GameObject[] SelectionScripts = GameObject.FindGameObjectsWithTag("Residence_Script");
            for(int i = 0; i < SelectionScripts.Length; i++)
            {
                if(SelectionScripts[i].GetComponent<SelectResidence>().houseNumber == residence_number)
                {
                    residenceScript = SelectionScripts[i].GetComponent<SelectResidence>();
                }
            }
        }
    }

    void Update()
    {
        if(powerTurnedOff)
        {
            // OpenRot's x, y and z are read as Euler angles; a lerp factor of deltaTime × 15 moves
            // the lever most of the way in a few frames.
            switchObj.transform.localRotation = Quaternion.Lerp(switchObj.transform.localRotation, Quaternion.Euler(OpenRot.x, OpenRot.y, OpenRot.z), Time.deltaTime * 15);
            timeUp -= Time.deltaTime;
            if(timeUp <= 0f)
            {
                timeUp = 0f;
                if (residenceScript != null)
                {
                    residenceScript.FBS = null;
                }
                powerTurnedOff = false;
                if (lightSwitches.Length != 0)
                {
                    foreach (LightSwitch l in lightSwitches)
                    {
                        l.powerOn = true;
                    }
                }
            }
        }
        else
        {
            switchObj.transform.localRotation = Quaternion.Lerp(switchObj.transform.localRotation, originalRot, Time.deltaTime * 15);
        }
    }

    public void PowerOff()
    {
        if(!powerTurnedOff)
        {
            timeUp = timeTurnOff;
            powerTurnedOff = true;
            if(residenceScript != null)
            {
                residenceScript.FBS = this;
            }
            soundPlay.Play();
            if (CamerasOff.Length != 0)
            {
                foreach (SecurityCamera s in CamerasOff)
                {
                    s.DisableCamera(timeTurnOff);
                }
            }
            if (lightSwitches.Length != 0)
            {
                foreach (LightSwitch l in lightSwitches)
                {
                    l.PowerOut();
                }
            }
        }
    }
}
