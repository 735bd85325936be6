using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //A cell showing a push button; a click on it calls ClickedHandler unless the cell is read-only
    public class CyTableViewButtonCell : CyTableViewCell
    {
        public CyTableViewButtonCell( bool spanAllColumns )
            : base( spanAllColumns )
        {
        }

        //Caption of the button; it is the cell's Value
        public String Text
        {
            get { return Value == null ? String.Empty : Value.ToString(); }
            set { Value = value; }
        }

        //Called with this cell when the button is clicked
        public CyTableViewButtonClickedDelegate ClickedHandler { get; set; }

        //Whether the mouse is held down on the button
        internal bool Pressed { get; set; }

        //Clicks the button, as the mouse does
        internal void PerformClick()
        {
            if ( !Readonly && ClickedHandler != null )
                ClickedHandler( this );
        }

        protected override void DrawContents( Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style )
        {
            ControlPaint.DrawButton( g, contentBounds, Readonly ? ButtonState.Inactive : ( Pressed ? ButtonState.Pushed : ButtonState.Normal ) );
            using ( StringFormat format = new StringFormat() )
            using ( SolidBrush brush = new SolidBrush( Readonly ? SystemColors.GrayText : SystemColors.ControlText ) )
            {
                format.Alignment     = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags  |= StringFormatFlags.NoWrap;
                g.DrawString( Text, style.Font, brush, contentBounds, format );
            }
        }

        public override Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction, CyTableViewStyle styel )
        {
            SizeF size = g.MeasureString( Text.Length == 0 ? " " : Text, styel.Font );
            return new Size( (int)Math.Ceiling( size.Width ) + 12, (int)Math.Ceiling( size.Height ) + 6 );
        }
    }
}
