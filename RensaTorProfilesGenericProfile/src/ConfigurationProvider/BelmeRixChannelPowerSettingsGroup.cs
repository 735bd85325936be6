/*
 * Describes a settings group with two transmit power parameters, one for advertising channels and
 * one for connection channels. Each is a BelmeRixChannelPowerLevelParamDesc typed as
 * BelmeRixAutoPowerLevel. Its default is ThreeDb, and its name, description and category come from
 * resources. BelmeRixAutoPowerLevelEnumConverter maps between the nine enum values and their
 * resource strings in both directions. The group's constructor calls virtual methods, so an
 * overriding subclass's additions run before that subclass's own constructor body.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    internal class BelmeRixChannelPowerSettingsGroup : BelmeRixSettingsGroup
    {
        public BelmeRixChannelPowerSettingsGroup() : base()
        {
            // This virtual call runs any subclass override before the subclass constructor body,
            // so an override must not depend on fields that the subclass constructor sets.
            PopulateSettings();
        }

        /// <summary>
        /// Settings are added in this order, adv first and then connection, and that is the order
        /// Settings returns them in.
        /// </summary>
        protected virtual void PopulateSettings()
        {
            AddAdvChannelPowerSetting();
            AddConnectionChannelPowerSetting();
        }

        protected virtual void AddAdvChannelPowerSetting()
        {
            // The first argument is a fixed internal name passed to the base as paramName; the
            // displayed name and description are taken from resources.
            AddSetting(new BelmeRixChannelPowerLevelParamDesc("Adv Channel Power",
                                                  CyneRenResource.AdvChannelPowerParamName,
                                                  CyneRenResource.AdvChannelPowerParamDesc));
        }

        protected virtual void AddConnectionChannelPowerSetting()
        {
            AddSetting(new BelmeRixChannelPowerLevelParamDesc("Connection Channel Power",
                                                  CyneRenResource.ConnectionChannelPowerParamName,
                                                  CyneRenResource.ConnectionChannelPowerParamDesc));
            
        }
    }
    
    internal class BelmeRixChannelPowerLevelParamDesc : BelmeRixParamDesc
    {
        private string m_localizedParamName;
        private string m_localizedParamDesc;

        /// <summary>
        /// The base receives the enum type, the ThreeDb default, the custom converter and the
        /// internal name; the localized texts are kept here and returned by the overrides below.
        /// </summary>
        public BelmeRixChannelPowerLevelParamDesc(string paramName, string localizedParamName, string localizesParamDesc)
            : base(typeof(BelmeRixAutoPowerLevel), ProtectDefault, null, new BelmeRixAutoPowerLevelEnumConverter(), null, true, paramName)
        {
            m_localizedParamName = localizedParamName;
            m_localizedParamDesc = localizesParamDesc;
        }

        /// <summary>
        /// Every instance returns the same category, so both power settings fall under one
        /// category.
        /// </summary>
        protected override string ProtectedCategory
        {
            get
            {
                return CyneRenResource.ChannelPowerLevelCategoryName;
            }
        }

        protected override string ProtectedName
        {
            get
            {
                return m_localizedParamName;
            }
        }

        protected override string ProtectedDesc
        {
            get
            {
                return m_localizedParamDesc;
            }
        }

        /// <summary>
        /// Static because the value is used in the base constructor call, where instance members
        /// cannot be referenced yet.
        /// </summary>
        protected static object ProtectDefault
        {
            get
            {
                return BelmeRixAutoPowerLevel.ThreeDb;
            }
        }
    }

    /// <summary>
    /// Localized string enumeration converter.
    /// <remarks>This class will convert from enumeration provided to readable and localized string</remarks>
    /// </summary>
    public class BelmeRixAutoPowerLevelEnumConverter : System.ComponentModel.EnumConverter
    {
        /// <summary>
        /// Passing the enum type to the base lets conversions from non-string values fall back to
        /// standard enum handling.
        /// </summary>
        public BelmeRixAutoPowerLevelEnumConverter()
            : base(typeof(BelmeRixAutoPowerLevel))
        {
        }

        /// <summary>
        /// value must not be null, because its type is read first. Non-string input goes to the
        /// base EnumConverter. A string is compared for exact equality with each resource string in
        /// turn; the culture argument is not used. For example, the 3 dBm resource text returns
        /// ThreeDb. A string that matches none of them returns null rather than throwing.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string val = (string)value;

            if (val.Equals(CyneRenResource.PowerLevel0dBm))
            {
                return BelmeRixAutoPowerLevel.ZeroDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevel3dBm))
            {
                return BelmeRixAutoPowerLevel.ThreeDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelMax))
            {
                return BelmeRixAutoPowerLevel.Max;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg1dBm))
            {
                return BelmeRixAutoPowerLevel.NegOneDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg2dBm))
            {
                return BelmeRixAutoPowerLevel.NegTwoDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg3dBm))
            {
                return BelmeRixAutoPowerLevel.NegThreeDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg6dBm))
            {
                return BelmeRixAutoPowerLevel.NegSixDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg12dBm))
            {
                return BelmeRixAutoPowerLevel.NegTwelveDb;
            }
            else if (val.Equals(CyneRenResource.PowerLevelNeg18dBm))
            {
                return BelmeRixAutoPowerLevel.NegEighteenDb;
            }

            return null;
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value,
                                         System.Type destinationType)
        {
            // Only string targets are localized; the value must be a BelmeRixAutoPowerLevel or the
            // cast throws.
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoPowerLevel hopValue = (BelmeRixAutoPowerLevel)value;

            // Inverse of ConvertFrom: each of the nine values maps to the same resource string
            // that ConvertFrom accepts, so a value survives a round trip through its string.
            switch (hopValue)
            {
                case BelmeRixAutoPowerLevel.ZeroDb:
                    return CyneRenResource.PowerLevel0dBm;
                case BelmeRixAutoPowerLevel.ThreeDb:
                    return CyneRenResource.PowerLevel3dBm;
                case BelmeRixAutoPowerLevel.Max:
                    return CyneRenResource.PowerLevelMax;
                case BelmeRixAutoPowerLevel.NegOneDb:
                    return CyneRenResource.PowerLevelNeg1dBm;
                case BelmeRixAutoPowerLevel.NegTwoDb:
                    return CyneRenResource.PowerLevelNeg2dBm;
                case BelmeRixAutoPowerLevel.NegThreeDb:
                    return CyneRenResource.PowerLevelNeg3dBm;
                case BelmeRixAutoPowerLevel.NegSixDb:
                    return CyneRenResource.PowerLevelNeg6dBm;
                case BelmeRixAutoPowerLevel.NegTwelveDb:
                    return CyneRenResource.PowerLevelNeg12dBm;
                case BelmeRixAutoPowerLevel.NegEighteenDb:
                    return CyneRenResource.PowerLevelNeg18dBm;
                // A value outside the nine named members converts to null rather than to a number.
                default:
                    return null;
            };
        }
    }
}
