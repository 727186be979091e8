// Stand-in for UnityEngine 2D physics: Rigidbody2D, Collider2D (+Box/Circle/Polygon/Edge), Collision2D, ContactPoint2D,
// Physics2D. Nothing is simulated: bodies hold their values (AddForce changes velocity by force/mass for Force mode,
// for hosts that want it). Contacts reach scripts only when the host, standing in for the physics engine, calls
// SendMessage("OnCollisionEnter2D", new Collision2D(...)) or SendMessage("OnTriggerEnter2D", collider).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float inertia = 1f;
        public bool simulated = true;
        public bool freezeRotation;
        public bool useAutoMass;
        public Vector2 centerOfMass;
        public RigidbodyConstraints2D constraints;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public PhysicsMaterial2D sharedMaterial;
        bool m_Sleeping;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }
        public Vector2 worldCenterOfMass { get { return position + centerOfMass; } }

        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public bool IsAwake() { return !m_Sleeping; }
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
            m_Sleeping = false;
        }
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { AddForce(force, mode); }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || inertia <= 0) return;
            angularVelocity += mode == ForceMode2D.Impulse ? torque / inertia : torque / inertia * Time.fixedDeltaTime;
        }
        public void AddRelativeForce(Vector2 relativeForce) { AddForce(transform.TransformDirection(relativeForce)); }
        public bool IsTouching(Collider2D collider) { return false; }
        public Vector2 GetPoint(Vector2 point) { return transform.InverseTransformPoint(point); }
        public Vector2 GetRelativePoint(Vector2 relativePoint) { return transform.TransformPoint(relativePoint); }
        public Vector2 GetPointVelocity(Vector2 point) { return velocity; }
    }

    /// <summary>Bounds: centre = transform position (+offset), size = |lossyScale| times the shape's size.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public float density = 1f;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>Local size of the shape before scaling (a box's size, a circle's diameter).</summary>
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                Vector2 ls = LocalSize;
                Vector3 c = t.TransformPoint(offset);
                return new Bounds(c, new Vector3(Math.Abs(s.x * ls.x), Math.Abs(s.y * ls.y), 0f));
            }
        }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return b.Contains(new Vector3(point.x, point.y, b.center.z)); }
        public bool IsTouching(Collider2D collider) { return bounds.Intersects(collider.bounds); }
        public Vector2 ClosestPoint(Vector2 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;
        internal override Vector2 LocalSize { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2f, radius * 2f); } }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        internal override Vector2 LocalSize { get { return size; } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public int pathCount { get { return 1; } set { } }
        public Vector2[] GetPath(int index) { return points; }
        public void SetPath(int index, Vector2[] points) { this.points = points; }
        internal override Vector2 LocalSize
        {
            get
            {
                if (points == null || points.Length == 0) return Vector2.zero;
                Vector2 mn = points[0], mx = points[0];
                foreach (Vector2 p in points) { mn = Vector2.Min(mn, p); mx = Vector2.Max(mx, p); }
                return mx - mn;
            }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float separation { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        public Vector2 relativeVelocity { get; set; }
    }

    /// <summary>Built by the host to send OnCollisionEnter2D/Stay2D/Exit2D messages.</summary>
    public class Collision2D
    {
        public Collision2D() { }
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
        }
        /// <summary>The other object's collider (the one hit).</summary>
        public Collider2D collider { get; set; }
        /// <summary>This object's own collider.</summary>
        public Collider2D otherCollider { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public bool enabled { get; set; } = true;
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public int contactCount { get { return contacts.Length; } }
        public ContactPoint2D GetContact(int index) { return contacts[index]; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Queries work on collider bounds (axis-aligned); there is no simulation.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;

        static IEnumerable<Collider2D> Colliders()
        {
            foreach (object o in Engine.FindObjects(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled && (queriesHitTriggers || !c.isTrigger)) yield return c;
            }
        }
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D c in Colliders()) if (c.OverlapPoint(point)) return c;
            return null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in Colliders()) if (c.OverlapPoint(point)) r.Add(c);
            return r.ToArray();
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            foreach (Collider2D c in Colliders())
                if (((Vector2)c.bounds.ClosestPoint(new Vector3(point.x, point.y, c.bounds.center.z)) - point).sqrMagnitude <= radius * radius) return c;
            return null;
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Colliders())
            {
                Bounds b = c.bounds;
                float t0 = 0f, t1 = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
                if (t0 < bestT) { bestT = t0; best = new RaycastHit2D { collider = c, point = origin + d * t0, distance = t0, fraction = float.IsInfinity(distance) ? 0 : t0 / distance }; }
            }
            return best;
        }
        static bool Slab(float o, float d, float mn, float mx, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= mn && o <= mx;
            float a = (mn - o) / d, b = (mx - o) / d;
            if (a > b) { float t = a; a = b; b = t; }
            t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
        public static void IgnoreCollision(Collider2D a, Collider2D b) { }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) { }
        public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
        public static bool Simulate(float step) { return false; }
    }
}
