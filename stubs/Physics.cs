// Stand-in for the Unity engine, written from what the game's scripts call: plain 3D raycasts and bodies,
// and a small 2D physics step (boxes and circles, pushing bodies out of solid contacts, trigger and collision messages).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        [NonSerialized] internal Vector3 force;
        public void AddForce(Vector3 f) => force += f;
        /// <summary>
        /// The mode argument is ignored and ForceMode holds only Impulse here, while Unity's
        /// AddForce with a mode also offers Force, Acceleration and VelocityChange, each applied
        /// its own way.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode) => velocity += f / mass;   // Impulse: at once
    }

    public enum ForceMode { Impulse }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        /// <summary>
        /// Only SphereColliders can be hit here, where Unity's Raycast also hits boxes, capsules,
        /// meshes and other collider types; this RaycastHit also carries only the collider, where
        /// Unity's gives point, normal and distance too.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in World.Live<Collider>())
            {
                float d = Hit(c, ray);
                if (d >= 0 && d <= best) { best = d; hitInfo = new RaycastHit { collider = c }; }
            }
            return hitInfo.collider != null;
        }

        static float Hit(Collider c, Ray ray)
        {
            var t = c.transform;
            if (c is SphereCollider s)
            {
                var ls = t.lossyScale;
                float r = s.radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Max(Mathf.Abs(ls.y), Mathf.Abs(ls.z)));
                var oc = ray.origin - t.position;
                float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
                if (disc < 0) return -1;
                float near = -b - Mathf.Sqrt(disc);
                return q > 0 && near >= 0 ? near : -1;
            }
            return -1;
        }

        /// <summary>
        /// No gravity and no 3D contacts here: bodies move only by their forces and velocity,
        /// whereas Unity pulls rigidbodies with gravity by default and resolves their collisions.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var rb in World.Live<Rigidbody>())
            {
                rb.velocity += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
            }
        }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force;
        public void AddForce(Vector2 f) => force += f;
        internal bool Frozen => constraints == RigidbodyConstraints2D.FreezeAll;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        internal ContactPoint2D contact;
        /// <summary>
        /// The index is ignored and every call returns the one stored contact, where Unity keeps an
        /// entry for each contact point.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    public static class Physics2D
    {
        /// A collider's shape in the world's xy plane: a rotated box (half extents along ax, ay) or a circle.
        sealed class Shape
        {
            public Collider2D c;
            public Rigidbody2D body;
            public Vector2 center, ax, ay;
            public float hx, hy, radius, z;
            public bool circle;
            public Vector2 min, max;
        }

        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        static GameObject hovered;
        static List<Shape> shapes = new List<Shape>();

        /// <summary>
        /// There is no third argument here: Unity's IgnoreCollision takes an ignore flag that can
        /// turn a pair back on, while this stub only lifts a pair through Clear.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
            shapes.Clear();
            hovered = null;
        }

        static Rigidbody2D BodyOf(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        static Shape Make(Collider2D c)
        {
            c.transform.Pose(out var p, out var r, out var ls);
            var s = new Shape { c = c, center = p, z = p.z, ax = ((Vector2)(r * Vector3.right)).normalized };
            s.ay = new Vector2(-s.ax.y, s.ax.x);
            if (c is CircleCollider2D circle)
            {
                s.circle = true;
                s.radius = circle.radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Abs(ls.y));
                s.min = s.center - Vector2.one * s.radius;
                s.max = s.center + Vector2.one * s.radius;
            }
            else
            {
                var size = ((BoxCollider2D)c).size;
                s.hx = size.x * Mathf.Abs(ls.x) / 2;
                s.hy = size.y * Mathf.Abs(ls.y) / 2;
                float ex = Mathf.Abs(s.ax.x) * s.hx + Mathf.Abs(s.ay.x) * s.hy, ey = Mathf.Abs(s.ax.y) * s.hx + Mathf.Abs(s.ay.y) * s.hy;
                s.min = s.center - new Vector2(ex, ey);
                s.max = s.center + new Vector2(ex, ey);
            }
            return s;
        }

        static bool Inside(Shape s, Vector2 p)
        {
            var d = p - s.center;
            return s.circle ? d.sqrMagnitude <= s.radius * s.radius
                : Mathf.Abs(Vector2.Dot(d, s.ax)) <= s.hx && Mathf.Abs(Vector2.Dot(d, s.ay)) <= s.hy;
        }

        /// Overlap of a and b: the normal points from b toward a, depth is how far a must move along it to separate.
        static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = 0;
            if (a.circle && b.circle)
            {
                var d = a.center - b.center;
                float dist = d.magnitude;
                depth = a.radius + b.radius - dist;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                return depth > 0;
            }
            if (a.circle || b.circle)
            {
                Shape box = a.circle ? b : a, round = a.circle ? a : b;
                var d = round.center - box.center;
                float lx = Vector2.Dot(d, box.ax), ly = Vector2.Dot(d, box.ay);
                float cx = Mathf.Clamp(lx, -box.hx, box.hx), cy = Mathf.Clamp(ly, -box.hy, box.hy);
                Vector2 n;
                if (cx == lx && cy == ly)
                {
                    float px = box.hx - Mathf.Abs(lx), py = box.hy - Mathf.Abs(ly);
                    n = px < py ? box.ax * (lx < 0 ? -1 : 1) : box.ay * (ly < 0 ? -1 : 1);
                    depth = Mathf.Min(px, py) + round.radius;
                }
                else
                {
                    var off = d - (box.ax * cx + box.ay * cy);
                    float dist = off.magnitude;
                    depth = round.radius - dist;
                    n = off / dist;
                }
                normal = a.circle ? n : -n;
                return depth > 0;
            }
            depth = float.MaxValue;
            foreach (var axis in new[] { a.ax, a.ay, b.ax, b.ay })
            {
                float ra = a.hx * Mathf.Abs(Vector2.Dot(a.ax, axis)) + a.hy * Mathf.Abs(Vector2.Dot(a.ay, axis));
                float rb = b.hx * Mathf.Abs(Vector2.Dot(b.ax, axis)) + b.hy * Mathf.Abs(Vector2.Dot(b.ay, axis));
                float dist = Vector2.Dot(a.center - b.center, axis), o = ra + rb - Mathf.Abs(dist);
                if (o <= 0) return false;
                if (o < depth) { depth = o; normal = dist < 0 ? -axis : axis; }
            }
            return true;
        }

        /// <summary>
        /// Unlike Unity, no gravity is applied to 2D bodies here, and constraints only take effect
        /// when they equal FreezeAll; Unity also freezes single axes or rotation.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var rb in World.Live<Rigidbody2D>())
            {
                if (rb.Frozen) { rb.velocity = Vector2.zero; rb.force = Vector2.zero; continue; }
                rb.velocity += rb.force / rb.mass * dt;
                rb.velocity *= 1f / (1f + rb.drag * dt);
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            shapes = World.Live<Collider2D>().Select(Make).ToList();
            foreach (var s in shapes) s.body = BodyOf(s.c.transform);
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var events = new List<((Collider2D, Collider2D) key, Shape a, Shape b, bool trigger, Vector2 normal)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                var a = shapes[i];
                if (a.body == null) continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    var b = shapes[j];
                    if (j == i || (b.body != null && j < i)) continue;
                    if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y) continue;
                    if (b.body == a.body || ignored.Contains((a.c, b.c))) continue;
                    if (!Overlap(a, b, out var n, out var depth)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger) Separate(a, b, n, depth);
                    var key = a.c.GetHashCode() < b.c.GetHashCode() ? (a.c, b.c) : (b.c, a.c);
                    if (now.ContainsKey(key)) continue;
                    now[key] = trigger;
                    events.Add((key, a, b, trigger, n));
                }
            }

            foreach (var (key, a, b, trigger, n) in events)
            {
                bool was = touching.ContainsKey(key);
                if (trigger)
                {
                    Send(a.c, b.c, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", null);
                    Send(b.c, a.c, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", null);
                }
                else if (!was)
                {
                    // Only OnCollisionEnter2D is sent for solid contacts; Unity also sends
                    // OnCollisionStay2D and OnCollisionExit2D, which this stub never does.
                    Send(a.c, b.c, "OnCollisionEnter2D", new ContactPoint2D { normal = n });
                    Send(b.c, a.c, "OnCollisionEnter2D", new ContactPoint2D { normal = -n });
                }
            }
            foreach (var pair in touching)
                if (pair.Value && !now.ContainsKey(pair.Key))
                {
                    Send(pair.Key.Item1, pair.Key.Item2, "OnTriggerExit2D", null);
                    Send(pair.Key.Item2, pair.Key.Item1, "OnTriggerExit2D", null);
                }
            touching = now;
        }

        static void Separate(Shape a, Shape b, Vector2 n, float depth)
        {
            bool moveA = !a.body.Frozen, moveB = b.body != null && !b.body.Frozen;
            if (!moveA && !moveB) return;
            float share = moveA && moveB ? 0.5f : 1f;
            if (moveA) Push(a, n * depth * share, n);
            if (moveB) Push(b, -n * depth * share, -n);
        }

        static void Push(Shape s, Vector2 by, Vector2 n)
        {
            s.body.transform.position += (Vector3)by;
            float into = Vector2.Dot(s.body.velocity, n);
            if (into < 0)
            {
                // The push stops the motion into the surface; friction (Unity's default 0.4) takes from the sliding.
                var v = s.body.velocity - n * into;
                var slide = v - n * Vector2.Dot(v, n);
                float speed = slide.magnitude;
                s.body.velocity = speed > 0 ? v - slide / speed * Mathf.Min(speed, -into * 0.4f) : v;
            }
            var moved = Make(s.c);
            s.center = moved.center; s.min = moved.min; s.max = moved.max;
        }

        static void Send(Collider2D to, Collider2D other, string message, ContactPoint2D? contact)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            object arg = contact.HasValue ? new Collision2D { gameObject = other.gameObject, contact = contact.Value } : (object)other;
            Messages.Send(to.gameObject, message, arg);
        }

        /// OnMouseEnter / OnMouseExit for the collider under the mouse's world point (nearest the camera, then smallest),
        /// among the shapes of this frame's physics step.
        internal static void MouseOver()
        {
            // Only OnMouseEnter and OnMouseExit are sent here, where Unity also sends OnMouseOver
            // each frame while the pointer stays over a collider.
            var cam = Camera.main;
            GameObject top = null;
            if (cam != null)
            {
                Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
                float camZ = cam.transform.position.z, bestZ = float.MaxValue, bestArea = float.MaxValue;
                foreach (var s in shapes)
                {
                    if (s.z <= camZ || s.c.destroyed || !Inside(s, p)) continue;
                    float area = s.circle ? s.radius * s.radius * Mathf.PI : s.hx * s.hy * 4;
                    if (s.z < bestZ || (s.z == bestZ && area < bestArea)) { top = s.c.gameObject; bestZ = s.z; bestArea = area; }
                }
            }
            if (top == hovered) return;
            if (hovered != null && !hovered.destroyed) Messages.Send(hovered, "OnMouseExit", null);
            hovered = top;
            if (top != null) Messages.Send(top, "OnMouseEnter", null);
        }
    }
}
