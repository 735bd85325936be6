namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Scrolls to a preset position in a CyTableView.
    /// </summary>
    public enum CyScrollPosition
    {
        /// <summary>
        /// (Do not move point of view).
        /// </summary>
        None,

        /// <summary>
        /// Top left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right corner.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Left middle edge.
        /// </summary>
        Left,

        /// <summary>
        /// Right middle edge.
        /// </summary>
        Right,

        /// <summary>
        /// Top middle edge.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom middle edge.
        /// </summary>
        Bottom
    }
}
