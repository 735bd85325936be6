using System.Windows.Forms;
using System.Windows;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Custom properties class to pass loader name and additional text info.
    /// </summary>
    public class BelmeRixGenericLoaderInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets the loader text.
        /// </summary>
        /// <value>The loader text.</value>
        public string LoaderText { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixGenericLoaderInfo"/> class.
        /// </summary>
        /// <param name="loaderText">The loader text.</param>
        public BelmeRixGenericLoaderInfo(string loaderText)
        {
            // LoaderText has a private setter, so it is fixed after construction. Null is stored
            // as given.
            this.LoaderText = loaderText; 
        }
    }
}
