/*
 * Draws a cell's value as text and measures the size that text needs. Both use a StringFormat
 * built by CreateFormat from the style they are given, so drawing and measuring agree on
 * alignment, wrapping and trimming.
 */
using System;
using System.Drawing;

namespace RensaTor.GUI.Controls
{
    //A cell showing its value as text
    public class CyTableViewTextCell : CyTableViewCell
    {
        public CyTableViewTextCell( bool spanAllColumns )
            : base( spanAllColumns )
        {
        }

        public CyTableViewTextCell( bool spanAllColumns, String text )
            : base( spanAllColumns )
        {
            Value = text;
        }

        //The text shown; it is the cell's Value
        public String Text
        {
            get { return Value == null ? String.Empty : Value.ToString(); }
            set { Value = value; }
        }

        /// <summary>
        /// Each call returns a new StringFormat that the caller must dispose, as both callers here
        /// do with using.
        /// </summary>
        internal static StringFormat CreateFormat( CyTableViewStyle style )
        {
            StringFormat format = new StringFormat();
            format.Alignment     = style.Alignment;
            format.LineAlignment = style.LineAlignment;
            format.Trimming      = StringTrimming.EllipsisCharacter;
            // Without LineWrap, text that is too wide stays on one line and is cut with an
            // ellipsis.
            if ( !style.LineWrap ) format.FormatFlags |= StringFormatFlags.NoWrap;
            return format;
        }

        protected override void DrawContents( Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style )
        {
            using ( StringFormat format = CreateFormat( style ) )
            using ( SolidBrush brush = new SolidBrush( GetForeColor( style ) ) )
                g.DrawString( Text, style.Font, brush, contentBounds, format );
        }

        public override Size GetPrefferedContentSize( Graphics g, int widthRestrction, int heightRestriction, CyTableViewStyle styel )
        {
            String text = Text;
            // Empty text is measured as one space, so an empty cell still gets the height of one
            // line.
            if ( text.Length == 0 ) text = " ";
            SizeF size;
            using ( StringFormat format = CreateFormat( styel ) )
            {
                // The width limit is used only when wrapping; a limit of 0 or less measures the
                // text without a width bound.
                if ( styel.LineWrap && widthRestrction > 0 )
                    size = g.MeasureString( text, styel.Font, widthRestrction, format );
                else
                    size = g.MeasureString( text, styel.Font, PointF.Empty, format );
            }
            // Rounding up keeps the measured text from being clipped, e.g. 40.2 by 13.1 gives 41
            // by 14.
            return new Size( (int)Math.Ceiling( size.Width ), (int)Math.Ceiling( size.Height ) );
        }
    }
}
