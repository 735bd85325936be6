using System;
using RensaTor.Common.Base;
using RensaTor.Framework;

namespace RensaTor
{
    /// <summary>
    /// The application object of rensator.exe: an attended app with a GUI (unless started with
    /// -nographics) whose main form is the framework's window.
    /// </summary>
    public class RensaTorApp : CyApp
    {
        private const string NO_GRAPHICS_ARG = "-nographics";

        public RensaTorApp(string[] args)
            : base(args, Array.IndexOf(args, NO_GRAPHICS_ARG) < 0, false, true, true, false, null)
        {
            AppText = AppMarketingProductNameWithVersion;
        }

        /// <summary>
        /// Creates the framework, makes it the main framework and the app's form, and loads the
        /// plugins of the plugin file.
        /// </summary>
        public JalriDex StartFramework()
        {
            JalriDex fmk = new JalriDex();
            JalriDex.MainFramework = fmk;
            AppForm = fmk.Form;
            fmk.LoadPlugins();
            return fmk;
        }
    }
}
