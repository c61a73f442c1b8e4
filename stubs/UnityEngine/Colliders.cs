// Stand-in for Unity's colliders (Collider, Box/Sphere/Capsule/Mesh/WheelCollider, CharacterController): shapes
// placed by their transforms, giving world bounds, ray casts and closest points; the controller moves by sweeps.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        /// <summary>The world axis-aligned box around the shape.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        /// <summary>The Rigidbody on this object or the nearest parent, whose body this collider is part of.</summary>
        public Rigidbody attachedRigidbody { get { return (Rigidbody)gameObject.GetComponentInParent(typeof(Rigidbody), true); } }

        internal bool Live { get { return !m_Destroyed && m_Enabled && HasShape && gameObject.activeInHierarchy; } }
        internal virtual bool HasShape { get { return false; } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal virtual Vector3 Closest(Vector3 p) { return transform.position; }

        /// <summary>The ray's first hit on the shape within maxDistance; none when it starts inside.</summary>
        internal virtual bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    /// <summary>A box in a transform's local space (BoxCollider, MeshCollider from its mesh's bounds).</summary>
    static class BoxShape
    {
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3 ax = t.TransformVector(new Vector3(h.x, 0f, 0f)), ay = t.TransformVector(new Vector3(0f, h.y, 0f)), az = t.TransformVector(new Vector3(0f, 0f, h.z));
            Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.TransformPoint(center), e * 2f);
        }

        internal static bool Cast(Transform t, Vector3 center, Vector3 size, Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 s = t.lossyScale, e = size * 0.5f;
            Vector3 o = t.InverseTransformPoint(ray.origin) - center, d = t.InverseTransformVector(ray.direction);
            if (!PhysicsWorld.Slab(o, d, -e, e, out float tIn, out float tOut, out int axis) || tIn < 0f || tIn > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -Mathf.Sign(s[axis]) : Mathf.Sign(s[axis]);
            normal = t.TransformDirection(n);
            distance = tIn;
            return true;
        }

        internal static Vector3 Closest(Transform t, Vector3 center, Vector3 size, Vector3 p)
        {
            Vector3 l = t.InverseTransformPoint(p) - center, h = size * 0.5f;
            return t.TransformPoint(center + Vector3.Max(-h, Vector3.Min(h, l)));
        }

        /// <summary>Casts against a world-aligned box (a MeshCollider with only its renderer's bounds).</summary>
        internal static bool CastWorld(Bounds b, Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (!PhysicsWorld.Slab(ray.origin, ray.direction, b.min, b.max, out float tIn, out float tOut, out int axis) || tIn < 0f || tIn > maxDistance) return false;
            normal[axis] = -Mathf.Sign(ray.direction[axis]);
            distance = tIn;
            return true;
        }
    }

    /// <summary>A collider shaped as a capsule (CapsuleCollider, CharacterController): its segment's ends and radius in world space.</summary>
    interface ICapsule
    {
        void Segment(out Vector3 a, out Vector3 b, out float r);
    }

    /// <summary>A capsule given by its segment's ends and radius in world space (a sphere when the ends meet).</summary>
    static class CapsuleShape
    {
        /// <summary>The ends and radius of a capsule placed by a transform: its height along the local axis
        /// <paramref name="direction"/> (0 = X, 1 = Y, 2 = Z), laid along the world direction <paramref name="along"/>.</summary>
        internal static void Segment(Transform t, Vector3 center, float radius, float height, int direction, Vector3 along,
            out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = t.lossyScale;
            s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Mathf.Max(height * s[direction] * 0.5f, r) - r;
            Vector3 c = t.TransformPoint(center), w = along * half;
            a = c - w;
            b = c + w;
        }

        internal static Bounds WorldBounds(ICapsule c)
        {
            c.Segment(out Vector3 a, out Vector3 b, out float r);
            return WorldBounds(a, b, r);
        }

        internal static Vector3 Closest(ICapsule c, Vector3 p)
        {
            c.Segment(out Vector3 a, out Vector3 b, out float r);
            return Closest(a, b, r, p);
        }

        internal static bool Cast(ICapsule c, Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            c.Segment(out Vector3 a, out Vector3 b, out float r);
            return Cast(a, b, r, ray, maxDistance, out distance, out normal);
        }

        internal static Bounds WorldBounds(Vector3 a, Vector3 b, float r)
        {
            Bounds bb = new Bounds(a, Vector3.zero);
            bb.Encapsulate(b);
            bb.Expand(r * 2f);
            return bb;
        }

        internal static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            return len2 < 1E-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
        }

        internal static Vector3 Closest(Vector3 a, Vector3 b, float r, Vector3 p)
        {
            Vector3 q = OnSegment(p, a, b), d = p - q;
            return d.magnitude <= r ? p : q + d.normalized * r;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), h = b * b - (oc.sqrMagnitude - r * r);
            return h < 0f ? -1f : -b - Mathf.Sqrt(h);
        }

        internal static bool Cast(Vector3 a, Vector3 b, float r, Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 o = ray.origin, d = ray.direction;
            if ((o - OnSegment(o, a, b)).sqrMagnitude <= r * r || d.sqrMagnitude < 1E-12f) return false;
            float best = float.PositiveInfinity;
            Vector3 ba = b - a, oa = o - a;
            float baba = ba.sqrMagnitude, bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
            float k2 = baba - bard * bard;
            if (k2 > 1E-8f)
            {
                // the side of the infinite cylinder, kept where it lies between the ends
                float k1 = baba * Vector3.Dot(oa, d) - baoa * bard, k0 = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba, h = k1 * k1 - k2 * k0;
                if (h >= 0f)
                {
                    float t = (-k1 - Mathf.Sqrt(h)) / k2, y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba) best = t;
                }
            }
            float ta = RaySphere(o, d, a, r), tb = RaySphere(o, d, b, r);
            if (ta >= 0f && ta < best) best = ta;
            if (tb >= 0f && tb < best) best = tb;
            if (best > maxDistance) return false;
            Vector3 p = o + d * best;
            normal = (p - OnSegment(p, a, b)).normalized;
            distance = best;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return BoxShape.WorldBounds(transform, center, size); }
        internal override Vector3 Closest(Vector3 p) { return BoxShape.Closest(transform, center, size, p); }

        internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            return BoxShape.Cast(transform, center, size, ray, maxDistance, out distance, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius())); }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center);
            return CapsuleShape.Closest(c, c, WorldRadius(), p);
        }

        internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            return CapsuleShape.Cast(c, c, WorldRadius(), ray, maxDistance, out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider, ICapsule
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>The local axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        void ICapsule.Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            CapsuleShape.Segment(transform, center, radius, height, direction, transform.TransformDirection(axis), out a, out b, out r);
        }

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return CapsuleShape.WorldBounds(this); }
        internal override Vector3 Closest(Vector3 p) { return CapsuleShape.Closest(this, p); }
        internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal) { return CapsuleShape.Cast(this, ray, maxDistance, out distance, out normal); }
    }

    /// <summary>A mesh collider is the box of its mesh (its own, else the MeshFilter's, as Unity picks by default),
    /// or else of the object's renderer; with neither it has no shape.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        Mesh UsedMesh()
        {
            if (sharedMesh != null) return sharedMesh;
            MeshFilter mf = GetComponent<MeshFilter>();
            return mf != null ? mf.sharedMesh : null;
        }

        /// <summary>
        /// Unity gives a MeshCollider with no mesh no collision at all; in this stub a Renderer on
        /// the object is enough to give it a shape, taken from the renderer's world bounds.
        /// </summary>
        internal override bool HasShape { get { return UsedMesh() != null || GetComponent<Renderer>() != null; } }

        internal override Bounds WorldBounds()
        {
            Mesh m = UsedMesh();
            if (m != null) return BoxShape.WorldBounds(transform, m.bounds.center, m.bounds.size);
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.bounds : base.WorldBounds();
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Mesh m = UsedMesh();
            return m != null ? BoxShape.Closest(transform, m.bounds.center, m.bounds.size, p) : WorldBounds().ClosestPoint(p);
        }

        internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            Mesh m = UsedMesh();
            // Unity tests the mesh's own triangles. In this stub the ray meets only the box of the
            // mesh's local bounds, so a hit in a hollow or on a slanted face reports the box's
            // distance and its axis-aligned normal instead.
            if (m != null) return BoxShape.Cast(transform, m.bounds.center, m.bounds.size, ray, maxDistance, out distance, out normal);
            return BoxShape.CastWorld(WorldBounds(), ray, maxDistance, out distance, out normal);
        }
    }

    /// <summary>A vehicle's wheel: it holds settings only here and takes no part in queries or contacts.</summary>
    public class WheelCollider : Collider
    {
    }

    /// <summary>An upright capsule that moves only by Move, sliding along the solid colliders it meets
    /// (their world boxes) and stepping onto ledges up to stepOffset high.</summary>
    public class CharacterController : Collider, ICapsule
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }

        void ICapsule.Segment(out Vector3 a, out Vector3 b, out float r)
        {
            CapsuleShape.Segment(transform, center, radius, height, 1, Vector3.up, out a, out b, out r);
        }

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return CapsuleShape.WorldBounds(this); }
        internal override Vector3 Closest(Vector3 p) { return CapsuleShape.Closest(this, p); }
        internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal) { return CapsuleShape.Cast(this, ray, maxDistance, out distance, out normal); }

        bool Own(Collider c) { return c.transform.IsChildOf(transform); }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            Bounds box = WorldBounds();
            Vector3 moved = PhysicsWorld.SlideMove(box, motion, Own, stepOffset, out CollisionFlags flags, null);
            transform.position += moved;
            box.center += moved;
            // In Unity, isGrounded comes from the last Move's contacts alone. This stub also
            // counts whatever PhysicsWorld.Blocked finds within skinWidth plus 0.05 below the
            // moved box, so a sideways or zero move can still read grounded.
            isGrounded = (flags & CollisionFlags.Below) != 0 || PhysicsWorld.Blocked(box, Vector3.down, skinWidth + 0.05f, Own);
            return flags;
        }
    }
}
