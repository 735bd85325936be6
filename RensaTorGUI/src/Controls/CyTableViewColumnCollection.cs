/*
 * Keeps each column's owning table in step with its membership in the table's Columns, and calls
 * OnColumnsChanged after every insert, replace, remove and clear. A column's Index is looked up
 * with Columns.IndexOf, so nothing has to be renumbered here.
 */
using System.Collections.ObjectModel;

namespace RensaTor.GUI.Controls
{
    //The columns of a table
    public class CyTableViewColumnCollection : Collection<CyTableViewColumn>
    {
        readonly CyTableViewBase m_owningTable;

        internal CyTableViewColumnCollection( CyTableViewBase owningTable )
        {
            m_owningTable = owningTable;
        }

        protected override void InsertItem( int index, CyTableViewColumn item )
        {
            base.InsertItem( index, item );
            item.SetOwningTable( m_owningTable );
            m_owningTable.OnColumnsChanged();
        }

        protected override void SetItem( int index, CyTableViewColumn item )
        {
            // The replaced column is detached before base.SetItem, since afterwards this[index]
            // returns the new one; detaching also clears its header cell's table.
            this[index].SetOwningTable( null );
            base.SetItem( index, item );
            item.SetOwningTable( m_owningTable );
            m_owningTable.OnColumnsChanged();
        }

        protected override void RemoveItem( int index )
        {
            CyTableViewColumn old = this[index];
            base.RemoveItem( index );
            // The removed column is detached only after it has left the list, so its Index is
            // already -1.
            old.SetOwningTable( null );
            m_owningTable.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach ( CyTableViewColumn column in this )
                column.SetOwningTable( null );
            base.ClearItems();
            m_owningTable.OnColumnsChanged();
        }
    }
}
