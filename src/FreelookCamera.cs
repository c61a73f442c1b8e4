// A free-flying camera (car dismantling, jewellery bench): the mouse turns it and the movement keys fly it
// along its facing, through its Rigidbody when that is simulated so its collider stops it at the car.
using UnityEngine;

public class FreelookCamera : MonoBehaviour
{
    public bool IsEnabled = true;
    public float lookSensitivity = 2f;
    // Metres per second.
    public float moveSpeed = 1.5f;
    public float pitchLimit = 85f;

    float yaw, pitch;
    Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.useGravity = false;
        }
    }

    // Continues from wherever scripts turned it while it was off (e.g. LookAt a part).
    void OnEnable()
    {
        Vector3 e = transform.eulerAngles;
        yaw = e.y;
        pitch = e.x > 180f ? e.x - 360f : e.x;
    }

    void OnDisable()
    {
        Stop();
    }

    void Stop()
    {
        if (body != null && !body.isKinematic)
        {
            body.velocity = Vector3.zero;
        }
    }

    void Update()
    {
        if (!IsEnabled || Time.timeScale <= 0f)
        {
            Stop();
            return;
        }
        yaw += Input.GetAxis("Mouse X") * lookSensitivity;
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * lookSensitivity, -pitchLimit, pitchLimit);
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);

        Vector3 dir = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        Vector3 velocity = Vector3.ClampMagnitude(dir, 1f) * moveSpeed;
        if (body != null && !body.isKinematic)
        {
            body.velocity = velocity;
        }
        else
        {
            transform.position += velocity * Time.deltaTime;
        }
    }
}
