/*
 * Orbits a camera around a target. Mouse movement accumulates yaw and pitch, pitch is clamped to
 * the limits, and the scroll wheel zooms between distanceMin and distanceMax. Each LateUpdate
 * places the camera distance units behind the target along that rotation.
 */
using UnityEngine;

/// <summary>
/// Used to simulate a Third Person perspective camera system with support for car/vehicle movement.
/// </summary>
public class VehicleTPPCamera : MonoBehaviour
{
    public Transform target;

    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    private Rigidbody rigidbody;

    float x = 0.0f;
    float y = 0.0f;

    // Use this for initialization
    void Start()
    {
        var angles = transform.eulerAngles;
        // The starting angles come from the current orientation, so the camera does not jump on
        // the first frame.
        x = angles.y;
        y = angles.x;

        rigidbody = GetComponent<Rigidbody>();
        // Make the rigid body not change rotation
        if (rigidbody != null)
        {
            rigidbody.freezeRotation = true;
        }
    }

    /// <summary>
    /// LateUpdate runs after all Update calls, so any target movement made in Update this frame is
    /// already applied.
    /// </summary>
    void LateUpdate()
    {
        if (target)
        {
            // Yaw speed also scales with distance, so at distance 10 the same mouse movement turns
            // twice as far as at distance 5.
            x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            
            // A scroll of 0.1 moves the camera 0.5 units closer before clamping, so a distance of
            // 5 becomes 4.5.
            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            // Rotating (0,0,-distance) places the camera behind the target along its viewing
            // direction.
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Each bound is wrapped only once, so -370 becomes -10 before the clamp; with the default
        // limits the result always falls between -20 and 80.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
