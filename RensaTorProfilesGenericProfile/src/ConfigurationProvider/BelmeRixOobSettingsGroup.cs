using System;
using System.ComponentModel;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Out of Band (OOB) setting group.
    /// </summary>
    /// This settings group belongs to 4.1 master profile for LE Secure Connections testing only.
    /// Not for public usage.
    internal class BelmeRixOobSettingsGroup : BelmeRixSettingsGroup
    {
        /// <summary>
        /// These fields are assigned by the Add methods in PopulateSettings. The flag handler reads
        /// them, so an override that skips an Add method leaves its field null.
        /// </summary>
        private BelmeRixParamDesc m_oobFlagSetting;
        private BelmeRixParamDesc m_oobKeySetting;
        private BelmeRixParamDesc m_oobDataSetting;

        private BelmeRixConfigPage m_page;

        /// <summary>
        /// Constructor that takes a configuration page as input parameters.
        /// </summary>
        /// <param name="page"></param>
        public BelmeRixOobSettingsGroup(BelmeRixConfigPage page)
        {
            // m_page must be set before the handlers are wired, because the flag handler refreshes
            // this page's grid.
            m_page = page;
            PopulateSettings();
            // Handlers are wired only after PopulateSettings, because they reference the key and
            // data settings it creates.
            SetupSettingsEventHandlers();
        }

        /// <summary>
        /// Populate setting items in the group
        /// </summary>
        protected virtual void PopulateSettings()
        {
            AddOobFlagSetting();
            AddOobKeySetting();
            AddOobDataSetting();
        }

        /// <summary>
        /// Setup event handlers of setting item.
        /// </summary>
        protected virtual void SetupSettingsEventHandlers()
        {
            SetupOobFlagSettingEvents();
        }

        /// <summary>
        /// Add "Out Of Band" flag setting item
        /// </summary>
        protected virtual void AddOobFlagSetting()
        {
            // The flag defaults to DISABLE, but nothing here sets key and data read-only at
            // startup. Only a later change of value runs the handler that does that.
            m_oobFlagSetting = new BelmeRixAutoOOBFlagPropDesc();
            AddSetting(m_oobFlagSetting);
        }

        /// <summary>
        /// Add "Out Of Band key" (128 bits) setting item.
        /// </summary>
        protected virtual void AddOobKeySetting()
        {
            m_oobKeySetting = new BelmeRixOOBKeyPropDesc();
            AddSetting(m_oobKeySetting);
        }

        /// <summary>
        /// Add "Out Of Band data" (128 bits) setting item.
        /// </summary>
        protected virtual void AddOobDataSetting()
        {
            m_oobDataSetting = new BelmeRixOOBDataPropDesc();
            AddSetting(m_oobDataSetting);
        }

        /// <summary>
        /// Setup value changed even handle for "Out Of Band flag" setting item.
        /// </summary>
        private void SetupOobFlagSettingEvents()
        {
            // Key and data stay editable only while the flag is ENABLE. Any other value, including
            // one outside the enum, makes them read-only.
            m_oobFlagSetting.ValueChangedEvent += (pd, newValue, oldValue ) =>
                {
                    //enable or disable out of band setting items.
                    var currentValue = (BelmeRixAutoOOBFlag)newValue;
                    var readOnly = currentValue != BelmeRixAutoOOBFlag.ENABLE ;
                    m_oobKeySetting.SetReadOnly(readOnly);
                    m_oobDataSetting.SetReadOnly(readOnly);
                    // The grid is refreshed so the changed read-only state shows without
                    // reselecting the item.
                    m_page.RefreshPropertyGrid();
                };
            
        }
    }

    /// <summary>
    /// Parameter setting item for "Out Of Band flag"
    /// </summary>
    /// This setting item belongs to 4.1 master profile for LE Secure Connections testing only.
    /// Not for public usage.
    internal class BelmeRixAutoOOBFlagPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixAutoOOBFlagPropDesc() : base(typeof(BelmeRixAutoOOBFlag), ProtectedDefault, null, new BelmeRixAutoOOBFlagEnumConverter(), null, true, "OOB Flag")
        {
        }
        
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.OOBCategoryName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.OOBFlagParamLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.OOBFlagParamDesc; }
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
            // DISABLE means OOB key and data are not in use until the user enables the flag.
            get { return BelmeRixAutoOOBFlag.DISABLE; }
        }

          
    }

    /// <summary>
    /// Parameter setting item for "Out Of Band key"
    /// </summary>
    public class BelmeRixOOBKeyPropDesc : BelmeRixParamDesc
    {
        // OOB key must be 16 bytes wide or 128 bits wide
        const int VALID_KEY_SIZE_IN_BYTES = 16;

        /// <summary>
        /// Constructor
        /// </summary>
        public BelmeRixOOBKeyPropDesc() 
            : base(typeof(BelmeRixClonableList<byte>), 
                    ProtectedDefault, 
            //only authentication keys require special editor, hence passing in
            //the delimiter used to split hex bytes in authentication key and hence
            //the size 
                    new BelmeRixAuthenticationKeyUITypeEditor(':', VALID_KEY_SIZE_IN_BYTES), 
            //authentication key are list of hex bytes separated by ':', hence
            //using special typeconverter which is aware of it
                    new BelmeRixCloneableListTypeConverter<byte>(':', false),
            //Validator that validate the key if the data typed by user length
            //is not as expected
                    Validator, 
                    false,
                    "OOB Key")
        {
        }

        /// <summary>
        /// This single shared instance is returned as the default for every OOB key setting. The
        /// OOB data setting builds a new list on each call instead.
        /// </summary>
        private static readonly BelmeRixClonableList<byte> DEFAULT_KEY 
            = new BelmeRixClonableList<byte>(new byte[VALID_KEY_SIZE_IN_BYTES]);        

        /// <summary>
        /// Checks to see if the user has entered a key of valid length of not.
        /// If not, it sets up a message indicating the reason for invalid input
        /// </summary>
        /// <param name="pd"></param>
        /// <param name="value"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool isValid = false;
            // This direct cast throws if value is not a BelmeRixClonableList of bytes. A null value
            // passes the cast and is reported below as a size of 0.
            var list = (BelmeRixClonableList<byte>)value;

            // Only the length is checked, so a key of all zero bytes counts as valid. For example,
            // 15 bytes gives a message quoting 15, and null gives one quoting 0.
            if( list == null || list.Count != VALID_KEY_SIZE_IN_BYTES)
            {
                int size = 0;
                if( list != null )
                {
                    size = list.Count;
                }
                msg = string.Format(CyneRenResource.InvalidOOBKeySizeFormat, size);
                isValid = false;
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.OOBCategoryName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.OOBKeyParamLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.OOBKeyParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Default value (a list of 16 bytes set to 0x00).
        /// </summary>
        protected static object ProtectedDefault
        {
            get { return DEFAULT_KEY; }
        }

    }


    /// <summary>
    /// Parameter setting item for "Out Of Band data"
    /// </summary>
    /// This setting item belongs to 4.1 master profile for LE Secure Connections testing only.
    /// Not for public usage.
    internal class BelmeRixOOBDataPropDesc : BelmeRixParamDesc
    {
        // OOB data must be 16 bytes wide or 128 bits wide
        const int VALID_OOB_DATA_SIZE = 16;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixOOBDataPropDesc()
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault, //default value for oob data is 16 bytes of 0x00
                    new BelmeRixAuthenticationKeyUITypeEditor(':', VALID_OOB_DATA_SIZE), //special editor to ensure that a valid byte array is entered by the user
                    new BelmeRixCloneableListTypeConverter<byte>(':', false),//hex bytes separated by ':' as string and byte[] as object
                    new CyPropValidator(Validator), 
                    false,
                    "OOB Data")
        {
        }

        /// <summary>
        /// Checks if the number of bytes in data typed by user is 128 bits or not
        /// If not, sets up appropriate error message
        /// </summary>
        /// <param name="pd"></param>
        /// <param name="value"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool isValid = false;
            // This has the same cast behaviour as the key validator: the wrong type throws, and
            // null is reported as size 0.
            var list = (BelmeRixClonableList<byte>)value;

            // Exactly 16 bytes are needed. Byte values are not checked, so the all-zero default
            // passes.
            if (list == null || list.Count != VALID_OOB_DATA_SIZE )
            {
                int size = 0;
                if (list != null)
                {
                    size = list.Count;
                }
                msg = string.Format(CyneRenResource.InvalidOobDataSize, size);
                isValid = false;
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.OOBCategoryName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.OOBDataParamLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.OOBDataParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Default value (a list of 16 bytes whole bytes set to 0x00) 
        /// </summary>
        protected static object ProtectedDefault
        {
            // A new list is made on each read, so changing one default does not affect another.
            get { return new BelmeRixClonableList<byte>(new byte[VALID_OOB_DATA_SIZE]); }
        }

    }

    /// <summary>
    /// Converter for "Out Of Band flag" setting item.
    /// </summary>
    internal class BelmeRixAutoOOBFlagEnumConverter : System.ComponentModel.EnumConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BelmeRixAutoOOBFlagEnumConverter() : base (typeof(BelmeRixAutoOOBFlag))
        {
        }

        /// <summary>
        /// <see cref="TypeDescriptionConverter.ConvertFrom"/>
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A null value throws here before reaching the base converter, because GetType is
            // called on it.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var text = (string)value;

            // Matching is on the exact localized resource text and is case-sensitive. Any other
            // string returns null instead of throwing.
            if (text.Equals(CyneRenResource.OOBFlagEnable))
            {
                return BelmeRixAutoOOBFlag.ENABLE;
            }
            else if (text.Equals(CyneRenResource.OOBFlagDisable))
            {
                return BelmeRixAutoOOBFlag.DISABLE;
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
            // This cast throws on null or on a value of another type. An enum value with no case
            // returns a null display string.
            switch ((BelmeRixAutoOOBFlag)value)
            {
                case BelmeRixAutoOOBFlag.ENABLE:
                    return CyneRenResource.OOBFlagEnable;
                case BelmeRixAutoOOBFlag.DISABLE:
                    return CyneRenResource.OOBFlagDisable;
                default:
                    return null;
            }
        }

    }
}
