/*
 * Holds one write of a reliable characteristic write sequence, made of an attribute handle, an
 * offset and a byte value, and converts a whole list of such writes to and from a single string.
 * The item's properties carry property-grid attributes, so the handle and offset are shown and
 * parsed through a hex converter and the value through its own editor and converter. The list
 * converter splits the text first into items on the list separator, then into three fields on the
 * parameter separator, and passes each field to the converter of that property. ConvertTo writes
 * the same layout back, in the form ConvertFrom reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    class BelmeRixReliableCharacteristicWriteInfoItem : IComparable<BelmeRixReliableCharacteristicWriteInfoItem>
    {
        const string CATEGORY = "Parameters";
        const string ATTR_HANDLE_PARAM_DESC = "Attribute handle of the characteristic value to be written";
        const string OFFSET_PARAM_DESC = "Offset within the characteristic value being written";
        const string VALUE_PARAM_DESC = "The characteristic value to be written"; 
        /// <summary>
        /// Handle and offset both use NumberHexConverter&lt;UInt16&gt;, so any text entered in the
        /// grid must fit an unsigned 16-bit number.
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

        [Editor(typeof(BelmeRixAttrValueUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category(CATEGORY), DisplayName("Value"), Description(VALUE_PARAM_DESC),
         TypeConverter(typeof(BelmeRixAttrValueTypeConverter))]
        public BelmeRixClonableList<byte> Value { get; set; }

        /// <summary>
        /// A new item has handle 1, offset 0 and a one-byte value 0x00, so its Value list is never
        /// empty.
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
            // The passed list is wrapped in a BelmeRixClonableList, the type the Value property
            // and its converter work with.
            Value = new BelmeRixClonableList<byte>(value);
        }

        #region IComparable<BelmeRixReliableCharacteristicWriteInfoItem> implementation

        /// <summary>
        /// Orders by handle, then offset, then value, so (0x0010, 0) sorts before (0x0010, 4), and
        /// that sorts before (0x0011, 0). A null other gives -1, which places this item before
        /// null.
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

            return this.Value.CompareTo(other.Value);
        }

        #endregion
    }

    /// <summary>
    /// Converts a BelmeRixClonableList of write items to one line of text and back. The caller
    /// chooses the separator characters, and none of them may appear inside a field's text.
    /// </summary>
    class BelmeRixReliableCharacteristicWriteInfoTypeConverter : TypeConverter
    {
        /// <summary>
        /// These are the positions of the fields within one item after it is split on the parameter
        /// separator.
        /// </summary>
        const int ATTR_HANDLE_INDEX = 0;
        const int OFFSET_INDEX = 1;
        const int VALUE_INDEX = 2;
        readonly char m_listSplitChar;
        readonly char m_rawBytesSplitChar;
        readonly char m_paramSplitChar;

        /// <summary>
        /// There is one converter per field, created once and reused for every item.
        /// </summary>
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

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Values that are not strings go to the base TypeConverter, which throws
            // NotSupportedException for types it cannot handle.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var writeInfos = new BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>();
            try
            {
                var listString = (String)value;
                // RemoveEmptyEntries drops empty pieces. A trailing or doubled list separator
                // therefore adds no item, and blank input gives an empty list.
                var splitStrings = listString.Trim().Split(new[] { m_listSplitChar }, StringSplitOptions.RemoveEmptyEntries);
                if (splitStrings != null)
                {
                    foreach (var itemString in splitStrings)
                    {
                        // An item with fewer than three fields makes the index access throw, and
                        // the catch below handles it.
                        var itemParams = itemString.Trim().Split(new[] { m_paramSplitChar }, StringSplitOptions.RemoveEmptyEntries);
                        var attrHandle = (UInt16)m_attrHandleConverter.ConvertFrom(context, culture, itemParams[ATTR_HANDLE_INDEX]);
                        var offset = (UInt16)m_offsetConverter.ConvertFrom(context, culture, itemParams[OFFSET_INDEX]);
                        var values = (BelmeRixClonableList<byte>)m_valueTypeConverter.ConvertFrom(context, culture, itemParams[VALUE_INDEX]);
                        writeInfos.Add(new BelmeRixReliableCharacteristicWriteInfoItem(attrHandle, offset, values));
                    }
                }
            }
            catch
            {
                // A failure in any item discards the whole list. The caller gets null, never a
                // partial list.
                writeInfos = null;
            }
            return writeInfos;
        }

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
                // Each item is written as handle, parameter separator, offset, parameter
                // separator, value, list separator, with each field as text from its own
                // converter.
                sb.AppendFormat("{2}{0}{3}{0}{4}{1}",
                                m_paramSplitChar,
                                m_listSplitChar,
                                m_attrHandleConverter.ConvertTo(context, culture, item.AttributeHandle, typeof(string)),
                                m_offsetConverter.ConvertTo(context, culture, item.Offset, typeof(string)),
                                m_valueTypeConverter.ConvertTo(context, culture, item.Value, typeof(string)));
            }
            // This removes the list separator left after the last item. An empty list gives an
            // empty string.
            return sb.ToString().TrimEnd(m_listSplitChar);
        }
    }
}
