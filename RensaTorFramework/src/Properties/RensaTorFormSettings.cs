using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.Common.Base;

namespace RensaTor.Framework.Properties
{
    /// <summary>
    /// Placement of the main window, kept between launches: whether the window has never been
    /// placed yet, its normal bounds and its window state.
    /// </summary>
    [SettingsProviderAttribute(typeof(CyLocalFileSettingsProvider))]
    public sealed class RensaTorFormSettings : CyApplicationSettingsBase
    {
        public const String FRESH_START = "FreshStart";
        public const String BOUNDS = "Bounds";
        public const String WINDOW_STATE = "WindowState";

        /// <summary>
        /// True until the first window has been placed.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("true")]
        public bool FreshStart
        {
            get
            {
                return ((bool)(this[FRESH_START]));
            }
            set
            {
                this[FRESH_START] = value;
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("0, 0, 0, 0")]
        public Rectangle Bounds
        {
            get
            {
                return ((Rectangle)(this[BOUNDS]));
            }
            set
            {
                this[BOUNDS] = value;
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("Normal")]
        public FormWindowState WindowState
        {
            get
            {
                return ((FormWindowState)(this[WINDOW_STATE]));
            }
            set
            {
                this[WINDOW_STATE] = value;
            }
        }
    }
}
