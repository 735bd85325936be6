using System;
using System.ComponentModel;
using RensaTor.Automation;
using System.Globalization;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile
{
    #region Enumeration type converters

#if false // Stays out: the ConfigurationProvider and root-folder files of these converters are built
    /// <summary>
    /// Maps scan procedure values to their localized display names and back. Each text must exactly
    /// match one of the resource strings, or null is returned.
    /// </summary>
    internal class BelmeRixScanProcedureTypeEnumConverter : EnumConverter
    {
        public BelmeRixScanProcedureTypeEnumConverter()
            : base(typeof(BelmeRixAutoDiscoveryType))
        {
        }

        /// <summary>
        /// Only string input is matched against the resource names here. Other types go to the base
        /// EnumConverter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string strValue = (string)value;

            if (strValue.Equals(Resource1.ScanProcedureTypeGeneralDiscoveryName))
            {
                return BelmeRixAutoDiscoveryType.GeneralDiscovery;
            }
            else if (strValue.Equals(Resource1.ScanProcedureTypeLimitedDiscoveryName))
            {
                return BelmeRixAutoDiscoveryType.LimitedDiscovery;
            }
            else if (strValue.Equals(Resource1.ScanProcedureTypeObservation))
            {
                return BelmeRixAutoDiscoveryType.Observation;
            }
            // Unrecognized text gives null instead of throwing, so callers must be ready for a
            // null result.
            return null;
        }

        /// <summary>
        /// Only conversion to string is handled here. The value is cast directly, so it must be a
        /// BelmeRixAutoDiscoveryType.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (false == destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoDiscoveryType scanProcedureType = (BelmeRixAutoDiscoveryType)value;

            switch (scanProcedureType)
            {
                case BelmeRixAutoDiscoveryType.Observation:
                    return Resource1.ScanProcedureTypeObservation;
                case BelmeRixAutoDiscoveryType.GeneralDiscovery:
                    return Resource1.ScanProcedureTypeGeneralDiscoveryName;
                case BelmeRixAutoDiscoveryType.LimitedDiscovery:
                    return Resource1.ScanProcedureTypeLimitedDiscoveryName;
            }
            // A value with no case above gives null instead of the enum's own name.
            return null;
        }
    }

    /// <summary>
    /// Maps the bonding mode to its localized text. It follows the same null-on-no-match rules as
    /// the scan procedure converter.
    /// </summary>
    internal class BelmeRixAutoBondingModeEnumConverter : EnumConverter
    {
        public BelmeRixAutoBondingModeEnumConverter()
            : base(typeof(BelmeRixAutoBondingModes))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string strValue = (string)value;

            if (strValue.Equals(Resource1.BondingModeBondable))
            {
                return BelmeRixAutoBondingModes.Bondable;
            }
            else if (strValue.Equals(Resource1.BondingModeNonBondable))
            {
                return BelmeRixAutoBondingModes.NonBondable;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (false == destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoBondingModes bondingMode = (BelmeRixAutoBondingModes)value;

            switch (bondingMode)
            {
                case BelmeRixAutoBondingModes.Bondable :
                    return Resource1.BondingModeBondable;
                case BelmeRixAutoBondingModes.NonBondable :
                    return Resource1.BondingModeNonBondable;
            }
            return null;
        }
    }

    /// <summary>
    /// Maps the out-of-band flag to its localized text. Unknown text or values give null.
    /// </summary>
    internal class BelmeRixAutoOOBFlagEnumConverter : EnumConverter
    {
        public BelmeRixAutoOOBFlagEnumConverter()
            : base(typeof(BelmeRixAutoOOBFlag))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string strValue = (string)value;

            if (strValue.Equals(Resource1.OOBFlagEnable))
            {
                return BelmeRixAutoOOBFlag.Enable;
            }
            else if (strValue.Equals(Resource1.OOBFlagDisable))
            {
                return BelmeRixAutoOOBFlag.Disable;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (false == destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoOOBFlag oobFlag = (BelmeRixAutoOOBFlag)value;

            switch (oobFlag)
            {
                case BelmeRixAutoOOBFlag.Enable:
                    return Resource1.OOBFlagEnable;
                case BelmeRixAutoOOBFlag.Disable:
                    return Resource1.OOBFlagDisable;
            }
            return null;
        }
    }

    /// <summary>
    /// Property-grid converter for a fixed-size key held as a byte list. Text is split on the
    /// separator character and then fitted to exactly the key size.
    /// </summary>
    internal class BelmeRixAuthenticationKeyTypeConverter : BelmeRixCloneableListTypeConverter<byte>
    {
        const string DEFAULT_INPUT = "00";
        char m_splitChar;
        int m_keySize;
        public BelmeRixAuthenticationKeyTypeConverter(int keySize) : this(':', keySize)
        {
        }
        /// <summary>
        /// The separator is kept here too, because ConvertFrom parses with it directly instead of
        /// relying on the base class.
        /// </summary>
        public BelmeRixAuthenticationKeyTypeConverter(char splitChar, int keySize) : base(splitChar, false)
        {
            m_splitChar = splitChar;
            m_keySize = keySize;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string input goes to the list converter base; only text is parsed and resized
            // here.
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            try
            {
                string strValue = (string)value;

                // An empty or null string turns into a single zero byte, which the left padding
                // below widens to an all-zero key of full size.
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = DEFAULT_INPUT; //Default authentication key
                }

                byte[] bytes;
                bool isValid = MelreLinUtils.TryConvertDataByteStringToRawBytes(strValue, m_splitChar, out bytes);

                // Text that cannot be parsed as byte values gives null rather than an exception,
                // the same as the enum converters do for unknown text.
                if (false == isValid) return null;

                byte[] adjustedBytes = new byte[m_keySize];
                
                //initialize to zero
                adjustedBytes.Initialize();

                // The parsed bytes are fitted to m_keySize. Shorter input is right-aligned with
                // leading zeros. Longer input keeps its first m_keySize bytes and drops the rest.
                // For example, with a size of 4, "01:02" becomes 00 00 01 02 and "01:02:03:04:05"
                // becomes 01 02 03 04.
                if (bytes.Length != m_keySize)
                {
                    if (bytes.Length < m_keySize)
                    {
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            // The offset m_keySize - bytes.Length puts the last input byte in the
                            // last key slot.
                            adjustedBytes[m_keySize - bytes.Length + i] = bytes[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_keySize; i++)
                        {
                            adjustedBytes[i] = bytes[i];
                        }
                    }
                }
                else
                {
                    // The parsed array is used as it is when the length already matches, so no
                    // copy is made.
                    adjustedBytes = bytes;
                }

                return new BelmeRixClonableList<byte>(adjustedBytes);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Conversion to display text is left entirely to the list converter base.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
                                        object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

#endif
    /// <summary>
    /// Maps key generation modes to their localized text. The resource names differ from the enum
    /// member names, for example DoNotRegenerate matches GenerateKeyIfNotPresent, so both switches
    /// must be kept in step.
    /// </summary>
    internal class BelmeRixAutoGenerateKeyModeEnumConverter : EnumConverter
    {
        public BelmeRixAutoGenerateKeyModeEnumConverter()
            : base(typeof(BelmeRixAutoGenerateKeyMode))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string strValue = (string)value;

            // Comparison is ordinal and case-sensitive, so the text must match the resource string
            // exactly.
            if (strValue.Equals(CyneRenResource.GenerateKeyModeDoNotRegenerate))
            {
                return BelmeRixAutoGenerateKeyMode.GenerateKeyIfNotPresent;
            }
            else if (strValue.Equals(CyneRenResource.GenerateKeyModeRegenerateNow))
            {
                return BelmeRixAutoGenerateKeyMode.GenerateNewKey;
            }
            else if (strValue.Equals(CyneRenResource.GenerateKeyModeRegenerateForEveryConnection))
            {
                return BelmeRixAutoGenerateKeyMode.GenerateKeyForConnection;
            }
            else if (strValue.Equals(CyneRenResource.GenerateKeyModeManualEntry))
            {
                return BelmeRixAutoGenerateKeyMode.GenerateKeyManually;
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (false == destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoGenerateKeyMode bondingMode = (BelmeRixAutoGenerateKeyMode)value;

            switch (bondingMode)
            {
                case BelmeRixAutoGenerateKeyMode.GenerateKeyIfNotPresent:
                    return CyneRenResource.GenerateKeyModeDoNotRegenerate;
                case BelmeRixAutoGenerateKeyMode.GenerateNewKey:
                    return CyneRenResource.GenerateKeyModeRegenerateNow;
                case BelmeRixAutoGenerateKeyMode.GenerateKeyForConnection:
                    return CyneRenResource.GenerateKeyModeRegenerateForEveryConnection;
                case BelmeRixAutoGenerateKeyMode.GenerateKeyManually:
                    return CyneRenResource.GenerateKeyModeManualEntry;
            }
            return null;
        }
    }

#if false
    /// <summary>
    /// Maps the accept or reject response for a connection parameter update request to its
    /// localized text. Anything else gives null.
    /// </summary>
    internal class BelmeRixAutoUpdateConnectionParametersResponseEnumConverter : EnumConverter
    {
        public BelmeRixAutoUpdateConnectionParametersResponseEnumConverter()
            : base(typeof(BelmeRixAutoUpdateConnectionParametersResponse))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (false == value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string strValue = (string)value;

            if (strValue.Equals(Resource1.UpdateConnectionParameterResponseAccept))
            {
                return BelmeRixAutoUpdateConnectionParametersResponse.AcceptConnectionParameters;
            }
            else if (strValue.Equals(Resource1.UpdateConnectionParameterResponseReject))
            {
                return BelmeRixAutoUpdateConnectionParametersResponse.RejectConnectionParameters;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                            object value, Type destinationType)
        {
            if (false == destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoUpdateConnectionParametersResponse scanProcedureType = (BelmeRixAutoUpdateConnectionParametersResponse)value;

            switch (scanProcedureType)
            {
                case BelmeRixAutoUpdateConnectionParametersResponse.AcceptConnectionParameters:
                    return Resource1.UpdateConnectionParameterResponseAccept;
                case BelmeRixAutoUpdateConnectionParametersResponse.RejectConnectionParameters:
                    return Resource1.UpdateConnectionParameterResponseReject;
            }
            return null;
        }
    }

#endif
    #endregion
}
