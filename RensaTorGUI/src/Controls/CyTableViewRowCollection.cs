using System.Collections.ObjectModel;

namespace RensaTor.GUI.Controls
{
    //The rows of a table, or the child rows of a row. Adding a row here puts it (and its children) into
    //the table; removing it takes it out.
    public class CyTableViewRowCollection : Collection<CyTableViewRow>
    {
        internal CyTableViewRowCollection( CyTableViewBase owningTable )
        {
            OwningTable = owningTable;
        }

        internal CyTableViewRowCollection( CyTableViewRow owningRow )
        {
            OwningRow = owningRow;
        }

        //Row holding this collection (null for the table's top level rows)
        internal CyTableViewRow OwningRow { get; private set; }

        CyTableViewBase m_owningTable;
        internal CyTableViewBase OwningTable
        {
            get { return OwningRow != null ? OwningRow.OwningTable : m_owningTable; }
            private set { m_owningTable = value; }
        }

        protected override void InsertItem( int index, CyTableViewRow item )
        {
            if ( item.OwningCollection != null )
                item.OwningCollection.Remove( item );
            base.InsertItem( index, item );
            item.OwningCollection = this;
            item.SetOwningTable( OwningTable );
            if ( OwningTable != null ) OwningTable.OnRowsChanged( null );
        }

        protected override void SetItem( int index, CyTableViewRow item )
        {
            RemoveItem( index );
            InsertItem( index, item );
        }

        protected override void RemoveItem( int index )
        {
            CyTableViewRow row = this[index];
            CyTableViewBase table = OwningTable;
            base.RemoveItem( index );
            Detach( row );
            if ( table != null ) table.OnRowsChanged( row );
        }

        protected override void ClearItems()
        {
            CyTableViewBase table = OwningTable;
            CyTableViewRow[] rows = new CyTableViewRow[Count];
            CopyTo( rows, 0 );
            base.ClearItems();
            foreach ( CyTableViewRow row in rows )
                Detach( row );
            if ( table != null && rows.Length > 0 ) table.OnRowsChanged( rows[0] );
        }

        static void Detach( CyTableViewRow row )
        {
            row.OwningCollection = null;
            row.SetOwningTable( null );
        }

        //Sorts the rows in place, and the child rows of each row
        internal void Sort( System.Comparison<CyTableViewRow> comparison )
        {
            System.Collections.Generic.List<CyTableViewRow> list = (System.Collections.Generic.List<CyTableViewRow>)Items;
            //A stable sort, so rows that compare equal keep their order
            System.Collections.Generic.Dictionary<CyTableViewRow, int> order = new System.Collections.Generic.Dictionary<CyTableViewRow, int>();
            for ( int i = 0; i < list.Count; i++ )
                order[list[i]] = i;
            list.Sort( ( a, b ) =>
            {
                int c = comparison( a, b );
                return c != 0 ? c : order[a].CompareTo( order[b] );
            } );
            foreach ( CyTableViewRow row in list )
                row.Rows.Sort( comparison );
        }
    }
}
