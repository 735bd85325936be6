using System;
using System.Windows.Forms;

namespace RensaTor.Framework
{
    /// <summary>
    /// Provides method to draw a custom user interface for editing 
    /// application customization and user preferences. 
    /// Any user controls provided by plug-ins must implement this interface.  
    /// </summary>
    public interface IBelmeRixOptionsControl
    {
        /// <summary>
        /// Occurs when when the options dialog to be has updated with current settings 
        /// and called whenever the user changes a control in the dialog.
        /// </summary>
        event EventHandler Dirty;




        /// <summary>
        /// Gets the control to host within the Options dialog box.
        /// </summary>
        /// <value>The options dialog control.</value>
        Control View { get; }

        /// <summary>
        /// This method is called whenever the user OKs the options dialog box.
        /// Plug-ins should persist any customization to disk.
        /// </summary>
        void OnApplyOk();
        /// <summary>
        /// This method is called whenever the user selects the Reset to Defaults 
        /// button and should reset any customizations to their default value.
        /// </summary>
        void ResetToDefaults();
    }
}
