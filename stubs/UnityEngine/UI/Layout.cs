// Stand-in for UnityEngine.UI layout components and ScrollRect (Unity UI): settings only, nothing is laid out or scrolled.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; } = new RectOffset();
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
        public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();
        public float verticalNormalizedPosition;
    }
}
