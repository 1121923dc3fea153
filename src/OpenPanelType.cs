/*
 * Open modes for PanelManager: Open_Mul hides every panel already open, and Open_NotDisable leaves
 * them shown.
 */
namespace CProj
{
    public enum OpenPanelType
    {
        Open_Mul,
        Open_NotDisable
    }
}
