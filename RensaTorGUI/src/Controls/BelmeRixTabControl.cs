using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// The tab control of the peer and profile views.
    /// </summary>
    public class BelmeRixTabControl : TabControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixTabControl"/> class.
        /// </summary>
        public BelmeRixTabControl()
            : base()
        {
        }
    }
}
