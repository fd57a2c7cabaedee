// Stand-in for the engine (UnityEngine): the few physics types that BasicRigidBodyPush uses. Not the
// engine's physics: nothing moves by itself and no collisions are found; the host reports a hit.
namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        /// <summary>An impulse changes the velocity by force / mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public class Collider : Component
    {
        /// <summary>The body on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body) return body;
                }
                return null;
            }
        }
    }

    public class ControllerColliderHit
    {
        public ControllerColliderHit(Collider collider, Vector3 moveDirection)
        {
            this.collider = collider;
            this.moveDirection = moveDirection;
        }

        public Collider collider { get; }
        public Vector3 moveDirection { get; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
