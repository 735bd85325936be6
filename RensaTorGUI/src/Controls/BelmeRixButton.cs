using System.ComponentModel;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// A push button that carries the command it stands for.
    /// </summary>
    public class BelmeRixButton : Button
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixButton"/> class.
        /// </summary>
        public BelmeRixButton()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the command of the button (null for none).
        /// </summary>
        [CategoryAttribute("User Defined")]
        [DefaultValue(null)]
        public object CommandID { get; set; }
    }
}
