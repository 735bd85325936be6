using System;
using System.Drawing;

namespace RensaTor.GUI.Controls
{
    //A text cell with its own background colour
    public class CyTableViewColoredCell : CyTableViewTextCell
    {
        public CyTableViewColoredCell( String text, Color color )
            : base( false, text )
        {
            CellStyle = new CyTableViewStyle();
            CellStyle.BackColor = color;
        }
    }
}
