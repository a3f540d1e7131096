// Stand-in for the Unity engine's 2D physics (not Unity itself): colliders, contacts and impulses,
// with no motion simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        // Distance in world units from a point to the shape, 0 inside it.
        internal abstract float Distance(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * transform.scale;
        internal override float Distance(Vector2 point) =>
            Math.Max(0, Vector3.Distance(point, transform.position) - worldRadius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float Distance(Vector2 point)
        {
            float dx = Math.Max(0, Math.Abs(point.x - transform.position.x) - size.x * transform.scale / 2);
            float dy = Math.Max(0, Math.Abs(point.y - transform.position.y) - size.y * transform.scale / 2);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Active<Collider2D>().Where(c => c.Distance(point) <= radius).ToArray();

        /// <summary>
        /// Two box colliders never touch here, whereas Unity reports box-to-box contacts.
        /// </summary>
        static bool Touch(Collider2D a, Collider2D b) =>
            b is CircleCollider2D c ? a.Distance(c.transform.position) <= c.worldRadius : a is CircleCollider2D && Touch(b, a);

        // Each frame: every touching pair with a Rigidbody2D on either side gets OnCollisionEnter2D
        // once, then OnCollisionStay2D while they touch.
        internal static void Contacts()
        {
            var colliders = Engine.Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !Touch(a, b))
                        continue;
                    var message = touching.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    now.Add((a, b));
                    a.gameObject.SendMessage(message, new Collision2D { collider = b });
                    b.gameObject.SendMessage(message, new Collision2D { collider = a });
                }
            // Pairs that stop touching are dropped without the OnCollisionExit2D that Unity would
            // send.
            touching = now;
        }
    }
}
