using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Globalization;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A simple wrapper class for a <see cref="PropertyDescriptor"/>.
    /// </summary>
    [Guid("83755D10-FA48-477c-9117-D77A088CEC5F")]
    [DebuggerDisplay("Name={Name} PropertyType={PropertyType} " +
        "*Value={m_value == null ? null : m_value.ToString()}")]
    [CyTypeMapper]
    public class CyPropDescriptor : PropertyDescriptor, ICyCloneable<CyPropDescriptor>, ICloneable, ICyPropDescriptorValidate, IXmlSerializable
    {
        internal static string CantConvertFromString = "Can't convert to appropriate type from a string.";

        #region protected fields

        protected Type                  m_propType;
        protected object                m_defValue;
        protected string                m_description;
        protected string                m_category;
        protected CyProxyTypeConverter  m_converter;
        protected object                m_editor;
        protected CyPropValidator       m_validator;
        protected bool                  m_isExclusive;
        private   ICollection           m_valueSet;
        protected string                m_name;
        private   IEqualityComparer     m_equalityComparer;
        #endregion

        public IEqualityComparer EqualityComparer
        {
            set
            {
                this.m_equalityComparer = value;
            }
            get
            {
                return this.m_equalityComparer;
            }
        }

        public bool IsExclusive
        {
            get
            {
                return m_isExclusive;
            }
        }

        /// <summary>
        /// Overrides PropertyDescriptor.Name to always return a valid name, even if no name is specified.
        /// Used for CyPropDescriptors that are not to support serialization, and thus don't need to
        /// provide a Name property.
        /// </summary>
        public override string Name
        {
            // The default constructor passes EmptyName to the base class. In that case the name
            // kept in m_name is returned instead.
            get
            {
                string baseName = base.Name;
                if (EmptyName == baseName)
                {
                    return this.m_name;
                }
                else
                {
                    return baseName;
                }
            }
        }

        public CySerializationMode SerialMode
        {
            get
            {
                return m_serialMode;
            }
        }


        public string InsensitiveName
        {
            get
            {
                return m_insensitiveName;
            }
        }

        #region Constructors
        /// <summary>
        /// Default constructor for building from deserialized data.
        /// </summary>
        public CyPropDescriptor() : base(CyPropDescriptor.EmptyName, new Attribute[0])
        {
        }

        /// <summary>
        /// Copy constructor. A proxy converter is unwrapped first, so the copy gets one proxy over
        /// the inner converter rather than a proxy around a proxy.
        /// </summary>
        public CyPropDescriptor(CyPropDescriptor original) : base(original.m_name, new Attribute[0])
        {
            TypeConverter origConv = original.Converter;
            if ((origConv as CyProxyTypeConverter) != null)
            {
                CyProxyTypeConverter cPtc = origConv as CyProxyTypeConverter;
                origConv = cPtc.DeferredConverter;
            }
            CyProxyTypeConverter ptc = new CyProxyTypeConverter(origConv, original.m_isExclusive, original.ValueSet);

            this.m_propType = original.m_propType;
            this.m_name = original.m_name;
            this.DefaultValue = original.DefaultValue;
            this.m_description = original.m_description;
            this.m_category = original.m_category;
            // The editor is fetched through GetEditor, so an editor the original had not looked up
            // yet is resolved and stored in the copy.
            this.m_editor = original.GetEditor(typeof(UITypeEditor));
            this.m_converter = ptc;
            this.m_validator = original.m_validator;
            this.m_isExclusive = original.m_isExclusive;
            this.ValueSet = original.ValueSet;
            // The serialization mode is not copied; the copy always uses STANDARD.
            this.m_serialMode = CySerializationMode.STANDARD;
            this.m_insensitiveName = original.m_insensitiveName;
            this.m_readOnly = original.m_readOnly;
            // The value and old value are shared by reference, not cloned. GetValue clones on
            // read, so callers still get their own copies.
            this.m_value = original.m_value;
            this.m_oldValue = original.m_oldValue;

            this.m_context = new CyTypeDescriptorContext(this);
        }

        /// <summary>
        /// The overloads that take no Type use defValue.GetType(), so they need a non-null default;
        /// a null one throws before the main constructor runs.
        /// </summary>
        public CyPropDescriptor(string name, object defValue, string descr, string category, string insenName)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, null, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(string name, object defValue, string descr, string category, string insenName, bool readOnly)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, null, false, null, CySerializationMode.STANDARD, insenName, readOnly)
        {
        }

        public CyPropDescriptor(Type propType, string name, object defValue, string descr, string category, string insenName)
            : this(propType, name, defValue, descr, category, null, null, null, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(string name, object defValue, string descr, string category, CyPropValidator validator, string insenName)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, validator, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(string name, object defValue, string descr, string category, CyPropValidator validator, string insenName, bool readOnly)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, validator, false, null, CySerializationMode.STANDARD, insenName, readOnly)
        {
        }

        public CyPropDescriptor(Type propType, string name, object defValue, string descr, string category, CyPropValidator validator, string insenName) 
            : this(propType, name, defValue, descr, category, null, null, validator, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }
        
        public CyPropDescriptor(string name, object defValue, string descr, string category, bool isExclusive, ICollection values, string insenName)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, null, isExclusive, values, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(Type propType, string name, object defValue, string descr, string category, bool isExclusive, ICollection values, string insenName)
            : this(propType, name, defValue, descr, category, null, null, null, isExclusive, values, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(string name, object defValue, string descr, string category, CyPropValidator validator, bool isExclusive, ICollection values, string insenName)
            : this(defValue.GetType(), name, defValue, descr, category, null, null, validator, isExclusive, values, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(Type propType, string name, object defValue, string descr, string category, CyPropValidator validator, bool isExclusive, ICollection values, string insenName)
            : this(propType, name, defValue, descr, category, null, null, validator, isExclusive, values, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(string name, object defValue, string descr, string category, object editor, TypeConverter converter, string insenName)
            : this(defValue.GetType(), name, defValue, descr, category, editor, converter, null, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(Type propType, string name, object defValue, string descr, string category, object editor, TypeConverter converter, string insenName)
            : this(propType, name, defValue, descr, category, editor, converter, null, false, null, CySerializationMode.STANDARD, insenName, false)
        {
        }

        public CyPropDescriptor(Type propType, 
                                string name, 
                                object defValue, 
                                string descr, 
                                string category, 
                                object editor, 
                                TypeConverter converter, 
                                CyPropValidator validator, 
                                bool isExclusive, 
                                ICollection values, 
                                CySerializationMode mode, 
                                string insensitiveName) 
            :this(propType, name, defValue, descr, category, editor, converter, validator, isExclusive, values, mode, insensitiveName, false)
        {
        }

        /// <summary>
        /// All public constructors end here. The value, the old value and the default all start as
        /// defValue, so ValueChanged and CanResetValue report no change until the first SetValue.
        /// </summary>
        protected CyPropDescriptor(Type propType, 
                                   string name, 
                                   object defValue, 
                                   string descr, 
                                   string category, 
                                   object editor, 
                                   TypeConverter converter, 
                                   CyPropValidator validator, 
                                   bool isExclusive, 
                                   ICollection values, 
                                   CySerializationMode mode,
                                   string insensitiveName,
                                   bool readOnly)
            :base(name, new Attribute[0])
        {
            this.m_name = name;
            this.m_readOnly = readOnly;
            // With no converter given, the type's own converter is used. It is always wrapped in a
            // CyProxyTypeConverter so that ConvertFrom runs the validator and the allowed value
            // set overrides the standard values.
            if (converter == null)
            {
                converter = TypeDescriptor.GetConverter(propType);
            }
            CyProxyTypeConverter ptc = new CyProxyTypeConverter(converter, isExclusive, values);

            this.m_propType = propType;
            this.DefaultValue = this.m_oldValue = defValue;
            this.m_description = descr;
            this.m_category = category;
            this.m_editor = editor;
            this.m_converter = ptc;
            this.m_validator = validator;
            this.m_isExclusive = isExclusive;
            this.ValueSet = values;
            this.m_value = defValue;
            // The context is built last because it takes this instance, and the proxy converter
            // reads the descriptor back through it.
            this.m_context = new CyTypeDescriptorContext(this);
            this.m_serialMode = mode;
            this.m_insensitiveName = insensitiveName;
        }

        /// <summary>
        /// With no validator, every value is accepted and the message is null.
        /// </summary>
        public virtual bool ValidateValue(PropertyDescriptor pd, object value, out string msg)
        {
            if (this.m_validator != null)
            {
                return m_validator(pd, value, out msg);
            }
            msg = null;
            return true;
        }

        /// <summary>
        /// Compares the setup of two descriptors, not their values. Converters and editors match
        /// when their types are the same. Validators match when they call the same method, whatever
        /// the delegate target is.
        /// </summary>
        public bool Matches(CyPropDescriptor item)
        {
            Type uiEditorType = typeof(UITypeEditor);
            if (item.Name != this.Name)
            {
                return false;
            }

            if (item.InsensitiveName != this.InsensitiveName)
            {
                return false;
            }

            if (item.Converter.GetType() != this.Converter.GetType())
            {
                return false;
            }
            UITypeEditor e0 = (UITypeEditor)GetEditor(uiEditorType);
            UITypeEditor e1 = (UITypeEditor)item.GetEditor(uiEditorType);

            // Both editors missing counts as a match; exactly one missing does not.
            if (e0 != null && e1 != null)
            {
                if (e0.GetType() != e1.GetType()) 
                {
                    return false;
                }
            }
            else if (e0 != null || e1 != null)
            {
                return false;
            }

            CyPropValidator v0 = this.m_validator;
            CyPropValidator v1 = item.m_validator;
            if (v0 != null && v1 != null)
            {
                if (item.m_validator.Method != this.m_validator.Method)
                {
                    return false;
                }
            }
            else if (v0 != null || v1 != null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Gets the value of the <see cref="CyPropDescriptor"/> as a string.  Fails 
        /// if the underlying data type is not a string and can't be converted to one 
        /// using the Converter.
        /// </summary>
        /// <param name="value">The value as a string.</param>
        /// <returns>A boolean indicating if the conversion succeeded</returns>
        public bool GetValueAsString(out string value)
        {
            // Starts as String.Empty, so a caller that ignores the false return still gets a
            // non-null string.
            value = string.Empty;
            CyProxyTypeConverter cPtc = Converter as CyProxyTypeConverter;
            // Without a real converter, only a value that is already a string can be returned.
            if (Converter == null || (cPtc != null && cPtc.DeferredConverter == null))
            {
                if (m_value is string)
                {
                    value = (string)this.m_value;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (!Converter.CanConvertTo(typeof(string)))
            {
                return false;
            }
            // Goes through GetValue, which may clone the value before converting. The current UI
            // culture is used, so the text can differ between locales.
            value = (string)Converter.ConvertTo(this.m_context, CultureInfo.CurrentUICulture,
                this.GetValue(this), typeof(string));
            return true;
        }

        /// <summary>
        /// Attempts to set the value of the <see cref="CyPropDescriptor"/> from a string.  
        /// This method will fail if the underlying data type is not a string, or the 
        /// Converter can't convert the data from the string on demand.
        /// </summary>
        /// <param name="value">The value to set, in string format.</param>
        /// <returns>The error returned, if any.</returns>
        public virtual CyErr SetValueFromString(string value, bool deserializedData)
        {
            // The proxy's ConvertFrom also runs the validator and throws NotSupportedException
            // when validation fails. That, an unsupported conversion and text the converter cannot
            // parse all come back as a CyErr.
            if (!Converter.CanConvertFrom(typeof(string)))
            {
                return new CyErr(CantConvertFromString);
            }
            try
            {
                object parsedValue = Converter.ConvertFrom(m_context, CultureInfo.CurrentUICulture, value);
                // The value is set only after parsing and validation both pass, so a failed call
                // leaves the old value unchanged.
                SetValue(this, parsedValue, deserializedData);
                return CyErr.Ok;
            }
            catch (Exception ex)
            {
                return new CyErr(ex);
            }
        }

        /// <summary>
        /// A null old value counts as unchanged only when the current value is also null. Otherwise
        /// the old value's own Equals is used, not EqualityComparer.
        /// </summary>
        public virtual bool ValueChanged()
        {
            bool valueChanged = false;
            if (m_oldValue != null)
            {
                valueChanged = !m_oldValue.Equals(m_value);
            }
            else if (m_value != null)
            {
                valueChanged = true;
            }

            return valueChanged;
        }

        #endregion constructors

        #region events

        private CyPropChangedEvent m_valueChangedEvent = null;

        readonly object m_lock = new object();

        /// <summary>
        /// Fires when the value changes.
        /// </summary>
        public event CyPropChangedEvent ValueChangedEvent
        {
            add
            {
                // Handlers are added and removed under m_lock so that concurrent subscribers do
                // not lose each other's changes.
                lock (m_lock)
                {
                    this.m_valueChangedEvent += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    this.m_valueChangedEvent -= value;
                }
            }
        }

        #endregion events

        #region properties

        public bool IsDefaultValue
        {
            get 
            { 
                return IsEquivalent(m_value, this.DefaultValue);
            }
        }

        /// <summary>
        /// EqualityComparer, when set, decides every comparison, including ones with nulls. Without
        /// it, two nulls are equal and null never equals a non-null value.
        /// </summary>
        public bool IsEquivalent(object obj1, object obj2)
        {
            if (this.EqualityComparer != null)
            {
                return this.EqualityComparer.Equals(obj1, obj2);
            }
            else if (obj1 != null)
            {
                return obj1.Equals(obj2);
            }
            else if (obj2 != null)
            {
                return false;
            }
            return true;
        }

        public virtual object DefaultValue
        {
            get
            {
                return this.m_defValue;
            }
            set
            {
                m_defValue = value;
            }
        }

        public virtual ICollection ValueSet
        {
            get
            {
                return m_valueSet;
            }
            protected set
            {
                m_valueSet = value;
            }
        }
        #endregion properties

        #region overrides

        /// <summary>
        /// Returns true only if the current value of the <see cref="CyPropDescriptor"/> 
        /// differs from the default value.
        /// </summary>
        /// <param name="component">Unused.  Not sure why it is there.</param>
        /// <returns>A boolean representing whether or not the value can revert to default.</returns>
        public override bool CanResetValue(object component)
        {
            // With a null default there is nothing to reset to, so reset is never offered.
            if (DefaultValue == null)
            {
                return false;
            }
            return !IsEquivalent(this.m_value, this.DefaultValue);
        }

        public override Type ComponentType
        {
            get
            {
                return typeof(CyPropBag);
            }
        }

        private bool m_readOnly = false;
        public override bool IsReadOnly
        {
            get
            {
                return m_readOnly;
            }
        }

        public void SetReadOnly(bool value)
        {
            m_readOnly = value;
        }

        public override Type PropertyType
        {
            get
            {
                return this.m_propType;
            }
        }

        /// <summary>
        /// The value before the reset becomes the old value. No change event is raised here.
        /// </summary>
        public override void ResetValue(object component)
        {
            this.m_oldValue = this.m_value;
            this.m_value = this.DefaultValue;
        }

        /// <summary>
        /// Gets the value of the property.  Since the value is the only field
        /// that can actually be modified, and it could only have been set via
        /// a SetValue call which deep-copies objects of type ICyCloneable, we
        /// can here assume that we need to deep copy the value returned back
        /// to the caller here.
        /// </summary>
        /// <param name="component">Unused.  Not sure why it is here.</param>
        /// <returns>The value of the property.</returns>
        public override object GetValue(object component)
        {
            // Value types and strings cannot be changed through the returned reference, so they
            // are returned as they are. Other values must implement ICloneable, otherwise reading
            // them throws.
            if (this.m_value == null)
            {
                return null;
            }
            Type t = this.m_value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return this.m_value;
            }
            ICloneable cloned = m_value as ICloneable;
            if (cloned != null)
            {
                return cloned.Clone();
            }
            throw new InvalidOperationException(string.Format(
                "Unable to copy object of type {0} for property {1}",
                t.FullName, this.Name));
        }

        /// <summary>
        /// When deserializedData is true, the old value is set to the new value. A loaded value
        /// therefore does not count as a change in ValueChanged, though the event still fires.
        /// </summary>
        private void SetValue(object component, object value, bool deserializedData)
        {
            object old = deserializedData ? value : this.m_value;

            this.m_value = value;
            this.m_oldValue = old;

            RaiseValueChangedEvent();
        }

        /// <summary>
        /// Sets the value of the property.  This is the only method that actually 
        /// modifies the data at this point, so we can do a deep copy here if necesssary
        /// to ensure the data will not be modified in a weird way from outside the 
        /// component.
        /// </summary>
        /// <param name="component">Unused.  Not sure why it is here.</param>
        /// <param name="value">The value to be set.</param>
        public override void SetValue(object component, object value)
        {
            SetValue(component, value, false);
        }

        protected void RaiseValueChangedEvent()
        {
            // The delegate is copied under the lock and invoked outside it, so a handler can
            // subscribe or unsubscribe without deadlocking.
            CyPropChangedEvent dupEvent;
            lock (m_lock)
            {
                dupEvent = this.m_valueChangedEvent;
            }
            if (dupEvent != null)
            {
                dupEvent(this, this.m_value, this.m_oldValue);
            }
        }

        /// <summary>
        /// Determines if the value should be saved by a <see cref="CyPropertySerializer"/>.  
        /// Returns true only if the value is non-default.
        /// </summary>
        /// <param name="component">Unused.  Not sure why it is here.</param>
        /// <returns>True if the value should be serialized, false otherwise.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Read-only properties are never saved, and neither is a value that is null with a
            // null default.
            if (this.DefaultValue == null && this.m_value == null || this.m_readOnly)
            {
                return false;
            }
            return !this.IsEquivalent(this.m_value, this.DefaultValue);
        }

        /// <summary>
        /// Gets the editor to be used in editing this property, given a base type.
        /// Unlike the default implementation, it will return the same editor when
        /// a null base type is specified.
        /// </summary>
        /// <param name="editorBaseType">Base type on which the editor's selection will be based.  
        /// If null, then return our current editor if we can.</param>
        /// <returns>The component's editor for this property, with respect to the 
        /// specified base type.</returns>
        public override object GetEditor(Type editorBaseType)
        {
            // The first lookup caches whatever editor is found for the requested base type. Later
            // calls return it only when it fits the base type asked for.
            if (this.m_editor == null)
            {
                this.m_editor = TypeDescriptor.GetEditor(this.m_propType, editorBaseType);
                return this.m_editor;
            }
            if (editorBaseType.IsAssignableFrom(this.m_editor.GetType()))
            {
                return this.m_editor;
            }
            return null;
        }

        /// <summary>
        /// Gets the converter used to convert the property to and from other types.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return this.m_converter;
            }
        }

        public TypeConverter DeferredConverter
        {
            get
            {
                CyProxyTypeConverter ptc = Converter as CyProxyTypeConverter;
                if (ptc != null)
                {
                    return ptc.DeferredConverter;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the description of the property.  Used for informational purposes only.
        /// </summary>
        public override string Description
        {
            get { return this.m_description; }
        }

        /// <summary>
        /// Gets the name of the category in which this property
        /// should be stored for informational purposes. 
        /// 
        /// If the category is null here (it should never be, but
        /// just in case) we delegate back up the chain to our
        /// base class.
        /// </summary>
        public override string Category
        {
            get
            {
                // A null category falls back to the base class category.
                if (this.m_category != null)
                {
                    return this.m_category;
                }
                return base.Category;
            }
        }

        /// <summary>
        /// Returns true here because we do *optionally* fire property changed events
        /// on the value.  Despite the documentation for this method, we do not always
        /// do so because we are writing framework-level code here that does not have
        /// especially good compatibility public== 2.0 interface for value change events.
        /// </summary>
        public override bool SupportsChangeEvents
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Verifies that a <see cref="CyPropDescriptor"/> is set to ASCII characters.
        /// </summary>
        /// <param name="pd">The <see cref="PropertyDescriptor"/> being validated.</param>
        /// <param name="value">The value to validate against.</param>
        /// <param name="msg">The message specifying what went wrong with the validation, if anything.</param>
        /// <returns>True if the value is valid, false otherwise</returns>
        public static bool IsAsciiInput(PropertyDescriptor pd, object value, out string msg)
        {
            // Needs a non-null value, since ToString is called on it.
            string str = value.ToString();
            if (CyBasic.StringContainsOnlyAsciiCharacters(str))
            {
                msg = "";
                return true;
            }

            else
            {
                msg = String.Format("{0} is not a valid entry.  {1} can only contain ASCII Characters.",
                    str, pd.Name);
                return false;
            }
        }

        /// <summary>
        /// Override for Equals. Only returns equal if both the value of the property is equal, 
        /// and the rest of the fields match up exactly. To see if two property descriptors with 
        /// the same name.
        /// </summary>
        /// <param name="obj">The object this <see cref="CyPropDescriptor"/> is being tested against.</param>
        /// <returns>True exactly when both the object and itself are equal in all fields.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any subclass of CyPropDescriptor can compare equal.
            if (!typeof(CyPropDescriptor).IsAssignableFrom(obj.GetType()))
            {
                return false;
            }

            CyPropDescriptor other = (CyPropDescriptor)obj;
            if (Category != other.Category)
            {
                return false;
            }
            if (Description != other.Description)
            {
                return false;
            }
            if (Converter.GetType() != other.Converter.GetType())
            {
                return false;
            }
            object ourEditor = this.GetEditor(typeof(UITypeEditor));
            object otherEditor = other.GetEditor(typeof(UITypeEditor));
            if (ourEditor != null && otherEditor != null)
            {
                if (ourEditor.GetType() != otherEditor.GetType())
                {
                    return false;
                }
            }

            // After the type check, editors must also be the same instance, so two separate
            // editors of one type still differ.
            if (ourEditor != otherEditor)
            {
                return false;
            }

            // Compares the values returned by GetValue. Those may be clones, so the value types
            // need a value-based Equals for this to succeed.
            if (!object.Equals(GetValue(this), other.GetValue(other)))
            {
                return false;
            }
            if (m_isExclusive != other.m_isExclusive)
            {
                return false;
            }
            if (PropertyType != other.PropertyType)
            {
                return false;
            }
            if (m_validator != other.m_validator)
            {
                return false;
            }
            // Value sets are compared by reference.
            if (this.ValueSet != other.ValueSet)
            {
                return false;
            }
            if (ValueSet != null && this.ValueSet.Count != other.ValueSet.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Override for GetHashCode.
        /// </summary>
        /// <returns>A hashcode for the object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a clone of the CyPropDescriptor.
        /// </summary>
        /// <returns>Another equivalent but disjoint CyPropDescriptor.</returns>
        public virtual CyPropDescriptor Clone()
        {
            return new CyPropDescriptor(this);
        }
        #endregion overrides

        #region SerializationTools

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion ICloneable Members

        /// <summary>
        /// The value is kept as the raw attribute string. It is not converted to the property type
        /// here.
        /// </summary>
        private void DeserializeVersion1(XmlReader reader)
        {
            m_insensitiveName = reader["name"] as string;
            m_value = reader["v"];
        }
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReadXml(XmlReader reader)
        {
            int version;
            string name;

            // When ReadTypeStartElement returns false, nothing is read and the descriptor is left
            // unchanged.
            if (CyXmlSerializableTools.ReadTypeStartElement(reader, this.GetType(), out name, out version))
            {
                switch (version)
                {
                    case 1:
                        {
                            DeserializeVersion1(reader);
                            break;
                        }
                    default:
                        {
                            throw new CyXmlUnknownVersion(this.GetType().ToString(), version, reader.Depth);
                        }
                }
                CyXmlSerializableTools.CheckEndElement(reader, name);
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }
        
        private static int Version = 1;
        
        /// <summary>
        /// Writes the name and the value text. If GetValueAsString fails, its output is still
        /// written as the "v" attribute.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            CyXmlSerializableTools.WriteTypeStartElement(writer, this.GetType(), Version);
            writer.WriteAttributeString("name", this.Name);

            string value;
            this.GetValueAsString(out value);
            writer.WriteAttributeString("v", value);

            writer.WriteEndElement();
        }

        #endregion

        #endregion SerializationTools

        private static string EmptyName = "empty_name";

        protected object            m_value;
        private CyTypeDescriptorContext m_context;
        protected object            m_oldValue;
        private CySerializationMode m_serialMode;
        protected string            m_insensitiveName;
    }

    #region CyProxyTypeConverter
    /// <summary>
    /// Wraps another TypeConverter. Conversions go to the wrapped converter, with two additions:
    /// ConvertFrom validates the result, and a supplied value list replaces the wrapped converter's
    /// standard values.
    /// </summary>
    public class CyProxyTypeConverter : TypeConverter
    {
        public CyProxyTypeConverter(TypeConverter defer) : this(defer, false, null)
        {
            
        }

        public CyProxyTypeConverter(TypeConverter defer, bool isExclusive, ICollection values)
        {
            this.m_defer = defer;
            this.m_isExclusive = isExclusive;
            this.m_values = values;
        }

        #region Properties
        public TypeConverter DeferredConverter
        {
            get
            {
                return m_defer;
            }
        }
        #endregion Properties

        #region overrides

        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type srcType)
        {
            return this.m_defer.CanConvertFrom(ctx, srcType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type dstType)
        {
            return this.m_defer.CanConvertTo(ctx, dstType);
        }

        /// <summary>
        /// Needs a context whose PropertyDescriptor implements ICyPropDescriptorValidate; any other
        /// descriptor throws InvalidCastException. Validation runs after conversion, so the
        /// validator sees the typed value, not the source text.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo culture, object value)
        {
            if (ctx == null)
            {
                throw new NotSupportedException("Unable to convert value");
            }
            ICyPropDescriptorValidate vd = (ICyPropDescriptorValidate)ctx.PropertyDescriptor;
            value = this.m_defer.ConvertFrom(ctx, culture, value);
            string msg;
            if (!vd.ValidateValue(ctx.PropertyDescriptor, value, out msg))
            {
                throw new NotSupportedException(msg);
            }

            return value;
        }

        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo culture, object value, Type dstType)
        {
            return this.m_defer.ConvertTo(ctx, culture, value, dstType);
        }

        public override object CreateInstance(ITypeDescriptorContext ctx, IDictionary propertyValues)
        {
            return this.m_defer.CreateInstance(ctx, propertyValues);
        }

        public override bool Equals(object obj)
        {
            return this.m_defer.Equals(obj);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext ctx)
        {
            return this.m_defer.GetCreateInstanceSupported(ctx);
        }

        public override int GetHashCode()
        {
            return this.m_defer.GetHashCode();
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext ctx, object value, Attribute[] attributes)
        {
            return this.m_defer.GetProperties(ctx, value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext ctx)
        {
            return this.m_defer.GetPropertiesSupported(ctx);
        }

        /// <summary>
        /// A supplied value list takes priority over the wrapped converter's standard values. In
        /// that case exclusivity comes from the flag given to the constructor.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
        {
            if (m_values != null) 
            { 
                return new TypeConverter.StandardValuesCollection(m_values);
            }
            return this.m_defer.GetStandardValues(ctx);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
        {
            if (m_values != null)
            {
                return m_isExclusive;
            }
            return this.m_defer.GetStandardValuesExclusive(ctx);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
        {
            if (m_values != null)
            {
                return true;
            }
            return this.m_defer.GetStandardValuesSupported(ctx);
        }

        public override bool IsValid(ITypeDescriptorContext ctx, object value)
        {
            // Needs a context whose PropertyDescriptor is a CyPropDescriptor. Only the validator
            // decides validity; whether the value can be converted is not checked.
            CyPropDescriptor pd = (CyPropDescriptor)ctx.PropertyDescriptor;
            string msg;
            if (!pd.ValidateValue(ctx.PropertyDescriptor, value, out msg))
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return this.m_defer.ToString();
        }
        #endregion overrides

        #region fields
        private TypeConverter m_defer;
        private bool m_isExclusive;
        private ICollection m_values;
        #endregion fields
    }
    #endregion CyProxyTypeConverter
}
