// Stand-in for Unity's physics: colliders, Rigidbody, CharacterController and the Physics queries.
// Each fixed step, after FixedUpdate, bodies move by their velocity and the contact messages
// (OnTrigger*, OnCollision*) are sent from the overlap of the colliders' bounds; queries answer from
// the colliders present by their bounds. A body that moves into the side of a solid collider that
// physics does not move bounces off it at the same speed; no friction, rotation or mass response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual Vector3 Extents() { return transform.lossyScale * 0.5f; }
        internal Vector3 Min() { return transform.position - Abs(Extents()); }
        internal Vector3 Max() { return transform.position + Abs(Extents()); }
        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents() { return Vector3.Scale(transform.lossyScale, size) * 0.5f; }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents() { return Vector3.one * radius * Math.Abs(transform.lossyScale.x); }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Extents() { Vector3 s = transform.lossyScale; return new Vector3(radius * s.x, height * 0.5f * s.y, radius * s.z); }
    }
    public class MeshCollider : Collider { }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public class CharacterController : Collider
    {
        public float slopeLimit = 45f, stepOffset = 0.3f, radius = 0.5f, height = 2f;
        public Vector3 velocity { get; private set; }
        internal override Vector3 Extents() { Vector3 s = transform.lossyScale; return new Vector3(radius * s.x, height * 0.5f * s.y, radius * s.z); }
        /// <summary>
        /// Moves by the motion; a downward move stops on the top of a solid collider below, and
        /// then reports CollidedBelow.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            Vector3 start = transform.position;
            transform.position = start + motion;
            CollisionFlags flags = CollisionFlags.None;
            RaycastHit hit;
            Collider below = null;
            if (motion.y <= 0f && Physics.Land(this, start, motion, out hit))
            {
                flags = CollisionFlags.CollidedBelow;
                below = hit.collider;
                Hit(below, motion);
            }
            // The solid colliders it runs into: those it overlaps above its step height.
            float step = Min().y + stepOffset;
            foreach (Collider c in Physics.Overlapping(this))
                if (c != below && !c.isTrigger && c.Max().y > step) Hit(c, motion);
            return flags;
        }

        void Hit(Collider c, Vector3 motion)
        {
            Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = this, collider = c, moveDirection = motion.normalized });
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.TransformDirection(torque) / mass * Time.fixedDeltaTime; }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            Vector3 dir = (d.normalized + Vector3.up * upwardsModifier).normalized;
            AddForce(dir * f, mode);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Collision(Collider other) { collider = other; }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 moveDirection;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>The pair gets no contact messages from now on; in Unity this does not change queries either.</summary>
        public static void IgnoreCollision(Collider a, Collider b) { if (a != null && b != null) ignored.Add(Key(a, b)); }

        internal static void ResetPhysics() { colliders.Clear(); bodies.Clear(); live.Clear(); liveFrame = -1; ignored.Clear(); contacts.Clear(); }

        /// <summary>Every Rigidbody ever added; the destroyed ones are dropped as the step meets them.</summary>
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        class Contact { public Collider a, b; public bool trigger, seen; }

        static long Key(Collider a, Collider b) { return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id; }

        /// <summary>One fixed step: the bodies move, then the contacts that start, last and end are sent.</summary>
        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody b in bodies.ToArray()) Move(b, dt);
            List<Collider> all = All().ToList();
            // Those with a CharacterController or a Rigidbody, found once a step.
            List<Collider> movers = all.Where(c => c is CharacterController || c.attachedRigidbody != null).ToList();
            HashSet<Collider> moving = new HashSet<Collider>(movers);
            foreach (Contact k in contacts.Values) k.seen = false;
            foreach (Collider a in movers)
            {
                foreach (Collider b in all)
                {
                    if (a == b || (moving.Contains(b) && b.id < a.id) || !Apart(a, b) || !Touch(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    long key = Key(a, b);
                    if (!trigger && !Dynamic(a) && !Dynamic(b)) continue;
                    Contact k;
                    if (!contacts.TryGetValue(key, out k)) { contacts[key] = k = new Contact { a = a, b = b, trigger = trigger }; Message(k, "Enter"); }
                    else Message(k, "Stay");
                    k.seen = true;
                }
            }
            foreach (KeyValuePair<long, Contact> k in contacts.Where(p => !p.Value.seen).ToList())
            {
                contacts.Remove(k.Key);
                if (k.Value.trigger) Message(k.Value, "Exit");
            }
        }

        /// <summary>Two colliders that can meet: not parts of one object and not an ignored pair.</summary>
        static bool Apart(Collider a, Collider b)
        {
            return !a.transform.IsChildOf(b.transform) && !b.transform.IsChildOf(a.transform) && !ignored.Contains(Key(a, b));
        }
        static bool Dynamic(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null && !r.isKinematic; }

        static void Message(Contact k, string phase)
        {
            if (k.trigger)
            {
                Engine.Send(k.a.gameObject, "OnTrigger" + phase, k.b);
                Engine.Send(k.b.gameObject, "OnTrigger" + phase, k.a);
            }
            else
            {
                Engine.Send(k.a.gameObject, "OnCollision" + phase, new Collision(k.b));
                Engine.Send(k.b.gameObject, "OnCollision" + phase, new Collision(k.a));
            }
        }

        /// <summary>A body moves by its velocity, gravity added, its frozen axes held; falling, it stops on a solid collider below.</summary>
        static void Move(Rigidbody b, float dt)
        {
            if (b.isKinematic || !b.gameObject.activeInHierarchy) return;
            if (b.useGravity) b.velocity += gravity * dt;
            if (b.drag > 0f) b.velocity *= Mathf.Clamp01(1f - b.drag * dt);
            Vector3 v = b.velocity;
            if ((b.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((b.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            b.velocity = v;
            if (v == Vector3.zero) return;
            Vector3 start = b.transform.position;
            b.transform.position = start + v * dt;
            Collider own = b.GetComponent<Collider>();
            RaycastHit hit;
            if (own == null || own.isTrigger || !own.enabled) return;
            Bounce(b, own);
            if (v.y >= 0f) return;
            if (Land(own, start, v * dt, out hit)) b.velocity = new Vector3(v.x, 0f, v.z);
        }

        /// <summary>
        /// A body inside the side of a solid collider that no physics moves is put back at that side, its
        /// speed into it turned back. Floors and ceilings, the shallowest overlap in height, are the landing's.
        /// </summary>
        static void Bounce(Rigidbody b, Collider own)
        {
            foreach (Collider c in All())
            {
                if (c == own || c.isTrigger || Dynamic(c) || !Apart(own, c) || !Touch(own, c)) continue;
                Vector3 amin = own.Min(), amax = own.Max(), bmin = c.Min(), bmax = c.Max();
                Vector3 depth = new Vector3(Math.Min(amax.x - bmin.x, bmax.x - amin.x), Math.Min(amax.y - bmin.y, bmax.y - amin.y), Math.Min(amax.z - bmin.z, bmax.z - amin.z));
                if (depth.y <= depth.x && depth.y <= depth.z) continue;
                Vector3 p = b.transform.position, v = b.velocity;
                if (depth.x <= depth.z)
                {
                    float side = amax.x - bmin.x < bmax.x - amin.x ? -1f : 1f;
                    p.x += side * depth.x;
                    if (v.x * side < 0f) v.x = -v.x;
                }
                else
                {
                    float side = amax.z - bmin.z < bmax.z - amin.z ? -1f : 1f;
                    p.z += side * depth.z;
                    if (v.z * side < 0f) v.z = -v.z;
                }
                b.transform.position = p;
                b.velocity = v;
            }
        }

        /// <summary>
        /// A downward move from start that reaches the top of a solid collider below stops there:
        /// the mover is set standing on it.
        /// </summary>
        internal static bool Land(Collider self, Vector3 start, Vector3 motion, out RaycastHit hit)
        {
            float half = Math.Abs(self.Extents().y);
            if (!CastBelow(self, start + new Vector3(motion.x, 0f, motion.z), half - motion.y + 0.01f, out hit)) return false;
            Transform t = self.transform;
            t.position = new Vector3(t.position.x, hit.point.y + half, t.position.z);
            return true;
        }

        /// <summary>Bounds that overlap or touch.</summary>
        static bool Touch(Collider a, Collider b)
        {
            const float e = 0.001f;
            Vector3 amin = a.Min(), amax = a.Max(), bmin = b.Min(), bmax = b.Max();
            return amin.x <= bmax.x + e && bmin.x <= amax.x + e && amin.y <= bmax.y + e && bmin.y <= amax.y + e && amin.z <= bmax.z + e && bmin.z <= amax.z + e;
        }

        /// <summary>The enabled colliders on active objects that overlap this one, its own parts and ignored pairs left out.</summary>
        internal static IEnumerable<Collider> Overlapping(Collider self)
        {
            foreach (Collider c in All().ToArray())
                if (c != self && Apart(self, c) && Touch(self, c))
                    yield return c;
        }

        /// <summary>Every collider ever added; the destroyed ones are dropped as queries meet them.</summary>
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Collider> live = new List<Collider>();
        static int liveFrame = -1, liveVersion = -1;

        /// <summary>The enabled colliders of active objects, gathered once a frame and when objects change.</summary>
        static List<Collider> All()
        {
            if (liveFrame != Time.frameCount || liveVersion != Engine.version)
            {
                colliders.RemoveAll(c => c.destroyed);
                live.Clear();
                foreach (Collider c in colliders) if (c.enabled && c.gameObject.activeInHierarchy) live.Add(c);
                liveFrame = Time.frameCount;
                liveVersion = Engine.version;
            }
            return live;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // As in Unity, a collider that holds the ray's origin is not reported.
            return Cast(origin, direction.normalized, radius, maxDistance, c => Inside(origin, c.Min(), c.Max()), out hitInfo);
        }

        /// <summary>The nearest collider along the ray, within the distance, that skip does not pass over.</summary>
        static bool Cast(Vector3 origin, Vector3 d, float radius, float maxDistance, Func<Collider, bool> skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 r = Vector3.one * radius;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in All())
            {
                float t;
                if (skip(c) || !Slab(origin, d, c.Min() - r, c.Max() + r, out t) || t > best) continue;
                best = t; hit = true;
                hitInfo = new RaycastHit { collider = c, point = origin + d * t, distance = t };
            }
            return hit;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = 0f, tmax = float.MaxValue;
            t = 0f;
            return Axis(o.x, d.x, min.x, max.x, ref tmin, ref tmax) && Axis(o.y, d.y, min.y, max.y, ref tmin, ref tmax)
                && Axis(o.z, d.z, min.z, max.z, ref tmin, ref tmax) && (t = tmin) >= 0f;
        }

        static bool Axis(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1E-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
            tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
            return tmin <= tmax;
        }

        internal static bool CastBelow(Collider self, Vector3 origin, float distance, out RaycastHit hitInfo)
        {
            // Another character that holds its origin is no floor: two that walk into each other stay on what is below them.
            return Cast(origin, Vector3.down, 0f, distance, c => c == self || c.isTrigger || c.transform.IsChildOf(self.transform) || ignored.Contains(Key(self, c))
                || (c is CharacterController && Inside(origin, c.Min(), c.Max())), out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in All())
            {
                Vector3 min = c.Min(), max = c.Max();
                Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
