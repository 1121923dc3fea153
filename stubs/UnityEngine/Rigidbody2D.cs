// Stand-in for UnityEngine.Rigidbody2D and RigidbodyType2D (Unity engine): keeps its settings and velocity, moves nothing.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float mass = 1;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }
    }
}
