using System;
using System.Configuration;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA.Properties
{
    // This class allows you to handle specific events on the settings class:
    //  The SettingChanging event is raised before a setting's value is changed.
    //  The PropertyChanged event is raised after a setting's value is changed.
    //  The SettingsLoaded event is raised after the setting values are loaded.
    //  The SettingsSaving event is raised before the setting values are saved.
    [SettingsProviderAttribute(typeof(CyLocalFileSettingsProvider))]
    internal sealed class BelmeRixOtaUpdateSettings : CyApplicationSettingsBase
    {
        /// <summary>
        /// These values are the setting keys used by the indexer, and they must equal the property
        /// names. The base settings class looks entries up by property name, so renaming one side
        /// breaks lookup.
        /// </summary>
        public const String UPDATE_REQUIRED = "UpgradeRequired";
        public const String FIRMWARE_UPDATE_MODE = "FirmwareUpdateMode";
        public const String COMBINED_FW_IMAGE_PATH = "CombinedFwImagePath";
        public const String APP_FW_IMAGE_PATH = "AppFwImagePath";
        public const String STACK_FW_IMAGE_PATH = "StackFwImagePath";

        /// <summary>
        /// Each user keeps a separate value. It is true on first load, before anything is saved.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("true")]
        public bool UpgradeRequired
        {
            get
            {
                return ((bool)(this[UPDATE_REQUIRED]));
            }
            set
            {
                this[UPDATE_REQUIRED] = value;
            }
        }

        /// <summary>
        /// The mode is stored as free text. The setter accepts any string without checking it
        /// against known modes.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("APP_STACK_COMBINED_UPDATE")]
        public string FirmwareUpdateMode
        {
            get
            {
                return ((string)(this[FIRMWARE_UPDATE_MODE]));
            }
            set
            {
                this[FIRMWARE_UPDATE_MODE] = (value);
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string CombinedFwImagePath
        {
            get
            {
                return ((string)(this[COMBINED_FW_IMAGE_PATH]));
            }
            set
            {
                this[COMBINED_FW_IMAGE_PATH] = (value);
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string AppFwImagePath
        {
            get
            {
                return ((string)(this[APP_FW_IMAGE_PATH]));
            }
            set
            {
                this[APP_FW_IMAGE_PATH] = (value);
            }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string StackFwImagePath
        {
            get
            {
                return ((string)(this[STACK_FW_IMAGE_PATH]));
            }
            set
            {
                this[STACK_FW_IMAGE_PATH] = (value);
            }
        }
    }
}
