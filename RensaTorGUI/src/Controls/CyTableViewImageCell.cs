using System;
using System.Drawing;

namespace RensaTor.GUI.Controls
{
    //A cell showing its value as an image
    public class CyTableViewImageCell : CyTableViewCell
    {
        //How the image is fitted into the cell
        public enum CyDrawMode
        {
            //Drawn at its own size in the middle of the cell
            IMAGE_CENTERED,

            //Scaled to fit the cell, keeping its aspect ratio
            Zoom,

            //Stretched to fill the cell
            RESIZE,
        }

        public CyTableViewImageCell( bool spanAllColumns )
            : base( spanAllColumns )
        {
            DrawMode = CyDrawMode.IMAGE_CENTERED;
        }

        //The image shown; it is the cell's Value
        public Image Image
        {
            get { return Value as Image; }
            set { Value = value; }
        }

        public CyDrawMode DrawMode { get; set; }

        protected override void DrawContents( Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style )
        {
            Image image = Image;
            if ( image == null ) return;

            switch ( DrawMode )
            {
            case CyDrawMode.RESIZE:
                g.DrawImage( image, contentBounds );
                break;
            case CyDrawMode.Zoom:
                float scale = Math.Min( (float)contentBounds.Width / image.Width, (float)contentBounds.Height / image.Height );
                int w = (int)( image.Width * scale );
                int h = (int)( image.Height * scale );
                g.DrawImage( image, new Rectangle( contentBounds.X + ( contentBounds.Width - w ) / 2, contentBounds.Y + ( contentBounds.Height - h ) / 2, w, h ) );
                break;
            default:
                Rectangle centered = new Rectangle( contentBounds.X + ( contentBounds.Width - image.Width ) / 2,
                                                    contentBounds.Y + ( contentBounds.Height - image.Height ) / 2,
                                                    image.Width, image.Height );
                g.DrawImageUnscaledAndClipped( image, Rectangle.Intersect( centered, contentBounds ) );
                break;
            }
        }

        public override Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction, CyTableViewStyle styel )
        {
            Image image = Image;
            return image == null ? Size.Empty : image.Size;
        }
    }
}
