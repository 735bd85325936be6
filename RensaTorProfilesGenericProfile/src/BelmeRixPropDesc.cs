using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RensaTor.Common.Base;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
#if false // Stays out: older descriptors; the ConfigurationProvider and root-folder files of the same names are built
    public class BelmeRixConnectionInitiatorFilterPolicyPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ConnectionParameterSettingsLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ConnectionInitiatorFilterPolicyLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ConnectionInitiatorFilterPolicyParamDesc); }
        }
        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoConnectionInitiatorFilterPolicy.WHITE_LIST_CONNECTION_INITIATOR_ONLY); }
        }

        public BelmeRixConnectionInitiatorFilterPolicyPropDesc()
            : base(typeof(BelmeRixAutoConnectionInitiatorFilterPolicy), ProtectedDefault, null, new BelmeRixConnectionInitiatorFilterPolicyEnumConverter(), null, true, "Connection Initiator Filter Policy")
        { 
        }
    }

    public class BelmeRixConnectionScanIntervalPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ConnectionParameterSettingsLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanIntervalLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanIntervalParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }


        /// <summary>
        /// Values are raw counts of 0.625 ms. The default of 16 is 10 ms, and the range 4 to 16384
        /// covers 2.5 ms to 10240 ms.
        /// </summary>
        public BelmeRixConnectionScanIntervalPropDesc()
            : base(typeof(UInt16), (UInt16)16, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, Resource1.UnitMilliSeconds, 2), new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), new BelmeRixParamRangeValidator(4, 16384, 0.625, Resource1.UnitMilliSeconds).Validator, false, "Scan Interval")
        { 
        }
    }

    public class BelmeRixConnectionScanWindowPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ConnectionParameterSettingsLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanWindowLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanWindowParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }

        /// <summary>
        /// Same units and limits as the scan interval. The default of 16 is 10 ms.
        /// </summary>
        public BelmeRixConnectionScanWindowPropDesc()
            : base(typeof(UInt16), (UInt16)16, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, Resource1.UnitMilliSeconds, 2), new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), new BelmeRixParamRangeValidator(4, 16384, 0.625, Resource1.UnitMilliSeconds).Validator, false, "Scan Window")
        {
        }
    }

    public class BelmeRixScanTypePropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanTypeLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanTypeParamDesc); }
        }
        protected static object ProtectDefault
        {
            get { return (BelmeRixAutoScanType.ACTIVE_SCAN); }
        }

        public BelmeRixScanTypePropDesc()
            : base(typeof(BelmeRixAutoScanType), ProtectDefault, null, new BelmeRixScanTypeEnumConverter(), null, true, "Scan Type")
        {
        }
    }

    public class BelmeRixScanIntervalPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanIntervalLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanIntervalParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }


        /// <summary>
        /// Raw units of 0.625 ms. The default of 16 shows as 10 ms, within the 2.5 ms to 10240 ms
        /// range.
        /// </summary>
        public BelmeRixScanIntervalPropDesc()
            : base(typeof(UInt16), (UInt16)16, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, Resource1.UnitMilliSeconds, 2), new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), new BelmeRixParamRangeValidator(4, 16384, 0.625, Resource1.UnitMilliSeconds).Validator, false, "Scan Interval")
        {
        }
    }

    public class BelmeRixScanWindowPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanWindowLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanWindowParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }

        /// <summary>
        /// Same scale and limits as the scan interval on this page. The default of 16 is 10 ms.
        /// </summary>
        public BelmeRixScanWindowPropDesc()
            : base(typeof(UInt16), (UInt16)16, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, Resource1.UnitMilliSeconds, 2), new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), new BelmeRixParamRangeValidator(4, 16384, 0.625, Resource1.UnitMilliSeconds).Validator, false, "Scan Window")
        {
        }
    }

    public class BelmeRixScanFilterPolicyPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanFilterPolicyLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanFilterPolicyParamDesc); }
        }
        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoScanInitiatorFilterPolicy.WHITE_LIST_CONNECTION_INITIATOR_ONLY); }
        }

        public BelmeRixScanFilterPolicyPropDesc()
            : base(typeof(BelmeRixAutoScanInitiatorFilterPolicy), ProtectedDefault, null, new BelmeRixScanInitiatorFilterPolicyEnumConverter(), null, true, "Scan Filter Policy")
        {
        }
    }

    public class BelmeRixScanTimeoutPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanTimeoutLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanTimeoutParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            get { return (UInt16)0; }
        }
        /// <summary>
        /// The timeout is in whole seconds with a multiplier of 1, so the full UInt16 range of 0 to
        /// 65535 is accepted. The default is 0.
        /// </summary>
        public BelmeRixScanTimeoutPropDesc()
            : base(typeof(UInt16), ProtectedDefault, new BelmeRixParamRangeUITypeEditor(0, 65535, 1, Resource1.UnitSeconds, 0),
            new BelmeRixScanTimeoutConverter(), new BelmeRixParamRangeValidator(0, 65535, 1, Resource1.UnitSeconds).Validator, false, "Scan Timeout")
        {
        }
    }

    internal class BelmeRixScanProcedureTypePropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanProcedureLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanProcedureParamDesc); }
        }
        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoDiscoveryType.INDICATIONS_AND_NOTIFICATIONS); }
        }

        public BelmeRixScanProcedureTypePropDesc()
            : base(typeof(BelmeRixAutoDiscoveryType), ProtectedDefault, null, new BelmeRixScanProcedureTypeEnumConverter(), null, true, "Scan Procedure")
        {
        }
    }

    public class BelmeRixScanDuplicateFilterPolicyPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ScanParametersPageLocalizedName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ScanDuplicateFilterPolicyLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ScanDuplicateFilterPolicyParamDesc); }
        }
        protected static object ProtectedDefault { get { return (BelmeRixAutoScanDuplicateFilterPolicy.NO_FILTERING); } }

        public BelmeRixScanDuplicateFilterPolicyPropDesc()
            : base(typeof(BelmeRixAutoScanDuplicateFilterPolicy), ProtectedDefault, null, new BelmeRixScanDuplicateFilterPolicyEnumConverter(), null, true, "Duplicate Filter Policy")
        {
        }
    }

    public class BelmeRixSecurityModePropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.SecurityParametersPageName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.SecurityModeLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.SecurityModeParamDesc); }
        }
        protected override ICollection ProtectedValues { get { return (null); } }

        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoSecurityMode.MODE1); }
        }

        public BelmeRixSecurityModePropDesc()
            : base(typeof(BelmeRixAutoSecurityMode), ProtectedDefault, null, new BelmeRixAutoSecurityModeEnumConverter(), null, true, "Security Mode")
        {
            // The mode is shown but cannot be edited in the grid. It changes only through code.
            SetReadOnly(true);
        }
    }

    public class BelmeRixSecurityLevelPropDesc : BelmeRixCommandParamDesc
    {
        /// <summary>
        /// Levels offered while in MODE1. The choices shown in the grid come from ProtectedValues,
        /// which returns whichever array is active.
        /// </summary>
        private readonly BelmeRixAutoSecurityLevel[] MODE_1_SUPPORTED_LEVELS = { BelmeRixAutoSecurityLevel.NO_AUTHENTICATION_NO_ENCRYPTION,
                            BelmeRixAutoSecurityLevel.AUTHENTICATION_OWER_LE_SECURE_CONNECTION,
                            BelmeRixAutoSecurityLevel.AUTHENTICATION_WITH_ENCRYPTION };
        /// <summary>
        /// MODE2 offers only the two authenticated levels, so a level missing from this array is
        /// replaced on a switch to MODE2.
        /// </summary>
        private readonly BelmeRixAutoSecurityLevel[] MODE_2_SUPPORTED_LEVELS = { BelmeRixAutoSecurityLevel.AUTHENTICATION_OWER_LE_SECURE_CONNECTION,
                            BelmeRixAutoSecurityLevel.AUTHENTICATION_WITH_ENCRYPTION };
        private BelmeRixAutoSecurityLevel[] m_protectedValue;

        /// <summary>
        /// The base constructor reads the static ProtectedDefault before the instance fields are
        /// assigned.
        /// </summary>
        public BelmeRixSecurityLevelPropDesc()
            : base(typeof(BelmeRixAutoSecurityLevel), ProtectedDefault, null, new BelmeRixAutoSecurityLevelEnumConverter(), null, true, "Security Level")
        {
            // The list starts as the MODE1 levels, matching the MODE1 default of the security mode
            // setting.
            m_protectedValue = MODE_1_SUPPORTED_LEVELS;
        }
        /// <summary>
        /// Call this whenever the security mode changes, so the level choices follow the mode.
        /// </summary>
        public void SetLevelForMode(BelmeRixAutoSecurityMode mode)
        {
            switch (mode)
            {
                case BelmeRixAutoSecurityMode.MODE1:
                    m_protectedValue = MODE_1_SUPPORTED_LEVELS;
                    break;

                case BelmeRixAutoSecurityMode.MODE2:
                    m_protectedValue = MODE_2_SUPPORTED_LEVELS;
                    break;

                // Other modes keep whichever list was set before. The current value is still
                // checked against that list below.
                default:
                    break;
            }
            // This runs after the list is swapped, so the check uses the new mode's levels.
            UpdateLevelValueOnModeChange();
        }

        /// <summary>
        /// Keeps the current level inside the list allowed for the active mode. If the value is no
        /// longer allowed, it falls back to the first entry of that list.
        /// </summary>
        private void UpdateLevelValueOnModeChange()
        {
            // Any exception from reading, casting or writing the value is swallowed, and the level
            // is left as it was.
            try
            {
                var currentLevel = (BelmeRixAutoSecurityLevel)this.GetValue(this);
                var index = Array.IndexOf(m_protectedValue, currentLevel);
                if (index < 0)
                {
                    // For MODE2 this resets to AUTHENTICATION_OWER_LE_SECURE_CONNECTION, the first
                    // entry of its list. A mode change never leaves a level the list no longer
                    // offers.
                    this.SetValue(this, m_protectedValue[0]);
                }
            }
            catch (Exception)
            {
 //           Do nothing      
            }
        }
        protected override string ProtectedCategory
        {
            get { return (Resource1.SecurityParametersPageName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.SecurityLevelLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.SecurityLevelParamDesc); }
        }
        protected override ICollection ProtectedValues
        {
            get { return (m_protectedValue); }
        }
        protected static object ProtectedDefault
        {
            // This default is in both mode lists, so it survives a switch between MODE1 and MODE2.
            get { return (BelmeRixAutoSecurityLevel.AUTHENTICATION_OWER_LE_SECURE_CONNECTION); }
        }
    }
    
    public class BelmeRixSecurityEncryptionKeySizeParamDesc : BelmeRixCommandParamDesc
    {
        public BelmeRixSecurityEncryptionKeySizeParamDesc()
            : base(typeof(byte), (byte)16, null, null, Validator, false, "Encryption Key Size")
        { 
        }
        /// <summary>
        /// Checks that the encryption key size lies between 7 and 16 bytes.
        /// </summary>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // Unboxing needs a boxed byte. An int or other boxed number throws here.
            var input = (byte)value;
            // Accepted key sizes are 7 to 16 bytes inclusive. The default of 16 is the upper
            // bound.
            if (input < 7 || input > 16)
            {
                msg = Resource1.SecurityEncryptionKeySizeInvalidErr;
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        protected override string ProtectedCategory
        {
            get { return (Resource1.SecurityParametersPageName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.SecurityEncryptionKeySizeLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.SecurityEncryptionKeySizeParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
    }

    internal class BelmeRixAutoBondingPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.SecurityParametersPageName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.SecurityBondingParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.SecurityBondingParamDesc); }
        }
        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoBondingModes.BONDING); }
        }

        public BelmeRixAutoBondingPropDesc()
            : base(typeof(BelmeRixAutoBondingModes), ProtectedDefault, null, new BelmeRixAutoBondingModeEnumConverter(), null, true, "Bonding")
        {
        }
    }

    internal class BelmeRixAutoOOBFlagPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.OOBCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.OOBFlagParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.OOBFlagParamDesc); }
        }
        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            get { return (BelmeRixAutoOOBFlag.NOT_SET); }
        }

        public BelmeRixAutoOOBFlagPropDesc()
            : base(typeof(BelmeRixAutoOOBFlag), ProtectedDefault, null, new BelmeRixAutoOOBFlagEnumConverter(), null, true, "OOB Flag")
        {
        }
    }

    public class BelmeRixOOBKeyPropDesc : BelmeRixCommandParamDesc
    {
        /// <summary>
        /// The editor and the validator both use this size, so the length the editor offers and the
        /// length the validator accepts stay the same.
        /// </summary>
        private const int VALID_KEY_SIZE_IN_BYTES = 16;

        /// <summary>
        /// One static instance is shared as the default by every OOB key descriptor.
        /// </summary>
        static readonly BelmeRixClonableList<byte> DEFAULT_KEY = new BelmeRixClonableList<byte>(new byte[VALID_KEY_SIZE_IN_BYTES]);

        protected override string ProtectedCategory
        {
            get { return (Resource1.OOBCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.OOBKeyParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.OOBKeyParamDesc); }
        }
        protected override ICollection ProtectedValues { get { return (null); } }

        protected static object ProtectedDefault
        {
            get { return (DEFAULT_KEY); }
        }
        public BelmeRixOOBKeyPropDesc()
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault, new BelmeRixAuthenticationKeyUITypeEditor(':', VALID_KEY_SIZE_IN_BYTES),
            new BelmeRixCloneableListTypeConverter<byte>(':', false), Validator, false, "OOB Key")
        {
        }
        /// <summary>
        /// The key must be exactly VALID_KEY_SIZE_IN_BYTES bytes long.
        /// </summary>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            var input = (BelmeRixClonableList<byte>)value;
            // A null value counts as a wrong size. The message then reports a size of 0, and
            // otherwise the actual count, for example 15 for a key one byte short.
            if (input == null || input.Count != VALID_KEY_SIZE_IN_BYTES)
            {
                int size = 0;
                if (input != null)
                {
                    size = input.Count;
                }
                msg = String.Format(Resource1.InvalidOOBKeySizeFormat, size);
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
    
    internal class BelmeRixOOBDataPropDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.OOBCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.OOBDataParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.OOBDataParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            // OOB data has no default value and no validator, so any length the editor produces is
            // kept.
            get { return (null); }
        }

        public BelmeRixOOBDataPropDesc()
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault,
            new BelmeRixAttrValueUITypeEditor(':'),
            new BelmeRixCloneableListTypeConverter<byte>(':', false), null, false, "OOB Data")
        { 
        }
    }   

#endif
    internal class BelmeRixGenerateKeyModeParamDesc : BelmeRixParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (CyneRenResource.AuthenticationKeysCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (CyneRenResource.GenerateKeysParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            // The description is built at runtime so that it names the two regenerate choices
            // using their own localized strings.
            get { return (String.Format(CyneRenResource.GenerateKeysParamDescFormat, CyneRenResource.GenerateKeyModeRegenerateNow, CyneRenResource.GenerateKeyModeDoNotRegenerate)); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault { get { return (BelmeRixAutoGenerateKeyMode.DO_NOT_REGENERATE); } }

        public BelmeRixGenerateKeyModeParamDesc()
            : base(typeof(BelmeRixAutoGenerateKeyMode), ProtectedDefault, null, new BelmeRixAutoGenerateKeyModeEnumConverter(), null, true, "Generate Authentication Keys")
        {
        }
    }
    
    internal class BelmeRixAuthenticationKeyParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;
        private readonly int m_keySize;

        protected override string ProtectedCategory{get { return (m_protectedCategory); }}
        protected override string ProtectedName{get { return (m_protectedName); }}
        protected override string ProtectedDesc{get { return (m_protectedDescription); }}
        protected override ICollection ProtectedValues { get { return (null); } }
        
        /// <summary>
        /// Authentication keys start with no value.
        /// </summary>
        protected static object ProtectedDefault{get { return (null); }}
        
        /// <summary>
        /// One class serves every authentication key. The category, name, description and key size
        /// come from the caller, and the same key size is given to both the editor and the
        /// converter.
        /// </summary>
        public BelmeRixAuthenticationKeyParamDesc(string insensitiveName, string category,
            string name, string description, int keySize)
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault,
            new BelmeRixAuthenticationKeyUITypeEditor(':', keySize),
            new BelmeRixAuthenticationKeyTypeConverter(':', keySize),
            null, false, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
            m_keySize = keySize;
        }
    }

#if false
    internal class BelmeRixExchangeGattMtuSizeParamDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.OtherParametersCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ExchangeGattMtuSizeParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ExchangeGattMtuSizeParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectDefault
        {
            // The MTU exchange is on by default.
            get { return (true); }
        }

        public BelmeRixExchangeGattMtuSizeParamDesc()
            : base(typeof(bool), ProtectDefault, null, null, null, true, "Exchange GATT MTU Size")
        {
        }
    }

    public class BelmeRixGattMtuSizeParamDesc : BelmeRixCommandParamDesc
    {
        public BelmeRixGattMtuSizeParamDesc()
            : base(typeof(ushort), (ushort)512, null, null, Validator, false, "GATT MTU Size")
        {
        }

        /// <summary>
        /// Checks that the GATT MTU size lies between 23 and 512.
        /// </summary>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // Unboxing needs a boxed ushort. Any other boxed type throws here.
            var input = (ushort)value;
            // Accepted MTU sizes are 23 to 512 inclusive. The default of 512 is the upper bound.
            if (input < 23 || input > 512)
            {
                msg = Resource1.GattMtuSizeInvalidErr;
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
        protected override string ProtectedCategory
        {
            get
            {
                return Resource1.OtherParametersCategoryName;
            }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.GattMtuSizeParamLocalizedName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.GatttMtuSizeParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
    }

    internal class BelmeRixNegotiatedGattMtuSizeParamDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.OtherParametersCategoryName); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.NegotiatedGattMtuSizeLocalizedParamName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.NegotiatedGattMtuSizeParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectedDefault
        {
            get { return (Resource1.NegotiatedGattMtuSizeNotApplicable); }
        }

        /// <summary>
        /// The text value starts as a localized "not applicable" string and is read-only in the
        /// grid, so only code can set it.
        /// </summary>
        public BelmeRixNegotiatedGattMtuSizeParamDesc()
            : base(typeof(string), ProtectedDefault, null, null, null, false, "Negotiated GATT MTU Size")
        {
            SetReadOnly(true);
        }
    }

    internal class BelmeRixEnableConnectionParameterUpdateResponseParamDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ConnectionParameterUpdateCategory); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.EnableConnectionParameterUpdateResponseParamName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.EnableConnectionParameterUpdateResponseParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectDefault
        {
            // The connection parameter update response is off by default.
            get { return (false); }
        }

        public BelmeRixEnableConnectionParameterUpdateResponseParamDesc()
            : base(typeof(bool), ProtectDefault, null, null, null, true, "Enable Connection Parameter Update Response")
        {
        }
    }

    internal class BelmeRixConnectionParameterUpdateResponseParamDesc : BelmeRixCommandParamDesc
    {
        protected override string ProtectedCategory
        {
            get { return (Resource1.ConnectionParameterUpdateCategory); }
        }
        protected override string ProtectedName
        {
            get { return (Resource1.ConnectionParameterUpdateResponseParamName); }
        }
        protected override string ProtectedDesc
        {
            get { return (Resource1.ConnectionParameterUpdateResponseParamDesc); }
        }

        protected override ICollection ProtectedValues { get { return (null); } }
        protected static object ProtectDefault
        {
            // The default reply to a connection parameter update is REJECT.
            get { return (BelmeRixAutoUpdateConnectionParametersResponse.REJECT); }
        }
        public BelmeRixConnectionParameterUpdateResponseParamDesc()
            : base(typeof(BelmeRixAutoUpdateConnectionParametersResponse), ProtectDefault, null, new BelmeRixAutoUpdateConnectionParametersResponseEnumConverter(), null, true, "Connection Parameter Update Response")
        {
        }
    }
#endif

    /// <summary>
    /// Wraps an inclusive UInt16 range check as a CyPropValidator. The multiplier and unit are used
    /// only to word the error message.
    /// </summary>
    public class BelmeRixParamRangeValidator
    {
        private readonly UInt16 m_rangeMin;
        private readonly UInt16 m_rangeMax;
        private readonly double m_multiplier;
        private readonly string m_unit;
        public CyPropValidator Validator { get; private set; }
        public BelmeRixParamRangeValidator(ushort rangeMin, ushort rangeMax, double multiplier, string unit)
        {
            m_rangeMin = rangeMin;
            m_rangeMax = rangeMax;
            m_multiplier = multiplier;
            m_unit = unit;
            // The delegate is bound once here, so callers can pass Validator directly to a
            // descriptor constructor.
            this.Validator = new CyPropValidator(RangeValidator);
        }

        private bool RangeValidator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // Unboxing needs the boxed value to be exactly UInt16. Any other boxed numeric type
            // throws InvalidCastException here rather than failing validation.
            var input = (UInt16)value;
            // Both bounds are inclusive, so the range limits themselves pass.
            if (input < m_rangeMin || input > m_rangeMax)
            {
                // The bounds are held in raw units, but the message shows them in the displayed
                // unit. With bounds 4 and 16384 and a multiplier of 0.625 it reads "between 2.5 …
                // and 10240 …", with the unit string after each number.
                msg = string.Format("Enter a value between {1} {0} and {2} {0}", m_unit, m_rangeMin * m_multiplier, m_rangeMax * m_multiplier);
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }

    /// <summary>
    /// Checks that a ulong fits in a 48-bit device address.
    /// </summary>
    public class BelmeRixBdAddrValidator
    {
        public CyPropValidator Validator { get; private set; }

        public BelmeRixBdAddrValidator()
        {
            Validator = new CyPropValidator(RangeValidator);
        }
        private bool RangeValidator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // The value must be a boxed ulong. Any other boxed type throws on unboxing.
            var input = (ulong)value;
            // 281474976710655 is 2^48 - 1, the largest value that fits in a 48-bit device address.
            const ulong MIN_BDADDR = 0, MAX_BDADDR = 281474976710655;
            // The value is rejected only when it is above the 48-bit maximum.
            if (input < MIN_BDADDR || input > MAX_BDADDR)
            {
                msg = CyneRenResource.ErrMsgBdAddrInvalid;
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
