using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Profiles.GenericProfile.GUI;
using System.Globalization;
using System.Drawing.Design;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Collection editor that hands back a BelmeRixClonableList rather than the plain List the base
    /// editor builds.
    /// </summary>
    public class BelmeRixCollectionEditor<T> : CollectionEditor where T : IComparable<T>
    {
        public BelmeRixCollectionEditor()
            : base(typeof(List<T>))
        {
        }

        public override object  EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object res = base.EditValue(context, provider, value);

            // Casts the edited result to IEnumerable<T>; a null from the base editor gives a
            // failure here.
            return new BelmeRixClonableList<T>((IEnumerable<T>)res);
        }
    }

    /// <summary>
    /// Collection editor for numeric items that lists each entry as hex text, optionally wrapped in
    /// a format string.
    /// </summary>
    public class BelmeRixNumberCollectionEditor<T> : BelmeRixCollectionEditor<T> where T : struct, IComparable<T>
    {
        TypeConverter m_converter;

        readonly string m_displayFormat;

        public BelmeRixNumberCollectionEditor()
            : this(null)
        {
        }

        public BelmeRixNumberCollectionEditor(string displayFormat)
        {
            m_converter = new NumberHexConverter<T>();
            m_displayFormat = displayFormat;
        }

        protected override string GetDisplayText(object value)
        {
            object displayObj = value;

            if (m_converter != null)
            {
                // Example: for byte and no format, 10 is shown as "0x0A"; with format "[{0}]" it
                // becomes "[0x0A]".
                displayObj = m_converter.ConvertTo(value, typeof(string));
            }

            if (m_displayFormat != null)
            {
                displayObj = String.Format(m_displayFormat, displayObj);
            }

            return base.GetDisplayText(displayObj);
        }
    }

    /// <summary>
    /// Drop-down editor for a byte list shown as split-character-separated bytes, ':' by default.
    /// </summary>
    public class BelmeRixAttrValueUITypeEditor : UITypeEditor
    {
        readonly char m_splitChar;
        public BelmeRixAttrValueUITypeEditor()
            : this(':')
        {
        }
        public BelmeRixAttrValueUITypeEditor(char splitChar)
        {
            m_splitChar = splitChar;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (svc != null)
            {
                // A null value or no editor service leaves the value unchanged.
                BelmeRixClonableList<byte> bytesValue = (BelmeRixClonableList<byte>)value;

                if (bytesValue != null)
                {
                    BelmeRixAttrValueEditor valueEditor = new BelmeRixAttrValueEditor(new BelmeRixAttrValueEditorInitInfo(bytesValue.ToArray(), m_splitChar, svc));

                    svc.DropDownControl(valueEditor);

                    value = new BelmeRixClonableList<byte>(valueEditor.Result);

                    // When the converter rejects the edited bytes, ConvertFrom is called on their
                    // string form, then the previous value is kept.
                    if (!context.PropertyDescriptor.Converter.IsValid(context, value))
                    {
                        (context.PropertyDescriptor as CyPropDescriptor).Converter.ConvertFrom(context, null , MelreLinUtils.GetRawDataBytesAsString(valueEditor.Result, m_splitChar));
                        value = bytesValue;
                    }
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Drop-down editor for a fixed-size key given as bytes; the result is taken as is, with no
    /// converter check.
    /// </summary>
    class BelmeRixAuthenticationKeyUITypeEditor : UITypeEditor
    {
        readonly char m_splitChar;

        readonly int m_keySize;

        public BelmeRixAuthenticationKeyUITypeEditor(int keySize)
            : this(':', keySize)
        {
        }

        public BelmeRixAuthenticationKeyUITypeEditor(char splitChar, int keySize)
        {
            m_keySize = keySize;
            m_splitChar = splitChar;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (svc != null)
            {
                BelmeRixClonableList<byte> bytesValue = (BelmeRixClonableList<byte>)value;

                if (bytesValue != null)
                {
                    BelmeRixAuthenticationKeyEditor valueEditor = new BelmeRixAuthenticationKeyEditor(
                        new BelmeRixAuthenticationKeyEditorInfo(svc, context.PropertyDescriptor.DisplayName, m_keySize, m_splitChar, bytesValue.ToArray()));

                    svc.DropDownControl(valueEditor);

                    value = new BelmeRixClonableList<byte>(valueEditor.Result);
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Converts integer types to and from hex text; the default prefixes output with "0x".
    /// </summary>
    public class NumberHexConverter<T> : TypeConverter where T : struct
    {
        private bool m_prefixHexIdentifier;

        public NumberHexConverter()
            : this(true)
        {
        }

        public NumberHexConverter(bool prefixHexIdentifier)
        {
            m_prefixHexIdentifier = prefixHexIdentifier;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.Equals(typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType.Equals(typeof(string)) || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value.GetType().Equals(typeof(string)) == false)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Leading and trailing spaces and an optional "0x" or "0X" prefix are removed before
            // parsing as hex.
            string stringValue = ((string)value).Trim();

            if (stringValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                stringValue = stringValue.Substring(2);
            }

            object retObj;
            if (TryConvertFrom(stringValue, culture, out retObj))
            {
                return retObj;
            }
            // Gives null for unsupported T; malformed or out-of-range text throws from Parse
            // instead.
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            object retObj;
            if (TryConvertTo(value, out retObj))
            {
                return retObj;
            }
            return null;
        }

        /// <summary>
        /// Parse throws on bad text, so in practice this returns false only for unsupported T.
        /// </summary>
        protected bool TryConvertFrom(string value, CultureInfo culture, out object obj)
        {
            bool isSuccess = false;
            obj = default(T);

            if (typeof(T) == typeof(byte))
            {
                obj = byte.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(UInt16))
            {
                obj = UInt16.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(UInt32))
            {
                obj = UInt32.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(UInt64))
            {
                obj = UInt64.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(Int16))
            {
                // HexNumber reads signed types as raw bits: "FFFF" for Int16 gives -1.
                obj = Int16.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(Int32))
            {
                obj = Int32.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            else if (typeof(T) == typeof(Int64))
            {
                obj = Int64.Parse(value, NumberStyles.HexNumber, culture);
                isSuccess = true;
            }
            return isSuccess;
        }

        protected bool TryConvertTo(object value, out object ret)
        {
            bool valid = false;
            ret = String.Empty;

            // Output is zero-padded to the full width of T: byte 2 digits, 16-bit 4, 32-bit 8,
            // 64-bit 16; 255 as UInt16 gives "0x00FF".
            string format = "{0:X}";

            if (typeof(T) == typeof(byte))
            {
                format = "{0:X2}";
                valid = true;
            }
            else if ((typeof(T) == typeof(UInt16)) || (typeof(T) == typeof(Int16)))
            {
                format = "{0:X4}";
                valid = true;
            }
            else if ((typeof(T) == typeof(UInt32)) || (typeof(T) == typeof(Int32)))
            {
                format = "{0:X8}";
                valid = true;
            }
            else if ((typeof(T) == typeof(UInt64)) || (typeof(T) == typeof(Int64)))
            {
                format = "{0:X16}";
                valid = true;
            }

            if (m_prefixHexIdentifier)
            {
                format = "0x" + format;
            }

            // For unsupported T nothing is formatted and the empty result is returned with false,
            // which ConvertTo turns into null.
            if (valid)
            {
                ret = String.Format(format, value);
            }

            return valid;
        }
    }
}
