namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Selection behaviors.
    /// </summary>
    public enum CyTableViewSelectionMode
    {
        /// <summary>
        /// Each cell can be selected indecently.
        /// </summary>
        Cell,

        /// <summary>
        /// All cells of the only selected row will be selected. Once a row is selected, the other rows will be unselected.
        /// </summary>
        Row,

        /// <summary>
        /// All cells of the only selected column will be selected. Once a column is selected, the other columns will be unselected.
        /// </summary>
        Column
    }
}
