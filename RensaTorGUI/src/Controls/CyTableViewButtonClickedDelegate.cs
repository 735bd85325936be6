/*
 * Signature for handlers that receive the button cell that was clicked.
 */
namespace RensaTor.GUI.Controls
{
    public delegate void CyTableViewButtonClickedDelegate(CyTableViewButtonCell cellClicked);
}
