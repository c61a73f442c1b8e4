// Stand-in for Edy's Vehicle Physics' VehicleController: the car's drive. While the car's Rigidbody is not
// kinematic (starting the engine clears that) and the player (tagged "Player") sits in it, as a child of its
// seat, the Vertical axis speeds it up or down along its forward, to maxSpeedForward (maxSpeedReverse backwards;
// with no throttle, or nobody in it, it slows to a stop), and the Horizontal axis turns it as it rolls; the
// ground's friction, as the engine stand-in applies it, takes its share of the push.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        /// <summary>Top speeds (m/s), the push that changes the speed (m/s²) and the turn at full lock (degrees/s from 5 m/s).</summary>
        public float maxSpeedForward = 27.78f;
        public float maxSpeedReverse = 12f;
        public float acceleration = 10f;
        public float steerSpeed = 60f;

        void FixedUpdate()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb.isKinematic) return;
            bool driven = System.Array.Exists(GetComponentsInChildren<Transform>(), t => t.CompareTag("Player"));
            float throttle = driven ? Input.GetAxis("Vertical") : 0f, speed = Vector3.Dot(rb.velocity, transform.forward);
            float target = throttle * (throttle > 0f ? maxSpeedForward : maxSpeedReverse);
            rb.velocity += transform.forward * (Mathf.MoveTowards(speed, target, acceleration * Time.deltaTime) - speed);
            transform.Rotate(0f, (driven ? Input.GetAxis("Horizontal") : 0f) * steerSpeed * Mathf.Clamp(speed / 5f, -1f, 1f) * Time.deltaTime, 0f);
        }
    }
}
