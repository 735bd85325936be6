namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Specify how to displays the combo box in the CyTableView.
    /// </summary>
    public enum CyTableViewComboBoxDisplayStyle
    {
        /// <summary>
        /// Neither combo box display in the cell nor drop-down display when clicked.
        /// </summary>
        Nothing,

        /// <summary>
        /// Always displays a combo box that is ready to be edited even if the cell is not selected.
        /// </summary>
        ComboBox,

        /// <summary>
        /// No combo box is displayed until the cell is clicked. The combo box will then appear as a drop-down list.
        /// </summary>
        DropDown,
    }
}
