using System;

namespace RensaTor.GUI.Controls
{
    //Event data naming one cell of a table (may be null, e.g. when the current cell goes away)
    public class CyTableViewCellEventArgs : EventArgs
    {
        public CyTableViewCell Cell { get; private set; }

        public CyTableViewCellEventArgs( CyTableViewCell cell )
        {
            Cell = cell;
        }
    }
}
