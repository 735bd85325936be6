/*
 * Turns the mouse and keyboard input of a table into actions on it. Two gestures last over several
 * events: a column resize starts on a left press near a resizable header's right edge, follows
 * every mouse move and ends on mouse up or loss of focus; a button press arms the button on mouse
 * down and clicks it only if the release is over the same button. m_toolTipCell holds the hovered
 * cell, so the tooltip is set again only when that cell changes. The keys move the current cell
 * through DisplayedRows and keep its column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewController turns the mouse and keyboard input of a table into actions: making a cell
    //current, expanding and collapsing rows, sorting, resizing columns, clicking button cells, tooltips
    //and context menus.
    public class CyTableViewController
    {
        //How near the right edge of a header the mouse starts a column resize
        const int ResizeMargin = 3;

        readonly CyTableViewBase m_table;

        CyTableViewButtonCell m_pressedButton;
        CyTableViewColumn     m_resizingColumn;
        int                   m_resizeStartX;
        int                   m_resizeStartWidth;
        CyTableViewCell       m_toolTipCell;

        internal CyTableViewController( CyTableViewBase table )
        {
            m_table = table;
        }

        //Column whose right header edge is at the point, if it may be resized
        CyTableViewColumn ResizableColumnAt( Point point )
        {
            // Only the header strip can start a resize. With ResizeMargin 3 and a column whose
            // Right is 200, x from 197 to 203 qualifies, and the first such column in Columns
            // order wins.
            if ( point.Y >= m_table.ColumnHeadersHeight ) return null;
            foreach ( CyTableViewColumn column in m_table.Columns )
                if ( column.Visible && column.Resizable && Math.Abs( point.X - column.Bounds.Right ) <= ResizeMargin )
                    return column;
            return null;
        }

        public virtual void OnMouseDown( MouseEventArgs e )
        {
            if ( !m_table.Focused ) m_table.Focus();

            if ( e.Button == MouseButtons.Left )
            {
                // The resize check comes before the hit test, so a press on an edge neither sorts
                // nor selects; the start x and width let OnMouseMove work from the distance
                // dragged.
                CyTableViewColumn resize = ResizableColumnAt( e.Location );
                if ( resize != null )
                {
                    m_resizingColumn   = resize;
                    m_resizeStartX     = e.X;
                    m_resizeStartWidth = resize.Bounds.Width;
                    return;
                }
            }

            CyTableViewHitTestInfo info = m_table.HitTest( e.Location );

            //Column header
            if ( info.Row == null )
            {
                // A hit with no row lies in the header; only a left click on a column with
                // SortAutomatically sorts.
                if ( e.Button == MouseButtons.Left && info.Column != null && info.Column.SortAutomatically )
                    m_table.Sort( info.Column );
                return;
            }

            if ( e.Button == MouseButtons.Left && info.OnExpander )
            {
                // A click on the expander toggles the row and leaves the current cell as it is.
                info.Row.Expanded = !info.Row.Expanded;
                return;
            }

            // A click beside every cell of a row falls back to the row's first cell; a cell that
            // is not selectable leaves the current cell unchanged.
            CyTableViewCell cell = info.Cell ?? CyTableViewBase.FirstCell( info.Row );
            if ( cell != null && cell.Selectable )
                m_table.CurrentCell = cell;

            CyTableViewButtonCell button = info.Cell as CyTableViewButtonCell;
            // Only a left press inside the content of a button that is not read-only arms it;
            // redrawing shows the pushed state.
            if ( e.Button == MouseButtons.Left && button != null && !button.Readonly && button.ContentBounds.Contains( e.Location ) )
            {
                m_pressedButton = button;
                button.Pressed  = true;
                m_table.Invalidate( button );
            }
        }

        public virtual void OnMouseUp( MouseEventArgs e )
        {
            if ( m_resizingColumn != null )
            {
                // The width was already applied on each move, so releasing only ends the drag.
                m_resizingColumn = null;
                return;
            }

            if ( m_pressedButton != null )
            {
                CyTableViewButtonCell button = m_pressedButton;
                m_pressedButton = null;
                button.Pressed  = false;
                m_table.Invalidate( button );
                // The click fires only if the release is over the same button's content, so
                // dragging off the button cancels it.
                if ( m_table.HitTest( e.Location ).Cell == button && button.ContentBounds.Contains( e.Location ) )
                    button.PerformClick();
                return;
            }

            if ( e.Button == MouseButtons.Right )
            {
                //The table's own menu is shown by the control itself
                CyTableViewCell cell = m_table.HitTest( e.Location ).Cell;
                ContextMenuStrip menu = cell != null ? cell.GetInheritedContextMenuStrip() : null;
                // The table's own menu is left to the control, so it is not shown twice.
                if ( menu != null && menu != m_table.ContextMenuStrip )
                    menu.Show( m_table, e.Location );
            }
        }

        public virtual void OnMouseMove( MouseEventArgs e )
        {
            if ( m_resizingColumn != null )
            {
                // The drag switches the column to Fixed so the new Width is used. Example: start
                // width 120 and start x 300, mouse now at 280, gives 100, or MinWidth if that is
                // larger.
                m_resizingColumn.SizeMode = CyTableViewSizeMode.Fixed;
                m_resizingColumn.Width    = Math.Max( m_resizingColumn.MinWidth, m_resizeStartWidth + e.X - m_resizeStartX );
                return;
            }

            m_table.Cursor = ResizableColumnAt( e.Location ) != null ? Cursors.VSplit : Cursors.Default;

            //Tooltip of the cell under the mouse: its error text over the error icon, else its tooltip text
            CyTableViewCell cell = m_table.HitTest( e.Location ).Cell;
            if ( cell != m_toolTipCell )
            {
                m_toolTipCell = cell;
                String text = String.Empty;
                String title = String.Empty;
                if ( cell != null )
                {
                    if ( !String.IsNullOrEmpty( cell.ErrorText ) && cell.ErrorBounds.Contains( e.Location ) )
                    {
                        text  = cell.ErrorText;
                        title = cell.ErrorType.ToolTipTitle;
                    }
                    else
                        text = cell.ToolTipText ?? String.Empty;
                }
                // An empty text clears the tooltip; the title stays empty unless an error is
                // shown.
                m_table.ToolTip.ToolTipTitle = title;
                m_table.ToolTip.SetToolTip( m_table, text );
            }
        }

        public virtual void OnMouseDoubleClick( MouseEventArgs e )
        {
            CyTableViewHitTestInfo info = m_table.HitTest( e.Location );
            // Double-clicks on an expander are not passed on, since each press already toggles the
            // row.
            if ( info.OnExpander ) return;
            m_table.OnMouseDoubleClickedTable( new CyTableViewMouseEventArgs( e, info ) );
        }

        public virtual void OnKeyDown( KeyEventArgs e )
        {
            CyTableViewCell current = m_table.CurrentCell;
            CyTableViewRow  row     = current != null ? current.OwningRow : null;
            // With no current cell the index is -1, so Down and Up both go to the first displayed
            // row.
            int index = row != null ? m_table.DisplayedRows.IndexOf( row ) : -1;

            switch ( e.KeyCode )
            {
            case Keys.Up:
                MoveTo( index > 0 ? index - 1 : 0, current );
                break;
            case Keys.Down:
                MoveTo( index + 1, current );
                break;
            case Keys.Home:
                MoveTo( 0, current );
                break;
            case Keys.End:
                // On an empty list this is -1, which MoveTo ignores.
                MoveTo( m_table.DisplayedRows.Count - 1, current );
                break;
            case Keys.Left:
                if ( row == null ) return;
                // Left first collapses an expanded row that has children; otherwise it moves to
                // the first cell of the parent row.
                if ( row.Expanded && row.Rows.Count > 0 ) row.Expanded = false;
                else if ( row.ParentRow != null ) m_table.CurrentCell = CyTableViewBase.FirstCell( row.ParentRow );
                break;
            case Keys.Right:
                if ( row == null ) return;
                if ( !row.Expanded && row.Rows.Count > 0 ) row.Expanded = true;
                break;
            case Keys.Enter:
                // Enter counts as handled only when the current cell's ProcessEnterKey returns
                // true.
                if ( current == null || !current.ProcessEnterKey( e.KeyData ) ) return;
                break;
            default:
                return;
            }
            e.Handled = true;
        }

        //Makes the cell of the same column in the displayed row at index current
        void MoveTo( int index, CyTableViewCell current )
        {
            // Indices out of range do nothing, which stops Down at the last row.
            if ( index < 0 || index >= m_table.DisplayedRows.Count ) return;
            CyTableViewRow row = m_table.DisplayedRows[index];
            CyTableViewCell cell = null;
            // The column is kept only where the row has a cell at that index; a short row or a
            // null entry falls back to its first cell.
            if ( current != null && current.ColumnIndex >= 0 && current.ColumnIndex < row.Cells.Count )
                cell = row.Cells[current.ColumnIndex];
            if ( cell == null ) cell = CyTableViewBase.FirstCell( row );
            if ( cell == null ) return;
            m_table.CurrentCell = cell;
            cell.EnsureCellVisible( CyScrollPosition.None );
        }

        //Ends what the mouse started (a held button, a column resize) and redraws the selection
        public virtual void OnLostFocus( EventArgs e )
        {
            if ( m_pressedButton != null )
            {
                // The held button is released without a click.
                m_pressedButton.Pressed = false;
                m_pressedButton = null;
            }
            m_resizingColumn = null;
            m_toolTipCell    = null;
            m_table.ToolTip.Hide( m_table );
            // The whole table is redrawn because the selection colours depend on ContainsFocus and
            // HideSelection.
            m_table.Invalidate();
        }
    }
}
