// Stand-in for UnityEngine.GUILayout, GUIStyle and RectOffset (Unity engine): immediate-mode GUI draws nothing.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style)
        {
        }
    }

    public class RectOffset
    {
        public int left, right;
    }
}
