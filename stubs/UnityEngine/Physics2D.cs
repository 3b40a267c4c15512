// Stand-in for UnityEngine's 2D physics: Rigidbody2D moved by velocity, gravity, drag and forces on each fixed
// step; circle, box and polygon colliders that send OnTriggerEnter2D / OnTriggerExit2D and OnCollisionEnter2D
// when they begin or stop to overlap. The only response: a dynamic circle is stopped by a box or polygon without a
// body (a floor), pushed out of it with its velocity into the surface removed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep = 0,
        StartAwake = 1,
        StartAsleep = 2,
    }

    public sealed class Rigidbody2D : Component
    {
        // A body that starts asleep stays where it is until a force or a velocity other than zero wakes it.
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        [NonSerialized] internal bool m_Awake;
        internal Vector2 m_Velocity;
        internal float m_AngularVelocity;
        internal float m_GravityScale = 1;
        internal float m_Mass = 1;
        internal float m_Drag;
        internal float m_AngularDrag = 0.05f;
        internal RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [NonSerialized] internal Vector2 m_Force;
        [NonSerialized] internal float m_Torque;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set
            {
                m_Velocity = value;
                if (value.x != 0 || value.y != 0) m_Awake = true;
            }
        }

        // Degrees per second about z.
        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(0.0001f, value); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    m_Velocity = Vector2.zero;
                    m_AngularVelocity = 0;
                }
            }
        }

        // Dynamic bodies only; Force acts over the next fixed step.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            m_Awake = true;
            if (mode == ForceMode2D.Impulse) m_Velocity = new Vector2(m_Velocity.x + force.x / m_Mass, m_Velocity.y + force.y / m_Mass);
            else m_Force = new Vector2(m_Force.x + force.x, m_Force.y + force.y);
        }

        // Rotational inertia is taken as the mass.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            // Unlike AddForce, this leaves m_Awake unset. A body that starts asleep keeps its
            // torque pending and does not turn until something else wakes it, whereas in Unity
            // adding torque wakes the body.
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / m_Mass * (float)(180 / Math.PI);
            else m_Torque += torque;
        }

        internal void Step(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static) return;
            // m_Awake is only ever set and never cleared, so a body never falls asleep again.
            // Unity lets a resting body sleep unless its sleepMode is NeverSleep.
            if (!m_Awake && sleepMode == RigidbodySleepMode2D.StartAsleep) return;
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                float vx = m_Velocity.x + m_Force.x / m_Mass * dt;
                float vy = m_Velocity.y + (m_Force.y / m_Mass + Physics2DWorld.Gravity * m_GravityScale) * dt;
                float k = 1 / (1 + m_Drag * dt);
                m_Velocity = new Vector2(vx * k, vy * k);
                m_AngularVelocity = (m_AngularVelocity + m_Torque / m_Mass * (float)(180 / Math.PI) * dt) / (1 + m_AngularDrag * dt);
            }
            m_Force = Vector2.zero;
            m_Torque = 0;
            Transform t = transform;
            t.position = t.position + new Vector3(m_Velocity.x * dt, m_Velocity.y * dt, 0);
            if (m_AngularVelocity != 0) t.rotation = Quaternion.Euler(0, 0, m_AngularVelocity * dt) * t.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        internal bool m_IsTrigger;
        internal Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        // The body that moves this collider: on its object or a parent.
        internal Rigidbody2D Body { get { return m_GameObject.GetComponentInParent<Rigidbody2D>(); } }

        public bool OverlapPoint(Vector2 point)
        {
            Physics2DWorld.Shape s = Physics2DWorld.ShapeOf(this);
            return s.points == null
                ? Physics2DWorld.Distance2(s.center, point) <= s.radius * s.radius
                : Physics2DWorld.Inside(point, s.points);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        internal float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        internal Vector2 m_Size = new Vector2(1, 1);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    // Its shape is its points (local, before offset); a unit square until they are set.
    public sealed class PolygonCollider2D : Collider2D
    {
        internal Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }
    }

    public class Collision2D
    {
        internal GameObject m_GameObject;

        // The other body's object (its collider's when it has no body).
        public GameObject gameObject { get { return m_GameObject; } }
    }

    internal static class Physics2DWorld
    {
        /// <summary>
        /// Fixed downward along y. Unity's Physics2D.gravity has this default but can be changed,
        /// and the stub has no such setting.
        /// </summary>
        internal const float Gravity = -9.81f;

        internal struct Shape
        {
            public Vector2 center;
            public float radius;
            public Vector2[] points;  // null for a circle
        }

        struct Pair
        {
            public Collider2D a, b;
            public bool trigger;
        }

        // Pairs by reference (destroyed colliders all compare equal to null).
        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider2D, Collider2D) p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        static readonly PairComparer s_Comparer = new PairComparer();
        static readonly Dictionary<(Collider2D, Collider2D), Pair> s_Touching = new Dictionary<(Collider2D, Collider2D), Pair>(s_Comparer);

        internal static void Reset()
        {
            s_Touching.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Rigidbody2D rb && !rb.m_Destroyed) rb.Step(dt);
                    else if (c is Collider2D col && col.m_Enabled && !col.m_Destroyed) colliders.Add(col);
                }
            }

            int n = colliders.Count;
            Shape[] shapes = new Shape[n];
            Rigidbody2D[] bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = ShapeOf(colliders[i]);
                bodies[i] = colliders[i].Body;
            }

            var now = new Dictionary<(Collider2D, Collider2D), Pair>(s_Comparer);
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody2D ba = bodies[i], bb = bodies[j];
                    if ((object)ba == null && (object)bb == null) continue;
                    if ((object)ba != null && ReferenceEquals(ba, bb)) continue;
                    bool staticA = (object)ba == null || ba.m_BodyType == RigidbodyType2D.Static;
                    bool staticB = (object)bb == null || bb.m_BodyType == RigidbodyType2D.Static;
                    if (staticA && staticB) continue;
                    bool trigger = colliders[i].m_IsTrigger || colliders[j].m_IsTrigger;
                    // Without a trigger, Unity reports contacts only when a dynamic body is involved.
                    if (!trigger && !IsDynamic(ba) && !IsDynamic(bb)) continue;
                    if (!Overlap(shapes[i], shapes[j])) continue;
                    if (!trigger && staticB) Stop(colliders[i], ba, shapes[j]);
                    if (!trigger && staticA) Stop(colliders[j], bb, shapes[i]);
                    now[(colliders[i], colliders[j])] = new Pair { a = colliders[i], b = colliders[j], trigger = trigger };
                }
            }

            List<Pair> began = new List<Pair>(), ended = new List<Pair>();
            foreach (var kv in now)
                if (!s_Touching.ContainsKey(kv.Key)) began.Add(kv.Value);
            foreach (var kv in s_Touching)
                if (!now.ContainsKey(kv.Key)) ended.Add(kv.Value);
            s_Touching.Clear();
            foreach (var kv in now) s_Touching[kv.Key] = kv.Value;

            foreach (Pair p in began)
            {
                if (p.trigger)
                {
                    Notify(p.a, "OnTriggerEnter2D", p.b);
                    Notify(p.b, "OnTriggerEnter2D", p.a);
                }
                else
                {
                    Notify(p.a, "OnCollisionEnter2D", Contact(p.b));
                    Notify(p.b, "OnCollisionEnter2D", Contact(p.a));
                }
            }
            foreach (Pair p in ended)
            {
                // Pairs without a trigger that stop touching are dropped with no message, where
                // Unity sends OnCollisionExit2D, and no Stay messages are sent at all. When either
                // side is destroyed or no longer live, no OnTriggerExit2D goes out either, though
                // Unity by default still sends it when a collider is disabled or destroyed.
                if (!p.trigger || p.a.m_Destroyed || p.b.m_Destroyed) continue;
                if (!p.a.m_GameObject.IsLive || !p.b.m_GameObject.IsLive) continue;
                Notify(p.a, "OnTriggerExit2D", p.b);
                Notify(p.b, "OnTriggerExit2D", p.a);
            }
        }

        // Leaves the circle just inside the surface, so the contact goes on and does not begin again each step.
        const float Slop = 0.001f;

        static void Stop(Collider2D circle, Rigidbody2D body, Shape solid)
        {
            if (!IsDynamic(body) || !(circle is CircleCollider2D) || solid.points == null || solid.points.Length == 0) return;
            Shape ball = ShapeOf(circle);
            Vector2 c = ball.center, closest = c;
            float best = float.MaxValue;
            for (int i = 0; i < solid.points.Length; i++)
            {
                Vector2 q = ClosestOnSegment(c, solid.points[i], solid.points[(i + 1) % solid.points.Length]);
                float d2 = Distance2(c, q);
                if (d2 < best) { best = d2; closest = q; }
            }
            float dist = (float)Math.Sqrt(best);
            if (dist == 0) return;
            bool inside = Inside(c, solid.points);
            Vector2 n = new Vector2((c.x - closest.x) / dist, (c.y - closest.y) / dist);
            if (inside) n = new Vector2(-n.x, -n.y);
            float depth = (inside ? ball.radius + dist : ball.radius - dist) - Slop;
            if (depth > 0) body.transform.position = body.transform.position + new Vector3(n.x * depth, n.y * depth, 0);
            float into = body.m_Velocity.x * n.x + body.m_Velocity.y * n.y;
            if (into < 0) body.m_Velocity = new Vector2(body.m_Velocity.x - into * n.x, body.m_Velocity.y - into * n.y);
        }

        static bool IsDynamic(Rigidbody2D rb)
        {
            return (object)rb != null && rb.m_BodyType == RigidbodyType2D.Dynamic;
        }

        static Collision2D Contact(Collider2D other)
        {
            Rigidbody2D rb = other.Body;
            return new Collision2D { m_GameObject = (object)rb != null ? rb.m_GameObject : other.m_GameObject };
        }

        // To the collider's object, and to its body's object when that is another one.
        static void Notify(Collider2D self, string message, object arg)
        {
            if (self.m_Destroyed || !self.m_GameObject.IsLive) return;
            GameObject go = self.m_GameObject;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Destroyed) Engine.Send(mb, message, arg);
            Rigidbody2D rb = self.Body;
            if ((object)rb != null && !ReferenceEquals(rb.m_GameObject, go) && rb.m_GameObject.IsLive)
                foreach (Component c in rb.m_GameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Destroyed) Engine.Send(mb, message, arg);
        }

        // World shape: the transform's position, scale and rotation applied to the collider's local shape.
        internal static Shape ShapeOf(Collider2D c)
        {
            Transform t = c.transform;
            if (c is CircleCollider2D circle)
            {
                Vector3 s = t.lossyScale;
                return new Shape { center = t.TransformPoint(c.m_Offset), radius = circle.m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
            }
            Vector2[] local;
            if (c is BoxCollider2D box)
            {
                float hx = box.m_Size.x / 2, hy = box.m_Size.y / 2;
                local = new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
            }
            else if (c is PolygonCollider2D poly) local = poly.m_Points;
            else local = new Vector2[0];
            Vector2[] world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++)
                world[i] = t.TransformPoint(new Vector3(local[i].x + c.m_Offset.x, local[i].y + c.m_Offset.y, 0));
            return new Shape { center = t.TransformPoint(c.m_Offset), points = world };
        }

        internal static float Distance2(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return dx * dx + dy * dy;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.points == null && b.points == null)
                return Distance2(a.center, b.center) < (a.radius + b.radius) * (a.radius + b.radius);
            if (a.points == null) return CirclePolygon(a, b.points);
            if (b.points == null) return CirclePolygon(b, a.points);
            return PolygonPolygon(a.points, b.points);
        }

        static bool CirclePolygon(Shape circle, Vector2[] poly)
        {
            if (poly.Length == 0) return false;
            if (Inside(circle.center, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
                if (SegmentDistance2(circle.center, poly[i], poly[(i + 1) % poly.Length]) < circle.radius * circle.radius) return true;
            return false;
        }

        // Concave shapes too: edges crossing, or one inside the other.
        static bool PolygonPolygon(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            for (int i = 0; i < a.Length; i++)
                for (int j = 0; j < b.Length; j++)
                    if (SegmentsCross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
            return Inside(a[0], b) || Inside(b[0], a);
        }

        // Even-odd rule.
        internal static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        static float SegmentDistance2(Vector2 p, Vector2 a, Vector2 b)
        {
            return Distance2(p, ClosestOnSegment(p, a, b));
        }

        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            float len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : Mathf.Clamp(((p.x - a.x) * dx + (p.y - a.y) * dy) / len, 0, 1);
            return new Vector2(a.x + t * dx, a.y + t * dy);
        }

        static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        }

        static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2), d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }
    }
}
