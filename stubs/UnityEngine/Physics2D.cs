// Stand-in for UnityEngine's 2D physics (Unity engine, not available here): Rigidbody2D integration (gravity,
// velocity, forces) and axis-aligned box overlaps of the enabled BoxCollider2Ds on active objects, sending
// OnTriggerEnter2D/Stay2D/Exit2D to both objects each fixed step. Every overlapping pair counts as a trigger
// contact (no solid collisions, no layers, no Rigidbody2D needed); rotation is ignored.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_GravityScale = 1f;
        private Vector2 force;

        public Vector2 velocity { get; set; }
        public float mass { get => m_Mass; set => m_Mass = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force * (1f / m_Mass);
            else this.force += force;
        }

        /// <summary>
        /// Every body is integrated here as a dynamic body under gravity, because this stub has no
        /// body type and no drag, both of which the engine's Rigidbody2D has.
        /// </summary>
        internal void Integrate(float step)
        {
            velocity += (Physics2D.gravity * m_GravityScale + force * (1f / m_Mass)) * step;
            force = Vector2.zero;
            Vector2 v = velocity;
            transform.position += new Vector3(v.x * step, v.y * step, 0f);
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// The base collider's bounds are a zero-size box at its position, and Box.Overlaps uses
        /// strict comparisons, so such a collider never overlaps anything.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
        [SerializeField] private Vector2 m_Offset;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 p = transform.position;
                var center = new Vector3(p.x + m_Offset.x * scale.x, p.y + m_Offset.y * scale.y, p.z);
                return new Bounds(center, new Vector3(Mathf.Abs(m_Size.x * scale.x), Mathf.Abs(m_Size.y * scale.y), 0f));
            }
        }
    }

    public class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        private static HashSet<Pair> contacts = new HashSet<Pair>();

        /// <summary>
        /// The angle argument is ignored, so the query box stays axis-aligned, unlike the engine,
        /// which rotates the box by that angle.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            var box = new Box(point, size);
            var hits = new List<Collider2D>();
            foreach (Collider2D c in EngineDriver.LiveComponents<Collider2D>())
                if (box.Overlaps(new Box(c.bounds))) hits.Add(c);
            return hits.ToArray();
        }

        // Not the engine's API: one fixed step, called by the frame loop after FixedUpdate.
        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in new List<Rigidbody2D>(EngineDriver.LiveComponents<Rigidbody2D>()))
                body.Integrate(step);

            var colliders = new List<Collider2D>(EngineDriver.LiveComponents<Collider2D>());
            var boxes = new Box[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) boxes[i] = new Box(colliders[i].bounds);

            var now = new HashSet<Pair>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && boxes[i].Overlaps(boxes[j]))
                        now.Add(new Pair(colliders[i], colliders[j]));

            HashSet<Pair> before = contacts;
            contacts = now;
            foreach (Pair p in now) Send(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (Pair p in before) if (!now.Contains(p)) Send(p, "OnTriggerExit2D");
        }

        // A contact whose collider was disabled or deactivated since the last step ends with OnTriggerExit2D
        // at the next step (the engine's "callbacks on disable"); when one side was destroyed, nothing is sent.
        private static void Send(Pair p, string message)
        {
            if (p.a == null || p.b == null) return;
            if (message != "OnTriggerExit2D" && (!p.a.enabled || !p.b.enabled)) return;
            MonoBehaviour.Send(p.a.gameObject, message, p.b);
            if (p.a != null && p.b != null) MonoBehaviour.Send(p.b.gameObject, message, p.a);
        }

        private readonly struct Box
        {
            private readonly float minX, minY, maxX, maxY;

            public Box(Vector2 center, Vector2 size)
            {
                minX = center.x - size.x / 2; maxX = center.x + size.x / 2;
                minY = center.y - size.y / 2; maxY = center.y + size.y / 2;
            }

            public Box(Bounds b) : this(b.center, b.size) { }

            public bool Overlaps(Box o) => minX < o.maxX && o.minX < maxX && minY < o.maxY && o.minY < maxY;
        }

        private readonly struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider2D a, b;

            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }

            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
        }
    }
}
