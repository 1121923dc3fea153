/*
 * Turns left mouse clicks into static events, but only during battle. A press raises OnPress with
 * the cursor converted to a world point, and a release raises OnUnPress.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private void Update()
    {
        if (!mGameData.OnBattle)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (OnPress != null)
            {
                // The z of 10 is the distance in front of the main camera at which the cursor's
                // screen position becomes a world point.
                OnPress(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f)));
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mGameData.OnBattle)
            {
                if (OnUnPress != null)
                {
                    OnUnPress();
                }
            }
        }
    }
    public delegate void InputAction(Vector3 pos);
    public delegate void InputAction2();
    public static event InputAction OnPress;
    public static event InputAction2 OnUnPress;
}
