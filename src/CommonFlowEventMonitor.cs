/*
 * A component with no members, in the CommonWorkFlow namespace.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public class CommonFlowEventMonitor : MonoBehaviour
    {
    }
}
