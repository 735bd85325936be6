using System;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Edit mode refers to the behavior of a DataGridView control when editing cell (CyTableViewCell).
    /// </summary>
    [Flags]
    public enum CyTableViewEditMode
    {
        /// <summary>
        /// Enter edit mode when a cell is selected and the user starts typing.
        /// </summary>
        OnEnter = 1,

        /// <summary>
        /// Enter edit mode when a cell is selected and the user presses F2.
        /// </summary>
        OnF2 = 2,

        /// <summary>
        /// Enter edit mode when a cell is selected and the user double-clicks.
        /// </summary>
        OnDoubleClick = 4,

        /// <summary>
        /// Enter edit mode when a cell is selected and the user presses any key and the key is defined by user.
        /// </summary>
        OnKeyStroke = 8,

        /// <summary>
        /// Edit mode cannot be entered by user operation; it can only be entered programmatically.
        /// </summary>
        Programmatically = 16
    }
}
