using System;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates the status strip shown at the bottom of the main window.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    public class BelmeRixStatusStrip : StatusStrip
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixStatusStrip"/> class.
        /// </summary>
        public BelmeRixStatusStrip()
            : base()
        {
        }
    }
}
