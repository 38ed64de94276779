// Stand-in for Unity's 2D physics components: colliders carry their shape only (the host sends
// the trigger messages), and a body that AddForce pushes moves in each fixed step, with mass 1,
// no gravity and no collisions.
namespace UnityEngine
{
    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        private Vector2 _force;
        private Vector2 _velocity;

        public void AddForce(Vector2 force) => _force += force;

        internal void Simulate(float step)
        {
            _velocity += _force * step;
            _force = Vector2.zero;
            transform.position += new Vector3(_velocity.x, _velocity.y, 0) * step;
        }
    }
}
