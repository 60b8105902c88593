// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Bodies fall and move by their
// velocity; colliders are axis-aligned boxes that send enter and stay messages while they overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal Vector2 boxSize = new Vector2(1f, 1f);

        internal bool Moving()
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            return body != null && !body.isKinematic;
        }

        internal bool Live()
        {
            return enabled && gameObject.activeInHierarchy && Engine.objects.Contains(gameObject);
        }

        /// <summary>The box, sized by the object's scale whatever its sign: its lower and upper corners.</summary>
        internal (Vector2, Vector2) Box()
        {
            Vector3 scale = transform.localScale;
            Vector3 position = transform.position;
            float centerX = position.x + offset.x * scale.x, centerY = position.y + offset.y * scale.y;
            float halfX = System.Math.Abs(boxSize.x * scale.x) / 2f, halfY = System.Math.Abs(boxSize.y * scale.y) / 2f;
            return (new Vector2(centerX - halfX, centerY - halfY), new Vector2(centerX + halfX, centerY + halfY));
        }

        public bool OverlapPoint(Vector2 point)
        {
            (Vector2 min, Vector2 max) = Box();
            return Live() && point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get { return boxSize; } set { boxSize = value; } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                ignoredLayers.Add((layer1, layer2));
                ignoredLayers.Add((layer2, layer1));
            }
            else
            {
                ignoredLayers.Remove((layer1, layer2));
                ignoredLayers.Remove((layer2, layer1));
            }
        }

        internal static void Simulate()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (gameObject.activeInHierarchy && body != null && !body.isKinematic)
                {
                    body.velocity = body.velocity + gravity * (body.gravityScale * Time.deltaTime);
                    // Bodies move once a frame by the frame's deltaTime, whereas Unity steps
                    // physics at its fixed time step and also sends FixedUpdate, which this stub
                    // never sends.
                    gameObject.transform.position = gameObject.transform.position + (Vector3)(body.velocity * Time.deltaTime);
                }
                // Only the first collider on an object takes part, unlike Unity, which checks
                // every collider the object has.
                Collider2D collider = gameObject.GetComponent<Collider2D>();
                if (collider != null && collider.Live())
                {
                    colliders.Add(collider);
                }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((!a.Moving() && !b.Moving()) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
                    {
                        continue;
                    }
                    (Vector2 aMin, Vector2 aMax) = a.Box();
                    (Vector2 bMin, Vector2 bMax) = b.Box();
                    if (aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y || bMin.y >= aMax.y)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool enter = !touching.Contains((a, b));
                    if (enter)
                    {
                        Stop(a, b);
                        Stop(b, a);
                    }
                    Vector2 point = new Vector2((System.Math.Max(aMin.x, bMin.x) + System.Math.Min(aMax.x, bMax.x)) / 2f,
                        (System.Math.Max(aMin.y, bMin.y) + System.Math.Min(aMax.y, bMax.y)) / 2f);
                    // No OnCollisionExit2D is sent when a pair stops touching, unlike Unity, which
                    // sends it.
                    string message = enter ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Tell(a, b, message, point);
                    Tell(b, a, message, point);
                }
            }
            touching = now;
        }

        /// <summary>A body that runs into a collider without a moving body stops.</summary>
        static void Stop(Collider2D mover, Collider2D other)
        {
            // On entering a collider that has no moving body, the mover's velocity is set to zero
            // and the boxes stay overlapping, whereas Unity's solver pushes the bodies apart.
            if (mover.Moving() && !other.Moving())
            {
                mover.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }

        static void Tell(Collider2D receiver, Collider2D other, string message, Vector2 point)
        {
            Collision2D collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
            foreach (Component component in receiver.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour script)
                {
                    Engine.Send(script, message, collision);
                }
            }
        }
    }
}
