using System;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Privacy 1.2 setting group for LE 4.2 master configuration page.
    /// </summary>
    /// Defines "Address Resolution" and "RPA Interval" setting:
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// Address Resolution
    /// <prototype> BELMERIX_GAPP_AUTO_PRIVACY_ADDR_RESOLUTION_ENABLE_t </prototype>
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// RPA Interval
    /// <prototype> BELMERIX_GAPP_AUTO_PRIVACY_ADDR_TIMEOUT_SEC_t </prototype> 
    /// </description>
    /// </item>
    /// </list>
    /// for master configuration page.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixPrivacySettingsGroup : BelmeRixSettingsGroup
    {
        private BelmeRixParamDesc m_enableAddrResolutionSetting;
        private BelmeRixParamDesc m_rpaTimeoutSetting;

        private BelmeRixConfigPage m_page;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="page"></param>
        public BelmeRixPrivacySettingsGroup(BelmeRixConfigPage page)
        {
            m_page = page;
            // Both settings must exist before the handler is attached, because the handler reads
            // m_rpaTimeoutSetting.
            PopulateSettings();
            SetupSettingsEventHandler();
        }

        /// <summary>
        /// Populate setting items in the group.
        /// </summary>
        protected virtual void PopulateSettings()
        {
            AddEnableAddrResolutionSetting();
            AddRpaTimeoutSetting();
        }

        /// <summary>
        /// Add "Address Resolution" setting item.
        /// </summary>
        protected virtual void AddEnableAddrResolutionSetting()
        {
            m_enableAddrResolutionSetting = new BelmeRixAddrResolutionControlParamDesc();
            AddSetting(m_enableAddrResolutionSetting);
        }

        /// <summary>
        /// Add "RPA Interval" setting item
        /// </summary>
        protected virtual void AddRpaTimeoutSetting()
        {
            m_rpaTimeoutSetting = new BelmeRixRpaIntervalParamDesc();
            AddSetting(m_rpaTimeoutSetting);
        }

        /// <summary>
        /// Setup event handler for "Address Resolution" setting item.
        /// </summary>
        protected virtual void SetupSettingsEventHandler()
        {
            SetupEnableAddrResolutionEventHandlers();
        }

        /// <summary>
        /// Setup event handler for "Addres Resolution" setting item.
        /// </summary>
        private void SetupEnableAddrResolutionEventHandlers()
        {
            m_enableAddrResolutionSetting.ValueChangedEvent += (pd, newValue, oldValue) =>
            {
                // "RPA Interval" is editable only when "Address Resolution" setting item is ENABLE.
                var currentValue = (BelmeRixAutoAddrResolutionControl)newValue;

                // Only DISABLE locks the RPA interval; any other value leaves it editable. With
                // the ENABLE default, the interval starts out editable.
                m_rpaTimeoutSetting.SetReadOnly(currentValue == BelmeRixAutoAddrResolutionControl.DISABLE);
                m_page.RefreshPropertyGrid();
            };
        }
    }

    /// <summary>
    /// Parameter setting item for "Address Resolution"
    /// for master configuration page.
    /// </summary>
    /// Defines BELMERIX_GAPP_AUTO_PRIVACY_ADDR_RESOLUTION_ENABLE_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixAddrResolutionControlParamDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixAddrResolutionControlParamDesc()
            : base(typeof(BelmeRixAutoAddrResolutionControl), ProtectedDefault, null,
            new BelmeRixAutoAddrResolutionControlEnumConverter(), null, true, "Address Resolution")
        {
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ControllerPrivacySettingsCategory; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.PrivacyEnableAddrResolutionParamName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.PrivacyEnableAddrResolutionParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Default value 
        /// </summary>
        protected static object ProtectedDefault
        {
            // Address resolution defaults to ENABLE, which keeps the RPA interval editable when
            // the page first opens.
            get { return BelmeRixAutoAddrResolutionControl.ENABLE; }
        }
    }

    /// <summary>
    /// Parameter setting item for "RPA Interval"
    /// for master configuration page.
    /// </summary>
    /// Defines BELMERIX_GAPP_AUTO_PRIVACY_ADDR_TIMEOUT_SEC_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixRpaIntervalParamDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixRpaIntervalParamDesc()
            : base(typeof(ushort), ProtectedDefault,
            new BelmeRixParamRangeUITypeEditor(CyneRenUtils.PRIVACY_RPA_INTERVAL_MIN,CyneRenUtils.PRIVACY_RPA_INTERVAL_MAX,1,CyneRenResource.UnitSeconds),
            new BelmeRixParamRangeTypeConverter(1, CyneRenResource.UnitSeconds),
            new BelmeRixParamRangeValidator(CyneRenUtils.PRIVACY_RPA_INTERVAL_MIN, CyneRenUtils.PRIVACY_RPA_INTERVAL_MAX, 1, CyneRenResource.UnitSeconds).Validator,
            false, "RPA Interval")
        {
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ControllerPrivacySettingsCategory; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.PrivacyRpaIntervalParamName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.PrivacyRpaIntervalParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Default value.
        /// </summary>
        protected static object ProtectedDefault
        {
            // 900 fits in a ushort and sits inside the validator range of 1 to 41400.
            get { return CyneRenUtils.PRIVACY_RPA_INTERVAL_DEFAULT; }//default value will work for spec range of 30sec-~690 mins
        }
    }

    /// <summary>
    /// Converter for "Address Resolution" setting item.
    /// </summary>
    internal class BelmeRixAutoAddrResolutionControlEnumConverter : System.ComponentModel.EnumConverter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixAutoAddrResolutionControlEnumConverter()
            : base(typeof(BelmeRixAutoAddrResolutionControl))
        {
        }

        /// <summary>
        /// <see cref="TypeDescriptionConverter.ConvertFrom"/>
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A null value throws here, because GetType is called on it before the base converter
            // is reached.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var text = (string)value;

            // Only the exact localized Enable or Disable text converts. Any other string returns
            // null.
            if (text.Equals(CyneRenResource.Enable))
            {
                return BelmeRixAutoAddrResolutionControl.ENABLE;
            }
            else if (text.Equals(CyneRenResource.Disable))
            {
                return BelmeRixAutoAddrResolutionControl.DISABLE;
            }

            return null;
        }

        /// <summary>
        /// <see cref="TypeDescriptionConverter.ConvertTo"/>
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            // This cast throws on null or on a non-enum value. An enum value with no case returns
            // null.
            switch ((BelmeRixAutoAddrResolutionControl)value)
            {
                case BelmeRixAutoAddrResolutionControl.ENABLE:
                    return CyneRenResource.Enable;
                case BelmeRixAutoAddrResolutionControl.DISABLE:
                    return CyneRenResource.Disable;
                default:
                    return null;
            }
        }

    }
}
