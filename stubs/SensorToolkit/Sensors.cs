// Stand-in for SensorToolkit's sensors: RaySensor, RangeSensor and TriggerSensor detect through the
// engine stand-in's physics (raycasts, overlap spheres, trigger messages), list what they detect and fire
// OnDetected / OnLostDetection for each object gained or lost at a pulse.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SensorToolkit
{
    /// <summary>What every sensor shares: the detected objects, refreshed by Pulse (each frame while enabled),
    /// and the events a scene wires to what a sensor gains and loses.</summary>
    public abstract class Sensor : MonoBehaviour
    {
        public SensorMode DetectionMode;
        public LayerMask DetectsOnLayers = ~0;
        public UnityEvent<GameObject> OnDetected = new UnityEvent<GameObject>();
        public UnityEvent<GameObject> OnLostDetection = new UnityEvent<GameObject>();
        protected readonly List<GameObject> detected = new List<GameObject>();

        /// <summary>The objects detected at the last pulse (the collider's object, or its rigidbody's in RigidBodies mode).</summary>
        public List<GameObject> DetectedObjects
        {
            get
            {
                detected.RemoveAll(g => g == null);
                return detected;
            }
        }

        /// <summary>Detects anew, then tells of each object gained and each lost since the last pulse.</summary>
        public void Pulse()
        {
            List<GameObject> before = new List<GameObject>(detected);
            detected.Clear();
            Detect();
            foreach (GameObject g in detected.ToArray())
                if (!before.Contains(g)) OnDetected.Invoke(g);
            foreach (GameObject g in before)
                if (!detected.Contains(g)) OnLostDetection.Invoke(g);
        }

        protected abstract void Detect();

        protected virtual void Update()
        {
            Pulse();
        }

        protected virtual void OnDisable()
        {
            detected.Clear();
        }

        protected GameObject Target(Collider c)
        {
            if (DetectionMode == SensorMode.RigidBodies) return c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : null;
            return c.gameObject;
        }

        protected bool OnLayers(Collider c, LayerMask mask)
        {
            return (mask.value & (1 << c.gameObject.layer)) != 0;
        }

        protected void Add(Collider c)
        {
            GameObject g = Target(c);
            if (g != null && !detected.Contains(g)) detected.Add(g);
        }
    }

    /// <summary>A ray of Length along the sensor's forward: detects every hit up to the first obstructing one.</summary>
    public class RaySensor : Sensor
    {
        public float Length = 5f;
        public LayerMask ObstructedByLayers;
        public bool IsObstructed { get; private set; }

        protected override void Detect()
        {
            IsObstructed = false;
            RaycastHit[] hits = UnityEngine.Physics.RaycastAll(new Ray(transform.position, transform.forward), Length, DetectsOnLayers.value | ObstructedByLayers.value);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (RaycastHit hit in hits)
            {
                if (OnLayers(hit.collider, DetectsOnLayers)) Add(hit.collider);
                if (OnLayers(hit.collider, ObstructedByLayers))
                {
                    IsObstructed = true;
                    break;
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            IsObstructed = false;
        }
    }

    /// <summary>The colliders within a sphere of SensorRange around the sensor.</summary>
    public class RangeSensor : Sensor
    {
        public float SensorRange = 10f;

        protected override void Detect()
        {
            foreach (Collider c in UnityEngine.Physics.OverlapSphere(transform.position, SensorRange, DetectsOnLayers.value)) Add(c);
        }
    }

    /// <summary>The colliders inside the sensor's trigger collider, from the trigger messages.</summary>
    public class TriggerSensor : Sensor
    {
        readonly List<Collider> inside = new List<Collider>();

        protected override void Detect()
        {
            inside.RemoveAll(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);
            foreach (Collider c in inside)
                if (OnLayers(c, DetectsOnLayers)) Add(c);
        }

        void OnTriggerEnter(Collider other)
        {
            if (!inside.Contains(other)) inside.Add(other);
            Pulse();
        }

        void OnTriggerExit(Collider other)
        {
            inside.Remove(other);
            Pulse();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            inside.Clear();
        }
    }
}
