// Stand-in for the Unity engine: plain 2D physics, with no gravity and no contact response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public class Rigidbody2D : Component
    {
        private Vector2? _movePosition;

        public RigidbodyType2D bodyType;
        public Vector2 linearVelocity;
        public float mass = 1f;

        public void MovePosition(Vector2 position) => _movePosition = position;

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // The position is ignored in this stub, so no torque results, unlike Unity, where an
            // off-centre force also turns the body.
            float scale = (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass;
            linearVelocity = new Vector2(linearVelocity.x + force.x * scale, linearVelocity.y + force.y * scale);
        }

        internal void Step()
        {
            Vector3 position = transform.position;
            if (_movePosition is Vector2 target) (position.x, position.y) = (target.x, target.y);
            else if (bodyType == RigidbodyType2D.Dynamic) position += (Vector3)linearVelocity * Time.fixedDeltaTime;
            transform.position = position;
            _movePosition = null;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>
        /// Rotation, scale and collider offset are ignored here, whereas Unity's box follows all
        /// three.
        /// </summary>
        internal bool Contains(Vector2 point) =>
            System.Math.Abs(point.x - transform.position.x) <= Size.x / 2 &&
            System.Math.Abs(point.y - transform.position.y) <= Size.y / 2;

        internal bool Overlaps(Collider2D other) =>
            System.Math.Abs(other.transform.position.x - transform.position.x) <= (Size.x + other.Size.x) / 2 &&
            System.Math.Abs(other.transform.position.y - transform.position.y) <= (Size.y + other.Size.y) / 2;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);

        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new();

        /// <summary>
        /// A point test at the origin over the colliders on layers in the mask; the direction is not cast.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new()
        {
            collider = Engine.Active<Collider2D>().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(origin))
        };

        /// <summary>
        /// Moves the bodies, then sends the enter messages of the pairs that began to overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>()) body.Step();
            List<Collider2D> colliders = Engine.Active<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool touching = a.gameObject != b.gameObject && a.Overlaps(b) &&
                        (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null);
                    // A pair that separates is only forgotten here, so no OnTriggerExit2D or
                    // OnCollisionExit2D is ever sent, and no Stay messages either, unlike Unity.
                    if (!touching) contacts.Remove((a, b));
                    else if (contacts.Add((a, b)) && !a.destroyed && !b.destroyed) Enter(a, b);
                }
        }

        private static void Enter(Collider2D a, Collider2D b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (trigger) Engine.Send(behaviour, "OnTriggerEnter2D", other);
                    else Engine.Send(behaviour, "OnCollisionEnter2D", new Collision2D { collider = other });
        }
    }
}
