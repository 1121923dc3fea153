// Stand-in for UnityEngine.Camera (Unity engine): Camera.main is the live object tagged MainCamera; screen points are world points.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => Host.Objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
