// The stand-in engine's physics step (no solver): moves the Rigidbodies, sweeps boxes against solid colliders,
// sends the trigger and collision messages as contacts begin, last and end, and the OnMouse messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        /// <summary>The gap a mover keeps from what stopped it, and how near two colliders count as touching.</summary>
        const float Skin = 0.001f, ContactOffset = 0.01f, Friction = 0.6f;

        struct Pair : IEquatable<Pair>
        {
            internal Collider A, B;
            public bool Equals(Pair o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
            public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
        }

        class Contact
        {
            internal bool Trigger;
            internal Rigidbody BodyA, BodyB;
        }

        static Dictionary<Pair, Contact> s_Contacts = new Dictionary<Pair, Contact>();
        static GameObject s_Hover, s_Pressed;

        internal static void ResetStatics()
        {
            s_Contacts.Clear();
            s_Hover = s_Pressed = null;
        }

        // ---- geometry ----

        /// <summary>Slab test of the line o + t·d against the box [lo, hi]: the entering and leaving t, and the axis entered by.</summary>
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float tIn, out float tOut, out int axis)
        {
            tIn = float.NegativeInfinity;
            tOut = float.PositiveInfinity;
            axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tIn) { tIn = t1; axis = i; }
                tOut = Mathf.Min(tOut, t2);
                if (tIn > tOut) return false;
            }
            return axis >= 0 && tOut >= 0f;
        }

        /// <summary>Sweeps the box <paramref name="mover"/> along a unit direction against an obstacle box. With
        /// <paramref name="contact"/>, a mover already sunk into the obstacle, but with its centre outside it, is
        /// stopped at once when it moves further in (resting contact).</summary>
        internal static bool Sweep(Bounds mover, Vector3 dir, float maxDistance, Bounds obstacle, bool contact, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            // Every collider, spheres and capsules included, is swept here as its axis-aligned
            // world bounds, while Unity's physics uses each collider's real shape and rotation.
            Vector3 e = mover.extents, o = mover.center, lo = obstacle.min - e, hi = obstacle.max + e;
            if (!Slab(o, dir, lo, hi, out float tIn, out float tOut, out int axis)) return false;
            if (tIn >= -Skin * 0.5f)
            {
                if (tIn > maxDistance) return false;
                distance = Mathf.Max(tIn, 0f);
                normal[axis] = -Mathf.Sign(dir[axis]);
                return true;
            }
            if (!contact) return false;
            int k = 0;
            float best = float.PositiveInfinity, sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float below = o[i] - lo[i], above = hi[i] - o[i];
                if (below < best) { best = below; k = i; sign = -1f; }
                if (above < best) { best = above; k = i; sign = 1f; }
            }
            if (best > e[k] + Skin || dir[k] * sign >= 0f) return false;
            normal[k] = sign;
            return true;
        }

        static List<KeyValuePair<Collider, Bounds>> Obstacles(Func<Collider, bool> ignore)
        {
            return World.Components<Collider>()
                .Where(c => c.Live && !c.isTrigger && !ignore(c) && !(c is CharacterController cc && !cc.detectCollisions))
                .Select(c => new KeyValuePair<Collider, Bounds>(c, c.bounds)).ToList();
        }

        /// <summary>Whether the box, moved up to <paramref name="distance"/> along dir, meets a solid collider.</summary>
        internal static bool Blocked(Bounds box, Vector3 dir, float distance, Func<Collider, bool> ignore)
        {
            return Obstacles(ignore).Any(o => Sweep(box, dir, distance, o.Value, true, out float d, out Vector3 n));
        }

        /// <summary>Moves a box by <paramref name="motion"/> against the solid colliders, sliding along what it meets
        /// and stepping onto ledges up to <paramref name="stepOffset"/> high; returns the offset it travelled.</summary>
        internal static Vector3 SlideMove(Bounds box, Vector3 motion, Func<Collider, bool> ignore, float stepOffset, out CollisionFlags flags,
            List<Vector3> normals)
        {
            flags = CollisionFlags.None;
            List<KeyValuePair<Collider, Bounds>> obstacles = Obstacles(ignore);
            Vector3 start = box.center;
            bool stepped = false;
            for (int iter = 0; iter < 4; iter++)
            {
                float len = motion.magnitude;
                if (len < 1E-6f) break;
                Vector3 dir = motion / len;
                float best = float.PositiveInfinity;
                Vector3 n = Vector3.zero;
                Bounds hitBox = default(Bounds);
                foreach (var o in obstacles)
                    if (Sweep(box, dir, len, o.Value, true, out float d, out Vector3 nn) && d < best)
                    {
                        best = d;
                        n = nn;
                        hitBox = o.Value;
                    }
                if (float.IsPositiveInfinity(best))
                {
                    box.center += motion;
                    break;
                }
                float go = Mathf.Max(0f, best - Skin);
                box.center += dir * go;
                Vector3 rest = dir * (len - go);
                float rise = hitBox.max.y - box.min.y;
                if (!stepped && Mathf.Abs(n.y) < 0.5f && rise > 0f && rise <= stepOffset)
                {
                    stepped = true;
                    box.center += Vector3.up * (rise + Skin);
                    motion = rest;
                    continue;
                }
                flags |= n.y > 0.5f ? CollisionFlags.Below : n.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                normals?.Add(n);
                motion = rest - n * Vector3.Dot(rest, n);
            }
            return box.center - start;
        }

        static IEnumerable<Collider> BodyColliders(Rigidbody rb)
        {
            return rb.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger && c.attachedRigidbody == rb);
        }

        internal static Vector3 BodyCenter(Rigidbody rb)
        {
            Collider[] cs = BodyColliders(rb).ToArray();
            if (cs.Length == 0) return rb.transform.position;
            Bounds b = cs[0].bounds;
            foreach (Collider c in cs) b.Encapsulate(c.bounds);
            return b.center;
        }

        /// <summary>Moves a body by v·dt, stopping at solid colliders; returns the velocity left (the part into
        /// what it met is taken away, and what rests on something loses speed to friction).</summary>
        internal static Vector3 MoveBody(Rigidbody rb, Vector3 v, float dt)
        {
            Collider[] cs = BodyColliders(rb).ToArray();
            if (cs.Length == 0)
            {
                rb.transform.position += v * dt;
                return v;
            }
            Bounds box = cs[0].bounds;
            foreach (Collider c in cs) box.Encapsulate(c.bounds);
            var normals = new List<Vector3>();
            rb.transform.position += SlideMove(box, v * dt, c => c.attachedRigidbody == rb, 0f, out CollisionFlags flags, normals);
            foreach (Vector3 n in normals)
            {
                float into = Vector3.Dot(v, n);
                if (into < 0f) v -= n * into;
                if (n.y > 0.5f)
                {
                    Vector3 slide = v - n * Vector3.Dot(v, n);
                    // A single friction figure is applied to every resting body and no physic
                    // material is read. The loss is 0.6 times the gravity magnitude per second.
                    // For example, with gravity 9.81 and dt 0.02, a sliding body loses about 0.118
                    // speed per step, and a body slower than that stops.
                    float speed = slide.magnitude, loss = Friction * Physics.gravity.magnitude * dt;
                    if (speed > 0f) v -= slide * (Mathf.Min(loss, speed) / speed);
                }
            }
            return v;
        }

        // ---- the step ----

        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in World.Components<Rigidbody>().ToList())
                if (!rb.isKinematic && !rb.m_Destroyed) rb.Integrate(dt);
            UpdateContacts();
        }

        static bool Dynamic(Collider c, Rigidbody rb) { return rb != null || c is CharacterController; }

        static void UpdateContacts()
        {
            // Contacts are found by comparing the axis-aligned bounds of every pair of live
            // colliders, one step at a time. Unity's physics tests the colliders' real shapes, so
            // boxes that touch here may not touch in Unity.
            List<Collider> all = World.Components<Collider>().Where(c => c.Live).ToList();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            var now = new Dictionary<Pair, Contact>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (!Dynamic(a, ra) && !Dynamic(b, rb) || a.gameObject == b.gameObject || ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger)
                    {
                        if (!boxes[i].Intersects(boxes[j])) continue;
                    }
                    else
                    {
                        if (a is CharacterController || b is CharacterController) continue;
                        if (!(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                        Bounds grown = boxes[i];
                        grown.Expand(ContactOffset * 2f);
                        if (!grown.Intersects(boxes[j])) continue;
                    }
                    bool swap = a.GetInstanceID() > b.GetInstanceID();
                    now[swap ? new Pair { A = b, B = a } : new Pair { A = a, B = b }] = swap
                        ? new Contact { Trigger = trigger, BodyA = rb, BodyB = ra } : new Contact { Trigger = trigger, BodyA = ra, BodyB = rb };
                }
            Dictionary<Pair, Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (bool triggers in new[] { true, false })
            {
                foreach (var p in before)
                    if (p.Value.Trigger == triggers && !now.ContainsKey(p.Key)) Notify(p.Key, p.Value, "Exit");
                foreach (var p in now)
                    if (p.Value.Trigger == triggers) Notify(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
            }
        }

        static void Notify(Pair p, Contact c, string phase)
        {
            if (c.Trigger)
            {
                Send(p.A, c.BodyA, "OnTrigger" + phase, p.B);
                Send(p.B, c.BodyB, "OnTrigger" + phase, p.A);
                return;
            }
            Vector3 va = c.BodyA != null ? c.BodyA.StepVelocity : Vector3.zero, vb = c.BodyB != null ? c.BodyB.StepVelocity : Vector3.zero;
            ContactPoint[] points = new ContactPoint[0];
            Vector3 normal = Vector3.zero;
            if (phase != "Exit")
            {
                // the middle of where the two boxes meet, and the axis they overlap least along
                Bounds a = p.A.bounds, b = p.B.bounds;
                Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
                float least = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                    if (hi[i] - lo[i] < least)
                    {
                        least = hi[i] - lo[i];
                        normal = Vector3.zero;
                        normal[i] = a.center[i] >= b.center[i] ? 1f : -1f;
                    }
                Vector3 at = (lo + hi) * 0.5f;
                // Each collision reports exactly one contact point, at the middle of the overlap
                // box, with a normal on the axis of least overlap. Unity reports the solver's
                // contact points, which are often several.
                points = new[] { new ContactPoint { point = at, normal = normal } };
            }
            Send(p.A, c.BodyA, "OnCollision" + phase, new Collision { m_Collider = p.B, relativeVelocity = vb - va, contacts = points });
            ContactPoint[] flipped = points.Select(x => new ContactPoint { point = x.point, normal = -x.normal }).ToArray();
            Send(p.B, c.BodyB, "OnCollision" + phase, new Collision { m_Collider = p.A, relativeVelocity = va - vb, contacts = flipped });
        }

        /// <summary>To the collider's object and, if elsewhere, its Rigidbody's; not to what is gone or inactive.</summary>
        static void Send(Collider self, Rigidbody body, string message, object arg)
        {
            GameObject go = self.gameObject;
            if (go != null && go.activeInHierarchy) World.SendMessage(go, message, arg, false);
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy) World.SendMessage(body.gameObject, message, arg, false);
        }

        // ---- the mouse ----

        internal static void MouseEvents()
        {
            GameObject hover = null;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) hover = hit.collider.gameObject;
            if (s_Hover != hover)
            {
                if (s_Hover != null) World.SendMessage(s_Hover, "OnMouseExit", null, true);
                s_Hover = hover;
                if (hover != null) World.SendMessage(hover, "OnMouseEnter", null, true);
            }
            if (s_Hover != null) World.SendMessage(s_Hover, "OnMouseOver", null, true);
            if (Input.GetMouseButtonDown(0) && s_Hover != null)
            {
                s_Pressed = s_Hover;
                World.SendMessage(s_Pressed, "OnMouseDown", null, true);
            }
            else if (s_Pressed != null && Input.GetMouseButton(0)) World.SendMessage(s_Pressed, "OnMouseDrag", null, true);
            if (Input.GetMouseButtonUp(0) && s_Pressed != null)
            {
                GameObject pressed = s_Pressed;
                s_Pressed = null;
                World.SendMessage(pressed, "OnMouseUp", null, true);
                if (pressed == s_Hover) World.SendMessage(pressed, "OnMouseUpAsButton", null, true);
            }
        }
    }
}
