/*
 * A security camera that sweeps its rotating part back and forth and can be discovered, disabled
 * for a time or switched off. Once spotted, now or through a saved SPrefs key, its light and beam
 * show, and Update highlights it only while the player is within 20 units. DisableCamera turns off
 * the beam and swaps material and highlight profile for a countdown; Update counts it down and
 * restores the on state, including the spotted light.
 */
using UnityEngine;
using RootMotion.Dynamics;
using VLB;
using HighlightPlus;

public class SecurityCamera : MonoBehaviour
{
    public bool always_discovered;
    /// <summary>
    /// SPrefs key set to 1 when this camera is spotted, so discovery persists between sessions.
    /// </summary>
    public string discovered_camera_prefs = "Camera_101_1";
    public HighlightEffect highlight;
    public VolumetricLightBeam vlb;
    public Light lightCamera;
    public bool spotted;
    public PlayerScript PS;
    [Space]
    public bool actually_rotate = true;
    public Transform RotateObj;
    Quaternion SaveRot;
    public int RotateSpeed = 7;
    public float RotateSecond;
    public float rotateTime;
    float addTime;
    public bool rot1;
    public float dist;
    [Space]
    public float resetWait;
    public bool sendSignal;
    public bool isDisabled;
    public MeshRenderer CamBody;
    public Material CamOn, CamOff;
    public HighlightProfile profile_off;
    public HighlightProfile profile_on;
    [Space]
    public float reenable;

    void Start ()
    {
        highlight.enabled = true;
        // The profile assigned in the Inspector is kept as the on profile before any DisableCamera
        // swaps it.
        profile_on = highlight.profile;

        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        
        SaveRot = RotateObj.transform.localRotation;
        vlb.trackChangesDuringPlaytime = true;
        if (SPrefs.GetInt(discovered_camera_prefs) == 1 || always_discovered)
        {
            SpotCamera();
        }else
        {
            vlb.intensityGlobal = 0;
            lightCamera.enabled = false;
            highlight.highlighted = false;
        }
    }

    public void DisableCamera(float disableTime)
    {
        reenable = disableTime;
        resetWait = 0f;
        vlb.gameObject.SetActive(false);
        CamBody.material = CamOff;
        highlight.highlighted = false;
        highlight.profile = profile_off;
        highlight.ProfileLoad(profile_off);
        // For a spotted camera, Update overwrites highlighted every frame from the player
        // distance, so this value lasts only until the next frame.
        if (spotted)
        {
            highlight.highlighted = true;
        }
        isDisabled = true;
        
    }


    /// <summary>
    /// Does not set isDisabled, so Update keeps sweeping and does not bring the beam back unless a
    /// DisableCamera countdown is already running.
    /// </summary>
    public void DisablePermamently()
    {
        vlb.gameObject.SetActive(false);
        CamBody.material = CamOff;
        highlight.highlighted = false;
    }

    private void Update()
    {
        dist = Vector3.Distance(gameObject.transform.position, PS.transform.position);

        if (spotted && dist > 20f)
        {
            highlight.highlighted = false;
        }else if (spotted && dist <= 20f)
        {
            highlight.highlighted = true;
        }

        if (!isDisabled)
        {
            if (actually_rotate)
            {
                addTime += Time.deltaTime;

                // Every rotateTime seconds the target flips between the start rotation and
                // RotateSecond degrees about Y.
                if (addTime > rotateTime)
                {
                    addTime = 0f;
                    rot1 = !rot1;
                }

                if (!rot1)
                {
                    // RotateTowards moves at most RotateSpeed degrees per second: the default 7
                    // covers a 70-degree sweep in 10 s.
                    RotateObj.transform.localRotation = Quaternion.RotateTowards(RotateObj.transform.localRotation, SaveRot, Time.deltaTime * (RotateSpeed));
                }
                else if (rot1)
                {
                    RotateObj.transform.localRotation = Quaternion.RotateTowards(RotateObj.transform.localRotation, Quaternion.Euler(0, RotateSecond, 0), Time.deltaTime * (RotateSpeed));
                }

            }
        }
        else
        {
            reenable -= Time.deltaTime;
            // With time sped above normal, the countdown ends at once.
            if (Time.timeScale > 1f)
            {
                reenable = 0f;
            }
            if (reenable <= 0f)
            {
                reenable = 0f;
                vlb.gameObject.SetActive(true);
                CamBody.material = CamOn;
                isDisabled = false;
                highlight.profile = profile_on;
                highlight.ProfileLoad(profile_on);
                
                if (spotted)
                {
                    highlight.highlighted = true;
                    lightCamera.enabled = true;
                    vlb.intensityGlobal = 0.25f;
                }
                
            }
        }
    }

    public void SpotCamera()
    {
        // The spotted flag makes repeat calls do nothing.
        if (!spotted)
        {
            SPrefs.SetInt(discovered_camera_prefs, 1);
            resetWait = 0f;
            spotted = true;
            lightCamera.enabled = true;
            vlb.intensityGlobal = 0.25f;
            highlight.enabled = true;
        }
    }

}
