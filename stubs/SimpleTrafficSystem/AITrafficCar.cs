// Stand-in for Simple Traffic System's AITrafficCar: while driving it moves forward, speeding up toward
// topSpeed (km/h) at accelerationPower / 250 m/s², and stops while a solid collider is within
// frontSensorLength ahead of it (is_blocked).
using UnityEngine;

namespace TurnTheGameOn.SimpleTrafficSystem
{
    public class AITrafficCar : MonoBehaviour
    {
        public float topSpeed = 25f;
        public float accelerationPower = 1000f;
        public float frontSensorLength = 5f;
        public bool isDriving;
        public bool is_blocked;
        public float currentSpeed;

        public void StartDriving()
        {
            isDriving = true;
        }

        public void StopDriving()
        {
            isDriving = false;
            currentSpeed = 0f;
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null) rb.velocity = Vector3.zero;
        }

        void FixedUpdate()
        {
            if (!isDriving) return;
            is_blocked = false;
            foreach (RaycastHit hit in UnityEngine.Physics.RaycastAll(new Ray(transform.position, transform.forward), frontSensorLength))
                if (!hit.collider.isTrigger && !hit.collider.transform.IsChildOf(transform)) is_blocked = true;
            currentSpeed = is_blocked ? 0f : Mathf.MoveTowards(currentSpeed, topSpeed / 3.6f, accelerationPower / 250f * Time.deltaTime);
            transform.position += transform.forward * currentSpeed * Time.deltaTime;
        }
    }
}
