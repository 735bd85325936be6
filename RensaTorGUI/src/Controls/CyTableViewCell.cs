using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewCell represents a single cell which can be placed in a CyTableViewRow.
    //
    //Internally it contains various bounding rectangles for its different subcomponents. These are stored
    //in the Client coordinate system. It also has links to its owning row and column. 
    public abstract class CyTableViewCell : CyTableViewElement
    {
        //Owning row,column, and location
        int               m_columnIndex;
        CyTableViewRow    m_owningRow;

        //Whether the cell spans over all columns
        bool              m_spanAllColumns;

        //The underlying value of the cell
        Object            m_value;

        //Which error, how to display it, and what the error message is
        public static readonly Size ErrorImageSize = TorvoNoControlsResource.SmallErrorImage.Size;
        public class CyErrType
        {
            //Title for the tooltip
            public String ToolTipTitle { get; private set; }

            //Image that shows up in the cell's error bounds when an error occurs
            public Image Image { get; private set; }

            //Constructor
            public CyErrType ( String toolTipTitle, Image image )
            {
                ToolTipTitle = toolTipTitle;
                Image        = image;
            }
            public static readonly CyErrType Error    = new CyErrType( TorvoNoControlsResource.ErrorToolTipTitle, TorvoNoControlsResource.SmallErrorImage );
            public static readonly CyErrType Warning  = new CyErrType( TorvoNoControlsResource.WarningToolTipTitle, TorvoNoControlsResource.SmallWarningImage );
            public static readonly CyErrType Info     = new CyErrType( TorvoNoControlsResource.InfoToolTipTitle, TorvoNoControlsResource.SmallInfoImage );
        }
        CyErrType         m_errType = CyErrType.Error;
        CyErrorIconAlignment m_errorIconAlignment = CyErrorIconAlignment.Right;
        String m_toolTipText = String.Empty;

        String            m_errText;
        Rectangle         m_errBounds;

        //The width,height of the cell's content, calculated when DrawingSizeDirty = true
        //Use the size to help calculate where to draw the content relative to this.Bounds
        Size m_prefferedSize = Size.Empty;

        //Cache of Style. No distinction between default and modifier styles here. 
        CyTableViewStyle m_inheritedStyleCache = null;

        //Location of the subcomponents
        Rectangle m_contentBounds;  //Edit control will be placed at the location of this

        //Called to draw the content
        protected abstract void DrawContents( Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style );

        //Returns the preffered size of the cell's contents
        public abstract Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction, CyTableViewStyle styel );

        protected CyTableViewCell(bool spanAllColumns)
        {
            // -1 marks a cell that is not yet placed in a column; RowIndex reports -1 the same way
            // when there is no owning row.
            m_columnIndex    = -1;
            m_owningRow      = null;

            m_spanAllColumns      = spanAllColumns;

            m_value               = null;
            m_errText             = String.Empty;

            // A new cell always starts outside edit mode, with no value and an empty error
            // message.
            IsInEditMode          = false;
        }

        //ToolTip
        public virtual String ToolTipText 
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; }
        }
        internal virtual Point ToolTipLocation
        {
            get
            {
                // The tooltip is anchored just below the content's bottom-left corner.
                return new Point( ContentBounds.X, ContentBounds.Bottom );
            }
        }

        //The preffered size for all the content in the cell
        internal Size PrefferedSize
        {
            get
            {
                return m_prefferedSize;
            }
            set 
            {
                m_prefferedSize = value;
            }
        }

        //Something's gone wrong. Report the following error message!
        public String ErrorText
        {
            get 
            { 
                return m_errText; 
            }
            set 
            {
                m_errText = value;
                if ( OwningTable != null )
                    OwningTable.RaiseCellErrorTextChanged( new CyTableViewCellEventArgs( this ) );
            }
        }
        public CyErrType ErrorType
        {
            get 
            {
                return m_errType;
            } 
            set
            {
                m_errType = value;
                if ( OwningTable != null ) OwningTable.Invalidate( this );
            }
        }
        public Rectangle ErrorBounds
        {
            get { return m_errBounds; }
        }
        /// <summary>
        /// The bounds are stored in client coordinates, like the other bounding rectangles of the
        /// cell.
        /// </summary>
        internal void SetErrorBounds( int x, int y, int width, int height )
        {
            m_errBounds.X      = x;
            m_errBounds.Y      = y;
            m_errBounds.Width  = width;
            m_errBounds.Height = height;
        }

        //The index into the owner table's Columns collection for this cell
        public int ColumnIndex
        {
            get { return m_columnIndex; }
            internal set { m_columnIndex = value; }
        }

        //Returns -1 if this cell doesn't have an owner
        int RowIndex
        {
            get
            {
                if ( m_owningRow == null )
                    return -1;

                return m_owningRow.Index;
            }
        }

        //Row that is owning this cell
        public CyTableViewRow OwningRow
        {
            get { return m_owningRow; }
            internal set { m_owningRow = value; }
        }

        //Whether to spread this cell's contents across all the columns in the owning table
        public bool SpansAllColumns
        {
            get { return m_spanAllColumns; }
        }

        //The underlying value for this cell
        public virtual System.Object Value
        {
            get
            { 
                return m_value;
            }
            set 
            { 
                // For Object, != compares references, so two boxed but equal values count as a
                // change and still raise the event.
                if (value != m_value)
                {
                    m_value = value;

                    // Keeps an open editor showing the new value, so the editor and the cell stay
                    // in step.
                    if ( IsInEditMode && this is ICyTableViewEditingCell )
                    {
                        ((ICyTableViewEditingCell)this).CellEditValue = value;
                    }

                    if (OwningTable != null)
                    {
                        OwningTable.OnCellValueChange( new CyTableViewCellEventArgs( this ) );
                        // OwningTable is checked again because the value-change handler runs first
                        // and may leave the cell without a table. Invalidate is then skipped.
                        if ( OwningTable != null ) OwningTable.Invalidate( this );
                    }
                }
            }
        }




        #region Bounds




        //Location of the edit control. Is used when the cell's contents are editted
        //at the precise location of the cell (e.g. like a HTML browser)
        protected virtual Rectangle EditBounds
        {
            get 
            { 
                // The edit area starts at the content's top-left corner but reaches the cell's
                // right edge. For example, with Bounds.Right at 200 and ContentBounds.X at 50, the
                // width is 150, so it also covers anything to the right of the content.
                return new Rectangle( ContentBounds.X, ContentBounds.Y, Bounds.Right - ContentBounds.Left, ContentBounds.Height );
            }
        }


        //The location of the contents
        public Rectangle ContentBounds
        {
            get { return m_contentBounds; }
        }
        protected internal virtual void SetContentBounds( int x, int y, int width, int height )
        {
            m_contentBounds.X      = x;
            m_contentBounds.Y      = y;
            m_contentBounds.Width  = width;
            m_contentBounds.Height = height;
        }




        #endregion




        #region Appearance



        //The style for this element
        public CyTableViewStyle CellStyle
        {
            get { return Style; }
            set
            {
                // The handler is removed from the old style before it is replaced, so a style that
                // is no longer used stops notifying this cell.
                if ( Style != null ) Style.StyleChanged -= new EventHandler<CyTableViewStyleChangedEventArgs>( StyleChanged );
                Style = value;
                if ( Style != null ) Style.StyleChanged += new EventHandler<CyTableViewStyleChangedEventArgs>( StyleChanged );

                // A change notice for all properties is raised even when the same style is
                // assigned again, so the table always refreshes.
                StyleChanged( this, new CyTableViewStyleChangedEventArgs( null, CyTableViewStyle.CyProperties.All ) );
            }
        }

        //Dervied from the chain:
        //[Cell style] -> [Row default cell style] -> [Column default cell style] -> [Row inherited style]
        //Where if a value is set to the default marker in a link, the next item in the chain is checked (recursively) 
        //if there is a non-default value, that value is used.
        public override CyTableViewStyle InheritedStyle
        {
            get
            {
                // The combined style is cached and rebuilt only while InheritedStyleDirty is set.
                // The order of the CombineStyles calls is the priority order: the cell's own
                // values win, then the row defaults, then the column defaults, then the row's
                // inherited style.
                if ( InheritedStyleDirty )
                {
                    CyTableViewStyle inheritedStyle = CellStyle;
                    if ( OwningRow != null )        inheritedStyle = CombineStyles( inheritedStyle, OwningRow.DefaultCellStyle );
                    if ( OwningTable != null )
                    {
                        if ( ColumnIndex >= 0 )     inheritedStyle = CombineStyles( inheritedStyle, OwningTable.Columns[ColumnIndex].DefaultCellStyle );
                        inheritedStyle                             = CombineStyles( inheritedStyle, OwningRow.InheritedStyle );
                    }
                    m_inheritedStyleCache = inheritedStyle;
                    InheritedStyleDirty   = false;
                }
                return m_inheritedStyleCache;
            }
        }




        #endregion




        #region State Flags




        //Whether the row has a parent row that is collapsed
        public bool AncestorCollapsed
        {
            get { return OwningRow != null && OwningRow.AncestorCollapsed; }
        }

        //Whether the row is a placeholder
        public bool IsPlaceholder
        {
            get { return OwningRow != null && OwningRow.IsPlaceholder; }
        }
        
        //Whether the cell is currently displayed
        public override bool Displayed
        {
            // A cell is displayed only if it is visible, no ancestor row is collapsed, and the
            // base element reports it as displayed.
            get { return Visible && !AncestorCollapsed && base.Displayed; }
        }

        //Whether the cell is frozen onscreen
        internal override bool IsFrozen
        {
            get { return Frozen; }
        }
        public virtual bool Frozen
        {
            get
            {
                // A frozen row freezes the cell whatever its column says; otherwise the column
                // decides.
                if ( OwningRow != null && OwningRow.Frozen )                                return true;
                return OwningTable != null && OwningTable.Columns[ColumnIndex].Frozen;
            }
        }

        //Whether the cell's contents are allowed to be changed
        public override bool Readonly
        {
            get
            {
                // Only an explicitly set flag counts, checked in this order: the cell, then the
                // row, then the column. If none is set, the cell's own default is used.
                if ( ReadonlySet )
                    return base.Readonly;
                if ( OwningRow != null && OwningRow.ReadonlySet )
                    return OwningRow.Readonly;
                if ( OwningTable != null && OwningTable.Columns[ColumnIndex].ReadonlySet )
                    return OwningTable.Columns[ColumnIndex].Readonly;
                return base.Readonly;
            }
            set { base.Readonly = value; }
        }

        //Whether the cell's contents reordering 
        public bool Reorderable
        {
            get
            {
                // Either the row or the column is enough to make the cell reorderable; the same
                // rule applies to Resizable below.
                if ( OwningRow != null && OwningRow.Reorderable )                           return true;
                if ( OwningTable != null && OwningTable.Columns[ColumnIndex].Reorderable )  return true;
                return false;
            }
        }

        //Whether the cell's row and column are resizable
        public bool Resizable
        {
            get
            {
                if ( OwningRow != null && OwningRow.Resizable )                             return true;
                if ( OwningTable != null && OwningTable.Columns[ColumnIndex].Resizable )    return true;
                return false;
            }
        }

        //Whether the cell is supposed to be visible or not
        public bool Visible
        {
            get
            {
                bool rowVisible = OwningRow != null && OwningRow.Visible;

                bool columnVisible = false;
                if ( OwningTable != null )
                {
                    //Only one of the table's columns has to be visible for this cell to be 'visible'
                    if ( SpansAllColumns )
                    {
                        // A spanning cell counts as visible if any column is visible. It returns
                        // false when the table has no columns.
                        for ( int i = 0; i < OwningTable.Columns.Count; i++ )
                        {
                            if ( OwningTable.Columns[i].Visible )
                            {
                                columnVisible = true;
                                break;
                            }
                        }
                    }
                    //Otherwise, just the one column
                    else
                        columnVisible = OwningTable.Columns[ColumnIndex].Visible;
                }

                // A cell with no owning row is never visible.
                if ( rowVisible )   return columnVisible;
                else return false;
            }
        }

        //Gets the contents of the entire state enum
        public override CyTableViewState State
        {
            get
            {
                // The flags derived from the row, column and table are added on top of the
                // element's own flags, so none of the base flags are lost.
                CyTableViewState state = base.State;
                if ( AncestorCollapsed )   state |= CyTableViewState.AncestorCollapsed;
                if ( Frozen )              state |= CyTableViewState.Frozen;
                if ( Readonly )            state |= CyTableViewState.Readonly;
                if ( Reorderable )         state |= CyTableViewState.Reorderable;
                if ( Resizable )           state |= CyTableViewState.Resizable;
                if ( Selectable )          state |= CyTableViewState.Selectable;
                if ( Selected )            state |= CyTableViewState.Selected;
                if ( Visible )             state |= CyTableViewState.Visible;
                if ( IsPlaceholder )       state |= CyTableViewState.IsPlaceholder;
                return state;
            }
        }

        //Whether the cell is selected
        public override bool Selected
        {
            get
            {
                //Unselectable things can't be selected
                if ( !Selectable )
                    return false;

                bool base_selected = base.Selected;
                if ( base_selected )
                    return true;

                if ( OwningRow != null && OwningRow.Selected )
                    return true;
                if ( OwningTable != null && ColumnIndex >= 0 && OwningTable.Columns[ColumnIndex].Selected )
                    return true;

                return false;
            }
            internal set { base.Selected = value; }
        }




        #endregion




        #region Context Menu




        //The context menu strip the cell is currently showing (if any)
        public virtual ContextMenuStrip GetInheritedContextMenuStrip()
        {
            // The first menu found wins, in this order: the cell, the row, the column, then the
            // table. The range check skips the column step for an index of -1 or one outside the
            // Columns collection.
            if ( ContextMenuStrip != null )
                return ContextMenuStrip;
            if ( OwningRow != null && OwningRow.ContextMenuStrip != null )
                return OwningRow.ContextMenuStrip;
            if ( OwningTable != null && 
                 ColumnIndex >= 0 && 
                 ColumnIndex < OwningTable.Columns.Count && 
                 OwningTable.Columns[ColumnIndex].ContextMenuStrip != null)
                return OwningTable.Columns[ColumnIndex].ContextMenuStrip;
            if ( OwningTable != null )
                return OwningTable.ContextMenuStrip;
            return null;
        }




        #endregion




        #region Drawing Parameters




        //Which side to draw the error icon on
        public CyErrorIconAlignment ErrorIconAlignment
        {
            get
            {
                return m_errorIconAlignment;
            }
            set
            {
                m_errorIconAlignment = value;
                
                // Changing the icon's side moves the content and error areas, so every bound is
                // recomputed rather than only repainted.
                if ( OwningTable != null )
                    OwningTable.UpdateAllBounds();
            }
        }

        //Whether this cell's error icon should be shown
        protected internal virtual bool ShowErrors
        {
            get { return OwningTable != null && OwningTable.ShowCellErrors; }
        }




        #endregion




        #region Drawing Functions




        //Determine the aligned contents, and paint everything
        public virtual void Paint( Graphics g, Rectangle clipBounds )
        {
            //Normal colors
            CyTableViewStyle style = InheritedStyle;
            // Each layer paints over the one before it. The background comes first, the border
            // comes after the contents so the contents cannot cover it, and the focus rectangle
            // comes last.
            DrawBackground( g, clipBounds, style );

            //Draw contents with the specified alignment
            if ( ContentBounds.Width > 0 && ContentBounds.Height > 0 )
                DrawContents( g, clipBounds, ContentBounds, style );

            //Draw the cell's error, if it has one
            if ( ShowErrors )   DrawErrorIcon( g, clipBounds, style );

            //Draw the cell's border
            DrawBorder( g, clipBounds, style );

            //Draw a focus rectangle if this is the current cell and the table is currently focused
            if ( OwningTable.CurrentCell == this && OwningTable.ContainsFocus )
                DrawFocusRectangle( g, clipBounds, style, new Rectangle( ContentBounds.X, ContentBounds.Y, ContentBounds.Width - SystemInformation.BorderSize.Width, ContentBounds.Height - SystemInformation.BorderSize.Height ) );
        }

        //Draws the cell's background
        protected virtual void DrawBackground( Graphics g, Rectangle clipBounds, CyTableViewStyle style )
        {
            //If we need to only show the contents as selected, then draw the entire background the normal colors,
            //then we can draw the content area with the selected colors later
            if ( OwningTable.OnlyShowContentAsSelected )
            {
                //Draw the background with its normal color
                using ( SolidBrush brush = new SolidBrush( GetBackColorIgnoringSelection( style ) ) )
                    g.FillRectangle( brush, Bounds );

                //Draw the inside parts with its selected color
                using ( SolidBrush brush = new SolidBrush( GetBackColor( style ) ) )
                    g.FillRectangle( brush, ContentBounds );
            }
            //Draw the entire cell's background with the specified color
            else
            {
                using ( SolidBrush brush = new SolidBrush( GetBackColor( style ) ) )
                    g.FillRectangle( brush, Bounds );
            }
        }
        
        //Draws the error icon at the correct location in the cell's ErrorBounds, if there is an error
        protected virtual void DrawErrorIcon( Graphics g, Rectangle clipBounds, CyTableViewStyle style )
        {
            // A null or empty ErrorText draws nothing, even when ShowErrors is true. The image is
            // clipped to ErrorBounds and never scaled.
            if ( !String.IsNullOrEmpty( ErrorText ) )
                g.DrawImageUnscaledAndClipped( ErrorType.Image, ErrorBounds );
        }

        //Draws the cell's border
        protected virtual void DrawBorder( Graphics g, Rectangle clipBounds, CyTableViewStyle style )
        {
            //Decide where the right and bottom border go
            ButtonBorderStyle leftBorderStyle   = ((style.BorderSides & CyTableViewBorderSides.Right ) == CyTableViewBorderSides.Right ? (ButtonBorderStyle)style.BorderStyle : ButtonBorderStyle.None);
            ButtonBorderStyle bottomBorderStyle = ((style.BorderSides & CyTableViewBorderSides.Bottom) == CyTableViewBorderSides.Bottom? (ButtonBorderStyle)style.BorderStyle : ButtonBorderStyle.None);

            //Draw the cell's right and bottom borders with the specified thickness
            ControlPaint.DrawBorder( g, Bounds,
                                     style.BorderColor, 0, ButtonBorderStyle.None,
                                     style.BorderColor, 0, ButtonBorderStyle.None,
                                     style.BorderColor, 1, leftBorderStyle,
                                     style.BorderColor, 1, bottomBorderStyle );
        }

        //Draws the cell's focus rectangle (if one is enabled)
        protected virtual void DrawFocusRectangle( Graphics g, Rectangle clipBounds, CyTableViewStyle style, Rectangle focusBounds )
        {
            // When there is no table, the focus rectangle is always drawn.
            if ( OwningTable == null || OwningTable.DrawFocusRect )
            {
                ControlPaint.DrawFocusRectangle( g, focusBounds, GetForeColor( style ), GetBackColor( style ) );
            }
        }


        //Determines how big this cell's contents will be
        public Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction )
        {
            // Uses the inherited style, so the cell is measured with the same style it is painted
            // with.
            return GetPrefferedContentSize( g, widthRestrction, heightRestriction, InheritedStyle );
        }




        #endregion




        #region Coordinate system




        //Determines which coordinate system a given cell is in
        internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
        {
            get 
            {
                if ( OwningRow != null && OwningRow.Frozen )
                {
                    // A cell in both a frozen row and a frozen column uses Client. A frozen row
                    // alone gives VFrozen, a frozen column alone gives HFrozen, and anything else
                    // is World.
                    if ( OwningTable != null && OwningTable.Columns[ColumnIndex].Frozen )       return CyTableViewBase.CyCoordinateSystem.Client;
                    return                              CyTableViewBase.CyCoordinateSystem.VFrozen;
                }
                if ( OwningTable != null && OwningTable.Columns[ColumnIndex].Frozen )          return CyTableViewBase.CyCoordinateSystem.HFrozen;
                return                                  CyTableViewBase.CyCoordinateSystem.World;
            }
        }




        #endregion




        #region Event Handling / Updating




        //Whether the cell is currently being editted
        public bool IsInEditMode          { get; internal set; }

        //Give the cell an opportunity to handle an ENTER key press on itself
        protected internal virtual bool ProcessEnterKey( Keys keyData )
        {
            return false;
        }

        //React to own Style changing
        protected virtual void StyleChanged( Object sender, CyTableViewStyleChangedEventArgs e )
        {
            // The notice is re-raised with this cell as the source, and only the changed property
            // is passed on.
            if ( OwningTable != null )
                OwningTable.OnElementStyleChanged( new CyTableViewStyleChangedEventArgs( this, e.Property ) );
        }




        #endregion




        #region Misc




        //Scrolls to the specified cell
        public bool EnsureCellVisible( CyScrollPosition position )
        {
            //Can't scroll to a floating row
            if ( OwningRow == null || OwningTable == null )
                return false;

            //Expand all the ancestor rows
            CyTableViewRow parentRow = OwningRow.ParentRow;
            // Every collapsed ancestor is expanded before the table scrolls. A row under a
            // collapsed parent is not displayed, so otherwise there would be nothing to scroll to.
            while ( parentRow != null )
            {
                parentRow.Expanded = true;
                parentRow          = parentRow.ParentRow;
            }

            OwningTable.EnsureCellVisible( this, position );
            return true;
        }

        protected void VerticalAlignEditControl()
        {
            Control editingControl = OwningTable.EditingControl.EditingControl;

            // The control keeps its own preferred height; only its position and width come from
            // the panel and padding.
            int actualHeight = editingControl.PreferredSize.Height;

            // Each inset is twice the style's padding on that side, so a Padding.Left of 3 gives a
            // left inset of 6. The width and height below are what is left of the editing panel
            // after both insets are removed.
            int leftInset  = InheritedStyle.Padding.Left * 2;
            int topInset   = InheritedStyle.Padding.Top * 2;
            int rightInset = InheritedStyle.Padding.Right * 2;
            int botInset   = InheritedStyle.Padding.Bottom * 2;
            int width      = OwningTable.EditingPanel.Width - leftInset - rightInset;
            int height     = OwningTable.EditingPanel.Height - topInset - botInset;
            switch( InheritedStyle.LineAlignment )
            {
            case StringAlignment.Near:
                editingControl.SetBounds( leftInset, topInset, width, actualHeight );
                break;
            case StringAlignment.Center:
                // Centring is done within the padded height, and the result is clamped so the
                // control never starts above the top inset. For example, a 40-pixel panel with top
                // and bottom padding of 2 gives insets of 4 and a height of 32, so a 20-pixel
                // control gets y = (32 - 20) / 2 = 6. A control taller than 32 pixels gets y = 4.
                int y = Math.Max( topInset, (height-actualHeight)/2 );
                editingControl.SetBounds( leftInset, y, width, actualHeight );
                break;
            case StringAlignment.Far:
                // The control's bottom edge sits botInset above the panel's bottom edge. For
                // example, a 40-pixel panel with botInset 4 and a 20-pixel control gives y = 40 -
                // 4 - 20 = 16.
                editingControl.SetBounds( leftInset, OwningTable.EditingPanel.Height - botInset - actualHeight, width, actualHeight );
                break;
            }
        }




        #endregion
    }
}
