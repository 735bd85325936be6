using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewRow is one line of a table. It holds one cell per column (a cell may be null to leave
    //the column blank) and may hold child rows, which are shown below it, indented, while it is expanded.
    public class CyTableViewRow : CyTableViewElement
    {
        //Height of a row with one line of text in the default font
        public static readonly int DefaultHeight = Control.DefaultFont.Height + 7;

        readonly CyTableViewCellCollection m_cells;
        readonly CyTableViewRowCollection  m_rows;
        CyTableViewStyle                   m_defaultCellStyle;
        CyTableViewStyle                   m_inheritedStyleCache;
        bool                               m_expanded;
        bool                               m_visible = true;
        bool                               m_frozen;
        int                                m_minHeight;

        public CyTableViewRow()
        {
            m_cells     = new CyTableViewCellCollection( this );
            m_rows      = new CyTableViewRowCollection( this );
            m_minHeight = DefaultHeight;
        }

        //The cells of this row, one per column
        public CyTableViewCellCollection Cells
        {
            get { return m_cells; }
        }

        //The child rows
        public CyTableViewRowCollection Rows
        {
            get { return m_rows; }
        }

        //Collection this row is in (the table's Rows or the Rows of the parent row)
        internal CyTableViewRowCollection OwningCollection { get; set; }

        //The row this row is a child of (null for a top level row)
        public CyTableViewRow ParentRow
        {
            get { return OwningCollection != null ? OwningCollection.OwningRow : null; }
        }

        //Index in the collection the row is in, -1 if it is in none
        public int Index
        {
            get { return OwningCollection != null ? OwningCollection.IndexOf( this ) : -1; }
        }

        //Number of ancestors
        internal int Depth
        {
            get
            {
                int depth = 0;
                for ( CyTableViewRow p = ParentRow; p != null; p = p.ParentRow )
                    depth++;
                return depth;
            }
        }

        internal override void SetOwningTable( CyTableViewBase table )
        {
            base.SetOwningTable( table );
            foreach ( CyTableViewCell cell in m_cells )
                if ( cell != null ) cell.SetOwningTable( table );
            foreach ( CyTableViewRow row in m_rows )
                row.SetOwningTable( table );
        }

        #region Size

        public int MinHeight
        {
            get { return m_minHeight; }
            set { m_minHeight = value; UpdateTableBounds(); }
        }

        //The height the row was laid out with
        public int Height
        {
            get { return Bounds.Height; }
        }

        #endregion

        #region Appearance

        //Default style for the cells of this row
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

        //The row's own style completed by the table's default cell style
        public override CyTableViewStyle InheritedStyle
        {
            get
            {
                if ( InheritedStyleDirty || m_inheritedStyleCache == null )
                {
                    m_inheritedStyleCache = CombineStyles( Style, OwningTable != null ? OwningTable.RootCellStyle : null );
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

        //Whether the child rows are shown
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if ( m_expanded != value )
                {
                    m_expanded = value;
                    if ( OwningTable != null ) OwningTable.OnRowExpandedChanged( this );
                }
            }
        }

        //Whether some ancestor of this row is collapsed
        public bool AncestorCollapsed
        {
            get
            {
                for ( CyTableViewRow p = ParentRow; p != null; p = p.ParentRow )
                    if ( !p.Expanded ) return true;
                return false;
            }
        }

        //Rows are never placeholders; kept for the cells' state
        public virtual bool IsPlaceholder
        {
            get { return false; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; UpdateTableBounds(); }
        }

        //A frozen row does not move when the table scrolls vertically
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

        public bool Resizable { get; set; }

        public override CyTableViewState State
        {
            get
            {
                CyTableViewState state = base.State;
                if ( AncestorCollapsed ) state |= CyTableViewState.AncestorCollapsed;
                if ( Frozen )            state |= CyTableViewState.Frozen;
                if ( Readonly )          state |= CyTableViewState.Readonly;
                if ( Reorderable )       state |= CyTableViewState.Reorderable;
                if ( Resizable )         state |= CyTableViewState.Resizable;
                if ( Selectable )        state |= CyTableViewState.Selectable;
                if ( Selected )          state |= CyTableViewState.Selected;
                if ( Visible )           state |= CyTableViewState.Visible;
                return state;
            }
        }

        public override bool Displayed
        {
            get { return Visible && !AncestorCollapsed && base.Displayed; }
        }

        #endregion

        internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
        {
            get { return Frozen ? CyTableViewBase.CyCoordinateSystem.VFrozen : CyTableViewBase.CyCoordinateSystem.World; }
        }

        void UpdateTableBounds()
        {
            if ( OwningTable != null ) OwningTable.UpdateAllBounds();
        }
    }
}
