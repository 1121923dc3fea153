// Stand-in for UnityEngine.UI.Selectable, Button, Slider, Scrollbar and SpriteState (Unity UI): state only; the host clicks buttons.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        /// <summary>
        /// Read-only here and taken from the object's own Image; Unity's image reads and sets
        /// targetGraphic.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class Scrollbar : Selectable
    {
    }
}
