// Stand-in for UnityEngine.Collision2D and ContactPoint2D (Unity engine): built by Host.Collide, as the physics would report a contact.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collision2D(Collider2D collider, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }
        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }
        public Vector2 point { get; }
        public Vector2 normal { get; }
    }
}
