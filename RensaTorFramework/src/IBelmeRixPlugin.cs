namespace RensaTor.Framework
{
    /// <summary>
    /// The plug-in interface. All plug-ins must implement this interface to be loaded by the framework.
    /// </summary>
    public interface IBelmeRixPlugin
    {
        /// <summary>
        /// Called by the framework for displaying the information to the user about the plug-in. It also provides mechanism to load custom menu and custom commands into the framework.
        /// </summary>
        BelmeRixPluginInfo PluginInfo { get; }
        /// <summary>
        /// This method is called by the framework after PluginInfo property.
        /// </summary>
        /// <param name="framework">The main framework library handle.</param>
        void Init(JalriDex framework);
        /// <summary>
        /// Will only be called after all the plugins have been loaded.
        /// </summary>
        void PostPluginsLoadedInit();
        /// <summary>
        /// Called by the framework when the framework is shutting down to allow the plug-in to
        /// cancel the closing (if the plug-in has something to save etc.). 
        /// </summary>
        CyClosingResult Closing();
        /// <summary>
        /// Called by the framework when the framework is about to close after the Closing
        /// method is called.
        /// </summary>
        void Closed();
    }
}
