using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    //Mouse event data of a table, with what lies under the mouse
    public class CyTableViewMouseEventArgs : MouseEventArgs
    {
        public CyTableViewHitTestInfo Info { get; private set; }

        public CyTableViewMouseEventArgs( MouseEventArgs e, CyTableViewHitTestInfo info )
            : base( e.Button, e.Clicks, e.X, e.Y, e.Delta )
        {
            Info = info;
        }
    }

    //What lies at a point of a table: the row, the cell and the column (each may be null)
    public class CyTableViewHitTestInfo
    {
        public CyTableViewRow Row { get; internal set; }

        public CyTableViewCell Cell { get; internal set; }

        public CyTableViewColumn Column { get; internal set; }

        //Whether the point is on the expand/collapse glyph of Row
        public bool OnExpander { get; internal set; }
    }
}
