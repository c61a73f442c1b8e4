// Stand-in for the Drone Controller asset's CameraScript: the camera follows the controlled drone from
// behind (closer when isObstructed) or from the drone itself in FPV; the scroll wheel sets the distance.
using UnityEngine;
using DroneController.Physics;

namespace DroneController.CameraMovement
{
    public class CameraScript : MonoBehaviour
    {
        public DroneMovementScript ourDrone;
        public bool FPV;
        public bool isObstructed;
        public float distance = 3f;
        public float height = 1.5f;
        public float minDistance = 1f;
        public float maxDistance = 8f;
        public float scrollSpeed = 5f;

        public virtual void Awake()
        {
            PickDroneToControl();
        }

        /// <summary>Takes the active drone in the scene when none is controlled.</summary>
        public void PickDroneToControl()
        {
            if (ourDrone == null || !ourDrone.gameObject.activeInHierarchy) ourDrone = FindObjectOfType<DroneMovementScript>();
        }

        public void ScrollMath()
        {
            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * scrollSpeed, minDistance, maxDistance);
        }

        public void FPVTPSCamera()
        {
            if (ourDrone == null) return;
            Transform drone = ourDrone.transform;
            if (FPV)
            {
                transform.SetPositionAndRotation(drone.position, drone.rotation);
                return;
            }
            float d = isObstructed ? minDistance : distance;
            transform.position = drone.position - drone.forward * d + Vector3.up * height;
            transform.LookAt(drone.position);
        }
    }
}
