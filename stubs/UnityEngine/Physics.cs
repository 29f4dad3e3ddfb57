// Stand-in for Unity's physics (UnityEngine): not the engine, colliders as world boxes and a small rigidbody model.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only three modes exist here; Unity's ForceMode also has VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Collider : Component
    {
        /// <summary>
        /// A collider here is always enabled and the property cannot be set, unlike Unity, where
        /// turning enabled off takes the collider out of physics.
        /// </summary>
        public bool enabled { get; } = true;
        public bool isTrigger;
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.zero;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Box(out Vector3 lo, out Vector3 hi);
                Bounds b = new Bounds();
                b.SetMinMax(lo, hi);
                return b;
            }
        }

        // World AABB of the local box: centre through the transform plus the absolute world half-axes.
        internal void Box(out Vector3 lo, out Vector3 hi)
        {
            Vector3 c = Center, h = Size * 0.5f, w = transform.TransformPoint(c), e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = c;
                a[i] += h[i];
                Vector3 d = transform.TransformPoint(a) - w;
                e += new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z));
            }
            lo = w - e;
            hi = w + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        internal override Vector3 Center => center;
        internal override Vector3 Size
        {
            get
            {
                Vector3 s = Vector3.one * (2 * radius);
                s[direction] = Math.Max(height, 2 * radius);
                return s;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 accel, angAccel;

        /// <summary>
        /// freezeRotation can only be set here; in Unity it can also be read.
        /// </summary>
        public bool freezeRotation
        {
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        /// <summary>
        /// position only reads the transform here; Unity's Rigidbody.position can also be set.
        /// </summary>
        public Vector3 position => transform.position;

        // Force/Acceleration wait for the next step (times its length); Impulse changes the velocity now.
        void Add(ref Vector3 pending, ref Vector3 vel, Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) f /= mass;
            if (mode <= ForceMode.Acceleration) pending += f;
            else vel += f;
        }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => Add(ref accel, ref velocity, f, mode);
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) => Add(ref angAccel, ref angularVelocity, t, mode);

        // Falls off linearly to zero at radius (none beyond), measured to the nearest point of the body's colliders.
        public void AddExplosionForce(float force, Vector3 at, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            float dist = Vector3.Distance(position, at);
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && c.attachedRigidbody == this)
                    dist = Math.Min(dist, Vector3.Distance(c.bounds.ClosestPoint(at), at));
            if (radius > 0 && dist > radius) return;
            Vector3 d = position - at + Vector3.up * upwardsModifier;
            AddForce((d.sqrMagnitude < 1e-8f ? Vector3.up : d.normalized) * (force * (radius > 0 ? 1 - dist / radius : 1)), mode);
        }

        internal Vector3 Free(Vector3 v, int shift)
        {
            for (int i = 0; i < 3; i++)
                if (((int)constraints & (2 << (i + shift))) != 0) v[i] = 0;
            return v;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                angularVelocity += angAccel * dt;
                velocity = Free(velocity, 0) * Mathf.Clamp01(1 - drag * dt);
                angularVelocity = Vector3.ClampMagnitude(Free(angularVelocity, 3) * Mathf.Clamp01(1 - angularDrag * dt), 7);
                transform.position += velocity * dt;
                float a = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (a > 0) transform.rotation = Quaternion.AngleAxis(a, angularVelocity) * transform.rotation;
            }
            accel = angAccel = Vector3.zero;
        }
    }

    /// <summary>
    /// Collision carries only the other collider and body here; Unity's also gives the contact
    /// points and the relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// RaycastHit holds only the collider here; Unity's also reports point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Touch = 0.001f;

        class Pair
        {
            public Collider a, b;
            public bool trigger;
            public int seen;
        }
        static readonly Dictionary<(int, int), Pair> pairs = new Dictionary<(int, int), Pair>();
        static int stamp;

        static Physics()
        {
            Host.OnReset += () => { pairs.Clear(); gravity = new Vector3(0, -9.81f, 0); };
        }

        static bool Dynamic(Rigidbody r) => r != null && !r.isKinematic;

        /// <summary>
        /// Contacts here only push dynamic bodies apart along the axis of least overlap and cancel
        /// their approach speed, with no friction or bounce such as Unity's physic materials give.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.Step(step);
            List<Collider> cs = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) cs.Add(c);
            int n = cs.Count;
            Vector3[] lo = new Vector3[n], hi = new Vector3[n];
            Rigidbody[] rbs = new Rigidbody[n];
            HashSet<int> live = new HashSet<int>();
            for (int i = 0; i < n; i++)
            {
                cs[i].Box(out lo[i], out hi[i]);
                rbs[i] = cs[i].attachedRigidbody;
                live.Add(cs[i].GetInstanceID());
            }
            stamp++;
            List<Action> events = new List<Action>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody ra = rbs[i], rb = rbs[j];
                    Collider a = cs[i], b = cs[j];
                    bool trig = a.isTrigger || b.isTrigger, da = Dynamic(ra), db = Dynamic(rb);
                    if (ra == rb || !trig && !da && !db) continue;
                    int axis = -1;
                    float pen = float.MaxValue, sign = 0;
                    for (int k = 0; k < 3 && pen >= -Touch; k++)
                    {
                        float down = hi[i][k] - lo[j][k], up = hi[j][k] - lo[i][k];
                        float p = Math.Min(down, up);
                        if (p < pen) { pen = p; axis = k; sign = down < up ? -1 : 1; }
                    }
                    if (pen < -Touch) continue;
                    var key = Key(a, b);
                    bool fresh = !pairs.TryGetValue(key, out Pair pair) || pair.trigger != trig;
                    pairs[key] = new Pair { a = a, b = b, trigger = trig, seen = stamp };
                    string what = fresh ? "Enter" : "Stay";
                    if (trig)
                    {
                        events.Add(() => { Send(a, "OnTrigger" + what, b); Send(b, "OnTrigger" + what, a); });
                        continue;
                    }
                    Vector3 n1 = Vector3.zero;
                    n1[axis] = sign;
                    float share = da && db ? 0.5f : 1;
                    if (da) Push(ra, n1, pen * share, lo, hi, rbs);
                    if (db) Push(rb, -n1, pen * share, lo, hi, rbs);
                    events.Add(() =>
                    {
                        Send(a, "OnCollision" + what, new Collision { collider = b, rigidbody = rb });
                        Send(b, "OnCollision" + what, new Collision { collider = a, rigidbody = ra });
                    });
                }
            foreach (var kv in new List<KeyValuePair<(int, int), Pair>>(pairs))
            {
                Pair p = kv.Value;
                if (p.seen == stamp) continue;
                pairs.Remove(kv.Key);
                if (!live.Contains(kv.Key.Item1) || !live.Contains(kv.Key.Item2)) continue;
                if (p.trigger)
                    events.Add(() => { Send(p.a, "OnTriggerExit", p.b); Send(p.b, "OnTriggerExit", p.a); });
                else
                    events.Add(() =>
                    {
                        Send(p.a, "OnCollisionExit", new Collision { collider = p.b, rigidbody = p.b.attachedRigidbody });
                        Send(p.b, "OnCollisionExit", new Collision { collider = p.a, rigidbody = p.a.attachedRigidbody });
                    });
            }
            foreach (Action e in events) e();
        }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        // Moves a dynamic body out along n (free axes only) and drops its speed toward the other side.
        static void Push(Rigidbody r, Vector3 n, float depth, Vector3[] lo, Vector3[] hi, Rigidbody[] rbs)
        {
            if (Vector3.Dot(r.velocity, n) < 0) r.velocity -= Vector3.Project(r.velocity, n);
            if (depth <= 0) return;
            Vector3 d = r.Free(n * depth, 0);
            r.transform.position += d;
            for (int k = 0; k < rbs.Length; k++)
                if (rbs[k] == r) { lo[k] += d; hi[k] += d; }
        }

        static void Send(Collider c, string message, object arg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = c.attachedRigidbody;
            if (r != null && r.gameObject != go) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            bool found = false;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out Vector3 lo, out Vector3 hi);
                float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
                for (int k = 0; k < 3; k++)
                {
                    if (Math.Abs(d[k]) < 1e-8f)
                    {
                        if (o[k] < lo[k] || o[k] > hi[k]) t1 = -1;
                        continue;
                    }
                    float a = (lo[k] - o[k]) / d[k], b = (hi[k] - o[k]) / d[k];
                    if (a > b) (a, b) = (b, a);
                    if (a > t0) t0 = a;
                    t1 = Math.Min(t1, b);
                }
                if (t0 > t1 || t0 < 0 || t0 > maxDistance) continue;
                maxDistance = t0;
                found = true;
                hit = new RaycastHit { collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            return found.ToArray();
        }
    }
}
