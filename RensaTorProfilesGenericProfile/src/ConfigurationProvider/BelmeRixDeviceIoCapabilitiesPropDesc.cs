using System.Collections;
using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    using Automation = RensaTor.Automation;

    /// <summary>
    /// Represents a class that describes the device IO capabilities properties.
    /// </summary>
    public class BelmeRixDeviceIoCapabilitiesPropDesc : BelmeRixParamDesc
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BelmeRixDeviceIoCapabilitiesPropDesc.
        /// </summary>    
        public BelmeRixDeviceIoCapabilitiesPropDesc() 
            : base(typeof(global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities), ProtectedDefault, null, 
            new RensaTor.Profiles.GenericProfile.ConfigurationProvider.BelmeRixAutoDeviceIoCapabilitiesEnumConverter(), 
            null, true, "Device IO Capabilites")
        {
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Provides the category of the profile setting. 
        /// </summary>     
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.DeviceSettingsPageName; }
        }

        /// <summary>
        /// Provides the localized name for the  device IO capabilities setting
        /// </summary>
        protected override string ProtectedName
        {
            get
            {
                return CyneRenResource.SecurityDeviceIoCapabilitesLocalizedName;
            }
        }

        /// <summary>
        /// Provides the description for the device IO capabilities setting
        /// </summary>
        protected override string ProtectedDesc
        {
            get
            {
                return CyneRenResource.SecurityDeviceIoCapabilitiesParamDesc;
            }
        }

        /// <summary>
        /// Provides the values for the device IO capabilities setting. 
        /// </summary>
        protected override ICollection ProtectedValues
        {
            // Returning null supplies no explicit value list for the grid; shown values come from
            // the enum converter.
            get { return null; }
        }

        /// <summary>
        /// Static because it is passed to the base constructor, where instance members cannot be
        /// used.
        /// </summary>
        protected static object ProtectedDefault
        {
            get { return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.KEYBOARD_AND_DISPLAY; }
        }
        #endregion
    }
}
