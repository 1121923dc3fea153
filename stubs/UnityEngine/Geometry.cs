// Stand-in for UnityEngine.Bounds and Ray (Unity engine): plain geometry values.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 extents;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.direction = direction.normalized;
        }

        public Vector3 direction { get; }
    }
}
