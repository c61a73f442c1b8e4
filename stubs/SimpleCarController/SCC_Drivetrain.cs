// Stand-in for Simple Car Controller's SCC_Drivetrain: drives the car's Rigidbody from its SCC_Inputs
// (throttle speeds it up along its forward, steering turns it) and reports speed (km/h) and engine RPM.
using UnityEngine;

public class SCC_Drivetrain : MonoBehaviour
{
    public float maxSpeed = 160f;
    public float acceleration = 6f;
    public float steerSpeed = 60f;
    public float minEngineRPM = 800f;
    public float maxEngineRPM = 7000f;
    public float speed;
    public float engineRPM;

    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        SCC_Inputs inputs = GetComponent<SCC_Inputs>();
        if (rb == null) return;
        float throttle = inputs != null && inputs.enabled ? inputs.throttleInput : 0f;
        float steer = inputs != null && inputs.enabled ? inputs.steerInput : 0f;
        float forward = Vector3.Dot(rb.velocity, transform.forward);
        float target = throttle * maxSpeed / 3.6f;
        rb.velocity += transform.forward * (Mathf.MoveTowards(forward, target, acceleration * Time.deltaTime) - forward);
        transform.Rotate(0f, steer * steerSpeed * Mathf.Clamp01(Mathf.Abs(forward) / 5f) * Mathf.Sign(forward) * Time.deltaTime, 0f);
        speed = rb.velocity.magnitude * 3.6f;
        engineRPM = Mathf.Lerp(minEngineRPM, maxEngineRPM, speed / maxSpeed);
    }

    void OnDisable()
    {
        speed = 0f;
        engineRPM = 0f;
    }
}
