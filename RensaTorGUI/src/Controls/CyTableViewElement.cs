using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewElement is the base of everything a table is built from: cells, rows and columns.
    //
    //It holds the element's own style, its flags (read-only, selected), its bounds in the Client
    //coordinate system of the owning table, and the link to that table.
    public abstract class CyTableViewElement
    {
        CyTableViewBase  m_owningTable;
        CyTableViewStyle m_style;
        Rectangle        m_bounds;
        bool             m_readonly;
        bool             m_selected;

        protected CyTableViewElement()
        {
            InheritedStyleDirty = true;
            Selectable          = true;
        }

        //Table the element is shown in (null while it is not in a table)
        public virtual CyTableViewBase OwningTable
        {
            get { return m_owningTable; }
        }
        internal virtual void SetOwningTable( CyTableViewBase table )
        {
            m_owningTable       = table;
            InheritedStyleDirty = true;
        }

        //User data
        public Object Tag { get; set; }

        //Context menu shown for this element
        public ContextMenuStrip ContextMenuStrip { get; set; }

        #region Style

        //The element's own style (may be null)
        protected internal CyTableViewStyle Style
        {
            get { return m_style; }
            set { m_style = value; InheritedStyleDirty = true; }
        }

        //The style the element is drawn with: its own values, completed from the chain of its owners
        public abstract CyTableViewStyle InheritedStyle { get; }

        //Set when InheritedStyle has to be built again
        protected internal bool InheritedStyleDirty { get; set; }

        //See CyTableViewStyle.Combine
        protected static CyTableViewStyle CombineStyles( CyTableViewStyle primary, CyTableViewStyle secondary )
        {
            return CyTableViewStyle.Combine( primary, secondary );
        }

        //Whether the element shows the selection colours now
        bool ShowsSelection
        {
            get
            {
                return Selected && ( OwningTable == null || OwningTable.ContainsFocus || !OwningTable.HideSelection );
            }
        }

        protected internal Color GetBackColor( CyTableViewStyle style )
        {
            return ShowsSelection ? style.SelectionBackColor : style.BackColor;
        }

        protected internal Color GetForeColor( CyTableViewStyle style )
        {
            return ShowsSelection ? style.SelectionForeColor : style.ForeColor;
        }

        protected internal Color GetBackColorIgnoringSelection( CyTableViewStyle style )
        {
            return style.BackColor;
        }

        #endregion

        #region Bounds

        //Location of the element in the Client coordinate system of the owning table
        public Rectangle Bounds
        {
            get { return m_bounds; }
        }
        internal void SetBounds( int x, int y, int width, int height )
        {
            m_bounds = new Rectangle( x, y, width, height );
        }

        //Which way the element moves when the table scrolls
        internal abstract CyTableViewBase.CyCoordinateSystem CoordinateSystem { get; }

        #endregion

        #region State Flags

        //Whether the element can be read-only at all, set by the user
        public virtual bool Readonly
        {
            get { return m_readonly; }
            set
            {
                m_readonly  = value;
                ReadonlySet = true;
            }
        }

        //Whether Readonly was set on this element (otherwise it is inherited where the element has owners)
        public bool ReadonlySet { get; private set; }

        //Whether the element may become selected
        public virtual bool Selectable { get; set; }

        public virtual bool Selected
        {
            get { return m_selected; }
            internal set
            {
                if ( m_selected != value )
                {
                    m_selected = value;
                    if ( OwningTable != null ) OwningTable.Invalidate();
                }
            }
        }

        //Whether the element is in a table that shows it
        public virtual bool Displayed
        {
            get { return OwningTable != null; }
        }

        internal virtual bool IsFrozen
        {
            get { return false; }
        }

        public virtual CyTableViewState State
        {
            get
            {
                CyTableViewState state = CyTableViewState.None;
                if ( Displayed )  state |= CyTableViewState.Displayed;
                return state;
            }
        }

        #endregion
    }
}
