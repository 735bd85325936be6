/*
 * Builds the security configuration pages and a connection-parameter-update settings group, along
 * with the enum converters that turn bonding modes and update responses into resource strings.
 * Each page and group fills itself from its constructor through virtual Populate and Add methods.
 * Subclasses change the layout by overriding those methods, as the RDK page does to leave out the
 * OOB group. The update group links its two settings, so a change to the enable flag switches
 * whether the response setting is read-only. The converters handle string conversions themselves,
 * defer all others to EnumConverter, and return null for text or values they do not know.
 */
using System;
using System.ComponentModel;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    #region Base

    /// <summary>
    /// Converts BelmeRixAutoBondingModes to and from the Bondable and NonBondable resource strings,
    /// following the same pattern as the security converters.
    /// </summary>
    internal class BelmeRixAutoBondingModeEnumConverter : EnumConverter
    {
        public BelmeRixAutoBondingModeEnumConverter() : base(typeof(BelmeRixAutoBondingModes))
        {
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, 
            object value)
        {
            // GetType on a null value throws NullReferenceException before the base converter is
            // consulted.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }
            
            var strEnumValue = (string) value;
            // An exact, case-sensitive match through string.Equals; any other text, including the
            // same words in a different letter case, returns null.
            if (strEnumValue.Equals(CyneRenResource.BondingModeBondable))
            {
                return BelmeRixAutoBondingModes.Bondable;
            }

            if (strEnumValue.Equals(CyneRenResource.BondingModeNonBondable))
            {
                return BelmeRixAutoBondingModes.NonBondable;
            }
            
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The cast throws if value is not a BelmeRixAutoBondingModes.
            var bondingMode = (BelmeRixAutoBondingModes) value;
            switch (bondingMode)
            {
                case BelmeRixAutoBondingModes.Bondable:
                    return CyneRenResource.BondingModeBondable;
                
                case BelmeRixAutoBondingModes.NonBondable:
                    return CyneRenResource.BondingModeNonBondable;
            }

            return null;
        }
    }

    #endregion

    /// <summary>
    /// PopulatePage adds the 4.1 security parameter group before the OOB group.
    /// </summary>
    internal class BelmeRixSecurityParameters4Dot1Page : BelmeRixConfigPage
    {
        public BelmeRixSecurityParameters4Dot1Page()
            : base("Security", CyneRenResource.SecurityParametersPageName)
        {
            // PopulatePage is virtual, so a subclass override runs here, before that subclass's
            // own constructor body. An override therefore must not rely on fields the subclass
            // constructor sets.
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddSecurityParameterSettingsGroup();
            AddOobSettingsGroup();
        }

        protected virtual void AddSecurityParameterSettingsGroup()
        {
            var group = new BelmeRixSecurityParameter4Dot1SettingsGroup(this);
            AddSettingsGroup(group);
        }

        protected virtual void AddOobSettingsGroup()
        {
            var group = new BelmeRixOobSettingsGroup(this);
            AddSettingsGroup(group);
        }
    }

    /// <summary>
    /// This class declares no constructor, so the inherited constructor's PopulatePage call
    /// dispatches to this override. The page gets only the 4.1 security parameter group and no OOB
    /// group.
    /// </summary>
    internal class BelmeRixSecurityParameters4Dot1RdkPage : BelmeRixSecurityParameters4Dot1Page
    {
        protected override void PopulatePage()
        {
            AddSecurityParameterSettingsGroup();
        }
    }

    /// <summary>
    /// Same layout as the 4.1 page, but it uses the 4.2 security parameter group. The two classes
    /// share no base beyond BelmeRixConfigPage, so a change to one is not applied to the other.
    /// </summary>
    internal class BelmeRixSecurityParameters4Dot2Page : BelmeRixConfigPage
    {
        public BelmeRixSecurityParameters4Dot2Page()
            : base("Security", CyneRenResource.SecurityParametersPageName)
        {
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddSecurityParameterSettingsGroup();
            AddOobSettingsGroup();
        }

        protected virtual void AddSecurityParameterSettingsGroup()
        {
            var group = new BelmeRixSecurityParameter4Dot2SettingsGroup(this);
            AddSettingsGroup(group);
        }

        protected virtual void AddOobSettingsGroup()
        {
            var group = new BelmeRixOobSettingsGroup(this);
            AddSettingsGroup(group);
        }
    }

    internal class BelmeRixUpdateConnectionParameterSettingsGroup : BelmeRixSettingsGroup
    {
        /// <summary>
        /// These fields are protected so subclasses can replace or rewire the descriptors; both are
        /// assigned by the Add methods that PopulateSettings calls.
        /// </summary>
        protected BelmeRixParamDesc m_autoSendUpdateConnectionParamRsp;
        protected BelmeRixParamDesc m_updateConnectionParamRsp;

        public BelmeRixUpdateConnectionParameterSettingsGroup()
        {
            // Settings must be created before handlers are wired. The subscription dereferences
            // m_autoSendUpdateConnectionParamRsp, which is null until PopulateSettings runs, and
            // the handler body uses m_updateConnectionParamRsp.
            PopulateSettings();
            SetupSettingsEventHandlers();
        }

        protected virtual void PopulateSettings()
        {
            AddAutoSendUpdateConnectionParamRspSetting();
            AddUpdateConnectionParamRspSetting();
        }

        protected virtual void AddAutoSendUpdateConnectionParamRspSetting()
        {
            m_autoSendUpdateConnectionParamRsp = new BelmeRixEnableConnectionParameterUpdateResponseParamDesc();
            AddSetting(m_autoSendUpdateConnectionParamRsp);
        }

        protected virtual void AddUpdateConnectionParamRspSetting()
        {
            m_updateConnectionParamRsp = new BelmeRixConnectionParameterUpdateResponseParamDesc();
            AddSetting(m_updateConnectionParamRsp);
        }

        protected virtual void SetupSettingsEventHandlers()
        {
            SetupAutoSendUpdateConnectionParamRspEventHandlers();
        }

        protected virtual void SetupAutoSendUpdateConnectionParamRspEventHandlers()
        {
            // newValue is cast to bool, so the event must carry a boolean. For example, changing
            // the flag from false to true calls SetReadOnly(false) and makes the response setting
            // editable, and changing it back to false makes it read-only again.
            m_autoSendUpdateConnectionParamRsp.ValueChangedEvent += (pd, newValue, oldValue) =>
            {
                var newBooleanValue = (bool)newValue;
                m_updateConnectionParamRsp.SetReadOnly(!newBooleanValue);
            };
        }
    }

    /// <summary>
    /// A boolean setting whose changes drive the read-only state of the response setting in
    /// BelmeRixUpdateConnectionParameterSettingsGroup; it defaults to false.
    /// </summary>
    internal class BelmeRixEnableConnectionParameterUpdateResponseParamDesc : BelmeRixParamDesc
    {
        public BelmeRixEnableConnectionParameterUpdateResponseParamDesc()
            : base(typeof(bool), ProtectDefault, null, null, null, true, "Enable Connection Parameter Update Response")
        {
        }

        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ConnectionParameterUpdateCategory; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.EnableConnectionParameterUpdateResponseParamName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.EnableConnectionParameterUpdateResponseParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// This is static because it is read in the constructor initializer, where instance members
        /// cannot be referenced.
        /// </summary>
        protected static object ProtectDefault
        {
            get { return false; }
        }
    }

    /// <summary>
    /// A setting holding a BelmeRixAutoUpdateConnectionParametersResponse that defaults to Accept;
    /// its base constructor call receives a new
    /// BelmeRixAutoUpdateConnectionParametersResponseEnumConverter.
    /// </summary>
    internal class BelmeRixConnectionParameterUpdateResponseParamDesc : BelmeRixParamDesc
    {
        public BelmeRixConnectionParameterUpdateResponseParamDesc()
            : base(typeof(BelmeRixAutoUpdateConnectionParametersResponse), ProtectDefault, null, new BelmeRixAutoUpdateConnectionParametersResponseEnumConverter(), null, true, "Connection Parameter Update Response")
        {
        }

        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ConnectionParameterUpdateCategory; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.ConnectionParameterUpdateResponseParamName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ConnectionParameterUpdateResponseParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }


        /// <summary>
        /// Static for the same reason as the flag's default: the base constructor call reads it
        /// before the instance exists.
        /// </summary>
        protected static object ProtectDefault
        {
            get { return BelmeRixAutoUpdateConnectionParametersResponse.Accept; }
        }
    }

    /// <summary>
    /// Converts Accept and Reject to and from their resource strings, following the same pattern as
    /// the other converters.
    /// </summary>
    internal class BelmeRixAutoUpdateConnectionParametersResponseEnumConverter : EnumConverter
    {
        public BelmeRixAutoUpdateConnectionParametersResponseEnumConverter()
            : base(typeof(BelmeRixAutoUpdateConnectionParametersResponse))
        {
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            // A null value throws at GetType before any conversion is tried.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var strEnumValue = (string)value;
            // The comparison is ordinal and exact; text that matches neither resource string
            // returns null.
            if (strEnumValue.Equals(CyneRenResource.UpdateConnectionParameterResponseAccept))
            {
                return BelmeRixAutoUpdateConnectionParametersResponse.Accept;
            }

            if (strEnumValue.Equals(CyneRenResource.UpdateConnectionParameterResponseReject))
            {
                return BelmeRixAutoUpdateConnectionParametersResponse.Reject;
            }

            return null;
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The cast throws if value is not a BelmeRixAutoUpdateConnectionParametersResponse.
            var responseType = (BelmeRixAutoUpdateConnectionParametersResponse)value;
            // Only Accept and Reject have strings; any other numeric value cast to this enum falls
            // through to null.
            switch (responseType)
            {
                case BelmeRixAutoUpdateConnectionParametersResponse.Accept:
                    return CyneRenResource.UpdateConnectionParameterResponseAccept;
                case BelmeRixAutoUpdateConnectionParametersResponse.Reject:
                    return CyneRenResource.UpdateConnectionParameterResponseReject;
            }

            return null;
        }
    }
}
