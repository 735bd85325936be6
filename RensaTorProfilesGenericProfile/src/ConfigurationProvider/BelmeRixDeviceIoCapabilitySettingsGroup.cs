using System.ComponentModel.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Represents the Device IO Capability Setting Group
    /// </summary>
    internal class BelmeRixDeviceIoCapabilitySettingsGroup : BelmeRixSettingsGroup
    {
        #region Constructors

        /// <summary> 
        /// Initializes an instance of BelmeRixDeviceIoCapabilitySettingsGroup.  
        /// </summary> 
        public BelmeRixDeviceIoCapabilitySettingsGroup()
        {
            // Calls a virtual method from the constructor, so an override runs before the derived
            // constructor body.
            PopulateSettings();
        }

        #endregion

        #region Populate Settings

        /// <summary> 
        /// Populates the device IO capability setting.  
        /// </summary> 
        protected virtual void PopulateSettings()
        {
            AddDeviceIoCapabilitySetting();
        }

        /// <summary> 
        /// Add the device IO capability setting.  
        /// </summary> 
        protected virtual void AddDeviceIoCapabilitySetting()
        {
            // A single IO capability setting whose default is KEYBOARD_AND_DISPLAY.
            AddSetting(new BelmeRixDeviceIoCapabilitiesPropDesc());
        }

        #endregion
    }
}
