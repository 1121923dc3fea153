// Stand-in for UnityEngine.Physics2D, RaycastHit2D and RaycastHit (Unity engine): no physics world, so queries find nothing.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static bool queriesStartInColliders = true;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => new Collider2D[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
    }

    public struct RaycastHit
    {
    }
}
