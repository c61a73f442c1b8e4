// Stand-in for UnityEngine.Rigidbody: a body that, unless kinematic, the physics step moves by its velocity,
// gravity and drag (stopping at solid colliders); forces change its velocity as Unity's force modes do.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        float m_Mass = 1f;

        public Vector3 velocity { get; set; }
        /// <summary>Radians per second about each world axis.</summary>
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1E-07f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>Velocity after forces and gravity in the last step, before contacts took from it (impact speed).</summary>
        internal Vector3 StepVelocity;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        static Vector3 Change(Vector3 v, ForceMode mode, float mass)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return v * (dt / mass);
                case ForceMode.Acceleration: return v * dt;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode, mass);
        }

        /// <summary>A push away from the explosion (lowered by upwardsModifier), falling off linearly to nothing at
        /// the radius; bodies beyond the radius are not touched.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f,
            ForceMode mode = ForceMode.Force)
        {
            Vector3 at = PhysicsWorld.BodyCenter(this);
            float dist = Vector3.Distance(at, explosionPosition);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            Vector3 dir = at - (explosionPosition - Vector3.up * upwardsModifier);
            dir = dir.sqrMagnitude < 1E-12f ? Vector3.up : dir.normalized;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        /// <summary>One fixed step: gravity, drag, constraints, then the move, which stops at solid colliders.</summary>
        internal void Integrate(float dt)
        {
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= Mathf.Clamp01(1f - drag * dt);
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            Vector3 w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            StepVelocity = v;
            angularVelocity = w;
            velocity = PhysicsWorld.MoveBody(this, v, dt);
            if (w.sqrMagnitude > 1E-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }
}
