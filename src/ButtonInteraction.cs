/*
 * Gives a button a pressed look by moving its children 7 units down on pointer down and back up on
 * pointer up. Nothing moves while the Button is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonInteraction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    Transform button;
    Button myButton;
    void Start()
    {
        if (button == null)
        {
            button = transform;
        }
        myButton = GetComponent<Button>();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!myButton.interactable)
        {
            return;
        }
        // The walk stops at the first child named Lock: children before it move, later ones don't.
        // Down and up stop at the same child.
        for (int i = 0; i < button.childCount; i++)
        {
            if (button.GetChild(i).name == "Lock")
            {
                return;
            }
            button.GetChild(i).localPosition -= Vector3.up * 7f;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!myButton.interactable)
        {
            return;
        }
        for (int i = 0; i < button.childCount; i++)
        {
            if (button.GetChild(i).name == "Lock")
            {
                return;
            }
            button.GetChild(i).localPosition += Vector3.up * 7f;
        }
    }
}
