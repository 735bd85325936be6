using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    public class BelmeRixGattCommandsProviderGroup : BelmeRixCommandsProviderGroup
    {
        public BelmeRixGattCommandsProviderGroup()
            : 
            base(Resource1.GattCommandsProviderGroupDisplayName)
        {
        }

        /// <summary>
        /// Providers are yielded in this order, which sets the order in which the command groups
        /// are listed; tagData is not used.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandsProvider> GetNewCommandProviders(object tagData)
        {
            yield return new BelmeRixGattServiceDiscoveryCommandsProvider();
            yield return new BelmeRixGattRelationshipDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicValueReadCommandsProvider();
            yield return new BelmeRixGattCharacteristicValueWriteCommandsProvider();
            yield return new BelmeRixGattCharacteristicDescriptorCommandsProvider();
        }
    }

    /// <summary>
    /// Holds a fixed invariant name, used as a lookup key, together with a localized name for
    /// display.
    /// </summary>
    abstract class BelmeRixGattCommandsProvider : BelmeRixCommandsProvider
    {
        readonly string m_insensitiveName;
        readonly string m_localizedName;

        /// <summary>
        /// insensitiveName is a literal that does not depend on culture, while name comes from the
        /// resources and changes with the UI language.
        /// </summary>
        protected BelmeRixGattCommandsProvider(string insensitiveName, string name)
        {
            m_insensitiveName = insensitiveName;
            m_localizedName = name;
        }

        public override string InsensitiveName
        {
            get { return m_insensitiveName; }
        }

        public override string LocalizedName
        {
            get { return m_localizedName; }
        }
    }

    class BelmeRixGattServiceDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattServiceDiscoveryCommandsProvider()
            : base("Primary Service Discovery", Resource1.PrimaryServiceDiscoveryGroup)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddDiscoverAllPrimaryService();
            AddDiscoverPrimaryServiceByUUID();
        }

        void AddDiscoverAllPrimaryService()
        {
            var pb = new BelmeRixCommandParamBag("Discover All Primary Services", Resource1.DiscoverAllPrimaryServicesPageName);
            pb.AddProp(new BelmeRixGattNoParametersPropDesc());
            // Each command bag is added under its invariant name, so two commands in one provider
            // must not share that name.
            Add(pb.InsensitiveName, pb);
        }

        void AddDiscoverPrimaryServiceByUUID()
        {
            var pb = new BelmeRixCommandParamBag("Discover Primary Services By UUID", Resource1.DiscoverPrimaryServicesByUUIDPageName);
            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverPrimaryServicesByUUIDPageName),
                Resource1.DiscoverPrimaryServicesByUUIDParamUUID,
                Resource1.DiscoverPrimaryServicesByUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattRelationshipDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattRelationshipDiscoveryCommandsProvider()
            : base("Relationship Discovery", Resource1.RelationshipDiscoveryGroupName)
        {
            InitProviders();
        }

        void InitProviders()
        {
            AddFindIncludedServices();
        }

        void AddFindIncludedServices()
        {
            var pb = new BelmeRixCommandParamBag("Find Included Services", Resource1.FindIncludedServicesPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.FindIncludedServicesPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.FindIncludedServicesStartHandleParamDesc));

            // The trailing true sets an extra option on the end-handle parameter that is not set
            // on the start handle; every range command in this file passes it on its end handle.
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.FindIncludedServicesPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.FindIncludedServicesEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattCharacteristicDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDiscoveryCommandsProvider()
            : base("Characteristic Discovery", Resource1.CharacteristicDiscoveryGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddDiscoverAllCharacteristics();
            AddDiscoverCharacteristicsByUUID();
        }

        void AddDiscoverAllCharacteristics()
        {
            var pb = new BelmeRixCommandParamBag("Discover All Characteristics", Resource1.DiscoverAllCharacteristicsPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicsPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicsStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicsPageName), 
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicsEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }

        void AddDiscoverCharacteristicsByUUID()
        {
            var pb = new BelmeRixCommandParamBag("Discover Characteristics by UUID", Resource1.DiscoverCharacteristicsByUUIDPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDEndHandleParamDesc,
                true));

            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.DiscoverCharacteristicsByUUIDParamUUIDLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider()
            : base("Characteristic Descriptor Discovery", Resource1.CharacteristicDescriptorDiscoveryGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddDiscoverAllCharacteristicDescriptors();
        }

        void AddDiscoverAllCharacteristicDescriptors()
        {
            var pb = new BelmeRixCommandParamBag("Discover All Characteristic Descriptors",
                                              Resource1.DiscoverAllCharacteristicDescriptorsPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicDescriptorsPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicDescriptorsStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicDescriptorsPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicDescriptorsEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattCharacteristicValueReadCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicValueReadCommandsProvider()
            : 
            base("Characteristic Value Read", Resource1.CharacteristicValueReadGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddReadCharacteristicValue();
            AddReadUsingCharacteristicUUID();
            AddReadLongCharacteristicValues();
            AddReadMultipleCharacteristicValues();
        }

        void AddReadCharacteristicValue()
        {
            var pb = new BelmeRixCommandParamBag("Read Characteristic Value", Resource1.ReadCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.ReadCharacteristicValueAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadUsingCharacteristicUUID()
        {
            var pb = new BelmeRixCommandParamBag("Read Using Characteristic UUID", Resource1.ReadUsingCharacteristicUUIDPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDEndHandleParamDesc,
                true));
            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.ReadUsingCharacteristicUUIDParamUUIDLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadLongCharacteristicValues()
        {
            var pb = new BelmeRixCommandParamBag("Read Long Characteristic Values", Resource1.ReadLongCharacteristicValuesPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicValuesPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.ReadLongCharacteristicValuesAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicValuesPageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.ReadLongCharacteristicValuesOffsetParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadMultipleCharacteristicValues()
        {
            var pb = new BelmeRixCommandParamBag("Read Multiple Characteristic Values", Resource1.ReadMultipleCharacteristicValuesPageName);
            pb.AddProp(new BelmeRixAttrHandleListParamDesc(
                "Attribute Handles",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadMultipleCharacteristicValuesPageName),
                Resource1.ReadMultipleCharacteristicHandlesAttrHandleParamLocalizedName,
                Resource1.ReadMultipleCharacteristicHandlesAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattCharacteristicValueWriteCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicValueWriteCommandsProvider()
            :
            base("Characteristic Value Write", Resource1.CharacteristicValueWriteGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddWriteCharacteristicValueWithoutResponse();
            AddWriteCharacteristicValue();
            AddWriteLongCharacteristicValue();
            AddReliableCharacteristicValueWrites();
        }

        void AddWriteCharacteristicValueWithoutResponse()
        {
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Value Without Response",
                Resource1.WriteCharacteristicValueWithoutResponsePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValueWithoutResponsePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicValueWithoutResponseAttrhandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValueWithoutResponsePageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicValueWithoutResponseValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteCharacteristicValue()
        {
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Value",
                Resource1.WriteCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicValueAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValuePageName), 
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicValueParamValueDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteLongCharacteristicValue()
        {
            var pb = new BelmeRixCommandParamBag(
                "Write Long Characteristic Value",
                Resource1.WriteLongCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteLongCharacteristicValueAttrHandleParamDesc));
            // This offset parameter uses the value's description resource, not a separate offset
            // description.
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.WriteLongCharacteristicValueParamValueDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteLongCharacteristicValueParamValueDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReliableCharacteristicValueWrites()
        {
            var pb = new BelmeRixCommandParamBag(
                "Reliable Characteristic Value Writes", 
                Resource1.ReliableCharacteristicValueWritesPageName);
            // Reliable writes take one parameter that holds the whole list of queued write items
            // instead of separate handle, offset and value fields.
            pb.AddProp(new BelmeRixGattReliableCharacteristicValueWriteInfoParamDesc());
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixGattCharacteristicDescriptorCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDescriptorCommandsProvider()
            : base("Characteristic Descriptor", Resource1.CharacteristicDescriptorGroupName)
        {
            InitProvider();
        }
        
        void InitProvider()
        {
            AddReadCharacteristicDescriptor();
            AddReadLongCharacteristicDescriptor();
            AddWriteCharacteristicDescriptor();
            AddWriteLongCharacteristicDescriptor();
        }

        void AddReadCharacteristicDescriptor()
        {
            var pb = new BelmeRixCommandParamBag("Read Characteristic Descriptor", Resource1.ReadCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadCharacteristicDescriptorPageName), 
                Resource1.AttrHandleParamLocalizedName, 
                Resource1.ReadCharacteristicDescriptorAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadLongCharacteristicDescriptor()
        {
            var pb = new BelmeRixCommandParamBag(
                "Read Long Characteristic Descriptor", 
                Resource1.ReadLongCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName, 
                Resource1.ReadLongCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicDescriptorPageName),
                Resource1.OffsetParamLocalizedName, 
                Resource1.ReadLongCharacteristicDescriptorOffsetParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteCharacteristicDescriptor()
        {
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Descriptor",
                Resource1.WriteCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicDescriptorPageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicDescriptorValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteLongCharacteristicDescriptor()
        {
            var pb = new BelmeRixCommandParamBag("Write Long Characteristic Descriptor",
                                              Resource1.WriteLongCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorOffsetParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    class BelmeRixReliableCharacteristicWriteInfoItem : IComparable<BelmeRixReliableCharacteristicWriteInfoItem>
    {
        const string CATEGORY = "Parameters";
        const string ATTR_HANDLE_PARAM_DESC = "Attribute handle of the characteristic value to be written";
        const string OFFSET_PARAM_DESC = "Offset within the characteristic value being written";
        const string VALUE_PARAM_DESC = "The characteristic value to be written"; 
        /// <summary>
        /// Shown and entered as hexadecimal through the converter; the range is limited to 0 to
        /// 0xFFFF by the UInt16 type.
        /// </summary>
        [Category(CATEGORY), DisplayName("Attribute Handle"), Description(ATTR_HANDLE_PARAM_DESC),
         TypeConverter(typeof(NumberHexConverter<UInt16>))]
        public UInt16 AttributeHandle 
        {
            get;
            set;
        }

        [Category(CATEGORY), DisplayName("Offset"), Description(OFFSET_PARAM_DESC),
         TypeConverter(typeof(NumberHexConverter<UInt16>))]
        public UInt16 Offset
        {
            get;
            set;
        }

        /// <summary>
        /// The custom editor and converter let the byte list be edited as text in the property
        /// grid.
        /// </summary>
        [Editor(typeof(BelmeRixAttrValueUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category(CATEGORY), DisplayName("Value"), Description(VALUE_PARAM_DESC),
         TypeConverter(typeof(BelmeRixAttrValueTypeConverter))]
        public BelmeRixClonableList<byte> Value { get; set; }

        /// <summary>
        /// The default item uses handle 1, offset 0 and a single zero byte, so a newly added row in
        /// the editor already holds a writable value.
        /// </summary>
        public BelmeRixReliableCharacteristicWriteInfoItem()
            :
            this(1, 0, new List<byte>() {0x00})
        {
        }

        public BelmeRixReliableCharacteristicWriteInfoItem(UInt16 attrHandle, UInt16 offset, List<byte> value)
        {
            AttributeHandle = attrHandle;
            Offset = offset;
            // The value is wrapped in a new clonable list, so this item does not share that list
            // with the caller.
            Value = new BelmeRixClonableList<byte>(value);
        }

        #region IComparable<BelmeRixReliableCharacteristicWriteInfoItem> implementation

        /// <summary>
        /// Orders items by attribute handle, then by offset, then by value bytes; a null other
        /// sorts after this item because -1 is returned.
        /// </summary>
        public int CompareTo(BelmeRixReliableCharacteristicWriteInfoItem other)
        {
            int c = -1;
            if (other == null)
            {
                return c;
            }

            c = this.AttributeHandle.CompareTo(other.AttributeHandle);
            if (c != 0)
            {
                return c;
            }

            c = this.Offset.CompareTo(other.Offset);
            if (c != 0)
            {
                return c;
            }

            // Ties on both handle and offset fall through to the list's own comparison of the
            // value bytes.
            return this.Value.CompareTo(other.Value);
        }

        #endregion
    }

    class BelmeRixReliableCharacteristicWriteInfoTypeConverter : TypeConverter
    {
        const int ATTR_HANDLE_INDEX = 0;
        const int OFFSET_INDEX = 1;
        const int VALUE_INDEX = 2;
        /// <summary>
        /// The list, raw-bytes and param separators must all differ, since parsing splits on the
        /// list separator before the param separator.
        /// </summary>
        readonly char m_listSplitChar;
        /// <summary>
        /// This is stored but not used in the conversions shown.
        /// </summary>
        readonly char m_rawBytesSplitChar;
        readonly char m_paramSplitChar;

        NumberHexConverter<UInt16> m_attrHandleConverter;
        NumberHexConverter<UInt16> m_offsetConverter;
        BelmeRixAttrValueTypeConverter m_valueTypeConverter;

        public BelmeRixReliableCharacteristicWriteInfoTypeConverter(char listSplitChar, char rawBytesSplitChar, char paramSplitChar)
        {
            m_listSplitChar = listSplitChar;
            m_rawBytesSplitChar = rawBytesSplitChar;
            m_paramSplitChar = paramSplitChar;

            m_attrHandleConverter = new NumberHexConverter<UInt16>();
            m_offsetConverter = new NumberHexConverter<UInt16>();
            m_valueTypeConverter = new BelmeRixAttrValueTypeConverter();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.Equals(typeof(String)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.Equals(typeof(String)) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Parses text of the form item{list}item..., where each item is
        /// handle{param}offset{param}value, into a list of write items; any parse failure makes the
        /// whole result null rather than a partial list.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Non-string input goes to the base converter, which throws for types it cannot
            // handle; value must not be null here because GetType is called on it.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var writeInfos = new BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>();
            try
            {
                var listString = (String)value;
                // Trimming first and dropping empty entries means a trailing list separator, as
                // written by ConvertTo, does not produce an empty item, and empty or blank text
                // yields an empty list, not null.
                var splitStrings = listString.Trim().Split(new[] { m_listSplitChar }, StringSplitOptions.RemoveEmptyEntries);
                // Split never returns null, so this test always passes; the loop simply does
                // nothing when there are no items.
                if (splitStrings != null)
                {
                    foreach (var itemString in splitStrings)
                    {
                        // Empty parameters are removed, so a doubled separator shifts later fields
                        // left; an item with fewer than three fields throws
                        // IndexOutOfRangeException, caught below.
                        var itemParams = itemString.Trim().Split(new[] { m_paramSplitChar }, StringSplitOptions.RemoveEmptyEntries);
                        // Fields are read by fixed position: handle at 0, offset at 1, value at 2;
                        // any extra fields after the value are ignored.
                        var attrHandle = (UInt16)m_attrHandleConverter.ConvertFrom(context, culture, itemParams[ATTR_HANDLE_INDEX]);
                        var offset = (UInt16)m_offsetConverter.ConvertFrom(context, culture, itemParams[OFFSET_INDEX]);
                        // The value field must not contain the param separator, or it is cut
                        // short; its own bytes are expected to use the raw-bytes separator
                        // instead.
                        var values = (BelmeRixClonableList<byte>)m_valueTypeConverter.ConvertFrom(context, culture, itemParams[VALUE_INDEX]);
                        writeInfos.Add(new BelmeRixReliableCharacteristicWriteInfoItem(attrHandle, offset, values));
                    }
                }
            }
            catch
            {
                writeInfos = null;
            }
            return writeInfos;
        }

        /// <summary>
        /// Writes each item as handle{param}offset{param}value followed by the list separator, then
        /// strips the trailing separator. For example, with ';' between items and ',' between
        /// params, handle 1, offset 0 and value 00 give one item and no trailing ';'.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Only a BelmeRixClonableList of write items is accepted here; any other value type
            // throws InvalidCastException.
            var itemlist = (BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>)value;
            var sb = new StringBuilder();
            foreach (var item in itemlist)
            {
                // Argument 0 is the param separator and argument 1 is the list separator, so each
                // item ends with the list separator; the field order must match the index
                // constants used by ConvertFrom.
                sb.AppendFormat("{2}{0}{3}{0}{4}{1}",
                                m_paramSplitChar,
                                m_listSplitChar,
                                m_attrHandleConverter.ConvertTo(context, culture, item.AttributeHandle, typeof(string)),
                                m_offsetConverter.ConvertTo(context, culture, item.Offset, typeof(string)),
                                m_valueTypeConverter.ConvertTo(context, culture, item.Value, typeof(string)));
            }
            // TrimEnd removes every trailing list separator, not just one, which keeps the output
            // symmetric with the empty-entry removal in ConvertFrom.
            return sb.ToString().TrimEnd(m_listSplitChar);
        }
    }
}
