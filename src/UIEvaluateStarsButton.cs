/*
 * Holds references to one rating star's rect, fill mask and clickable button.
 */
using GameBasic;
using UnityEngine;
using UnityEngine.UI;

public class UIEvaluateStarsButton : MonoBehaviour
{
    public RectTransform m_Rect;
    public GameObject m_StarsMask;
    public Button m_StarsButton;
}
