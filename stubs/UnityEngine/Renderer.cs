// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and MeshRenderer (Unity engine): keep what is set, draw nothing.
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        Material m;
        public bool enabled = true;
        public int sortingOrder;
        /// <summary>
        /// First read makes a new white Material, where Unity copies the renderer's shared
        /// material.
        /// </summary>
        public Material material { get => m ?? (m = new Material()); set => m = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class MeshRenderer : Renderer
    {
    }
}
