// A stand-in for Unity's 2D physics: bodies move by their velocity and colliders report when they
// start, keep or stop touching. There is no collision response. A PolygonCollider2D is a box.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Slows the body each step, as linear drag does.</summary>
        public float drag;

        /// <summary>
        /// The position is set at once here; Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;

        /// <summary>
        /// Mass is left out, so this matches Unity's default force mode only for a body of mass 1.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static void Step()
        {
            foreach (Rigidbody2D rb in Loop.Active<Rigidbody2D>())
            {
                rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
                rb.velocity = rb.velocity / (1 + Time.fixedDeltaTime * rb.drag);
            }
            List<Collider2D> colliders = Loop.Active<Collider2D>().FindAll(c => c.enabled);
            var bodies = colliders.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Only pairs with a body are tried, each once.
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = 0; bodies[i] != null && j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (bodies[i] != bodies[j] && (bodies[j] == null || j > i)
                        && !ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && Touch(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Notify(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
            }
            foreach (var pair in contacts)
            {
                if (!now.Contains(pair))
                {
                    Notify(pair, "Exit2D");
                }
            }
            contacts = now;
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (a is PolygonCollider2D && b is CircleCollider2D)
            {
                return Touch(b, a);
            }
            Vector3 d = b.transform.position - a.transform.position;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                return d.magnitude < ca.radius + cb.radius;
            }
            Vector2 half = ((PolygonCollider2D)b).size / 2;
            if (a is PolygonCollider2D pa)
            {
                return Mathf.Abs(d.x) < half.x + pa.size.x / 2 && Mathf.Abs(d.y) < half.y + pa.size.y / 2;
            }
            // The circle against the nearest point of the box.
            Vector3 near = new Vector3(Mathf.Clamp(-d.x, -half.x, half.x), Mathf.Clamp(-d.y, -half.y, half.y), 0);
            return (near + d).magnitude < ((CircleCollider2D)a).radius;
        }

        /// <summary>Tells the scripts of both objects, and of the bodies they belong to.</summary>
        static void Notify((Collider2D a, Collider2D b) pair, string when)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
                string message = (trigger ? "OnTrigger" : "OnCollision") + when;
                self.gameObject.SendMessage(message, arg);
                Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
                if (body != null && body.gameObject != self.gameObject)
                {
                    body.gameObject.SendMessage(message, arg);
                }
            }
        }
    }
}
