// Stand-in for Unity's 2D physics, plain: box colliders, bodies under gravity with forces and
// torque, fixed joints, dynamic bodies stopped by all other solid colliders, moved out of each
// other, carried and pushed by moving ones, slowed by friction where they rest, rolling, trigger
// enter and exit messages and raycasts against collider bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public bool freezeRotation;

        internal Vector2 _force;
        internal float _torque;

        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void AddForce(Vector2 force) { _force += force; }

        public void AddTorque(float torque) { _torque += torque; }

        /// <summary>
        /// From the body's own box, or a unit box when it has none.
        /// </summary>
        internal float inertia
        {
            get
            {
                BoxCollider2D box = GetComponent<BoxCollider2D>();
                Vector3 s = box != null ? box.bounds.size : Vector3.one;
                return Math.Max(mass * (s.x * s.x + s.y * s.y) / 12f, 1e-4f);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Joint2D : Behaviour
    {
        private Rigidbody2D _connectedBody;
        internal Vector3 _offset;

        /// <summary>
        /// The connected body is kept at the offset it has from this body when it is connected.
        /// </summary>
        public Rigidbody2D connectedBody
        {
            get { return _connectedBody; }
            set
            {
                _connectedBody = value;
                if (value != null) _offset = value.transform.position - transform.position;
            }
        }
    }

    public class AnchoredJoint2D : Joint2D { }

    public class FixedJoint2D : AnchoredJoint2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public float fraction;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private const float EPSILON = 1e-4f;
        private const float CONTACT = 0.005f;
        private const float FRICTION = 0.4f;

        public static Vector2 gravity = new Vector2(0, -9.81f);

        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        private static Dictionary<Collider2D, Bounds> _last = new Dictionary<Collider2D, Bounds>();
        private static readonly int[] _ignoredLayers = new int[32];

        /// <summary>
        /// The project's layer collision settings: solid colliders on the two layers pass through
        /// each other.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            _ignoredLayers[layer1] = ignore ? _ignoredLayers[layer1] | 1 << layer2 : _ignoredLayers[layer1] & ~(1 << layer2);
            _ignoredLayers[layer2] = ignore ? _ignoredLayers[layer2] | 1 << layer1 : _ignoredLayers[layer2] & ~(1 << layer1);
        }

        private static bool Collide(Collider2D a, Collider2D b) => (_ignoredLayers[a.gameObject.layer] & 1 << b.gameObject.layer) == 0;

        /// <summary>
        /// The nearest collider on the layers of the mask that the ray meets within distance,
        /// triggers included; a ray that starts inside a collider hits it with fraction 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 dir = direction.magnitude > 0 ? direction / direction.magnitude : direction;
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float t = RayBox(origin, dir, b.min, b.max);
                if (t < 0 || t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t, fraction = distance > 0 ? t / distance : 0 };
            }
            return best;
        }

        private static float RayBox(Vector2 o, Vector2 d, Vector3 min, Vector3 max)
        {
            float tMin = 0, tMax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return -1;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            // A ray that only touches a face, or leaves from it, misses: a resting body keeps a
            // contact gap, as in Unity.
            return tMax <= EPSILON ? -1 : tMin;
        }

        private static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> list = Engine.Live<Collider2D>();
            list.RemoveAll(c => !c.enabled || !c.gameObject.activeInHierarchy);
            return list;
        }

        /// <summary>
        /// One fixed step: forces and gravity; groups held by a kinematic member move with it;
        /// what moved since the last step without being moved here (kinematic bodies, colliders
        /// moved through their transform) carries the dynamic bodies resting on it and pushes those
        /// it moved into; dynamic bodies, lowest first, then leave the dynamic bodies they overlap
        /// and move, slowed by friction where they rest and stopped by the solid colliders of
        /// everything else, carrying what rests on them; joints, then trigger enter and exit
        /// messages.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>();
            bodies.RemoveAll(b => !b.gameObject.activeInHierarchy);

            foreach (Rigidbody2D b in bodies)
            {
                if (!b.isKinematic)
                {
                    b.velocity += (gravity * b.gravityScale + b._force / b.mass) * dt;
                    b.velocity *= 1f / (1f + b.drag * dt);
                    b.angularVelocity += b._torque / b.inertia * dt * Mathf.Rad2Deg;
                    b.angularVelocity *= 1f / (1f + b.angularDrag * dt);
                }
                if (b.freezeRotation) b.angularVelocity = 0;
                b._force = Vector2.zero;
                b._torque = 0;
            }

            List<List<Rigidbody2D>> dynamics = new List<List<Rigidbody2D>>();
            foreach (List<Rigidbody2D> group in Groups(bodies))
            {
                Rigidbody2D anchor = group.Find(b => b.isKinematic);
                if (anchor == null)
                {
                    dynamics.Add(group);
                    continue;
                }
                foreach (Rigidbody2D b in group)
                {
                    if (!b.isKinematic) b.velocity = anchor.velocity;
                    b.transform.position += (Vector3)(b.velocity * dt);
                }
            }

            List<Collider2D> solids = ActiveColliders().FindAll(c => !c.isTrigger);
            Dictionary<List<Rigidbody2D>, List<Collider2D>> owned = new Dictionary<List<Rigidbody2D>, List<Collider2D>>();
            HashSet<Collider2D> ownedByDynamic = new HashSet<Collider2D>();
            foreach (List<Rigidbody2D> group in dynamics)
            {
                owned[group] = solids.FindAll(c => group.Contains(c.attachedRigidbody));
                ownedByDynamic.UnionWith(owned[group]);
            }
            List<Mover> movers = new List<Mover>();
            foreach (Collider2D c in solids)
            {
                if (_last.TryGetValue(c, out Bounds before) && before.center != c.bounds.center && !ownedByDynamic.Contains(c))
                    movers.Add(new Mover { collider = c, before = before, delta = c.bounds.center - before.center, pushes = true });
            }
            dynamics.Sort((a, b) => Bottom(owned[a]).CompareTo(Bottom(owned[b])));

            foreach (List<Rigidbody2D> group in dynamics)
            {
                List<Collider2D> own = owned[group];
                List<Collider2D> others = solids.FindAll(c => !own.Contains(c));
                List<Bounds> start = own.ConvertAll(c => c.bounds);
                Vector3 from = group[0].transform.position;

                Mover carrier = movers.Find(m => !own.Contains(m.collider) && own.Exists(c => Collide(c, m.collider)) && RestsOn(start, m.before));
                if (carrier != null) Shift(group, own, others.FindAll(c => c != carrier.collider), carrier.delta);
                foreach (Mover m in movers)
                {
                    if (!m.pushes) continue;
                    Bounds mb = m.collider.bounds;
                    Collider2D hit = own.Find(c => Collide(c, m.collider) && Overlap(c.bounds, mb, Vector3.zero) && !Overlap(c.bounds, m.before, Vector3.zero));
                    if (hit == null) continue;
                    Bounds a = hit.bounds;
                    Vector3 push = Math.Abs(m.delta.x) >= Math.Abs(m.delta.y)
                        ? new Vector3(m.delta.x > 0 ? mb.max.x - a.min.x + CONTACT : mb.min.x - a.max.x - CONTACT, 0, 0)
                        : new Vector3(0, m.delta.y > 0 ? mb.max.y - a.min.y + CONTACT : mb.min.y - a.max.y - CONTACT, 0);
                    // Squeezed against another collider, the body stays where it is.
                    Shift(group, own, others.FindAll(c => c != m.collider), push);
                }

                // A body that overlaps another dynamic body is moved out of it the shorter way.
                foreach (Collider2D c in own)
                {
                    foreach (Collider2D s in ownedByDynamic)
                    {
                        if (own.Contains(s) || !Collide(c, s) || !Overlap(c.bounds, s.bounds, Vector3.zero)) continue;
                        Shift(group, own, others.FindAll(o => o != s), OutOf(c.bounds, s.bounds));
                    }
                }

                float mass = 0;
                Vector2 p = Vector2.zero;
                foreach (Rigidbody2D b in group)
                {
                    mass += b.mass;
                    p += b.velocity * b.mass;
                }
                Vector2 v = p / mass;

                // Resting on a collider, the body loses sideways speed (relative to it: what carries
                // the body moved it already) by friction.
                List<Bounds> now = own.ConvertAll(c => c.bounds);
                if (others.Exists(o => own.Exists(c => Collide(c, o)) && RestsOn(now, o.bounds)))
                    v.x = Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) + FRICTION * gravity.y * dt);

                foreach (Rigidbody2D b in group)
                {
                    BoxCollider2D wheel = b.GetComponent<BoxCollider2D>();
                    if (b.freezeRotation || b.angularVelocity == 0 || wheel == null || wheel.isTrigger) continue;
                    float probe = -CONTACT - EPSILON * 10;
                    if (Blocked(new List<Collider2D> { wheel }, others, 1, probe) != probe)
                        v.x = -b.angularVelocity * Mathf.Deg2Rad * wheel.bounds.extents.y;
                }

                float dx = Blocked(own, others, 0, v.x * dt);
                if (dx != v.x * dt) v.x = 0;
                Move(group, new Vector3(dx, 0, 0));
                float dy = Blocked(own, others, 1, v.y * dt);
                if (dy != v.y * dt) v.y = 0;
                Move(group, new Vector3(0, dy, 0));

                foreach (Rigidbody2D b in group)
                {
                    b.velocity = v;
                    if (b.angularVelocity != 0 && b.transform.childCount == 0) b.transform.Rotate(0, 0, b.angularVelocity * dt);
                }

                Vector3 moved = group[0].transform.position - from;
                if (moved == Vector3.zero) continue;
                for (int i = 0; i < own.Count; i++) movers.Add(new Mover { collider = own[i], before = start[i], delta = moved });
            }

            foreach (FixedJoint2D joint in Engine.Live<FixedJoint2D>())
            {
                if (joint.connectedBody != null && joint.enabled && joint.gameObject.activeInHierarchy)
                    joint.connectedBody.transform.position = joint.transform.position + joint._offset;
            }

            List<Collider2D> colliders = ActiveColliders();
            _last.Clear();
            foreach (Collider2D c in colliders)
            {
                if (!c.isTrigger) _last[c] = c.bounds;
            }
            Triggers(colliders);
        }

        /// <summary>
        /// A solid collider that moved by delta since its bounds were before; only what moved
        /// without the physics moving it pushes.
        /// </summary>
        private class Mover
        {
            public Collider2D collider;
            public Bounds before;
            public Vector3 delta;
            public bool pushes;
        }

        /// <summary>
        /// The shorter of the four moves that take box a out of box b, with the contact gap.
        /// </summary>
        private static Vector3 OutOf(Bounds a, Bounds b)
        {
            Vector3[] moves =
            {
                new Vector3(b.max.x - a.min.x + CONTACT, 0, 0), new Vector3(b.min.x - a.max.x - CONTACT, 0, 0),
                new Vector3(0, b.max.y - a.min.y + CONTACT, 0), new Vector3(0, b.min.y - a.max.y - CONTACT, 0),
            };
            Vector3 best = moves[0];
            foreach (Vector3 m in moves) if (m.magnitude < best.magnitude) best = m;
            return best;
        }

        private static float Bottom(List<Collider2D> own)
        {
            float y = float.MaxValue;
            foreach (Collider2D c in own) y = Math.Min(y, c.bounds.min.y);
            return y;
        }

        /// <summary>
        /// One of the boxes stands on the top of the other, within the contact gap.
        /// </summary>
        private static bool RestsOn(List<Bounds> own, Bounds b)
        {
            return own.Exists(a => a.min.y - b.max.y > -EPSILON && a.min.y - b.max.y < CONTACT * 2
                && a.min.x < b.max.x - EPSILON && a.max.x > b.min.x + EPSILON);
        }

        /// <summary>
        /// Moves the group by delta, each axis as far as the other colliders let it.
        /// </summary>
        private static void Shift(List<Rigidbody2D> group, List<Collider2D> own, List<Collider2D> others, Vector3 delta)
        {
            Move(group, new Vector3(Blocked(own, others, 0, delta.x), 0, 0));
            Move(group, new Vector3(0, Blocked(own, others, 1, delta.y), 0));
        }

        private static void Move(List<Rigidbody2D> group, Vector3 delta)
        {
            if (delta.x == 0 && delta.y == 0) return;
            foreach (Rigidbody2D b in group) b.transform.position += delta;
        }

        /// <summary>
        /// How far the colliders can move along the axis before they come within the contact gap
        /// of another collider (a resting body keeps that gap, as in Unity); those that already
        /// overlap one, or whose layers do not collide, do not stop them.
        /// </summary>
        private static float Blocked(List<Collider2D> own, List<Collider2D> others, int axis, float move)
        {
            if (move == 0) return 0;
            foreach (Collider2D c in own)
            {
                Bounds a = c.bounds;
                foreach (Collider2D s in others)
                {
                    Bounds b = s.bounds;
                    if (!Collide(c, s) || Overlap(a, b, Vector3.zero)) continue;
                    Vector3 shift = axis == 0 ? new Vector3(move + Math.Sign(move) * CONTACT, 0, 0) : new Vector3(0, move + Math.Sign(move) * CONTACT, 0);
                    if (!Overlap(a, b, shift)) continue;
                    float aLo = axis == 0 ? a.min.x : a.min.y, aHi = axis == 0 ? a.max.x : a.max.y;
                    float bLo = axis == 0 ? b.min.x : b.min.y, bHi = axis == 0 ? b.max.x : b.max.y;
                    move = move > 0 ? Math.Max(0, Math.Min(move, bLo - aHi - CONTACT)) : Math.Min(0, Math.Max(move, bHi - aLo + CONTACT));
                }
            }
            return move;
        }

        private static bool Overlap(Bounds a, Bounds b, Vector3 shift)
        {
            Vector3 a0 = a.min + shift, a1 = a.max + shift, b0 = b.min, b1 = b.max;
            return a0.x < b1.x - EPSILON && a1.x > b0.x + EPSILON && a0.y < b1.y - EPSILON && a1.y > b0.y + EPSILON;
        }

        /// <summary>
        /// Bodies held together by fixed joints move as one.
        /// </summary>
        private static List<List<Rigidbody2D>> Groups(List<Rigidbody2D> bodies)
        {
            List<List<Rigidbody2D>> groups = new List<List<Rigidbody2D>>();
            foreach (Rigidbody2D b in bodies) groups.Add(new List<Rigidbody2D> { b });
            foreach (FixedJoint2D joint in Engine.Live<FixedJoint2D>())
            {
                if (!joint.enabled || !joint.gameObject.activeInHierarchy || joint.connectedBody == null) continue;
                List<Rigidbody2D> a = groups.Find(g => g.Contains(joint.GetComponent<Rigidbody2D>()));
                List<Rigidbody2D> c = groups.Find(g => g.Contains(joint.connectedBody));
                if (a == null || c == null || a == c) continue;
                a.AddRange(c);
                groups.Remove(c);
            }
            return groups;
        }

        private static void Triggers(List<Collider2D> colliders)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            Bounds[] bounds = colliders.ConvertAll(c => c.bounds).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!colliders[i].isTrigger && !colliders[j].isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    now.Add((colliders[i], colliders[j]));
                }
            }
            HashSet<(Collider2D, Collider2D)> before = _touching;
            _touching = now;
            foreach ((Collider2D a, Collider2D b) in before)
            {
                if (!now.Contains((a, b)) && !now.Contains((b, a))) Notify("OnTriggerExit2D", a, b);
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!before.Contains((a, b)) && !before.Contains((b, a))) Notify("OnTriggerEnter2D", a, b);
            }
        }

        private static void Notify(string message, Collider2D a, Collider2D b)
        {
            Send(message, a, b);
            Send(message, b, a);
        }

        private static void Send(string message, Collider2D to, Collider2D other)
        {
            if (to._engineDestroyed || !to.gameObject.activeInHierarchy) return;
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb._awake && !mb._engineDestroyed) Engine.Send(mb, message, other);
                }
            }
        }

        internal static void Reset()
        {
            _touching.Clear();
            _last.Clear();
        }
    }
}
