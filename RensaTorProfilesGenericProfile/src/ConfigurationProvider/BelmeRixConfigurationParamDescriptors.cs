/*
 * Builds the security-parameter settings for a configuration page in two variants, 4Dot1 and
 * 4Dot2, and links them through value-change events. A settings group's constructor first fills
 * itself with property descriptors through the abstract PopulateSettings hook. Only after that
 * does it wire the handlers, so every handler finds the descriptors it references. Changing the
 * security mode narrows the security-level list to the levels that mode supports and moves an
 * unsupported level to the first allowed one. In the 4Dot2 group, changing the level also locks or
 * unlocks the pairing flags and refreshes the page's grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using System.ComponentModel;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.GUI;
using System.Windows.Forms;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    #region Class BelmeRixSecurityParameterSettingsGroup
    /// <summary>
    /// Base for the security groups. The descriptors that event handlers need after construction
    /// live in these protected fields, so a subclass that creates one must store it here rather
    /// than only passing it to AddSetting.
    /// </summary>
    abstract class BelmeRixSecurityParameterSettingsGroup : BelmeRixSettingsGroup
    {
        protected abstract void PopulateSettings();

        /// <summary>
        /// The order matters: m_page is stored first, then PopulateSettings creates the
        /// descriptors, and only then does SetupEventHandlers subscribe to them. Subscribing
        /// earlier would dereference null fields. Because both calls are virtual and run inside the
        /// base constructor, subclass overrides execute before the subclass constructor body, so
        /// they must not rely on anything that body would set.
        /// </summary>
        protected BelmeRixSecurityParameterSettingsGroup( BelmeRixConfigPage page )
        {
            m_page = page;
            PopulateSettings();
            SetupEventHandlers();
        }

        /// <summary>
        /// Creates the mode descriptor and the 4Dot1 level descriptor and keeps both in fields,
        /// because SetupSecurityModeEventHandlers links them later. The 4Dot2 group overrides this
        /// to use its own level list.
        /// </summary>
        protected virtual void AddSecurityModeAndLevelSettings()
        {
            m_securityMode = new BelmeRixSecurityModePropDesc();
            m_securityLevel = new BelmeRixSecurityLevel4Dot1PropDesc();
            AddSetting( m_securityMode );
            AddSetting( m_securityLevel );
        }

        /// <summary>
        /// Uses the parameterless bonding descriptor, whose default is BONDING_FEATURE_ENABLED. The
        /// 4Dot2 group overrides this to derive the default from the current security level.
        /// </summary>
        protected virtual void AddBondingSetting()
        {
            m_bondingSetting = new BelmeRixAutoBondingPropDesc();
            AddSetting( m_bondingSetting );
        }

        protected virtual void AddEncryptionKeySizeSetting()
        {
            // The key-size descriptor is not kept in a field because no handler in these groups
            // reacts to it.
            AddSetting( new BelmeRixSecurityEncryptionKeySizeParamDesc() );
        }

        protected virtual void SetupEventHandlers()
        {
            SetupSecurityModeEventHandlers();
        }

        /// <summary>
        /// Whenever the mode value changes, the level descriptor swaps in the allowed list for the
        /// new mode. If the current level is not in that list, it is replaced with the list's first
        /// entry. The cast assumes the event delivers a boxed BelmeRixAutoSecurityMode.
        /// </summary>
        protected virtual void SetupSecurityModeEventHandlers()
        {
            m_securityMode.ValueChangedEvent += ( CyPropDescriptor pd, object newValue, object oldValue ) =>
            {
                BelmeRixAutoSecurityMode securityMode = (BelmeRixAutoSecurityMode)newValue;
                m_securityLevel.SetLevelForMode( securityMode );
            };
        }

        protected BelmeRixSecurityModePropDesc         m_securityMode;
        protected BelmeRixSecurityLevelPropDesc        m_securityLevel;
        /// <summary>
        /// Only the 4Dot2 group assigns this field; in the 4Dot1 group it stays null.
        /// </summary>
        protected BelmeRixPairingPropertiesParamDesc   m_secureConnectionOnlyModeSetting;
        protected BelmeRixAutoBondingPropDesc          m_bondingSetting;
        protected BelmeRixConfigPage                   m_page;
    }
    #endregion

    #region Class BelmeRixSecurityParameter4Dot1SettingsGroup
    /// <summary>
    /// 4Dot1 variant: security mode, level, bonding and key size, with only the mode-to-level link
    /// wired up.
    /// </summary>
    class BelmeRixSecurityParameter4Dot1SettingsGroup : BelmeRixSecurityParameterSettingsGroup
    {
        public BelmeRixSecurityParameter4Dot1SettingsGroup( BelmeRixConfigPage page ) :
            base( page )
        {
        }

        protected override void PopulateSettings()
        {
            AddSecurityModeAndLevelSettings();
            AddBondingSetting();
            AddEncryptionKeySizeSetting();
        }
    }
    #endregion //BelmeRixSecurityParameter4Dot1SettingsGroup

    #region Class BelmeRixSecurityParameter4Dot2SettingsGroup
    class BelmeRixSecurityParameter4Dot2SettingsGroup : BelmeRixSecurityParameterSettingsGroup
    {
        /// <summary>
        /// Initial values for the three pairing flags. The secure-connection-only default is also
        /// the value forced back in whenever the level is set to anything other than LESP.
        /// </summary>
        private const bool SECURE_CONNECTION_ONLY_MODE_DEFAULT = false;
        private const bool USE_MITM_DEFAULT = false;
        private const bool USE_KEYPRESS_NOTIFICATION_DEFAULT = true;

        protected BelmeRixPairingPropertiesParamDesc   m_useMITMSetting;
        protected BelmeRixPairingPropertiesParamDesc   m_useKeypressNotificationSetting;

        public BelmeRixSecurityParameter4Dot2SettingsGroup( BelmeRixConfigPage page ) :
            base( page )
        {
        }

        /// <summary>
        /// Order matters here. The level descriptor must exist before AddBondingSetting, which
        /// reads the current level to pick the bonding default. All three pairing flags must exist
        /// before SetupSecurityLevelEventHandlers runs, since its handler touches each of them.
        /// </summary>
        protected override void PopulateSettings()
        {
            AddSecurityModeAndLevelSettings();
            AddSecureConnectionOnlyModeSetting();
            AddUseMITMSetting();
            AddUseKeyPressNotificationSetting();
            AddBondingSetting();
            AddEncryptionKeySizeSetting();
        }

        protected override void AddSecurityModeAndLevelSettings()
        {
            m_securityMode = new BelmeRixSecurityModePropDesc();
            // The 4Dot2 level descriptor starts at LESP, so the bonding default derived right
            // after this is BONDING_FEATURE_ENABLED.
            m_securityLevel = new BelmeRixSecurityLevel4Dot2PropDesc();
            AddSetting( m_securityMode ); 
            AddSetting( m_securityLevel );
        }

        protected override void SetupSecurityModeEventHandlers()
        {
            // Keeps the base mode-to-level link and adds the level handler. Both subscriptions run
            // from the base constructor after PopulateSettings has finished.
            base.SetupSecurityModeEventHandlers();
            SetupSecurityLevelEventHandlers();
        }

        protected override void AddBondingSetting()
        {
            // Reads the level already held by m_securityLevel, which is why
            // AddSecurityModeAndLevelSettings must run first. With the LESP default,
            // GetDefaultBondingMode returns BONDING_FEATURE_ENABLED.
            m_bondingSetting = new BelmeRixAutoBondingPropDesc( GetDefaultBondingMode( (BelmeRixAutoSecurityLevel)m_securityLevel.GetValue( null ) ) );
            AddSetting( m_bondingSetting );
        }

        protected virtual void AddSecureConnectionOnlyModeSetting()
        {
            // The first string goes to the base descriptor; the localized name and description are
            // stored and later returned by ProtectedName and ProtectedDesc.
            m_secureConnectionOnlyModeSetting = new BelmeRixPairingPropertiesParamDesc( "Secure Connection Only Mode",
                                                        CyneRenResource.SecureConnectionOnlyModeParamName,
                                                        CyneRenResource.SecureConnectionOnlyModeParamDesc,
                                                        SECURE_CONNECTION_ONLY_MODE_DEFAULT );
            AddSetting( m_secureConnectionOnlyModeSetting );
        }

        protected virtual void AddUseMITMSetting()
        {
            m_useMITMSetting = new BelmeRixPairingPropertiesParamDesc( "Use MITM",
                                                        CyneRenResource.UseMITMParamName,
                                                        CyneRenResource.UseMITMParamDesc,
                                                        USE_MITM_DEFAULT );
            AddSetting( m_useMITMSetting );
        }

        protected virtual void AddUseKeyPressNotificationSetting()
        {
            m_useKeypressNotificationSetting = new BelmeRixPairingPropertiesParamDesc( "Use Keypress Notification",
                                                        CyneRenResource.UseKeyPressNotificationParamName,
                                                        CyneRenResource.UseKeyPressNotificationParamDesc,
                                                        USE_KEYPRESS_NOTIFICATION_DEFAULT );
            AddSetting( m_useKeypressNotificationSetting );
        }

        protected virtual void SetupSecurityLevelEventHandlers()
        {
            // On each level change, the three pairing flags stay editable only when the new level
            // is LESP. For any other level they turn read-only and secure-connection-only mode is
            // forced back to false, while MITM and keypress notification keep their current
            // values. Example: switching from LESP to AUTHENTICATED_PAIRING_WITH_ENCRYPTION locks
            // all three flags and sets secure-connection-only to false.
            m_securityLevel.ValueChangedEvent += ( CyPropDescriptor pd, object newValue, object oldValue ) =>
                {
                    BelmeRixAutoSecurityLevel oldLevel = (BelmeRixAutoSecurityLevel)oldValue;
                    BelmeRixAutoSecurityLevel newLevel = (BelmeRixAutoSecurityLevel)newValue;
                    m_useKeypressNotificationSetting.SetReadOnly( newLevel != BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP );
                    m_useMITMSetting.SetReadOnly( newLevel != BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP );
                    m_secureConnectionOnlyModeSetting.SetReadOnly( newLevel != BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP );

                    if( newLevel != BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP )
                        m_secureConnectionOnlyModeSetting.SetValue( this, SECURE_CONNECTION_ONLY_MODE_DEFAULT );

                    // Redraws the grid so the new read-only states and the reset value appear
                    // immediately.
                    m_page.RefreshPropertyGrid();
                };
        }

        private void ResetBondingModeOnLespChange( BelmeRixAutoSecurityLevel oldLevel, BelmeRixAutoSecurityLevel newLevel )
        {
            BelmeRixAutoBondingModes defaultBondingMode = GetDefaultBondingMode( newLevel );
            bool resetDefaultBondingMode = false;
            if( newLevel == BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP )
            {
                resetDefaultBondingMode = true;
            }
            else if( oldLevel == BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP && newLevel != BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP )
            {
                //We are switching away from L.E. secure connections mode, so we should update the tight bonding flag to match the default for the new
                //security level.
                resetDefaultBondingMode = true;
            }
            else
            {
                resetDefaultBondingMode = false;
            }

            if( resetDefaultBondingMode )
            {
                m_bondingSetting.SetValue( this, defaultBondingMode );
                m_bondingSetting.SetDefaultValueAs( defaultBondingMode );
            }
        }

        /// <summary>
        /// Maps a level to its default bonding mode. NO_SECURITY, both pairing-with-encryption
        /// levels and LESP give BONDING_FEATURE_ENABLED; any other value falls to the default
        /// branch and gives BONDING_FEATURE_DISABLED. The initial assignment is always overwritten
        /// by the switch.
        /// </summary>
        private BelmeRixAutoBondingModes GetDefaultBondingMode( BelmeRixAutoSecurityLevel level )
        {
            BelmeRixAutoBondingModes defaultBondingMode = BelmeRixAutoBondingModes.BONDING_FEATURE_ENABLED;
            switch( level )
            {
                case BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_NO_SECURITY:
                case BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION:
                case BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION:
                case BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP:
                    defaultBondingMode = BelmeRixAutoBondingModes.BONDING_FEATURE_ENABLED;
                    break;
                default:
                    defaultBondingMode = BelmeRixAutoBondingModes.BONDING_FEATURE_DISABLED;
                    break;
            }

            return defaultBondingMode;
        }
    }
    #endregion //BelmeRixSecurityParameter4Dot2SettingsGroup

    #region Class BelmeRixSecurityModePropDesc
    /// <summary>
    /// Security mode descriptor: its enum converter produces the displayed text, and its change
    /// event drives the level list in the settings groups.
    /// </summary>
    public class BelmeRixSecurityModePropDesc : BelmeRixParamDesc
    {
        public BelmeRixSecurityModePropDesc() 
            : base(typeof (BelmeRixAutoSecurityMode), ProtectedDefault, null, 
                new BelmeRixAutoSecurityModeEnumConverter(), null, true, "Security Mode")
        { }

        protected override string ProtectedCategory 
        { 
            get { return CyneRenResource.SecurityParametersPageName; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.SecurityModeLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.SecurityModeParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues 
        { 
            get { return null; }
        }

        /// <summary>
        /// Static so it can be passed to the base constructor. Mode 1 is the default, and both
        /// level descriptors match it by starting on their mode-1 list.
        /// </summary>
        protected static object ProtectedDefault 
        { 
            get { return BelmeRixAutoSecurityMode.BELMERIX_AUTOSTACK_SECURITY_MODE_1; }
        }        
    }
    #endregion

    #region Class BelmeRixSecurityLevelPropDesc
    /// <summary>
    /// Level descriptor whose allowed values depend on the security mode. Subclasses fill the two
    /// per-mode arrays, and ProtectedValues returns whichever array m_protectedValue currently
    /// points to.
    /// </summary>
    abstract class BelmeRixSecurityLevelPropDesc : BelmeRixParamDesc
    {
        public BelmeRixSecurityLevelPropDesc( object defaultValue )
            : base( typeof( BelmeRixAutoSecurityLevel ), defaultValue, null,
                new BelmeRixAutoSecurityLevelEnumConverter(), null, true, "Security Level" )
        {
            // Keeps the converter as its concrete type so that CurrentMode can be set on it; the
            // as cast gives null if DeferredConverter is of another type.
            m_propConverter = DeferredConverter as BelmeRixAutoSecurityLevelEnumConverter;
        }

        /// <summary>
        /// Selects the allowed list for mode 1 or mode 2, tells the converter the current mode,
        /// then revalidates the stored level. Example with the 4Dot2 lists: at LESP under mode 1,
        /// switching to mode 2 makes the list UNAUTHENTICATED and AUTHENTICATED pairing only. LESP
        /// is not in it, so the value becomes UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION.
        /// </summary>
        public void SetLevelForMode( BelmeRixAutoSecurityMode mode )
        {
            switch( mode )
            {
                case BelmeRixAutoSecurityMode.BELMERIX_AUTOSTACK_SECURITY_MODE_1:
                    m_protectedValue = m_mode1SupportedLevels;
                    break;
                case BelmeRixAutoSecurityMode.BELMERIX_AUTOSTACK_SECURITY_MODE_2:
                    m_protectedValue = m_mode2SupportedLevels;
                    break;
            }

            m_propConverter.CurrentMode = mode;
            UpdateLevelValueOnModeChange();
        }

        private void UpdateLevelValueOnModeChange()
        {
            //The security level value should always be valid for the currently set mode - this will make sure that is always the case
            try
            {
                BelmeRixAutoSecurityLevel securityLevel = (BelmeRixAutoSecurityLevel)GetValue( this );
                // IndexOf returns -1 when the current level is absent from the active list. Only
                // then is the value replaced with the list's first entry, so a level that is still
                // allowed is kept as it is.
                int indexOfLevel = Array.IndexOf( m_protectedValue, securityLevel );
                if( indexOfLevel < 0 )
                {
                    SetValue( this, m_protectedValue[ 0 ] );
                }
            }
            catch( Exception ) { }
        }

        /// <summary>
        /// The subclass constructors assign the per-mode arrays. m_protectedValue points at one of
        /// them rather than holding a copy.
        /// </summary>
        protected BelmeRixAutoSecurityLevel[]  m_mode1SupportedLevels;
        protected BelmeRixAutoSecurityLevel[]  m_mode2SupportedLevels;
        protected BelmeRixAutoSecurityLevelEnumConverter m_propConverter;
        protected BelmeRixAutoSecurityLevel[]  m_protectedValue;

        protected override string ProtectedCategory
        {
            get { return CyneRenResource.SecurityParametersPageName; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.SecurityLevelLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.SecurityLevelParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues 
        { 
            get { return m_protectedValue; }
        }
    }
    #endregion //BelmeRixSecurityLevelPropDesc

    #region Class BelmeRixSecurityLevel4Dot1PropDesc
    /// <summary>
    /// 4Dot1 lists: mode 1 offers no security and both pairing-with-encryption levels, while mode 2
    /// offers only the two pairing levels. The default, UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION, is
    /// valid in both modes.
    /// </summary>
    class BelmeRixSecurityLevel4Dot1PropDesc : BelmeRixSecurityLevelPropDesc
    {
        public BelmeRixSecurityLevel4Dot1PropDesc() :
            base( BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION )
        {
            m_mode1SupportedLevels = new BelmeRixAutoSecurityLevel[3]{ BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_NO_SECURITY,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION };
            m_mode2SupportedLevels = new BelmeRixAutoSecurityLevel[2]{ BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION};
            // The initial list is mode 1, matching the default mode in BelmeRixSecurityModePropDesc.
            m_protectedValue = m_mode1SupportedLevels;
            m_propConverter.CurrentMode = BelmeRixAutoSecurityMode.BELMERIX_AUTOSTACK_SECURITY_MODE_1;
        }
    }
    #endregion //BelmeRixSecurityLevel4Dot1PropDesc

    #region Class BelmeRixSecurityLevel4Dot2PropDesc
    /// <summary>
    /// 4Dot2 lists: LESP is added to mode 1 only. The LESP default therefore exists only under mode
    /// 1, so choosing mode 2 while at LESP moves the level to
    /// UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION.
    /// </summary>
    class BelmeRixSecurityLevel4Dot2PropDesc : BelmeRixSecurityLevelPropDesc
    {
        public BelmeRixSecurityLevel4Dot2PropDesc() :
            base( BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP )
        {
            m_mode1SupportedLevels = new BelmeRixAutoSecurityLevel[4]{ BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_NO_SECURITY,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP };
            m_mode2SupportedLevels = new BelmeRixAutoSecurityLevel[2]{ BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                                                                    BelmeRixAutoSecurityLevel.BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION };
            m_protectedValue = m_mode1SupportedLevels;
            m_propConverter.CurrentMode = BelmeRixAutoSecurityMode.BELMERIX_AUTOSTACK_SECURITY_MODE_1;
        }

        /// <summary>
        /// After resetting to the default, raises the value-changed event when ValueChanged reports
        /// a change. This makes the 4Dot2 group's level handler re-apply the read-only flags and
        /// the secure-connection-only value for the restored level.
        /// </summary>
        public override void ResetValue( object component )
        {
            base.ResetValue( component );
            if( ValueChanged() )
            {
                RaiseValueChangedEvent();
            }
        }
    }
    #endregion //BelmeRixSecurityLevel4Dot2PropDesc

    #region Class BelmeRixSecurityEncryptionKeySizeParamDesc
    /// <summary>
    /// Byte-valued key-size descriptor that defaults to 16, the top of the accepted 7 to 16 range.
    /// </summary>
    public class BelmeRixSecurityEncryptionKeySizeParamDesc : BelmeRixParamDesc
    {
        private const byte MIN_ENCRYPTION_KEY_SIZE = 7;
        private const byte MAX_ENCRYPTION_KEY_SIZE = 16;

        public BelmeRixSecurityEncryptionKeySizeParamDesc()
            : base( typeof( byte ), MAX_ENCRYPTION_KEY_SIZE, null,
            null, new CyPropValidator( Validator ), false, "Encryption Key Size" )
        {
        }

        /// <summary>
        /// Accepts values from 7 to 16 inclusive. For example, 6 or 17 fails with the localized
        /// error text, while 7 and 16 pass with an empty message. The value must be a boxed byte,
        /// since unboxing any other type throws InvalidCastException.
        /// </summary>
        private static bool Validator( PropertyDescriptor pd, object value, out string msg )
        {
            msg = string.Empty;
            bool valid = false;
            byte encKeySize = (byte)value;
            if( encKeySize < MIN_ENCRYPTION_KEY_SIZE || encKeySize > MAX_ENCRYPTION_KEY_SIZE )
            {
                msg = CyneRenResource.SecurityEncryptionKeySizeInvalidErr;
                valid = false;
            }
            else
            {
                valid = true;
            }

            return valid;
        }

        protected override string ProtectedCategory
        {
            get { return CyneRenResource.SecurityParametersPageName; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.SecurityEncryptionKeySizeLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.SecurityEncryptionKeySizeParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }
    #endregion

    #region Class BelmeRixAutoBondingPropDesc
    /// <summary>
    /// Bonding descriptor whose default is either passed to the constructor or
    /// BONDING_FEATURE_ENABLED.
    /// </summary>
    class BelmeRixAutoBondingPropDesc : BelmeRixParamDesc
    {
        public BelmeRixAutoBondingPropDesc( BelmeRixAutoBondingModes defaultValue ) :
            base( typeof( BelmeRixAutoBondingModes ), defaultValue, null,
                new BelmeRixAutoBondingModeEnumConverter(), null, true, "Bonding" )
        {
        }

        public BelmeRixAutoBondingPropDesc() :
            this( (BelmeRixAutoBondingModes)ProtectedDefault )
        {
        }

        /// <summary>
        /// Overwrites only the stored default in m_defValue and leaves the current value unchanged.
        /// </summary>
        public void SetDefaultValueAs( BelmeRixAutoBondingModes mode )
        {
            m_defValue = mode;
        }
    
        protected override string ProtectedCategory 
        { 
            get { return CyneRenResource.SecurityParametersPageName; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.SecurityBondingParamLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.SecurityBondingParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues 
        { 
            get { return null; }
        }

        protected static object ProtectedDefault 
        { 
            get { return BelmeRixAutoBondingModes.BONDING_FEATURE_ENABLED; }
        }
    }
    #endregion

    #region Class BelmeRixPairingPropertiesParamDesc
    /// <summary>
    /// Boolean descriptor shared by several pairing options. The caller supplies the name and
    /// description instead of fixed resources, so one class serves each option.
    /// </summary>
    class BelmeRixPairingPropertiesParamDesc : BelmeRixParamDesc
    {
        public BelmeRixPairingPropertiesParamDesc( string paramInsensitiveName, string paramName,
            string paramDesc, bool defaultValue ) :
            base( typeof( bool ), defaultValue, null, null, null, true, paramInsensitiveName )
        {
            m_paramName = paramName;
            m_paramDesc = paramDesc;
        }

        protected override string ProtectedCategory
        {
            get { return CyneRenResource.SecurityParametersPageName; }
        }

        protected override string ProtectedName
        {
            get { return m_paramName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_paramDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            // A new two-element array is built on every read, offering true and false as the
            // choices.
            get { return new bool[2] { true, false }; }
        }

        private string m_paramName;
        private string m_paramDesc;
    }
    #endregion
}
