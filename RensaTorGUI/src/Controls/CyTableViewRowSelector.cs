namespace RensaTor.GUI.Controls
{
    //Selection of a table by whole rows: one row is selected at a time
    public class CyTableViewRowSelector
    {
        CyTableViewRow m_selectedItem;

        //Table this selection belongs to
        internal CyTableViewBase Table { get; set; }

        //The selected row (null when none is)
        public CyTableViewRow SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if ( value == m_selectedItem ) return;
                if ( m_selectedItem != null ) m_selectedItem.Selected = false;
                m_selectedItem = value;
                if ( m_selectedItem != null ) m_selectedItem.Selected = true;
                if ( Table != null ) Table.Invalidate();
            }
        }
    }
}
