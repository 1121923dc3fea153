// Stand-in for UnityEngine.UI.Graphic, Image and Text (Unity UI): what is set on them; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Material m;
        public Color color = Color.white;
        public Material material { get => m ?? (m = new Material()); set => m = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp(value, 0, 1); }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
