/*
 * Sort state of a table view: none, ascending or descending.
 */
namespace RensaTor.GUI.Controls
{
    public enum CyTableViewSortDirection
    {
        None,

        Ascending,

        Descending
    }
}
