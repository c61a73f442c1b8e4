// The player's first-person mouse look: Mouse X turns the player (yaw), Mouse Y tilts the camera (pitch),
// with sensitivity, smoothing and invert settings, a small head bob and landing dip, and the car seat limits.
using UnityEngine;

public class PlayerCameraBehavior : MonoBehaviour
{
    // The transform that pitches; when empty, the first Camera below the player.
    public Transform cameraTransform;
    public float mouseSensitivity = 2f;
    // 0 = no smoothing; larger values ease the view towards the mouse more slowly.
    public float mouseSmoothScale;
    // 1 = inverted vertical look.
    public int invertPref;
    public bool allowRotation = true;
    public bool useHeadBob = true;
    public bool useLandingMotion = true;
    public float pitchLimit = 85f;
    public float headBobAmount = 0.03f;
    public float landingDip = 0.08f;

    float yaw, pitch, targetYaw, targetPitch;
    // Yaw limit around the seat's forward while driving; below 0 = free look.
    float carYawLimit = -1f;
    PlayerMotorBehavior motor;
    Vector3 offset;
    float bobPhase, dip;
    bool wasLanded = true;

    void Awake()
    {
        motor = GetComponent<PlayerMotorBehavior>();
        if (cameraTransform == null)
        {
            Camera c = GetComponentInChildren<Camera>(true);
            if (c != null && c.transform != transform)
            {
                cameraTransform = c.transform;
            }
        }
    }

    // Looking resumes from wherever scripts left the player and camera while it was off.
    void OnEnable()
    {
        yaw = targetYaw = Angle(transform.localEulerAngles.y);
        pitch = targetPitch = cameraTransform != null ? Angle(cameraTransform.localEulerAngles.x) : 0f;
    }

    void OnDisable()
    {
        if (cameraTransform != null)
        {
            cameraTransform.localPosition -= offset;
        }
        offset = Vector3.zero;
        dip = 0f;
    }

    static float Angle(float a)
    {
        a = Mathf.Repeat(a, 360f);
        return a > 180f ? a - 360f : a;
    }

    void Update()
    {
        if (Time.timeScale <= 0f)
        {
            return;
        }
        if (allowRotation)
        {
            // A turn that another script gave the player, or a tilt it gave the camera, since the last write
            // becomes the new base.
            if (Mathf.Abs(Angle(transform.localEulerAngles.y - yaw)) > 0.01f)
            {
                yaw = targetYaw = Angle(transform.localEulerAngles.y);
            }
            if (cameraTransform != null && Mathf.Abs(Angle(cameraTransform.localEulerAngles.x - pitch)) > 0.01f)
            {
                pitch = targetPitch = Angle(cameraTransform.localEulerAngles.x);
            }
            float my = Input.GetAxis("Mouse Y") * mouseSensitivity;
            targetYaw += Input.GetAxis("Mouse X") * mouseSensitivity;
            targetPitch = Mathf.Clamp(targetPitch + (invertPref == 1 ? my : -my), -pitchLimit, pitchLimit);
            if (carYawLimit >= 0f)
            {
                targetYaw = Mathf.Clamp(targetYaw, -carYawLimit, carYawLimit);
            }
            float t = mouseSmoothScale <= 0f ? 1f : Mathf.Clamp01(Time.unscaledDeltaTime * 10f / mouseSmoothScale);
            yaw = Mathf.Lerp(yaw, targetYaw, t);
            pitch = Mathf.Lerp(pitch, targetPitch, t);
            Apply();
        }
        Motion();
    }

    void Apply()
    {
        transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        if (cameraTransform != null)
        {
            Vector3 e = cameraTransform.localEulerAngles;
            cameraTransform.localRotation = Quaternion.Euler(pitch, e.y, e.z);
        }
    }

    // Head bob while walking and a dip on landing, added to the camera as a change of offset so other
    // scripts' camera positions are kept.
    void Motion()
    {
        if (cameraTransform == null || motor == null)
        {
            return;
        }
        float bob = 0f;
        if (useHeadBob && motor.enabled && motor.isMoving && motor.landedafterjump)
        {
            bobPhase += Time.deltaTime * (motor.isRunning ? 14f : 9f);
            bob = Mathf.Sin(bobPhase) * headBobAmount;
        }
        if (useLandingMotion && motor.landedafterjump && !wasLanded)
        {
            dip = landingDip;
        }
        wasLanded = motor.landedafterjump;
        dip = Mathf.MoveTowards(dip, 0f, Time.deltaTime * landingDip * 4f);
        Vector3 next = new Vector3(0f, bob - dip, 0f);
        cameraTransform.localPosition += next - offset;
        offset = next;
    }

    // Seated in a car (the player is parented to the seat): face the seat's forward and keep the look
    // within limit degrees of it.
    public void CarEnterRot(float limit)
    {
        carYawLimit = limit;
        yaw = targetYaw = 0f;
        pitch = targetPitch = 0f;
        Apply();
    }

    // Leaving a car: free look again facing yaw; the caller gives rotation back when the get-out ends.
    public void CarExitRot(float exitYaw)
    {
        carYawLimit = -1f;
        yaw = targetYaw = Angle(exitYaw);
        pitch = targetPitch = 0f;
        Apply();
        allowRotation = false;
    }

    // After a scripted move: level the camera and continue from the player's current facing.
    public void ResetCamRot()
    {
        yaw = targetYaw = Angle(transform.localEulerAngles.y);
        pitch = targetPitch = 0f;
        Apply();
    }

    public void SetYaw(float newYaw)
    {
        yaw = targetYaw = Angle(newYaw);
        transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
    }
}
