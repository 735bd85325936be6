using System;
using System.Drawing;

namespace RensaTor.GUI.Controls
{
    //The cell shown in a column's header. It is drawn with the table's DefaultColumnHeadersStyle and shows
    //the sort direction of its column.
    public class CyTableViewHeaderCell : CyTableViewTextCell
    {
        CyTableViewStyle m_inheritedStyleCache;

        public CyTableViewHeaderCell()
            : base( false )
        {
            Selectable = false;
        }

        //Column whose header this is
        internal CyTableViewColumn OwningColumn { get; set; }

        //Whether the header never shows as active, even while its column holds the current cell
        public bool AlwaysDisplayInactive { get; set; }

        //Shown as selected (active) while the current cell is in this column
        public override bool Selected
        {
            get
            {
                return !AlwaysDisplayInactive && OwningTable != null && OwningTable.CurrentCell != null &&
                       OwningTable.CurrentCell.ColumnIndex == ColumnIndex;
            }
            internal set { }
        }

        public override CyTableViewStyle InheritedStyle
        {
            get
            {
                if ( InheritedStyleDirty || m_inheritedStyleCache == null )
                {
                    m_inheritedStyleCache = CombineStyles( CellStyle, OwningTable != null ? OwningTable.RootHeaderStyle : null );
                    InheritedStyleDirty   = false;
                }
                return m_inheritedStyleCache;
            }
        }

        internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
        {
            get
            {
                return ( OwningColumn != null && OwningColumn.Frozen ) ? CyTableViewBase.CyCoordinateSystem.Client
                                                                       : CyTableViewBase.CyCoordinateSystem.VFrozen;
            }
        }

        //Image showing the sort direction of the column, null when it is not sorted
        internal Image SortImage
        {
            get
            {
                if ( OwningColumn == null ) return null;
                switch ( OwningColumn.SortDirection )
                {
                case CyTableViewSortDirection.Ascending:  return TorvoNoControlsResource.AscendingImage;
                case CyTableViewSortDirection.Descending: return TorvoNoControlsResource.DescendingImage;
                }
                return null;
            }
        }

        protected override void DrawContents( Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style )
        {
            Image sortImage = SortImage;
            if ( sortImage != null )
            {
                Rectangle imageBounds = new Rectangle( contentBounds.Right - sortImage.Width, contentBounds.Y + ( contentBounds.Height - sortImage.Height ) / 2,
                                                       sortImage.Width, sortImage.Height );
                g.DrawImage( sortImage, imageBounds );
                contentBounds.Width = Math.Max( 0, contentBounds.Width - sortImage.Width );
            }
            base.DrawContents( g, clipBounds, contentBounds, style );
        }

        public override Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction, CyTableViewStyle styel )
        {
            Size size = base.GetPrefferedContentSize( g, widthRestrction, heightRestriction, styel );
            if ( OwningColumn != null && OwningColumn.SortAutomatically )
                size.Width += TorvoNoControlsResource.AscendingImage.Width;
            return size;
        }
    }
}
