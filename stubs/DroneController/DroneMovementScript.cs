// Stand-in for the Drone Controller asset's DroneMovementScript: flies the drone's Rigidbody from the input
// (Vertical/Horizontal axes forward/sideways, Space/LeftControl up/down, Q/E yaw) within the active
// profile's speeds, hovering against gravity. The steps are called by the game's subclass (DroneMovement).
using System;
using UnityEngine;

namespace DroneController.Physics
{
    [Serializable]
    public class DroneProfile
    {
        public float maxForwardSpeed = 10f;
        public float maxSidewaySpeed = 6f;
        public float movementForwardSpeed = 10f;
        public float sideMovementSpeed = 6f;
        public float slowDownTime = 0.5f;
    }

    public class DroneMovementScript : MonoBehaviour
    {
        public Rigidbody ourDrone;
        public DroneProfile[] profiles = { new DroneProfile(), new DroneProfile(), new DroneProfile() };
        public int profileIndex = 2;
        public float upDownSpeed = 4f;
        public float rotationSpeed = 90f;
        public bool FlightRecorderOverride;
        public Vector3 velocity;
        float forwardInput, sideInput, upInput, rotationInput;

        DroneProfile Profile { get { return profiles[Mathf.Clamp(profileIndex, 0, profiles.Length - 1)]; } }

        public virtual void Awake()
        {
            if (ourDrone == null) ourDrone = GetComponent<Rigidbody>();
        }

        public void GetVelocity()
        {
            velocity = ourDrone.velocity;
        }

        /// <summary>Keeps the forward and sideways speeds within the profile's limits.</summary>
        public void ClampingSpeedValues()
        {
            Clamp(transform.forward, Profile.maxForwardSpeed);
            Clamp(transform.right, Profile.maxSidewaySpeed);
        }

        void Clamp(Vector3 dir, float max)
        {
            float v = Vector3.Dot(velocity, dir);
            velocity += dir * (Mathf.Clamp(v, -max, max) - v);
        }

        public void SettingControllerToInputSettings()
        {
            forwardInput = Input.GetAxis("Vertical");
            sideInput = Input.GetAxis("Horizontal");
            upInput = (Input.GetKey(KeyCode.Space) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftControl) ? 1f : 0f);
            rotationInput = (Input.GetKey(KeyCode.E) ? 1f : 0f) - (Input.GetKey(KeyCode.Q) ? 1f : 0f);
        }

        public void MovementUpDown()
        {
            Drive(Vector3.up, upInput, upDownSpeed, upDownSpeed * 2f);
        }

        public void MovementLeftRight()
        {
            Drive(transform.right, sideInput, Profile.maxSidewaySpeed, Profile.sideMovementSpeed);
        }

        public void MovementForward()
        {
            Drive(transform.forward, forwardInput, Profile.maxForwardSpeed, Profile.movementForwardSpeed);
        }

        /// <summary>Speeds up along dir toward input × max at accel per second; without input, slows to a stop within slowDownTime.</summary>
        void Drive(Vector3 dir, float input, float max, float accel)
        {
            float v = Vector3.Dot(velocity, dir);
            float nv = input != 0f
                ? Mathf.MoveTowards(v, input * max, accel * Time.deltaTime)
                : Mathf.MoveTowards(v, 0f, max * Time.deltaTime / Mathf.Max(Profile.slowDownTime, 0.01f));
            velocity += dir * (nv - v);
        }

        public void Rotation()
        {
            transform.Rotate(0f, rotationInput * rotationSpeed * Time.deltaTime, 0f, Space.World);
        }

        /// <summary>Hands the velocity to the Rigidbody, cancelling this step's gravity so the drone hovers.</summary>
        public void BasicDroneHoverAndRotation()
        {
            Vector3 v = velocity;
            if (ourDrone.useGravity) v -= UnityEngine.Physics.gravity * Time.fixedDeltaTime;
            ourDrone.velocity = v;
        }

        // Tricks, animations, sound and camera-relative input are visual or audio only: nothing to do here.
        public void RotationUpdateLoop_TrickRotation() { }
        public void Animations() { }
        public void DroneSound() { }
        public void CameraCorrectPickAndTranslatingInputToWSAD() { }
    }
}
