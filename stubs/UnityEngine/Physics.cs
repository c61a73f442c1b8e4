// Stand-in for UnityEngine.Physics queries (ray and box casts and overlaps against the enabled colliders
// of active objects, nearest hit first) and the records they and the contact messages hand back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        /// <summary>The transform of the hit body's Rigidbody, or else of the collider, as in Unity.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit get: the other side of the contact.</summary>
    public class Collision
    {
        internal Collider m_Collider;

        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : m_Collider.transform; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        internal static void ResetStatics()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            queriesHitTriggers = true;
        }

        /// <summary>The colliders a query sees: live, in the mask, and triggers only where asked.</summary>
        internal static List<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            return World.Components<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)).ToList();
        }

        static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1E-12f) return hits.ToArray();
            foreach (Collider c in Candidates(layerMask, q))
                if (c.Cast(ray, maxDistance, out float d, out Vector3 n))
                    hits.Add(new RaycastHit { m_Collider = c, distance = d, normal = n, point = ray.GetPoint(d) });
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool First(RaycastHit[] hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // ---- rays ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(ray, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Hits come back sorted nearest first, because Cast orders them by distance. Unity
            // does not guarantee any order for RaycastAll, so callers written against this stub
            // may depend on an order Unity does not give.
            return Cast(ray, maxDistance, layerMask, queryTriggerInteraction);
        }

        // ---- sweeps ----

        /// <summary>Sweeps the box (as the world box around it at that orientation) against the colliders' world
        /// boxes; colliders it starts in are not reported, as in Unity.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude < 1E-12f) return false;
            Vector3 dir = direction.normalized;
            Bounds box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            bool found = false;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                Bounds cb = c.bounds;
                if (!PhysicsWorld.Sweep(box, dir, maxDistance, cb, false, out float d, out Vector3 n) || found && d >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { m_Collider = c, distance = d, normal = n, point = cb.ClosestPoint(center + dir * d) };
            }
            return found;
        }

        // ---- overlaps ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Candidates(layerMask, queryTriggerInteraction).Where(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
