/*
 * Supplies property-grid editors for list-valued settings. BelmeRixCollectionEditor runs the
 * standard WinForms collection dialog over a List<T> and wraps whatever it returns in a
 * BelmeRixClonableList<T>. BelmeRixNumberCollectionEditor also formats each item's label, first
 * through NumberHexConverter<T> and then through an optional format string. The two UITypeEditor
 * classes edit byte lists in a drop-down control. They pass the current bytes and a split
 * character (':' by default) to a custom editor control, then return its Result as a new
 * BelmeRixClonableList<byte>.
 */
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
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Collection editor that hands back a BelmeRixClonableList rather than the plain List the base
    /// editor builds.
    /// </summary>
    public class BelmeRixCollectionEditor<T> : CollectionEditor where T : IComparable<T>
    {
        /// <summary>
        /// Passing typeof(List&lt;T&gt;) makes the base editor create, edit and return a
        /// List&lt;T&gt;, which EditValue then converts.
        /// </summary>
        public BelmeRixCollectionEditor()
            : base(typeof(List<T>))
        {
        }

        public override object  EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object res = base.EditValue(context, provider, value);

            // The base result is cast to IEnumerable<T> and wrapped in a new
            // BelmeRixClonableList<T>, so the property receives that type rather than the plain
            // List<T>.
            return new BelmeRixClonableList<T>((IEnumerable<T>)res);
        }
    }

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

        /// <summary>
        /// Builds each item's label in two stages. The converter turns the value into text, and the
        /// format string, if set, wraps that text. For example, format "[{0}]" with converter text
        /// "X" gives "[X]".
        /// </summary>
        protected override string GetDisplayText(object value)
        {
            object displayObj = value;

            if (m_converter != null)
            {
                displayObj = m_converter.ConvertTo(value, typeof(string));
            }

            if (m_displayFormat != null)
            {
                displayObj = String.Format(m_displayFormat, displayObj);
            }

            return base.GetDisplayText(displayObj);
        }
    }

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
        /// <summary>
        /// Shows BelmeRixAttrValueEditor in a drop-down and returns its bytes. Without an editor
        /// service, or with a null value, the incoming value is returned untouched.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (svc != null)
            {
                // A direct cast, so a value of any other type throws InvalidCastException, while
                // null passes through to the check below.
                BelmeRixClonableList<byte> bytesValue = (BelmeRixClonableList<byte>)value;

                if (bytesValue != null)
                {
                    BelmeRixAttrValueEditor valueEditor = new BelmeRixAttrValueEditor(new BelmeRixAttrValueEditorInitInfo(bytesValue.ToArray(), m_splitChar, svc));

                    // This call returns once the drop-down closes, so Result is read only after
                    // the user has finished editing.
                    svc.DropDownControl(valueEditor);

                    value = new BelmeRixClonableList<byte>(valueEditor.Result);

                    // If the property's converter rejects the edited bytes, ConvertFrom is given
                    // their split-character string form and its return value is discarded. The
                    // property then keeps the original list.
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
        /// <summary>
        /// Works like the attribute-value editor, but also passes the property's display name and
        /// the fixed key size to the control. The result is not run through a converter check.
        /// </summary>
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
}
