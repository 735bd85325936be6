namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Error icon alignment.
    /// </summary>
    public enum CyErrorIconAlignment
    {
        /// <summary>
        /// Error icon appears on the left side of text in the table cell.
        /// </summary>
        Left,

        /// <summary>
        /// Error icon appears on the right side of text in the table cell.
        /// </summary>
        Right
    }
}
