/*
 * Lays out, paints and routes input for a grid of columns and rows whose rows can nest. The
 * internal notification methods (OnRowsChanged, OnColumnsChanged, OnElementStyleChanged and
 * others) mark inherited styles dirty and call UpdateAllBounds. UpdateAllBounds rebuilds the list
 * of displayed rows, measures columns and rows with a throwaway Graphics, and stores every
 * element's bounds already shifted by the scroll position. Painting and hit testing read those
 * stored bounds, so both first check that the scroll position still matches the one the layout
 * used. SuspendBoundsUpdates and ResumeBoundsUpdates bracket bulk changes so the layout runs once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewBase is the table control: a grid of columns and rows, where rows may hold child rows
    //(a tree), drawn by its own cells.
    //
    //Layout (UpdateAllBounds) finds the width of every column from its SizeMode, the height of every shown
    //row, and gives every element its bounds in the Client coordinate system. Painting asks each cell to
    //paint itself; input is handled by the Controller.
    public abstract class CyTableViewBase : ScrollableControl
    {
        //How an element moves when the table scrolls
        public enum CyCoordinateSystem
        {
            //Does not move (frozen row and frozen column)
            Client,

            //Moves both ways
            World,

            //Frozen column: moves only vertically
            HFrozen,

            //Frozen row or column header: moves only horizontally
            VFrozen,
        }

        //Width of one level of tree indentation, and of the row headers
        const int IndentWidth    = 16;
        /// <summary>
        /// The same width is used for the top-left corner above the row headers, and it is the x
        /// where the first column starts while row headers are shown.
        /// </summary>
        const int RowHeaderWidth = 22;

        readonly CyTableViewRowCollection    m_rows;
        readonly CyTableViewColumnCollection m_columns;
        readonly CyTableViewStyle            m_defaultCellStyle;
        readonly CyTableViewStyle            m_defaultColumnHeadersStyle;
        CyTableViewStyle                     m_rootCellStyle;
        CyTableViewStyle                     m_rootHeaderStyle;
        /// <summary>
        /// Rebuilt from scratch on every layout; painting, hit testing and column auto-sizing walk
        /// this list instead of the row tree.
        /// </summary>
        readonly List<CyTableViewRow>        m_displayedRows = new List<CyTableViewRow>();
        readonly CyTableViewController       m_controller;
        readonly Panel                       m_editingPanel;
        readonly ToolTip                     m_toolTip;

        CyTableViewCell m_currentCell;
        /// <summary>
        /// Set by SuspendBoundsUpdates and, for a while, by SetExpanded; while it is set,
        /// UpdateAllBounds returns at once.
        /// </summary>
        bool            m_boundsUpdatesSuspended;
        /// <summary>
        /// Guards UpdateAllBounds against re-entry, for example when setting AutoScrollMinSize
        /// changes the client size and OnClientSizeChanged calls it again.
        /// </summary>
        bool            m_inLayout;
        bool            m_rowHeadersVisible = true;
        int             m_columnHeadersHeight = CyTableViewRow.DefaultHeight;
        bool            m_hideSelection = true;
        /// <summary>
        /// Whether any top-level row has child rows. When true, every first cell gets one extra
        /// indent level for the expander glyph, including cells in rows that have no children.
        /// </summary>
        bool            m_hasChildRows;
        /// <summary>
        /// The AutoScrollPosition that the stored bounds were computed for; CheckScrollPosition
        /// compares against it.
        /// </summary>
        Point           m_layoutScrollPosition;

        protected CyTableViewBase()
        {
            // UserPaint together with AllPaintingInWmPaint and OptimizedDoubleBuffer means all
            // drawing happens in OnPaint on a buffer. Selectable lets the table take the focus for
            // keyboard input.
            SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                      ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick |
                      ControlStyles.StandardDoubleClick, true );
            BackColor  = SystemColors.Window;
            // With AutoScroll, the scroll bars follow AutoScrollMinSize, which LayoutTable sets to
            // the table's total width and height.
            AutoScroll = true;

            m_rows    = new CyTableViewRowCollection( this );
            m_columns = new CyTableViewColumnCollection( this );

            m_defaultCellStyle = new CyTableViewStyle();
            // Both default styles report their changes to DefaultStyleChanged, which also drops
            // the cached root styles built from them.
            m_defaultCellStyle.StyleChanged += new EventHandler<CyTableViewStyleChangedEventArgs>( DefaultStyleChanged );
            m_defaultColumnHeadersStyle = new CyTableViewStyle();
            m_defaultColumnHeadersStyle.StyleChanged += new EventHandler<CyTableViewStyleChangedEventArgs>( DefaultStyleChanged );

            // The editing panel starts hidden and empty. As a child control it draws over the
            // cells the table paints itself.
            m_editingPanel = new Panel();
            m_editingPanel.Visible = false;
            m_editingPanel.Size    = Size.Empty;
            Controls.Add( m_editingPanel );

            m_toolTip    = new ToolTip();
            m_controller = new CyTableViewController( this );

            ShowCellErrors = true;
            DrawFocusRect  = true;
        }

        #region Content

        //The top level rows
        public CyTableViewRowCollection Rows
        {
            get { return m_rows; }
        }

        public CyTableViewColumnCollection Columns
        {
            get { return m_columns; }
        }

        //The rows shown now, top to bottom (rows under a collapsed row and invisible rows are left out)
        internal IList<CyTableViewRow> DisplayedRows
        {
            get { return m_displayedRows; }
        }

        //Handles the mouse and the keyboard
        public CyTableViewController Controller
        {
            get { return m_controller; }
        }

        internal ToolTip ToolTip
        {
            get { return m_toolTip; }
        }

        #endregion

        #region Appearance

        //Defaults for all cells
        public CyTableViewStyle DefaultCellStyle
        {
            get { return m_defaultCellStyle; }
        }

        //Defaults for all column header cells
        public CyTableViewStyle DefaultColumnHeadersStyle
        {
            get { return m_defaultColumnHeadersStyle; }
        }

        //DefaultCellStyle completed with the built-in values: the end of every cell's style chain
        internal CyTableViewStyle RootCellStyle
        {
            get
            {
                // Built on first use and cached. The cache is cleared when a default style or the
                // control's Font changes, because builtIn takes the Font as it is at build time.
                if ( m_rootCellStyle == null )
                {
                    CyTableViewStyle builtIn = new CyTableViewStyle();
                    builtIn.BackColor          = SystemColors.Window;
                    builtIn.ForeColor          = SystemColors.ControlText;
                    builtIn.SelectionBackColor = SystemColors.Highlight;
                    builtIn.SelectionForeColor = SystemColors.HighlightText;
                    builtIn.Font               = Font;
                    builtIn.Alignment          = StringAlignment.Near;
                    builtIn.LineAlignment      = StringAlignment.Center;
                    builtIn.LineWrap           = false;
                    builtIn.Padding            = new Padding( 2, 1, 2, 1 );
                    builtIn.BorderColor        = SystemColors.ControlLight;
                    builtIn.BorderSides        = CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom;
                    builtIn.BorderStyle        = ButtonBorderStyle.Solid;
                    m_rootCellStyle = CyTableViewStyle.Combine( m_defaultCellStyle, builtIn );
                }
                return m_rootCellStyle;
            }
        }

        //DefaultColumnHeadersStyle completed with the built-in values
        internal CyTableViewStyle RootHeaderStyle
        {
            get
            {
                // Same lazy cache as RootCellStyle, built with header colours, centred text and
                // wider padding.
                if ( m_rootHeaderStyle == null )
                {
                    CyTableViewStyle builtIn = new CyTableViewStyle();
                    builtIn.BackColor          = SystemColors.Control;
                    builtIn.ForeColor          = SystemColors.ControlText;
                    builtIn.SelectionBackColor = SystemColors.ControlLight;
                    builtIn.SelectionForeColor = SystemColors.ControlText;
                    builtIn.Font               = Font;
                    builtIn.Alignment          = StringAlignment.Center;
                    builtIn.LineAlignment      = StringAlignment.Center;
                    builtIn.LineWrap           = false;
                    builtIn.Padding            = new Padding( 3, 1, 3, 1 );
                    builtIn.BorderColor        = SystemColors.ControlDark;
                    builtIn.BorderSides        = CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom;
                    builtIn.BorderStyle        = ButtonBorderStyle.Solid;
                    m_rootHeaderStyle = CyTableViewStyle.Combine( m_defaultColumnHeadersStyle, builtIn );
                }
                return m_rootHeaderStyle;
            }
        }

        public bool RowHeadersVisible
        {
            get { return m_rowHeadersVisible; }
            // Showing or hiding row headers moves every column by RowHeaderWidth, so the table is
            // laid out again.
            set { m_rowHeadersVisible = value; UpdateAllBounds(); }
        }

        public int ColumnHeadersHeight
        {
            get { return m_columnHeadersHeight; }
            // A negative height is stored as 0, which hides the header strip; rows then start at y
            // 0.
            set { m_columnHeadersHeight = Math.Max( 0, value ); UpdateAllBounds(); }
        }

        //Whether the selection is drawn only while the table has the focus
        public bool HideSelection
        {
            get { return m_hideSelection; }
            set { m_hideSelection = value; Invalidate(); }
        }

        //Whether cells show their error icon
        public bool ShowCellErrors { get; set; }

        //Whether the current cell shows a focus rectangle
        public bool DrawFocusRect { get; set; }

        //Whether only the content area of a selected cell is drawn in the selection colour
        public bool OnlyShowContentAsSelected { get; set; }

        #endregion

        #region Current cell and selection

        //The cell that has the keyboard; its row is selected
        public CyTableViewCell CurrentCell
        {
            get { return m_currentCell; }
            set
            {
                // Setting the same cell again raises no events.
                if ( value == m_currentCell ) return;

                CyTableViewCancelableEventArgs changing = new CyTableViewCancelableEventArgs( value );
                // The event is read into a local once, so the null check and the call use the same
                // delegate.
                EventHandler<CyTableViewCancelableEventArgs> changingHandler = CurrentCellChanging;
                if ( changingHandler != null ) changingHandler( this, changing );
                // A cancelled change leaves the current cell, the selection and the painting
                // untouched, and CurrentCellChanged is not raised.
                if ( changing.Cancel ) return;

                m_currentCell = value;
                // SelectForCurrentCell runs before CurrentCellChanged, so handlers of that event
                // already see the selection the subclass set.
                SelectForCurrentCell( value );
                Invalidate();

                EventHandler<CyTableViewCellEventArgs> changedHandler = CurrentCellChanged;
                if ( changedHandler != null ) changedHandler( this, new CyTableViewCellEventArgs( value ) );
            }
        }

        //Raised before the current cell changes; a handler may cancel the change
        public event EventHandler<CyTableViewCancelableEventArgs> CurrentCellChanging;

        //Raised after the current cell changed (Cell is null when there is no current cell any more)
        public event EventHandler<CyTableViewCellEventArgs> CurrentCellChanged;

        //Selects what goes with the new current cell
        internal abstract void SelectForCurrentCell( CyTableViewCell cell );

        //Drops a selection that is no longer in the table
        internal abstract void DropSelectionOutsideTable();

        #endregion

        #region Editing

        //The control of the cell being edited (null while no cell is edited)
        public ICyTabelViewEditingControl EditingControl { get; protected set; }

        //The panel that holds the editing control over the edited cell
        public Panel EditingPanel
        {
            get { return m_editingPanel; }
        }

        #endregion

        #region Events

        //Raised when the table is double-clicked, with what lies under the mouse
        public event EventHandler<CyTableViewMouseEventArgs> MouseDoubleClickedTable;

        public event EventHandler<CyTableViewCellEventArgs> CellValueChanged;

        public event EventHandler<CyTableViewCellEventArgs> CellErrorTextChanged;

        internal void OnMouseDoubleClickedTable( CyTableViewMouseEventArgs e )
        {
            EventHandler<CyTableViewMouseEventArgs> handler = MouseDoubleClickedTable;
            if ( handler != null ) handler( this, e );
        }

        protected internal virtual void OnCellValueChange( CyTableViewCellEventArgs e )
        {
            //A new value may change the width of an auto-sized column
            CyTableViewCell cell = e.Cell;
            // The range check passes over cells whose ColumnIndex is negative or past the last
            // column. For a Fixed column no layout runs here, because its width does not depend on
            // content.
            if ( cell.ColumnIndex >= 0 && cell.ColumnIndex < m_columns.Count && m_columns[cell.ColumnIndex].SizeMode != CyTableViewSizeMode.Fixed )
                UpdateAllBounds();

            EventHandler<CyTableViewCellEventArgs> handler = CellValueChanged;
            if ( handler != null ) handler( this, e );
        }

        protected internal virtual void RaiseCellErrorTextChanged( CyTableViewCellEventArgs e )
        {
            //The error icon takes room from the content
            UpdateAllBounds();
            // UpdateAllBounds does nothing while updates are suspended, so the cell is repainted
            // here as well. An empty-bounds cell makes this repaint the whole table.
            Invalidate( e.Cell );

            EventHandler<CyTableViewCellEventArgs> handler = CellErrorTextChanged;
            if ( handler != null ) handler( this, e );
        }

        //An element's style, or a style it inherits from, changed
        protected internal virtual void OnElementStyleChanged( CyTableViewStyleChangedEventArgs e )
        {
            // A change on one cell only dirties that cell. A change on anything else, including a
            // default style (Element null), dirties every inherited style, since any cell may
            // inherit from it.
            CyTableViewCell cell = e.Element as CyTableViewCell;
            if ( cell != null )
                cell.InheritedStyleDirty = true;
            else
                MarkStylesDirty();

            // Only properties in SizeProperties can change measured widths and heights, so only
            // they cost a full layout; any other change just repaints.
            if ( ( e.Property & CyTableViewStyle.SizeProperties ) != 0 )
                UpdateAllBounds();
            Invalidate();
        }

        /// <summary>
        /// Both caches are dropped before notifying, so the next RootCellStyle or RootHeaderStyle
        /// read rebuilds them from the changed defaults. The null element makes
        /// OnElementStyleChanged dirty every style.
        /// </summary>
        void DefaultStyleChanged( Object sender, CyTableViewStyleChangedEventArgs e )
        {
            m_rootCellStyle   = null;
            m_rootHeaderStyle = null;
            OnElementStyleChanged( new CyTableViewStyleChangedEventArgs( null, e.Property ) );
        }

        protected override void OnFontChanged( EventArgs e )
        {
            base.OnFontChanged( e );
            // The built-in root styles hold the control's Font, so they are rebuilt. The change is
            // then reported as a Font change, which relays the table if Font is among
            // SizeProperties.
            m_rootCellStyle   = null;
            m_rootHeaderStyle = null;
            OnElementStyleChanged( new CyTableViewStyleChangedEventArgs( null, CyTableViewStyle.CyProperties.Font ) );
        }

        void MarkStylesDirty()
        {
            // Columns and their header cells are marked, then every row and cell at any depth.
            foreach ( CyTableViewColumn column in m_columns )
            {
                column.InheritedStyleDirty = true;
                if ( column.HeaderCell != null ) column.HeaderCell.InheritedStyleDirty = true;
            }
            MarkStylesDirty( m_rows );
        }

        static void MarkStylesDirty( CyTableViewRowCollection rows )
        {
            foreach ( CyTableViewRow row in rows )
            {
                row.InheritedStyleDirty = true;
                // Rows may hold null cells; they are skipped here as everywhere else in this
                // class.
                foreach ( CyTableViewCell cell in row.Cells )
                    if ( cell != null ) cell.InheritedStyleDirty = true;
                // Recurses into child rows whether or not their parent is expanded, so collapsed
                // rows also get fresh styles.
                MarkStylesDirty( row.Rows );
            }
        }

        //Rows were added or removed (removed is one of the removed rows, or null)
        internal void OnRowsChanged( CyTableViewRow removed )
        {
            // When rows were only added, removed is null, and the current cell and selection stay
            // as they are.
            if ( removed != null )
            {
                //The current cell goes when its row left the table
                if ( m_currentCell != null && ( m_currentCell.OwningRow == null || m_currentCell.OwningRow.OwningTable != this ) )
                    CurrentCell = null;
                // The subclass then drops a selected row that is no longer in this table.
                DropSelectionOutsideTable();
            }
            UpdateAllBounds();
        }

        internal void OnColumnsChanged()
        {
            // Header cells are renumbered after any column change so their ColumnIndex matches the
            // column's position. Removing column 0 makes the header that was at 2 report 1.
            for ( int i = 0; i < m_columns.Count; i++ )
                if ( m_columns[i].HeaderCell != null ) m_columns[i].HeaderCell.ColumnIndex = i;
            MarkStylesDirty();
            UpdateAllBounds();
        }

        internal void OnRowExpandedChanged( CyTableViewRow row )
        {
            //A current cell that gets hidden under a collapsed row moves to that row
            if ( !row.Expanded && m_currentCell != null && m_currentCell.OwningRow != null && m_currentCell.OwningRow.AncestorCollapsed )
            {
                // Walks up through ParentRow while AncestorCollapsed holds, stopping at the first
                // row that is still displayed.
                CyTableViewRow visibleRow = m_currentCell.OwningRow;
                while ( visibleRow.AncestorCollapsed ) visibleRow = visibleRow.ParentRow;
                // FirstCell returns null when every cell of that row is null, which clears the
                // current cell.
                CurrentCell = FirstCell( visibleRow );
            }
            UpdateAllBounds();
        }

        internal static CyTableViewCell FirstCell( CyTableViewRow row )
        {
            // Returns the first non-null cell in column order, whether or not that column is
            // visible.
            foreach ( CyTableViewCell cell in row.Cells )
                if ( cell != null ) return cell;
            return null;
        }

        #endregion

        #region Expand / Collapse

        public void ExpandAll()
        {
            SetExpanded( m_rows, true );
        }

        public void CollapseAll()
        {
            SetExpanded( m_rows, false );
        }

        void SetExpanded( CyTableViewRowCollection rows, bool expanded )
        {
            // The previous suspend state is saved and restored rather than cleared. A caller that
            // had already suspended updates stays suspended, and the UpdateAllBounds call below
            // then does nothing.
            bool suspended = m_boundsUpdatesSuspended;
            m_boundsUpdatesSuspended = true;
            try
            {
                // While suspended, any layout requested as rows change state returns at once; a
                // single layout follows afterwards.
                SetExpandedRecursive( rows, expanded );
            }
            finally
            {
                m_boundsUpdatesSuspended = suspended;
            }
            UpdateAllBounds();
        }

        static void SetExpandedRecursive( CyTableViewRowCollection rows, bool expanded )
        {
            foreach ( CyTableViewRow row in rows )
            {
                // Only rows with children get Expanded set; leaf rows keep their value. The
                // recursion still descends through every row, so ExpandAll opens every level.
                if ( row.Rows.Count > 0 ) row.Expanded = expanded;
                SetExpandedRecursive( row.Rows, expanded );
            }
        }

        #endregion

        #region Sorting

        //Sorts the rows (and the child rows of every row) by the cells of the column, toggling the direction
        internal void Sort( CyTableViewColumn column )
        {
            // A column that is sorted ascending becomes descending; None or Descending becomes
            // ascending. Every other column is reset to None, so only one column carries a sort
            // direction.
            CyTableViewSortDirection direction = column.SortDirection == CyTableViewSortDirection.Ascending ? CyTableViewSortDirection.Descending
                                                                                                            : CyTableViewSortDirection.Ascending;
            foreach ( CyTableViewColumn c in m_columns )
                c.SortDirection = CyTableViewSortDirection.None;
            column.SortDirection = direction;

            int index = column.Index;
            // sign flips the comparison for descending order: values 3 and 5 compare as -1
            // ascending and +1 descending.
            int sign  = direction == CyTableViewSortDirection.Ascending ? 1 : -1;
            // The comparison captures index and sign and is handed to the row collection's Sort.
            // Rows without a cell at index compare as null.
            m_rows.Sort( ( a, b ) => sign * CompareValues( CellValue( a, index ), CellValue( b, index ) ) );
            UpdateAllBounds();
            Invalidate();
        }

        static Object CellValue( CyTableViewRow row, int index )
        {
            // An out-of-range index or a null cell gives null, which CompareValues orders before
            // any value.
            if ( index < 0 || index >= row.Cells.Count || row.Cells[index] == null ) return null;
            return row.Cells[index].Value;
        }

        static int CompareValues( Object a, Object b )
        {
            // Null orders before non-null and two nulls are equal: null against 5 gives 0 - 1 =
            // -1, and 5 against null gives 1 - 0 = 1.
            if ( a == null || b == null ) return ( a == null ? 0 : 1 ) - ( b == null ? 0 : 1 );
            double da, db;
            // Values whose text parses as a double compare as numbers, using the current culture,
            // so "10" sorts after "9" where a text comparison would put it first.
            if ( Double.TryParse( a.ToString(), out da ) && Double.TryParse( b.ToString(), out db ) )
                return da.CompareTo( db );
            // Next come two values of the same IComparable type, such as two DateTime values.
            // Mixed types fall through to comparing their text in the current culture.
            if ( a.GetType() == b.GetType() && a is IComparable )
                return ( (IComparable)a ).CompareTo( b );
            return String.Compare( a.ToString(), b.ToString(), StringComparison.CurrentCulture );
        }

        #endregion

        #region Layout

        public bool BoundsUpdatesSuspended
        {
            get { return m_boundsUpdatesSuspended; }
        }

        //Stops laying out the table until ResumeBoundsUpdates, so that many rows can be changed at once
        public void SuspendBoundsUpdates()
        {
            // Calls are not counted: a single ResumeBoundsUpdates ends the suspension however many
            // times this was called.
            m_boundsUpdatesSuspended = true;
        }

        public void ResumeBoundsUpdates()
        {
            m_boundsUpdatesSuspended = false;
            // The layout skipped while suspended runs now, followed by a full repaint.
            UpdateAllBounds();
            Invalidate();
        }

        //Lays the table out again: column widths, row heights and the bounds of every element
        public void UpdateAllBounds()
        {
            // Returns without work while suspended or while a layout is already running.
            if ( m_boundsUpdatesSuspended || m_inLayout ) return;
            m_inLayout = true;
            try
            {
                //Showing or hiding a scroll bar changes the client size, which may change the widths again
                for ( int pass = 0; pass < 3; pass++ )
                {
                    // Up to three passes. If a pass shows or hides a scroll bar, ClientSize
                    // changes and the fill widths must be worked out again; the loop stops as soon
                    // as a pass leaves ClientSize unchanged.
                    Size clientSize = ClientSize;
                    // Only the first pass measures every row. Later passes reuse each row's Height
                    // unless it is zero or less.
                    LayoutTable( pass == 0 );
                    if ( ClientSize == clientSize ) break;
                }
            }
            finally
            {
                m_inLayout = false;
            }
            // The repaint comes after all passes, so the table is painted once for the final
            // layout.
            Invalidate();
        }

        void LayoutTable( bool measureRows )
        {
            // Displayed rows are collected first because column auto-sizing and row placement use
            // only them.
            m_displayedRows.Clear();
            CollectDisplayedRows( m_rows, m_displayedRows );
            m_hasChildRows = HasChildRows( m_rows );

            int rowHeader = m_rowHeadersVisible ? RowHeaderWidth : 0;
            // Indexed by column position; invisible columns keep width 0.
            int[] widths  = new int[m_columns.Count];

            // A 1 x 1 bitmap provides a Graphics for measuring text outside of painting; both are
            // disposed when the layout ends.
            using ( Bitmap bitmap = new Bitmap( 1, 1 ) )
            using ( Graphics g = Graphics.FromImage( bitmap ) )
            {
                //Column widths
                int fixedTotal = 0;
                List<int> fill = new List<int>();
                List<int> orFill = new List<int>();
                for ( int i = 0; i < m_columns.Count; i++ )
                {
                    CyTableViewColumn column = m_columns[i];
                    // An invisible column takes no width and adds nothing to fixedTotal.
                    if ( !column.Visible ) continue;
                    switch ( column.SizeMode )
                    {
                    case CyTableViewSizeMode.Fixed:
                        // A Fixed column uses its own Width, never less than MinWidth.
                        widths[i] = Math.Max( column.MinWidth, column.Width );
                        break;
                    case CyTableViewSizeMode.Fill:
                        // A Fill column starts at MinWidth and is left out of fixedTotal; it gets
                        // its real share below.
                        widths[i] = column.MinWidth;
                        fill.Add( i );
                        break;
                    case CyTableViewSizeMode.AutoSizeAllCells:
                    case CyTableViewSizeMode.AutoSizeAllCellsOrFill:
                        // The AutoSizeAllCells modes also measure the header text. The default
                        // branch covers the remaining auto-size modes and measures cells only.
                        widths[i] = Math.Max( column.MinWidth, PreferredColumnWidth( g, i, true ) );
                        break;
                    default:
                        widths[i] = Math.Max( column.MinWidth, PreferredColumnWidth( g, i, false ) );
                        break;
                    }
                    // The "or fill" modes keep their measured width and may grow below if room is
                    // left.
                    if ( column.SizeMode == CyTableViewSizeMode.AutoSizeAllCellsOrFill || column.SizeMode == CyTableViewSizeMode.AutoSizeAllCellsExceptHeaderOrFill )
                        orFill.Add( i );
                    if ( column.SizeMode != CyTableViewSizeMode.Fill )
                        fixedTotal += widths[i];
                }

                //Fill columns share the width that is left; without them, the "or fill" columns share it
                int left = ClientSize.Width - rowHeader - fixedTotal;
                // Each fill column takes an even share of what is left, and the last one takes the
                // remainder: 301 pixels over two fill columns give 150 and 151. When left is small
                // or negative, a column still keeps its MinWidth, which can make the table wider
                // than the client area.
                if ( fill.Count > 0 )
                {
                    for ( int k = 0; k < fill.Count; k++ )
                    {
                        int share = left / ( fill.Count - k );
                        widths[fill[k]] = Math.Max( m_columns[fill[k]].MinWidth, share );
                        left -= share;
                    }
                }
                else if ( orFill.Count > 0 && left > 0 )
                {
                    // Only without Fill columns, and only with positive room left, the "or fill"
                    // columns grow by even shares on top of their measured width: 100 pixels over
                    // three columns add 33, 33 and 34.
                    for ( int k = 0; k < orFill.Count; k++ )
                    {
                        int share = left / ( orFill.Count - k );
                        widths[orFill[k]] += share;
                        left -= share;
                    }
                }

                // columnX holds each column's left edge in world coordinates, starting right of
                // the row headers. An invisible column gets the x of the next column and adds no
                // width.
                int[] columnX = new int[m_columns.Count];
                int x = rowHeader;
                for ( int i = 0; i < m_columns.Count; i++ )
                {
                    columnX[i] = x;
                    // Fixed columns keep their own Width; every other column records the width
                    // this layout gave it.
                    if ( m_columns[i].SizeMode != CyTableViewSizeMode.Fixed ) m_columns[i].SetLayoutWidth( widths[i] );
                    x += m_columns[i].Visible ? widths[i] : 0;
                }
                // totalWidth includes the row header width.
                int totalWidth = x;

                //Rows
                Point scroll = AutoScrollPosition;
                // Rows start below the column headers; y is the world top of each displayed row in
                // turn.
                int y = m_columnHeadersHeight;
                foreach ( CyTableViewRow row in m_displayedRows )
                {
                    int height = measureRows || row.Height <= 0 ? MeasureRowHeight( g, row, widths ) : row.Height;
                    // The row's bounds cover every column but not the row header.
                    PlaceElement( row, rowHeader, y, totalWidth - rowHeader, height, scroll );
                    for ( int i = 0; i < row.Cells.Count; i++ )
                    {
                        CyTableViewCell cell = row.Cells[i];
                        if ( cell == null ) continue;
                        // A cell past the last column or under an invisible column gets empty
                        // bounds. Painting skips it because of the zero width, and hit testing
                        // never matches it.
                        if ( i >= m_columns.Count || !m_columns[i].Visible )
                        {
                            cell.SetBounds( 0, 0, 0, 0 );
                            cell.SetContentBounds( 0, 0, 0, 0 );
                            continue;
                        }
                        // A cell spanning all columns stretches from its own column's left edge to
                        // the right end of the table.
                        int width = cell.SpansAllColumns ? totalWidth - columnX[i] : widths[i];
                        PlaceElement( cell, columnX[i], y, width, height, scroll );
                        // Only the first column is indented, for the tree level and the expander
                        // glyph.
                        SetInnerBounds( g, cell, i == 0 ? Indent( row ) : 0 );
                    }
                    y += height;
                }

                //Column headers
                for ( int i = 0; i < m_columns.Count; i++ )
                {
                    CyTableViewColumn column = m_columns[i];
                    int width = column.Visible ? widths[i] : 0;
                    // A column and its header cell get the same bounds: y 0 and
                    // ColumnHeadersHeight high.
                    PlaceElement( column, columnX[i], 0, width, m_columnHeadersHeight, scroll );
                    if ( column.HeaderCell != null )
                    {
                        PlaceElement( column.HeaderCell, columnX[i], 0, width, m_columnHeadersHeight, scroll );
                        SetInnerBounds( g, column.HeaderCell, 0 );
                    }
                }

                // Remembering the scroll position lets CheckScrollPosition notice a later scroll.
                m_layoutScrollPosition = scroll;
                Size minSize = new Size( totalWidth, y );
                // Assigned only when it changes, since setting AutoScrollMinSize can change the
                // scroll bars and with them the client size.
                if ( AutoScrollMinSize != minSize )
                    AutoScrollMinSize = minSize;
            }
        }

        static void CollectDisplayedRows( CyTableViewRowCollection rows, List<CyTableViewRow> displayed )
        {
            foreach ( CyTableViewRow row in rows )
            {
                // An invisible row is left out together with all its children. A visible row's
                // children follow it directly, and only while it is expanded, so the list is in
                // display order.
                if ( !row.Visible ) continue;
                displayed.Add( row );
                if ( row.Expanded ) CollectDisplayedRows( row.Rows, displayed );
            }
        }

        static bool HasChildRows( CyTableViewRowCollection rows )
        {
            // Only top-level rows are checked; grandchildren alone do not set m_hasChildRows.
            foreach ( CyTableViewRow row in rows )
                if ( row.Rows.Count > 0 ) return true;
            return false;
        }

        //Room left of the first cell of a row: one level per ancestor, plus the expand/collapse glyph
        int Indent( CyTableViewRow row )
        {
            // With child rows present, a row of Depth 2 is indented 2 * 16 + 16 = 48 pixels.
            // Without any, a row of Depth 0 gets no indent.
            return row.Depth * IndentWidth + ( m_hasChildRows ? IndentWidth : 0 );
        }

        //Bounds of the expand/collapse glyph of a row (empty when the row has no child rows)
        internal Rectangle ExpanderBounds( CyTableViewRow row )
        {
            // Empty for a leaf row, for a table without columns, and for a row without cells.
            if ( row.Rows.Count == 0 || m_columns.Count == 0 || row.Cells.Count == 0 ) return Rectangle.Empty;
            CyTableViewCell cell = row.Cells[0];
            Rectangle rowBounds = row.Bounds;
            // The glyph sits in the slot reserved after Depth indent levels. When the first cell
            // is null, the first column's bounds give the x.
            int x = ( cell != null ? cell.Bounds.X : m_columns[0].Bounds.X ) + row.Depth * IndentWidth;
            // The box is 16 x 16 and centred vertically: in a 22-pixel row at y 40 it starts at y
            // 43.
            return new Rectangle( x, rowBounds.Y + ( rowBounds.Height - IndentWidth ) / 2, IndentWidth, IndentWidth );
        }

        int PreferredColumnWidth( Graphics g, int index, bool includeHeader )
        {
            int width = 0;
            // Only displayed rows are measured, so rows under a collapsed parent do not widen the
            // column.
            foreach ( CyTableViewRow row in m_displayedRows )
            {
                if ( index >= row.Cells.Count ) continue;
                CyTableViewCell cell = row.Cells[index];
                if ( cell == null || cell.SpansAllColumns ) continue;
                CyTableViewStyle style = cell.InheritedStyle;
                // Passes 0, 0 as the available size, unlike MeasureRowHeight, which passes the
                // column's content width. The result is kept in PrefferedSize.
                Size size = cell.GetPrefferedContentSize( g, 0, 0, style );
                cell.PrefferedSize = size;
                // Adds padding, one more pixel, the first column's indent and the error icon.
                // SetInnerBounds takes off exactly the same amounts, so the widest cell gets back
                // its measured content width.
                int cellWidth = size.Width + style.Padding.Horizontal + 1 + ( index == 0 ? Indent( row ) : 0 ) + ErrorWidth( cell );
                width = Math.Max( width, cellWidth );
            }
            CyTableViewHeaderCell header = m_columns[index].HeaderCell;
            if ( includeHeader && header != null )
            {
                CyTableViewStyle style = header.InheritedStyle;
                // A header cell adds padding and the extra pixel but no indent or error icon.
                width = Math.Max( width, header.GetPrefferedContentSize( g, 0, 0, style ).Width + style.Padding.Horizontal + 1 );
            }
            return width;
        }

        int MeasureRowHeight( Graphics g, CyTableViewRow row, int[] widths )
        {
            // Starts from MinHeight, so a measured row is never lower than that.
            int height = row.MinHeight;
            for ( int i = 0; i < row.Cells.Count && i < m_columns.Count; i++ )
            {
                CyTableViewCell cell = row.Cells[i];
                if ( cell == null || !m_columns[i].Visible ) continue;
                CyTableViewStyle style = cell.InheritedStyle;
                // The available content width is the column width minus the amounts
                // PreferredColumnWidth added, so wrapped text is measured at the width it will
                // get. Math.Max keeps it at 1 or more.
                int contentWidth = widths[i] - style.Padding.Horizontal - 1 - ( i == 0 ? Indent( row ) : 0 ) - ErrorWidth( cell );
                Size size = cell.GetPrefferedContentSize( g, Math.Max( 1, contentWidth ), 0, style );
                cell.PrefferedSize = size;
                // Content 15 high with 1 pixel of padding above and below gives 15 + 2 + 1 = 18.
                height = Math.Max( height, size.Height + style.Padding.Vertical + 1 );
            }
            return height;
        }

        int ErrorWidth( CyTableViewCell cell )
        {
            // Room for the error icon is reserved only when the cell shows errors and has error
            // text.
            return cell.ShowErrors && !String.IsNullOrEmpty( cell.ErrorText ) ? CyTableViewCell.ErrorImageSize.Width : 0;
        }

        //Stores world bounds as Client bounds, moved by the scroll position as the element's coordinate system says
        static void PlaceElement( CyTableViewElement element, int x, int y, int width, int height, Point scroll )
        {
            // AutoScrollPosition holds zero or negative offsets, so adding them moves an element
            // left and up: a World row at y 100 with the table scrolled down by 40 is stored at y
            // 60. Client elements do not move, HFrozen ones follow only vertical scrolling and
            // VFrozen ones only horizontal scrolling.
            switch ( element.CoordinateSystem )
            {
            case CyCoordinateSystem.World:   x += scroll.X; y += scroll.Y; break;
            case CyCoordinateSystem.HFrozen: y += scroll.Y;                break;
            case CyCoordinateSystem.VFrozen: x += scroll.X;                break;
            }
            element.SetBounds( x, y, width, height );
        }

        //Places the content and the error icon inside the cell's bounds
        void SetInnerBounds( Graphics g, CyTableViewCell cell, int indent )
        {
            CyTableViewStyle style = cell.InheritedStyle;
            Rectangle bounds = cell.Bounds;
            // Content starts after the tree indent and the left padding. Width and height lose the
            // padding and the one pixel reserved at the right and bottom.
            int x      = bounds.X + indent + style.Padding.Left;
            int y      = bounds.Y + style.Padding.Top;
            int width  = bounds.Width - indent - style.Padding.Horizontal - 1;
            int height = bounds.Height - style.Padding.Vertical - 1;

            int errorWidth = ErrorWidth( cell );
            if ( errorWidth > 0 )
            {
                Size errorSize = CyTableViewCell.ErrorImageSize;
                // The icon is centred vertically within the content height.
                int errorY = y + ( height - errorSize.Height ) / 2;
                // Left alignment puts the icon first and shifts the content right of it; otherwise
                // the icon goes at the right end. Either way the content loses the icon's width.
                if ( cell.ErrorIconAlignment == CyErrorIconAlignment.Left )
                {
                    cell.SetErrorBounds( x, errorY, errorSize.Width, errorSize.Height );
                    x += errorWidth;
                }
                else
                    cell.SetErrorBounds( x + width - errorWidth, errorY, errorSize.Width, errorSize.Height );
                width -= errorWidth;
            }
            else
                cell.SetErrorBounds( 0, 0, 0, 0 );

            // Width and height stay at 0 or more when a cell is narrower or lower than its padding
            // and indent.
            cell.SetContentBounds( x, y, Math.Max( 0, width ), Math.Max( 0, height ) );
        }

        protected override void OnClientSizeChanged( EventArgs e )
        {
            base.OnClientSizeChanged( e );
            // A new client size changes the fill widths and the scroll range.
            UpdateAllBounds();
        }

        protected override void OnScroll( ScrollEventArgs se )
        {
            base.OnScroll( se );
            // Stored bounds include the scroll offset, so every scroll lays the table out again.
            UpdateAllBounds();
        }

        //Lays the table out again if it scrolled since the last layout
        void CheckScrollPosition()
        {
            if ( AutoScrollPosition != m_layoutScrollPosition )
                UpdateAllBounds();
        }

        #endregion

        #region Hit test and scrolling

        //What lies at a point of the client area
        public CyTableViewHitTestInfo HitTest( Point point )
        {
            // Bounds are brought up to date for the current scroll position before they are
            // compared with the point.
            CheckScrollPosition();
            CyTableViewHitTestInfo info = new CyTableViewHitTestInfo();

            // Points above ColumnHeadersHeight only match columns and header cells, never rows.
            // When columns overlap, the last one that contains the point wins.
            if ( point.Y < m_columnHeadersHeight )
            {
                foreach ( CyTableViewColumn column in m_columns )
                    if ( column.Visible && column.Bounds.Contains( point ) )
                    {
                        info.Column = column;
                        info.Cell   = column.HeaderCell;
                    }
                return info;
            }

            foreach ( CyTableViewRow row in m_displayedRows )
            {
                Rectangle rowBounds = row.Bounds;
                // Row bounds are in Client coordinates and are compared directly with the point.
                // The first displayed row containing Y is taken, and the loop ends after it.
                if ( point.Y < rowBounds.Top || point.Y >= rowBounds.Bottom ) continue;
                info.Row        = row;
                info.OnExpander = ExpanderBounds( row ).Contains( point );
                for ( int i = 0; i < row.Cells.Count; i++ )
                {
                    CyTableViewCell cell = row.Cells[i];
                    if ( cell != null && cell.Bounds.Contains( point ) )
                    {
                        info.Cell = cell;
                        break;
                    }
                }
                // The column is found by X alone, so a point over a null or missing cell still
                // reports its column.
                foreach ( CyTableViewColumn column in m_columns )
                    if ( column.Visible && point.X >= column.Bounds.Left && point.X < column.Bounds.Right )
                        info.Column = column;
                break;
            }
            return info;
        }

        //Scrolls so that the cell can be seen, placing it as position says
        public void EnsureCellVisible( CyTableViewCell cell, CyScrollPosition position )
        {
            // Lays out first so the cell's bounds and DisplayedRows are current. A cell whose row
            // is not displayed leaves the scroll position unchanged.
            UpdateAllBounds();
            if ( cell.OwningRow == null || !m_displayedRows.Contains( cell.OwningRow ) ) return;

            Point scroll = AutoScrollPosition;
            // left and top hold the current scroll offsets as positive numbers; world is the
            // cell's rectangle with the scrolling taken out.
            int left = -scroll.X;
            int top  = -scroll.Y;
            Rectangle world = cell.Bounds;
            world.Offset( -scroll.X, -scroll.Y );
            // The view excludes the column header strip and the row header strip, and worldTop and
            // worldLeft are measured from their inner edges.
            int viewHeight = ClientSize.Height - m_columnHeadersHeight;
            int viewWidth  = ClientSize.Width - ( m_rowHeadersVisible ? RowHeaderWidth : 0 );
            int worldTop   = world.Top - m_columnHeadersHeight;
            int worldLeft  = world.Left - ( m_rowHeadersVisible ? RowHeaderWidth : 0 );

            switch ( position )
            {
            case CyScrollPosition.Top:
            case CyScrollPosition.TopLeft:
            case CyScrollPosition.TopRight:
                top = worldTop;
                break;
            // The Bottom positions align the cell's lower edge with the bottom of the view.
            case CyScrollPosition.Bottom:
            case CyScrollPosition.BottomLeft:
            case CyScrollPosition.BottomRight:
                top = worldTop + world.Height - viewHeight;
                break;
            default:
                // Without an alignment, the view scrolls as little as possible, and only if the
                // cell sticks out above or below. With a view 200 high at top 100 and a cell at
                // worldTop 350 that is 20 high, 370 > 300, so top becomes 170.
                if ( worldTop < top ) top = worldTop;
                else if ( worldTop + world.Height > top + viewHeight ) top = worldTop + world.Height - viewHeight;
                break;
            }
            switch ( position )
            {
            case CyScrollPosition.Left:
            case CyScrollPosition.TopLeft:
            case CyScrollPosition.BottomLeft:
                left = worldLeft;
                break;
            case CyScrollPosition.Right:
            case CyScrollPosition.TopRight:
            case CyScrollPosition.BottomRight:
                left = worldLeft + world.Width - viewWidth;
                break;
            default:
                // Horizontal placement works the same way, using the view width.
                if ( worldLeft < left ) left = worldLeft;
                else if ( worldLeft + world.Width > left + viewWidth ) left = worldLeft + world.Width - viewWidth;
                break;
            }
            // Offsets are set as positive numbers; negative results from aligning a cell near the
            // start are raised to 0.
            AutoScrollPosition = new Point( Math.Max( 0, left ), Math.Max( 0, top ) );
            // Lays out again so the stored bounds follow the new scroll position.
            UpdateAllBounds();
        }

        #endregion

        #region Painting

        //Repaints one element
        public void Invalidate( CyTableViewElement element )
        {
            // Empty bounds, as for an element not laid out yet, repaint the whole table instead of
            // nothing.
            if ( element == null || element.Bounds.IsEmpty )
                Invalidate();
            else
                Invalidate( element.Bounds );
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );
            // CheckScrollPosition lays the table out again if the scroll position moved since the
            // last layout, so cells paint where they now are.
            CheckScrollPosition();
            Graphics g = e.Graphics;

            //Rows: scrolling rows first, frozen rows over them
            Rectangle rowsArea = new Rectangle( 0, m_columnHeadersHeight, ClientSize.Width, Math.Max( 0, ClientSize.Height - m_columnHeadersHeight ) );
            // Rows are clipped to the area below the column headers, so a row scrolled up under
            // the headers does not draw over them.
            Rectangle clip = Rectangle.Intersect( rowsArea, e.ClipRectangle );
            g.SetClip( clip );
            foreach ( CyTableViewRow row in m_displayedRows )
                if ( !row.Frozen ) PaintRow( g, clip, row );
            // Frozen rows are painted in a second loop after the others, so they end up on top
            // where they overlap.
            foreach ( CyTableViewRow row in m_displayedRows )
                if ( row.Frozen ) PaintRow( g, clip, row );

            //Column headers
            Rectangle headerArea = new Rectangle( 0, 0, ClientSize.Width, m_columnHeadersHeight );
            // Headers are painted after the rows, under their own clip.
            clip = Rectangle.Intersect( headerArea, e.ClipRectangle );
            g.SetClip( clip );
            foreach ( CyTableViewColumn column in m_columns )
                if ( column.Visible && column.HeaderCell != null && column.Bounds.Width > 0 && column.Bounds.IntersectsWith( clip ) )
                    column.HeaderCell.Paint( g, clip );
            // The corner above the row headers is drawn with a null row, so it never shows the
            // current-row marker.
            if ( m_rowHeadersVisible )
                PaintRowHeader( g, new Rectangle( 0, 0, RowHeaderWidth, m_columnHeadersHeight ), null );
            g.ResetClip();
        }

        void PaintRow( Graphics g, Rectangle clip, CyTableViewRow row )
        {
            // Rows outside the clip are skipped; the test spans the full client width so that the
            // row header counts.
            if ( !new Rectangle( 0, row.Bounds.Y, ClientSize.Width, row.Bounds.Height ).IntersectsWith( clip ) ) return;

            //Blank (null or missing) cells show the row's background
            using ( SolidBrush brush = new SolidBrush( row.InheritedStyle.BackColor ) )
                g.FillRectangle( brush, row.Bounds );

            // Cells with zero width, under an invisible column or past the last column, are
            // skipped.
            foreach ( CyTableViewCell cell in row.Cells )
                if ( cell != null && cell.Bounds.Width > 0 && cell.Bounds.IntersectsWith( clip ) )
                    cell.Paint( g, clip );

            Rectangle expander = ExpanderBounds( row );
            if ( !expander.IsEmpty )
            {
                Image glyph = row.Expanded ? TorvoNoControlsResource.ExpandedImage : TorvoNoControlsResource.CollapsedImage;
                // The glyph image is centred in the 16 x 16 expander box whatever its own size.
                g.DrawImage( glyph, expander.X + ( expander.Width - glyph.Width ) / 2, expander.Y + ( expander.Height - glyph.Height ) / 2, glyph.Width, glyph.Height );
            }

            if ( m_rowHeadersVisible )
                PaintRowHeader( g, new Rectangle( 0, row.Bounds.Y, RowHeaderWidth, row.Bounds.Height ), row );
        }

        void PaintRowHeader( Graphics g, Rectangle bounds, CyTableViewRow row )
        {
            CyTableViewStyle style = RootHeaderStyle;
            using ( SolidBrush brush = new SolidBrush( style.BackColor ) )
                g.FillRectangle( brush, bounds );
            // Only the right and bottom edges are drawn, 1 pixel wide, like the built-in cell
            // borders.
            ControlPaint.DrawBorder( g, bounds,
                                     style.BorderColor, 0, ButtonBorderStyle.None,
                                     style.BorderColor, 0, ButtonBorderStyle.None,
                                     style.BorderColor, 1, ButtonBorderStyle.Solid,
                                     style.BorderColor, 1, ButtonBorderStyle.Solid );
            // The marker image goes on the row that holds the current cell.
            if ( row != null && m_currentCell != null && m_currentCell.OwningRow == row )
            {
                Image image = TorvoNoControlsResource.RowSelectedImage;
                g.DrawImage( image, bounds.X + ( bounds.Width - image.Width ) / 2, bounds.Y + ( bounds.Height - image.Height ) / 2, image.Width, image.Height );
            }
        }

        #endregion

        #region Input

        protected override bool IsInputKey( Keys keyData )
        {
            // Modifier bits are masked off. Arrow keys, Home, End and Enter are claimed as input
            // keys so they reach OnKeyDown and the controller instead of being used for dialog
            // navigation.
            switch ( keyData & Keys.KeyCode )
            {
            case Keys.Up:
            case Keys.Down:
            case Keys.Left:
            case Keys.Right:
            case Keys.Home:
            case Keys.End:
            case Keys.Enter:
                return true;
            }
            return base.IsInputKey( keyData );
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            base.OnMouseDown( e );
            m_controller.OnMouseDown( e );
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            base.OnMouseUp( e );
            m_controller.OnMouseUp( e );
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );
            m_controller.OnMouseMove( e );
        }

        protected override void OnMouseDoubleClick( MouseEventArgs e )
        {
            base.OnMouseDoubleClick( e );
            m_controller.OnMouseDoubleClick( e );
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            base.OnKeyDown( e );
            // The controller only sees keys that KeyDown handlers did not mark as handled.
            if ( !e.Handled ) m_controller.OnKeyDown( e );
        }

        protected override void OnGotFocus( EventArgs e )
        {
            base.OnGotFocus( e );
            // Repaints on focus, since HideSelection draws the selection only while the table has
            // the focus.
            Invalidate();
        }

        protected override void OnLostFocus( EventArgs e )
        {
            base.OnLostFocus( e );
            // Focus loss is passed to the controller.
            m_controller.OnLostFocus( e );
        }

        protected override void Dispose( bool disposing )
        {
            // The tooltip is not in Controls, so the base class does not dispose it; it is
            // disposed here.
            if ( disposing ) m_toolTip.Dispose();
            base.Dispose( disposing );
        }

        #endregion
    }
}
