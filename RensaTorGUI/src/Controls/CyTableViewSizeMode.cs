namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Column sizing modes. The first four match DataGridViewAutoSizeColumnsMode. The two "OrFill"
    /// modes combine auto-size with Fill.
    /// </summary>
    public enum CyTableViewSizeMode
    {
        /// <summary>
        /// See DataGridViewAutoSizeColumnsMode.
        /// </summary>
        AutoSizeAllCells = 0,

        /// <summary>
        /// See DataGridViewAutoSizeColumnsMode.
        /// </summary>
        AutoSizeAllCellsExceptHeader = 1,

        /// <summary>
        /// See DataGridViewAutoSizeColumnsMode.
        /// </summary>
        Fill = 2,

        /// <summary>
        /// See DataGridViewAutoSizeColumnsMode.
        /// </summary>
        Fixed = 3,

        /// <summary>
        /// See:
        /// - CyTableViewSizeMode.AutoSizeAllCells.
        /// - CyTableViewSizeMode.Fill.
        /// </summary>
        AutoSizeAllCellsOrFill = 4,

        /// <summary>
        /// See: 
        /// - CyTableViewSizeMode.AutoSizeAllCellsExceptHeader.
        /// - CyTableViewSizeMode.Fill.
        /// </summary>
        AutoSizeAllCellsExceptHeaderOrFill = 5,

        // Other spellings used by the views.
        AutoSize = AutoSizeAllCells,
        Automatic = AutoSizeAllCells,
        AUTO_SIZE_TO_CONTENT = AutoSizeAllCells,
        AutoMinimalHeader = AutoSizeAllCells,
        DisplayedCellsAndHeader = AutoSizeAllCells,
        AutoMinimal = AutoSizeAllCellsExceptHeader,
        FILL = Fill,
        FillWeight = Fill,
        PERCENT = Fill,
        SIZE_TO_FIT_BOXWIDTH = Fill,
        FIXED = Fixed,
        FIXED_WIDTH_LONG = Fixed,
        ExpandsUniformlyAndFitsContent = AutoSizeAllCellsOrFill,
    }
}
