namespace RensaTor.HostEmulator.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BelmeRixHostEmulatorResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal BelmeRixHostEmulatorResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RensaTor.HostEmulator.Resources.BelmeRixHostEmulatorResource", typeof(BelmeRixHostEmulatorResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string JsonSettingsChangedMsg {
            get {
                return ResourceManager.GetString("JsonSettingsChangedMsg", resourceCulture);
            }
        }

        internal static string JsonSettingsChangedTitle {
            get {
                return ResourceManager.GetString("JsonSettingsChangedTitle", resourceCulture);
            }
        }

        internal static string LogDirBrowseDlgTitle {
            get {
                return ResourceManager.GetString("LogDirBrowseDlgTitle", resourceCulture);
            }
        }

        internal static string InvalidLogFolderPathMsgFormat {
            get {
                return ResourceManager.GetString("InvalidLogFolderPathMsgFormat", resourceCulture);
            }
        }

        internal static string InvalidLogFolderPathMsg {
            get {
                return ResourceManager.GetString("InvalidLogFolderPathMsg", resourceCulture);
            }
        }

        internal static string InvalidLogFolderMsgTitle {
            get {
                return ResourceManager.GetString("InvalidLogFolderMsgTitle", resourceCulture);
            }
        }

        internal static string LogOptionsPageName {
            get {
                return ResourceManager.GetString("LogOptionsPageName", resourceCulture);
            }
        }

        internal static string LogOptionsPageHelp {
            get {
                return ResourceManager.GetString("LogOptionsPageHelp", resourceCulture);
            }
        }

        internal static string SaveLogDlgTitle {
            get {
                return ResourceManager.GetString("SaveLogDlgTitle", resourceCulture);
            }
        }

        internal static string SaveLogDlgFilter {
            get {
                return ResourceManager.GetString("SaveLogDlgFilter", resourceCulture);
            }
        }

        internal static string SelectTargetDlgTitle {
            get {
                return ResourceManager.GetString("SelectTargetDlgTitle", resourceCulture);
            }
        }

        internal static string SelectTargetDlgRefresh {
            get {
                return ResourceManager.GetString("SelectTargetDlgRefresh", resourceCulture);
            }
        }

        internal static string SelectTargetDlgConnect {
            get {
                return ResourceManager.GetString("SelectTargetDlgConnect", resourceCulture);
            }
        }

        internal static string SelectTargetDlgCancel {
            get {
                return ResourceManager.GetString("SelectTargetDlgCancel", resourceCulture);
            }
        }

        internal static string SelectProfileDlgTitle {
            get {
                return ResourceManager.GetString("SelectProfileDlgTitle", resourceCulture);
            }
        }

        internal static string InitBleStackCommandName {
            get {
                return ResourceManager.GetString("InitBleStackCommandName", resourceCulture);
            }
        }
    }
}
