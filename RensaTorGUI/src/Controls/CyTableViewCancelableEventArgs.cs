using System.ComponentModel;

namespace RensaTor.GUI.Controls
{
    //Raised before a change that a handler may stop by setting Cancel; Cell is the cell about to become current
    public class CyTableViewCancelableEventArgs : CancelEventArgs
    {
        public CyTableViewCell Cell { get; private set; }

        public CyTableViewCancelableEventArgs( CyTableViewCell cell )
        {
            Cell = cell;
        }
    }
}
