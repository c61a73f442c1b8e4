// Stand-in for the Drone Controller asset's TornerelScript: spins the propellers, faster with more input.
using UnityEngine;

namespace DroneController.Propelers
{
    public class TornerelScript : MonoBehaviour
    {
        public Transform[] propellers = new Transform[0];
        public float idleSpeed = 600f;
        public float maxSpeed = 1800f;
        public float currentSpeed;

        public virtual void Awake()
        {
            currentSpeed = idleSpeed;
        }

        /// <summary>Spin speed (degrees per second) from how hard the drone is driven.</summary>
        public void RotationInputs()
        {
            float input = Mathf.Clamp01(Mathf.Abs(Input.GetAxis("Vertical")) + Mathf.Abs(Input.GetAxis("Horizontal")));
            currentSpeed = Mathf.Lerp(idleSpeed, maxSpeed, input);
        }

        public void RotationDifferentials()
        {
            foreach (Transform p in propellers)
                if (p != null) p.Rotate(0f, currentSpeed * Time.deltaTime, 0f, Space.Self);
        }
    }
}
