// Stand-in for the engine's 2D physics, kept plain: bodies fall and move by their velocity,
// circle and box colliders follow their transforms, and overlapping colliders send the trigger
// and collision messages. Nothing bounces; joints only store their motor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        // A static body stands still.
        public RigidbodyType2D bodyType
        {
            get { return _bodyType; }
            set
            {
                _bodyType = value;
                if (value == RigidbodyType2D.Static) velocity = Vector2.zero;
            }
        }

        // Applied as force over one physics step.
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 Center
        {
            get { return transform.TransformPoint(offset); }
        }

        internal virtual Vector2 HalfExtents
        {
            get { return Vector2.zero; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 HalfExtents
        {
            get { float r = WorldRadius; return new Vector2(r, r); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 _size = new Vector2(1, 1);

        public Vector2 size
        {
            get { return _size; }
            set { _size = value; }
        }

        internal Vector2 WorldHalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(_size.x * scale.x) / 2, Math.Abs(_size.y * scale.y) / 2);
            }
        }

        // Bounding half extents of the turned box.
        internal override Vector2 HalfExtents
        {
            get
            {
                Vector2 h = WorldHalfSize;
                float rad = transform.WorldAngle * Mathf.Deg2Rad;
                float c = Math.Abs((float)Math.Cos(rad));
                float s = Math.Abs((float)Math.Sin(rad));
                return new Vector2(h.x * c + h.y * s, h.x * s + h.y * c);
            }
        }
    }

    /// <summary>
    /// Holds only the other collider in this stub, unlike Unity's Collision2D, which also gives
    /// contact points, relative velocity, the other rigidbody and more.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class HingeJoint2D : Behaviour
    {
        public JointMotor2D motor { get; set; }
    }

    /// <summary>
    /// A static class with six fixed names in this stub, so NameToLayer gives -1 for any other
    /// name, unlike Unity, where LayerMask is a struct usable as a field and the names come from
    /// the project's 32 layers.
    /// </summary>
    public static class LayerMask
    {
        public static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return names.IndexOf(layerName);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            // Passes a mask with all bits set, so colliders on the Ignore Raycast layer are found
            // too, unlike Unity, whose default mask for this query leaves that layer out.
            return OverlapCircleAll(point, radius, -1);
        }

        // Every enabled collider on an active object in the mask that touches the circle,
        // triggers included.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D collider in ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                if (CircleTouches(point, radius, collider)) hits.Add(collider);
            }
            return hits.ToArray();
        }

        internal static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider2D collider = c as Collider2D;
                    if (collider != null && collider.enabled) result.Add(collider);
                }
            }
            return result;
        }

        static bool CircleTouches(Vector2 center, float radius, Collider2D collider)
        {
            CircleCollider2D circle = collider as CircleCollider2D;
            if (circle != null)
            {
                float r = radius + circle.WorldRadius;
                Vector2 d = center - circle.Center;
                return d.x * d.x + d.y * d.y <= r * r;
            }
            BoxCollider2D box = collider as BoxCollider2D;
            if (box == null) return false;
            Vector2 local = Transform.Rotate(center - box.Center, -box.transform.WorldAngle);
            Vector2 h = box.WorldHalfSize;
            float dx = local.x - Mathf.Clamp(local.x, -h.x, h.x);
            float dy = local.y - Mathf.Clamp(local.y, -h.y, h.y);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D circle = a as CircleCollider2D;
            if (circle != null) return CircleTouches(circle.Center, circle.WorldRadius, b);
            circle = b as CircleCollider2D;
            if (circle != null) return CircleTouches(circle.Center, circle.WorldRadius, a);
            BoxCollider2D boxA = a as BoxCollider2D;
            BoxCollider2D boxB = b as BoxCollider2D;
            if (boxA == null || boxB == null) return false;
            return !Separated(boxA, boxB) && !Separated(boxB, boxA);
        }

        // Separating-axis test on the two axes of the first box.
        static bool Separated(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ha = a.WorldHalfSize;
            Vector2 hb = b.WorldHalfSize;
            float angle = b.transform.WorldAngle - a.transform.WorldAngle;
            Vector2 d = Transform.Rotate(b.Center - a.Center, -a.transform.WorldAngle);
            float rad = angle * Mathf.Deg2Rad;
            float c = Math.Abs((float)Math.Cos(rad));
            float s = Math.Abs((float)Math.Sin(rad));
            return Math.Abs(d.x) > ha.x + hb.x * c + hb.y * s || Math.Abs(d.y) > ha.y + hb.x * s + hb.y * c;
        }

        static readonly HashSet<long> touching = new HashSet<long>();

        // One step: move the bodies, then send the contact messages.
        internal static void Step(float dt)
        {
            foreach (GameObject go in PlayerLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                go.transform.position = go.transform.position + (Vector3)(body.velocity * dt);
            }

            List<Collider2D> colliders = ActiveColliders();
            List<Contact> candidates = new List<Contact>();
            foreach (Collider2D collider in colliders)
            {
                Rigidbody2D body = collider.attachedRigidbody;
                candidates.Add(new Contact
                {
                    collider = collider,
                    center = collider.Center,
                    half = collider.HalfExtents,
                    moving = body != null && body.bodyType != RigidbodyType2D.Static,
                    listens = PlayerLoop.Listens(collider.gameObject)
                });
            }
            candidates.Sort((x, y) => (x.center.y - x.half.y).CompareTo(y.center.y - y.half.y));

            HashSet<long> now = new HashSet<long>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < candidates.Count; i++)
            {
                Contact a = candidates[i];
                float top = a.center.y + a.half.y;
                for (int j = i + 1; j < candidates.Count; j++)
                {
                    Contact b = candidates[j];
                    if (b.center.y - b.half.y > top) break;
                    if (!a.moving && !b.moving) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (((a.listens | b.listens) & (trigger ? 1 : 2)) == 0) continue;
                    if (Math.Abs(a.center.x - b.center.x) > a.half.x + b.half.x) continue;
                    if (!Overlap(a.collider, b.collider)) continue;
                    long key = PairKey(a.collider, b.collider);
                    now.Add(key);
                    bool enter = !touching.Contains(key);
                    Collider2D ca = a.collider;
                    Collider2D cb = b.collider;
                    messages.Add(() => Send(ca, cb, enter));
                }
            }
            // Pairs that stopped touching simply drop out of the set, and no OnTriggerExit2D or
            // OnCollisionExit2D is ever sent, unlike Unity, which sends those when a contact ends.
            touching.Clear();
            touching.UnionWith(now);
            foreach (Action message in messages) message();
        }

        static void Send(Collider2D a, Collider2D b, bool enter)
        {
            if (!a || !b || !a.enabled || !b.enabled) return;
            if (a.isTrigger || b.isTrigger)
            {
                string name = enter ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                PlayerLoop.SendMessage(a.gameObject, name, b);
                PlayerLoop.SendMessage(b.gameObject, name, a);
            }
            else
            {
                string name = enter ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                PlayerLoop.SendMessage(a.gameObject, name, new Collision2D { collider = b });
                PlayerLoop.SendMessage(b.gameObject, name, new Collision2D { collider = a });
            }
        }

        static long PairKey(Collider2D a, Collider2D b)
        {
            long x = PlayerLoop.IdOf(a);
            long y = PlayerLoop.IdOf(b);
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        struct Contact
        {
            public Collider2D collider;
            public Vector2 center;
            public Vector2 half;
            public bool moving;
            public int listens;
        }
    }
}
