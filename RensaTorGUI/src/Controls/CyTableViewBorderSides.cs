using System;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Specify cell (on CyTableView (root / the whole tree) level) border-sides dipslayed.
    /// </summary>
    [Flags]
    public enum CyTableViewBorderSides
    {
        /// <summary>
        /// No display.
        /// </summary>
        None = 0,

        /// <summary>
        /// Display on the right side of cell displayed.
        /// </summary>
        Right = 2,

        /// <summary>
        /// Dipslay on the bottom of the cell displayed.
        /// </summary>
        Bottom = 4,
    }
}
