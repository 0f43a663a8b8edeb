// Stand-in for Unity's 2D physics: Rigidbody2D bodies move each frame under gravity and their
// forces; overlapping BoxCollider2Ds raise OnTriggerEnter2D once per contact when either is a
// trigger, else OnCollisionEnter2D then OnCollisionStay2D, and a body is pushed out of a solid
// collider. Nothing beyond that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        /// <summary>
        /// Free reads only the two position flags, so FreezeRotation has no effect here, while in
        /// Unity it stops a body's rotation.
        /// </summary>
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;

        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) => gameObject = other;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            if (dt == 0) return;
            List<GameObject> live = Engine.Hierarchy().Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                body.velocity += body.force * (dt / body.mass) + gravity * (body.gravityScale * dt);
                body.force = Vector2.zero;
                body.velocity = Free(body, body.velocity);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<BoxCollider2D> colliders = live.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // A pair counts even when neither collider has a Rigidbody2D, unlike Unity,
                    // which raises trigger and collision messages only when at least one side has
                    // one.
                    if (!Overlap(a, b, out Vector2 push)) continue;
                    bool first = !contacts.Contains((a, b));
                    touching.Add((a, b));
                    // A trigger pair gets only OnTriggerEnter2D, on its first overlapping step.
                    // Unity also sends OnTriggerStay2D and OnTriggerExit2D, and no exit message of
                    // either kind is sent here.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!first) continue;
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                        continue;
                    }
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (bodyA != null) PushOut(bodyA, push);
                    else if (bodyB != null) PushOut(bodyB, push * -1);
                    string message = first ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Tell(a, message, new Collision2D(b.gameObject));
                    Tell(b, message, new Collision2D(a.gameObject));
                }
            }
            contacts = touching;
        }

        // push moves a out of b along the shorter way.
        static bool Overlap(BoxCollider2D a, BoxCollider2D b, out Vector2 push)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            float dx = pb.x - pa.x, dy = pb.y - pa.y;
            float px = (Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)) / 2 - Math.Abs(dx);
            float py = (Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y)) / 2 - Math.Abs(dy);
            push = px < py ? new Vector2(-Mathf.Sign(dx) * px, 0) : new Vector2(0, -Mathf.Sign(dy) * py);
            return px > 0 && py > 0;
        }

        // A move, pushes out included, keeps to the axes that the constraints leave free, as in Unity.
        static Vector2 Free(Rigidbody2D body, Vector2 move)
        {
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) move.x = 0;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) move.y = 0;
            return move;
        }

        static void PushOut(Rigidbody2D body, Vector2 push)
        {
            push = Free(body, push);
            body.transform.position += (Vector3)push;
            if (push.x * body.velocity.x < 0) body.velocity.x = 0;
            if (push.y * body.velocity.y < 0) body.velocity.y = 0;
        }

        static void Tell(Component target, string message, object other)
        {
            foreach (MonoBehaviour b in target.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, other);
        }
    }
}
