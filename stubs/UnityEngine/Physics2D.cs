// Stand-in for Unity's engine: plain 2D colliders, point raycasts, triggers and mouse messages, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    // No dynamics and no Rigidbody2D: colliders are boxes and circles placed by their transforms (rotation ignored).
    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public bool isTrigger;
        public Vector2 offset;

        protected Collider2D()
        {
            all.Add(this);
        }

        public Bounds bounds
        {
            get
            {
                Physics2D.Shape s = Measure();
                return new Bounds(s.center, new Vector3(s.half.x * 2f, s.half.y * 2f, 0f));
            }
        }

        internal bool Live { get { return !destroyed && owner != null && enabledValue && owner.activeInHierarchy; } }

        internal abstract Physics2D.Shape Measure();

        internal Vector3 Place(Vector2 localCenter, out Vector3 scale)
        {
            scale = transform.lossyScale;
            Vector3 p = transform.position;
            return new Vector3(p.x + localCenter.x * scale.x, p.y + localCenter.y * scale.y, p.z);
        }
    }

    // Covers its size around its offset; a size never set comes from the object's sprite bounds, or 1x1.
    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 sizeValue = new Vector2(1f, 1f);
        bool sizeSet;

        public Vector2 size
        {
            get { return sizeSet ? sizeValue : LocalBox(out Vector2 center); }
            set
            {
                sizeValue = value;
                sizeSet = true;
            }
        }

        Vector2 LocalBox(out Vector2 center)
        {
            SpriteRenderer sr = sizeSet ? null : GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                Bounds b = sr.sprite.bounds;
                center = (Vector2)b.center + offset;
                return b.size;
            }
            center = offset;
            return sizeValue;
        }

        internal override Physics2D.Shape Measure()
        {
            Vector2 local = LocalBox(out Vector2 localCenter);
            Vector3 center = Place(localCenter, out Vector3 scale);
            return new Physics2D.Shape
            {
                collider = this,
                center = center,
                half = new Vector2(Mathf.Abs(local.x * scale.x) / 2f, Mathf.Abs(local.y * scale.y) / 2f),
                radius = -1f
            };
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape Measure()
        {
            Vector3 center = Place(offset, out Vector3 scale);
            float r = radius * System.Math.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return new Physics2D.Shape { collider = this, center = center, half = new Vector2(r, r), radius = r };
        }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is carried in this stub; Unity's RaycastHit2D also gives the hit
        /// point, normal, distance and more.
        /// </summary>
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        internal struct Shape
        {
            internal Collider2D collider;
            internal Vector3 center;
            internal Vector2 half;
            internal float radius;   // below 0 for a box
        }

        static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
        static List<Shape> frameShapes = new List<Shape>();
        static Collider2D hovered;

        // A point query (the direction is not used; the game only casts Vector2.zero), triggers left out: the enabled collider
        // of an active object holding the point and nearest the camera, that is of smallest z, then of highest
        // sortingOrder of its SpriteRenderer, then the one made last.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Pick(MeasureAll(), origin) };
        }

        static Collider2D Pick(List<Shape> shapes, Vector2 point)
        {
            Collider2D best = null;
            float bestZ = 0f;
            int bestOrder = 0;
            foreach (Shape s in shapes)
            {
                Collider2D c = s.collider;
                if (!Contains(s, point) || !c.Live || c.isTrigger)
                {
                    continue;
                }
                SpriteRenderer sr = c.GetComponent<SpriteRenderer>();
                int order = sr == null ? int.MinValue : sr.sortingOrder;
                if (best == null || s.center.z < bestZ || (s.center.z == bestZ && order >= bestOrder))
                {
                    best = c;
                    bestZ = s.center.z;
                    bestOrder = order;
                }
            }
            return best;
        }

        static List<Shape> MeasureAll()
        {
            Collider2D.all.RemoveAll(c => c.destroyed);
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D c in Collider2D.all)
            {
                if (c.Live)
                {
                    shapes.Add(c.Measure());
                }
            }
            return shapes;
        }

        static bool Contains(Shape s, Vector2 p)
        {
            float dx = p.x - s.center.x, dy = p.y - s.center.y;
            if (s.radius >= 0f)
            {
                return dx * dx + dy * dy <= s.radius * s.radius;
            }
            return Mathf.Abs(dx) <= s.half.x && Mathf.Abs(dy) <= s.half.y;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.radius >= 0f && b.radius >= 0f)
            {
                float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y, r = a.radius + b.radius;
                return dx * dx + dy * dy < r * r;
            }
            if (a.radius >= 0f || b.radius >= 0f)
            {
                Shape circle = a.radius >= 0f ? a : b, box = a.radius >= 0f ? b : a;
                float nx = Mathf.Clamp(circle.center.x, box.center.x - box.half.x, box.center.x + box.half.x);
                float ny = Mathf.Clamp(circle.center.y, box.center.y - box.half.y, box.center.y + box.half.y);
                float dx = circle.center.x - nx, dy = circle.center.y - ny;
                return dx * dx + dy * dy < circle.radius * circle.radius;
            }
            return Mathf.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Mathf.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
        }

        // Each frame: a trigger and another collider that begin or stop overlapping get OnTriggerEnter2D or
        // OnTriggerExit2D on both objects (a collider disabled, deactivated or destroyed stops overlapping).
        internal static void Simulate()
        {
            List<Shape> shapes = frameShapes = MeasureAll();
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Collider2D a = shapes[i].collider;
                if (!a.isTrigger)
                {
                    continue;
                }
                for (int j = 0; j < shapes.Count; j++)
                {
                    Collider2D b = shapes[j].collider;
                    if (j == i || (b.isTrigger && j < i) || ReferenceEquals(a.owner, b.owner) || !Overlap(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    Collider2D first = a.id < b.id ? a : b, second = a.id < b.id ? b : a;
                    now[((long)first.id << 32) | (uint)second.id] = new[] { first, second };
                }
            }
            Dictionary<long, Collider2D[]> before = touching;
            touching = now;
            foreach (KeyValuePair<long, Collider2D[]> pair in before)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Send(pair.Value[0], Lifecycle.OnTriggerExit2D, pair.Value[1]);
                    Send(pair.Value[1], Lifecycle.OnTriggerExit2D, pair.Value[0]);
                }
            }
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
            {
                if (!before.ContainsKey(pair.Key))
                {
                    Send(pair.Value[0], Lifecycle.OnTriggerEnter2D, pair.Value[1]);
                    Send(pair.Value[1], Lifecycle.OnTriggerEnter2D, pair.Value[0]);
                }
            }
        }

        // Each frame: the collider under the mouse gets OnMouseOver, and OnMouseDown when button 0 goes down;
        // the one that stops being under gets OnMouseExit.
        // It looks at the colliders where this frame's Simulate found them.
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            Collider2D hit = cam == null ? null : Pick(frameShapes, cam.ScreenToWorldPoint(Input.mousePosition));
            if (!ReferenceEquals(hit, hovered))
            {
                Send(hovered, Lifecycle.OnMouseExit, null);
                hovered = hit;
            }
            Send(hit, Lifecycle.OnMouseOver, null);
            if (Input.GetMouseButtonDown(0))
            {
                Send(hit, Lifecycle.OnMouseDown, null);
            }
        }

        // To every script on the collider's object, enabled or not, while the object is active.
        static void Send(Collider2D target, int callback, Collider2D other)
        {
            if (target == null || !target.owner.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in target.owner.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Lifecycle.Call(mb, callback, other);
                }
            }
        }

        internal static void Clear()
        {
            Collider2D.all.Clear();
            touching.Clear();
            frameShapes.Clear();
            hovered = null;
        }
    }
}
