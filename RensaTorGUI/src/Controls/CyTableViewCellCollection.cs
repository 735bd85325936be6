/*
 * Keeps a row's cells tied to that row and its table: a cell inserted or put in place is given the
 * owning row and the row's table, and a cell replaced, removed or cleared is detached. After every
 * change the non-null cells get their position as ColumnIndex and the table recomputes all bounds,
 * so column indices and layout follow the list.
 */
using System.Collections.ObjectModel;

namespace RensaTor.GUI.Controls
{
    //The cells of a row; the position of a cell is its column index. A null entry leaves its column blank.
    public class CyTableViewCellCollection : Collection<CyTableViewCell>
    {
        readonly CyTableViewRow m_owningRow;

        internal CyTableViewCellCollection( CyTableViewRow owningRow )
        {
            m_owningRow = owningRow;
        }

        protected override void InsertItem( int index, CyTableViewCell item )
        {
            // The cell goes in first so that Renumber below sees it at its new position; inserting
            // X at 1 into [A, B] moves B from ColumnIndex 1 to 2.
            base.InsertItem( index, item );
            if ( item != null )
            {
                item.OwningRow = m_owningRow;
                item.SetOwningTable( m_owningRow.OwningTable );
            }
            Renumber();
        }

        protected override void SetItem( int index, CyTableViewCell item )
        {
            // The old cell is read before replacing, because afterwards this[index] returns the
            // new one and the old could not be detached.
            CyTableViewCell old = this[index];
            base.SetItem( index, item );
            Release( old );
            if ( item != null )
            {
                item.OwningRow = m_owningRow;
                item.SetOwningTable( m_owningRow.OwningTable );
            }
            Renumber();
        }

        protected override void RemoveItem( int index )
        {
            CyTableViewCell old = this[index];
            base.RemoveItem( index );
            Release( old );
            Renumber();
        }

        protected override void ClearItems()
        {
            // Detaching has to happen before base.ClearItems, which leaves nothing to enumerate.
            foreach ( CyTableViewCell cell in this )
                Release( cell );
            base.ClearItems();
            // No Renumber is needed, as no cells are left; only the layout is refreshed.
            Changed();
        }

        static void Release( CyTableViewCell cell )
        {
            if ( cell == null ) return;
            cell.OwningRow   = null;
            // -1 marks a cell that sits in no row.
            cell.ColumnIndex = -1;
            cell.SetOwningTable( null );
        }

        void Renumber()
        {
            // Null entries are skipped but still take up their position, so later cells keep their
            // column.
            for ( int i = 0; i < Count; i++ )
                if ( this[i] != null ) this[i].ColumnIndex = i;
            Changed();
        }

        void Changed()
        {
            if ( m_owningRow.OwningTable != null ) m_owningRow.OwningTable.UpdateAllBounds();
        }
    }
}
