// Stand-in for UnityEngine.TextMesh (Unity engine): the text and colour set on it.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
