using System;
using System.Drawing;

namespace RensaTor.GUI.Controls
{
    //CyTableViewColumn describes one column of a table: its header cell, how its width is found, and the
    //defaults (style, read-only, ...) for the cells in it.
    public class CyTableViewColumn : CyTableViewElement
    {
        //Width of a column in Fixed mode whose Width was never set
        public const int DefaultWidth = 100;

        CyTableViewHeaderCell m_headerCell;
        CyTableViewStyle      m_defaultCellStyle;
        CyTableViewStyle      m_inheritedStyleCache;
        CyTableViewSizeMode   m_sizeMode = CyTableViewSizeMode.Fixed;
        int                   m_width    = DefaultWidth;
        int                   m_minWidth;
        bool                  m_visible  = true;
        bool                  m_frozen;

        public CyTableViewColumn()
        {
            HeaderCell        = new CyTableViewHeaderCell();
            SortAutomatically = true;
            SortDirection     = CyTableViewSortDirection.None;
        }

        //The cell shown in the column header
        public CyTableViewHeaderCell HeaderCell
        {
            get { return m_headerCell; }
            set
            {
                if ( m_headerCell != null ) m_headerCell.OwningColumn = null;
                m_headerCell = value;
                if ( m_headerCell != null )
                {
                    m_headerCell.OwningColumn = this;
                    m_headerCell.ColumnIndex  = Index;
                    m_headerCell.SetOwningTable( OwningTable );
                }
                UpdateTableBounds();
            }
        }

        //Position in the table's Columns, -1 if the column is in no table
        public int Index
        {
            get { return OwningTable != null ? OwningTable.Columns.IndexOf( this ) : -1; }
        }

        internal override void SetOwningTable( CyTableViewBase table )
        {
            base.SetOwningTable( table );
            if ( m_headerCell != null ) m_headerCell.SetOwningTable( table );
        }

        #region Size

        //How the width is found
        public CyTableViewSizeMode SizeMode
        {
            get { return m_sizeMode; }
            set { m_sizeMode = value; UpdateTableBounds(); }
        }

        //Width used in Fixed mode; after layout, the width the column got
        public int Width
        {
            get { return m_width; }
            set { m_width = Math.Max( value, m_minWidth ); UpdateTableBounds(); }
        }
        internal void SetLayoutWidth( int width )
        {
            m_width = width;
        }

        public int MinWidth
        {
            get { return m_minWidth; }
            set { m_minWidth = Math.Max( 0, value ); UpdateTableBounds(); }
        }

        #endregion

        #region Sorting

        //Whether clicking the header sorts the rows by this column
        public bool SortAutomatically { get; set; }

        //How the rows are sorted by this column now
        public CyTableViewSortDirection SortDirection { get; internal set; }

        #endregion

        #region Appearance

        //Default style for the cells of this column
        public CyTableViewStyle DefaultCellStyle
        {
            get
            {
                if ( m_defaultCellStyle == null )
                {
                    m_defaultCellStyle = new CyTableViewStyle();
                    m_defaultCellStyle.StyleChanged += new EventHandler<CyTableViewStyleChangedEventArgs>( OwnStyleChanged );
                }
                return m_defaultCellStyle;
            }
            set
            {
                if ( m_defaultCellStyle != null ) m_defaultCellStyle.StyleChanged -= new EventHandler<CyTableViewStyleChangedEventArgs>( OwnStyleChanged );
                m_defaultCellStyle = value;
                if ( m_defaultCellStyle != null ) m_defaultCellStyle.StyleChanged += new EventHandler<CyTableViewStyleChangedEventArgs>( OwnStyleChanged );
                OwnStyleChanged( this, new CyTableViewStyleChangedEventArgs( null, CyTableViewStyle.CyProperties.All ) );
            }
        }

        public override CyTableViewStyle InheritedStyle
        {
            get
            {
                if ( InheritedStyleDirty || m_inheritedStyleCache == null )
                {
                    m_inheritedStyleCache = CombineStyles( m_defaultCellStyle, OwningTable != null ? OwningTable.RootCellStyle : null );
                    InheritedStyleDirty   = false;
                }
                return m_inheritedStyleCache;
            }
        }

        void OwnStyleChanged( Object sender, CyTableViewStyleChangedEventArgs e )
        {
            if ( OwningTable != null )
                OwningTable.OnElementStyleChanged( new CyTableViewStyleChangedEventArgs( this, e.Property ) );
        }

        #endregion

        #region State Flags

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; UpdateTableBounds(); }
        }

        //A frozen column does not move when the table scrolls horizontally
        public bool Frozen
        {
            get { return m_frozen; }
            set { m_frozen = value; UpdateTableBounds(); }
        }

        internal override bool IsFrozen
        {
            get { return Frozen; }
        }

        public bool Reorderable { get; set; }

        //Whether the user may drag the right edge of the header to change the width
        public bool Resizable { get; set; }

        #endregion

        internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
        {
            get { return Frozen ? CyTableViewBase.CyCoordinateSystem.HFrozen : CyTableViewBase.CyCoordinateSystem.World; }
        }

        void UpdateTableBounds()
        {
            if ( OwningTable != null ) OwningTable.UpdateAllBounds();
        }
    }
}
