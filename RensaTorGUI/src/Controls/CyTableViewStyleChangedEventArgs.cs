using System;

namespace RensaTor.GUI.Controls
{
    //Tells which value of a style changed, and for which element (null when the style itself raised it)
    public class CyTableViewStyleChangedEventArgs : EventArgs
    {
        public CyTableViewElement Element { get; private set; }

        public CyTableViewStyle.CyProperties Property { get; private set; }

        public CyTableViewStyleChangedEventArgs( CyTableViewElement element, CyTableViewStyle.CyProperties property )
        {
            Element  = element;
            Property = property;
        }
    }
}
