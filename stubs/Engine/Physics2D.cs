// Stand-in for the engine's 2D physics: plain rigidbodies that move their transforms, circle and
// box colliders that overlap, and the trigger/collision messages the scripts expect. No gravity,
// no bouncing, no contact forces, no layer matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        public float drag;
        public float angularDrag;
        public float mass = 1f;
        public bool isKinematic;
        [SerializeField] private float _inertia; // 0: use mass

        /// <summary>
        /// Unity works out inertia from the attached colliders' shapes and mass; here, unless set
        /// above zero, it is just the mass, so a body of mass 2 has inertia 2 whatever its size.
        /// </summary>
        public float inertia { get { return _inertia > 0f ? _inertia : mass; } set { _inertia = value; } }

        public void AddForce(Vector2 force)
        {
            if (isKinematic || mass <= 0f) return;
            // The velocity changes at once by force / mass × fixedDeltaTime. For example, a force
            // of (10, 0) on mass 2 with a 0.02 step adds 0.1 to x. Unity instead applies the force
            // during the next simulation step, and its AddForce has an optional ForceMode2D.
            velocity = new Vector2(velocity.x + force.x / mass * Time.fixedDeltaTime,
                                   velocity.y + force.y / mass * Time.fixedDeltaTime);
        }

        public void AddTorque(float torque)
        {
            float i = inertia;
            if (isKinematic || i <= 0f) return;
            angularVelocity += torque / i * Time.fixedDeltaTime * Mathf.Rad2Deg;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        [NonSerialized] internal int physicsId; // pair bookkeeping, not copied

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    /// <summary>
    /// Carries only the two colliders, unlike Unity's Collision2D, which also gives contact points
    /// and relative velocity.
    /// </summary>
    public class Collision2D
    {
        /// <summary>The other collider.</summary>
        public Collider2D collider { get; internal set; }
        /// <summary>This side's collider.</summary>
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    internal static class Physics2DWorld
    {
        // A collider's world shape for one step: centre, axes (u = local x, v = local y) and half
        // extents (box) or radius (circle).
        private sealed class Shape
        {
            public Collider2D col;
            public Rigidbody2D body;
            public bool circle;
            public float cx, cy, ux, uy, hx, hy, r;
        }

        private sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        private static int nextId;
        private static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

        internal static void Step(float dt)
        {
            foreach (var rb in EngineRuntime.Live<Rigidbody2D>().ToList())
                Move(rb, dt);

            var shapes = new List<Shape>();
            foreach (var c in EngineRuntime.Live<Collider2D>().ToList())
            {
                var s = MakeShape(c);
                if (s != null) shapes.Add(s);
            }

            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape p = shapes[i], q = shapes[j];
                    // Any pair with at least one rigidbody is tested, kinematic ones included. So
                    // two kinematic bodies, or a kinematic body and a static collider, get
                    // collision messages here, where Unity by default reports only triggers for
                    // such pairs.
                    if (p.body == null && q.body == null) continue;
                    if (p.body != null && ReferenceEquals(p.body, q.body)) continue;
                    if (!Overlap(p, q)) continue;
                    long key = Key(p.col, q.col);
                    Contact known;
                    now[key] = touching.TryGetValue(key, out known)
                        ? known
                        : new Contact { a = p.col, b = q.col, trigger = p.col.isTrigger || q.col.isTrigger };
                }

            var before = touching;
            touching = new Dictionary<long, Contact>();

            // Ended contacts: an exit only when both colliders are still live.
            foreach (var kv in before)
            {
                if (now.ContainsKey(kv.Key)) continue;
                var ct = kv.Value;
                // Unity, with its default Physics2D.callbacksOnDisable, still sends the exit when
                // a collider is disabled; here that exit is dropped.
                if (Alive(ct.a) && Alive(ct.b))
                    Send(ct, ct.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
            // Begun and continuing contacts.
            foreach (var kv in now)
            {
                var ct = kv.Value;
                if (!Alive(ct.a) || !Alive(ct.b)) continue; // a handler removed it this step
                bool stay = before.ContainsKey(kv.Key);
                touching[kv.Key] = ct;
                if (ct.trigger) Send(ct, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else Send(ct, stay ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
        }

        private static void Move(Rigidbody2D rb, float dt)
        {
            if (rb == null) return;
            if (!rb.isKinematic)
            {
                if (rb.drag > 0f)
                {
                    float k = 1f / (1f + rb.drag * dt);
                    rb.velocity = new Vector2(rb.velocity.x * k, rb.velocity.y * k);
                }
                if (rb.angularDrag > 0f)
                    rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
            }
            var t = rb.transform;
            if (rb.velocity.x != 0f || rb.velocity.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
            }
            if (rb.angularVelocity != 0f)
            {
                Vector3 e = t.eulerAngles;
                t.rotation = Quaternion.Euler(e.x, e.y, e.z + rb.angularVelocity * dt);
            }
        }

        private static Shape MakeShape(Collider2D c)
        {
            if (c == null) return null;
            var t = c.transform;
            Vector3 scale = t.lossyScale;
            float sx = Math.Abs(scale.x), sy = Math.Abs(scale.y);
            float ang = t.eulerAngles.z * (float)(Math.PI / 180.0);
            float cos = (float)Math.Cos(ang), sin = (float)Math.Sin(ang);
            float ox = c.offset.x * scale.x, oy = c.offset.y * scale.y;
            Vector3 pos = t.position;
            var s = new Shape
            {
                col = c, body = c.attachedRigidbody, ux = cos, uy = sin,
                cx = pos.x + ox * cos - oy * sin, cy = pos.y + ox * sin + oy * cos,
            };
            var circle = c as CircleCollider2D;
            var box = c as BoxCollider2D;
            if (circle != null) { s.circle = true; s.r = Math.Abs(circle.radius) * Math.Max(sx, sy); }
            else if (box != null) { s.hx = Math.Abs(box.size.x) * sx / 2f; s.hy = Math.Abs(box.size.y) * sy / 2f; }
            else return null;
            return s;
        }

        private static bool Overlap(Shape p, Shape q)
        {
            float dx = q.cx - p.cx, dy = q.cy - p.cy;
            if (p.circle && q.circle)
            {
                float rr = p.r + q.r;
                return dx * dx + dy * dy < rr * rr;
            }
            if (p.circle) return BoxCircle(q, p);
            if (q.circle) return BoxCircle(p, q);
            // Separating axes: the two local axes of each box.
            return !Separated(p, q, dx, dy, p.ux, p.uy) && !Separated(p, q, dx, dy, -p.uy, p.ux)
                && !Separated(p, q, dx, dy, q.ux, q.uy) && !Separated(p, q, dx, dy, -q.uy, q.ux);
        }

        private static bool Separated(Shape p, Shape q, float dx, float dy, float nx, float ny)
        {
            return Math.Abs(dx * nx + dy * ny) >= Extent(p, nx, ny) + Extent(q, nx, ny);
        }

        private static float Extent(Shape b, float nx, float ny)
        {
            return b.hx * Math.Abs(b.ux * nx + b.uy * ny) + b.hy * Math.Abs(-b.uy * nx + b.ux * ny);
        }

        private static bool BoxCircle(Shape box, Shape circle)
        {
            float dx = circle.cx - box.cx, dy = circle.cy - box.cy;
            float lx = dx * box.ux + dy * box.uy, ly = -dx * box.uy + dy * box.ux; // circle centre in box space
            if (Math.Abs(lx) < box.hx && Math.Abs(ly) < box.hy) return true;
            float ex = lx - Math.Max(-box.hx, Math.Min(box.hx, lx));
            float ey = ly - Math.Max(-box.hy, Math.Min(box.hy, ly));
            return ex * ex + ey * ey < circle.r * circle.r;
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            if (a.physicsId == 0) a.physicsId = ++nextId;
            if (b.physicsId == 0) b.physicsId = ++nextId;
            long x = a.physicsId, y = b.physicsId;
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        private static bool Alive(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        // Each side gets the other collider (or a Collision2D naming it); a parent's rigidbody
        // object hears it too.
        private static void Send(Contact ct, string message)
        {
            SendTo(ct.a, ct.b, message, ct.trigger);
            if (Alive(ct.a) && Alive(ct.b)) SendTo(ct.b, ct.a, message, ct.trigger);
        }

        private static void SendTo(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self };
            var go = self.gameObject;
            var rb = self.attachedRigidbody;
            var rbGo = rb != null ? rb.gameObject : null;
            if (go != null && go.activeInHierarchy)
                go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rbGo != null && !ReferenceEquals(rbGo, go) && rbGo.activeInHierarchy)
                rbGo.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
