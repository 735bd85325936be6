using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //CyTableViewStyle holds the appearance values of a table element.
    //
    //Every value can be left at its default marker (not set). When styles are combined, a value that is
    //not set is taken from the next style in the chain, see CyTableViewCell.InheritedStyle.
    public class CyTableViewStyle
    {
        //One flag per value, used to tell which value changed
        [Flags]
        public enum CyProperties
        {
            None               = 0,
            BackColor          = 1,
            ForeColor          = 2,
            SelectionBackColor = 4,
            SelectionForeColor = 8,
            Font               = 16,
            FontStyle          = 32,
            Alignment          = 64,
            LineAlignment      = 128,
            LineWrap           = 256,
            Padding            = 512,
            BorderColor        = 1024,
            BorderSides        = 2048,
            BorderStyle        = 4096,
            All                = 8191,
        }

        //Values that change the size of the contents, so the table has to lay itself out again
        internal const CyProperties SizeProperties = CyProperties.Font | CyProperties.FontStyle | CyProperties.LineWrap | CyProperties.Padding;

        Color?                  m_backColor;
        Color?                  m_foreColor;
        Color?                  m_selectionBackColor;
        Color?                  m_selectionForeColor;
        Font                    m_font;
        FontStyle?              m_fontStyle;
        StringAlignment?        m_alignment;
        StringAlignment?        m_lineAlignment;
        bool?                   m_lineWrap;
        Padding?                m_padding;
        Color?                  m_borderColor;
        CyTableViewBorderSides? m_borderSides;
        ButtonBorderStyle?      m_borderStyle;

        //Raised whenever one of the values is set
        public event EventHandler<CyTableViewStyleChangedEventArgs> StyleChanged;

        public CyTableViewStyle()
        {
        }

        public Color BackColor
        {
            get { return m_backColor ?? Color.Empty; }
            set { m_backColor = value; OnStyleChanged( CyProperties.BackColor ); }
        }

        public Color ForeColor
        {
            get { return m_foreColor ?? Color.Empty; }
            set { m_foreColor = value; OnStyleChanged( CyProperties.ForeColor ); }
        }

        public Color SelectionBackColor
        {
            get { return m_selectionBackColor ?? Color.Empty; }
            set { m_selectionBackColor = value; OnStyleChanged( CyProperties.SelectionBackColor ); }
        }

        public Color SelectionForeColor
        {
            get { return m_selectionForeColor ?? Color.Empty; }
            set { m_selectionForeColor = value; OnStyleChanged( CyProperties.SelectionForeColor ); }
        }

        //Null means not set
        public Font Font
        {
            get { return m_font; }
            set { m_font = value; OnStyleChanged( CyProperties.Font ); }
        }

        //Applied to the font of the combined style
        public FontStyle FontStyle
        {
            get { return m_fontStyle ?? (m_font != null ? m_font.Style : FontStyle.Regular); }
            set { m_fontStyle = value; OnStyleChanged( CyProperties.FontStyle ); }
        }

        public StringAlignment Alignment
        {
            get { return m_alignment ?? StringAlignment.Near; }
            set { m_alignment = value; OnStyleChanged( CyProperties.Alignment ); }
        }

        public StringAlignment LineAlignment
        {
            get { return m_lineAlignment ?? StringAlignment.Center; }
            set { m_lineAlignment = value; OnStyleChanged( CyProperties.LineAlignment ); }
        }

        //Whether text breaks into several lines when it is wider than the cell
        public bool LineWrap
        {
            get { return m_lineWrap ?? false; }
            set { m_lineWrap = value; OnStyleChanged( CyProperties.LineWrap ); }
        }

        public Padding Padding
        {
            get { return m_padding ?? Padding.Empty; }
            set { m_padding = value; OnStyleChanged( CyProperties.Padding ); }
        }

        public Color BorderColor
        {
            get { return m_borderColor ?? Color.Empty; }
            set { m_borderColor = value; OnStyleChanged( CyProperties.BorderColor ); }
        }

        public CyTableViewBorderSides BorderSides
        {
            get { return m_borderSides ?? CyTableViewBorderSides.None; }
            set { m_borderSides = value; OnStyleChanged( CyProperties.BorderSides ); }
        }

        public ButtonBorderStyle BorderStyle
        {
            get { return m_borderStyle ?? ButtonBorderStyle.None; }
            set { m_borderStyle = value; OnStyleChanged( CyProperties.BorderStyle ); }
        }

        //Returns a new style with the values of primary, and the values of secondary where primary has none.
        //Either may be null.
        internal static CyTableViewStyle Combine( CyTableViewStyle primary, CyTableViewStyle secondary )
        {
            if ( primary == null )   return secondary;
            if ( secondary == null ) return primary;

            CyTableViewStyle combined = new CyTableViewStyle();
            combined.m_backColor          = primary.m_backColor          ?? secondary.m_backColor;
            combined.m_foreColor          = primary.m_foreColor          ?? secondary.m_foreColor;
            combined.m_selectionBackColor = primary.m_selectionBackColor ?? secondary.m_selectionBackColor;
            combined.m_selectionForeColor = primary.m_selectionForeColor ?? secondary.m_selectionForeColor;
            combined.m_font               = primary.m_font               ?? secondary.m_font;
            combined.m_fontStyle          = primary.m_fontStyle          ?? secondary.m_fontStyle;
            combined.m_alignment          = primary.m_alignment          ?? secondary.m_alignment;
            combined.m_lineAlignment      = primary.m_lineAlignment      ?? secondary.m_lineAlignment;
            combined.m_lineWrap           = primary.m_lineWrap           ?? secondary.m_lineWrap;
            combined.m_padding            = primary.m_padding            ?? secondary.m_padding;
            combined.m_borderColor        = primary.m_borderColor        ?? secondary.m_borderColor;
            combined.m_borderSides        = primary.m_borderSides        ?? secondary.m_borderSides;
            combined.m_borderStyle        = primary.m_borderStyle        ?? secondary.m_borderStyle;

            //The font style is applied to the font, so that drawing code only needs Font
            if ( combined.m_font != null && combined.m_fontStyle.HasValue && combined.m_font.Style != combined.m_fontStyle.Value )
                combined.m_font = new Font( combined.m_font, combined.m_fontStyle.Value );
            return combined;
        }

        protected virtual void OnStyleChanged( CyProperties property )
        {
            EventHandler<CyTableViewStyleChangedEventArgs> handler = StyleChanged;
            if ( handler != null )
                handler( this, new CyTableViewStyleChangedEventArgs( null, property ) );
        }
    }
}
