// Stand-in for the Unity engine's 2D physics: bodies under gravity, colliders as axis-aligned
// boxes, a falling body stopping on a solid collider under it, and contact messages
// (OnCollisionEnter2D when both are solid, OnTriggerEnter2D when either is a trigger) sent to
// both objects when two colliders start to touch. As in the engine, a pair needs a body on one side.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public bool simulated = true;
        public bool isKinematic;
        [System.NonSerialized] internal Vector2 pendingForce;

        /// <summary>A force applied over one fixed step.</summary>
        public void AddForce(Vector2 force) { pendingForce = pendingForce + force; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D b = t.GetComponent<Rigidbody2D>(); if (b != null) return b; } return null; }
        }
        internal virtual Vector2 Size => Vector2.zero;

        internal (float minX, float minY, float maxX, float maxY) Bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + Vector3.Scale(s, offset);
                // Rotation is ignored, and circles are treated as upright boxes. A circle of
                // radius 0.5 at scale 1 therefore collides like a 1 by 1 square.
                float hx = Mathf.Abs(Size.x * s.x) / 2, hy = Mathf.Abs(Size.y * s.y) / 2;
                return (c.x - hx, c.y - hy, c.x + hx, c.y + hy);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in GameObject.AllActive())
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.isEnabled) colliders.Add(col);
                    else if (c is Rigidbody2D b && b.simulated) bodies.Add(b);
                }
            foreach (Rigidbody2D body in bodies) Move(body, dt, colliders);
            Contacts(colliders);
        }

        static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders)
        {
            if (!body.isKinematic)
                body.velocity = body.velocity + gravity * body.gravityScale * dt + body.pendingForce / body.mass * dt;
            body.pendingForce = Vector2.zero;
            Vector3 move = (Vector3)(body.velocity * dt);
            Collider2D own = body.GetComponent<Collider2D>();
            // Only downward movement onto a solid collider is stopped. Sideways and upward moves
            // pass through other colliders, which Unity's solver would block.
            if (own != null && own.isEnabled && !own.isTrigger && move.y < 0)
            {
                var b = own.Bounds;
                foreach (Collider2D other in colliders)
                {
                    if (other.isTrigger || other.transform.root == body.transform.root) continue;
                    var o = other.Bounds;
                    bool above = b.minY >= o.maxY - Touch && b.minY + move.y < o.maxY;
                    bool overlapX = b.maxX + move.x > o.minX && b.minX + move.x < o.maxX;
                    if (above && overlapX)
                    {
                        move.y = o.maxY - b.minY;
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }
            body.transform.position = body.transform.position + move;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var x = a.Bounds; var y = b.Bounds;
            return x.minX <= y.maxX + Touch && y.minX <= x.maxX + Touch && x.minY <= y.maxY + Touch && y.minY <= x.maxY + Touch;
        }

        /// <summary>
        /// Only enter messages are sent. No Stay or Exit messages ever arrive, unlike in Unity.
        /// </summary>
        static void Contacts(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (!a.isEnabled || !b.isEnabled || a.destroyed || b.destroyed) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D { collider = b });
                Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D { collider = a });
            }
        }

        /// <summary>
        /// Disabled scripts get no contact message here, while Unity sends collision and trigger
        /// messages to disabled MonoBehaviours too.
        /// </summary>
        static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>().ToList())
                if (mb.isEnabled && go.activeInHierarchy) mb.SendMessageByName(message, arg);
        }
    }
}
