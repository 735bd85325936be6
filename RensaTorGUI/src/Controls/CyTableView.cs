/*
 * A table whose current cell drives a row selection held in a TSelector: the current cell's owning
 * row becomes the selected item, and a selected row that left the table is cleared.
 */
namespace RensaTor.GUI.Controls
{
    //The table view control, with the kind of selection TSelector keeps
    public class CyTableView<TSelector> : CyTableViewBase where TSelector : CyTableViewRowSelector, new()
    {
        readonly TSelector m_selection;

        public CyTableView()
        {
            m_selection = new TSelector();
            m_selection.Table = this;
        }

        //What is selected
        public TSelector Selection
        {
            get { return m_selection; }
        }

        internal override void SelectForCurrentCell( CyTableViewCell cell )
        {
            m_selection.SelectedItem = cell != null ? cell.OwningRow : null;
        }

        internal override void DropSelectionOutsideTable()
        {
            CyTableViewRow row = m_selection.SelectedItem;
            // A selected row that still belongs to this table is kept.
            if ( row != null && row.OwningTable != this )
                m_selection.SelectedItem = null;
        }
    }
}
