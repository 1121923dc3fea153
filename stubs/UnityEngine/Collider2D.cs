// Stand-in for UnityEngine.Collider2D and its kinds (Unity engine): shapes only; collisions come from Host.Collide/Trigger.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Bounds bounds => new Bounds { extents = Vector3.one * radius };
    }

    public class CompositeCollider2D : Collider2D
    {
    }
}
