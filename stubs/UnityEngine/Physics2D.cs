// Stands in for the Unity engine: 2D physics with axis-aligned boxes, bodies moving by velocity, and contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider2D : Component {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        Vector2 scaledSize => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y);

        internal bool Overlaps(Vector2 center, Vector2 otherSize) {
            Vector2 position = transform.position;
            return Math.Abs(center.x - position.x) * 2 < otherSize.x + scaledSize.x &&
                Math.Abs(center.y - position.y) * 2 < otherSize.y + scaledSize.y;
        }

        internal bool Overlaps(BoxCollider2D other) => Overlaps(other.transform.position, other.scaledSize);

        // Whether this box, moved to that place, would run into a solid collider that has no body.
        internal bool Blocked(Vector2 center, List<BoxCollider2D> colliders) => colliders.Any(other =>
            other != this && !other.isTrigger && !other.GetComponent<Rigidbody2D>() &&
            !Physics2D.ignored.Contains((this, other)) && other.Overlaps(center, scaledSize));
    }

    /// <summary>
    /// No gravity acts here; in Unity a body falls under the default gravity unless gravityScale is
    /// 0.
    /// </summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float drag;
    }

    public class Collision2D {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void IgnoreCollision(Collider2D a, Collider2D b) {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        // The angle is not used: boxes stay axis-aligned.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) =>
            Colliders().Where(collider => collider.Overlaps(point, size)).ToArray();

        static List<BoxCollider2D> Colliders() =>
            World.objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<BoxCollider2D>()).ToList();

        internal static void Clear() {
            ignored.Clear();
            touching.Clear();
        }

        // Moves the bodies one frame, one axis at a time, then sends the messages of first contacts.
        internal static void Step() {
            var colliders = Colliders();
            var bodies = colliders.Where(collider => collider.GetComponent<Rigidbody2D>()).ToList();
            // Bodies never block one another here, only solid colliders without a body do; in
            // Unity two solid bodies push apart.
            foreach (var box in bodies) {
                var body = box.GetComponent<Rigidbody2D>();
                Vector3 velocity = body.velocity;
                velocity *= 1 / (1 + Time.deltaTime * body.drag);
                var position = box.transform.position;
                var x = position + new Vector3(velocity.x * Time.deltaTime, 0, 0);
                if (box.Blocked(x, colliders)) velocity.x = 0; else position = x;
                var y = position + new Vector3(0, velocity.y * Time.deltaTime, 0);
                if (box.Blocked(y, colliders)) velocity.y = 0; else position = y;
                box.transform.position = position;
                body.velocity = velocity;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in bodies) {
                foreach (var b in colliders) {
                    if (a == b || ignored.Contains((a, b)) || now.Contains((b, a)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    now.Add((b, a));
                    // Only first contacts send a message; Unity also sends Stay and Exit messages,
                    // which are never sent here.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) {
                        a.gameObject.Send("OnTriggerEnter2D", b);
                        b.gameObject.Send("OnTriggerEnter2D", a);
                    } else {
                        a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }
    }
}
