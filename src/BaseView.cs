/*
 * Base for UI panels, with enter and exit hooks that PanelManager calls and that do nothing here.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }
}
