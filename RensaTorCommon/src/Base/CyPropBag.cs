/*
 * Holds a list of CyPropDescriptors and serves them to a PropertyGrid through
 * ICustomTypeDescriptor, which returns the same collection for any attribute filter and names the
 * bag as owner of every property. Lookups by insensitive name scan the collection in order and
 * take the first descriptor whose InsensitiveName is equal by ==, so the match is exact. Get, set
 * and parse-from-string calls then go through that descriptor with the bag as the component. The
 * copy constructor clones each descriptor, so a copy shares no descriptor objects with the
 * original.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A page of properties: CyPropDescriptors that hold their own values, found by their
    /// insensitive names. A PropertyGrid shows the bag through ICustomTypeDescriptor.
    /// </summary>
    public class CyPropBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// Filled only by AddProp and the copy constructor; nothing here removes entries.
        /// </summary>
        private readonly PropertyDescriptorCollection m_properties;
        private readonly string m_insensitiveName;
        private string m_localizedName;

        public CyPropBag(string localizedName, string insensitiveName)
        {
            m_localizedName = localizedName;
            m_insensitiveName = insensitiveName;
            // A collection built from a null array starts empty and is not read-only, so Add works
            // on it.
            m_properties = new PropertyDescriptorCollection(null);
        }

        /// <summary>
        /// Copy constructor: the copy gets clones of the descriptors (and so of their values).
        /// </summary>
        public CyPropBag(CyPropBag orig)
            : this(orig.m_localizedName, orig.m_insensitiveName)
        {
            // This runs after this(...) has created the empty collection that the clones are added
            // to.
            foreach (CyPropDescriptor pd in orig.m_properties)
            {
                m_properties.Add(pd.Clone());
            }
        }

        /// <summary>
        /// This is virtual, and ToString, GetClassName and GetComponentName all read it, so an
        /// override changes every place the bag's name is shown.
        /// </summary>
        public virtual string LocalizedName
        {
            get { return m_localizedName; }
            set { m_localizedName = value; }
        }

        public string InsensitiveName
        {
            get { return m_insensitiveName; }
        }

        /// <summary>
        /// The grid that shows this bag, if any; refreshed by owners after they change values.
        /// </summary>
        public PropertyGrid ActiveGrid { get; set; }

        public PropertyDescriptorCollection Properties
        {
            get { return m_properties; }
        }

        /// <summary>
        /// This is virtual so that a subclass can return a copy of its own type.
        /// </summary>
        public virtual CyPropBag Clone()
        {
            return new CyPropBag(this);
        }

        public void AddProp(CyPropDescriptor pd)
        {
            // Duplicate names are not checked; a later descriptor with the same name is never
            // found, because FindProp returns the first match.
            m_properties.Add(pd);
        }

        /// <summary>
        /// This is a linear scan that returns null when no name matches. The public getters and
        /// setters turn that null into false or an error.
        /// </summary>
        private CyPropDescriptor FindProp(string insensitiveName)
        {
            foreach (CyPropDescriptor pd in m_properties)
            {
                if (pd.InsensitiveName == insensitiveName)
                {
                    return pd;
                }
            }
            return null;
        }

        public bool GetPropertyObject(string insensitiveName, out object value)
        {
            CyPropDescriptor pd = FindProp(insensitiveName);
            if (pd == null)
            {
                value = null;
                return false;
            }
            // The descriptor is asked for its value with the bag passed as the component.
            value = pd.GetValue(this);
            return true;
        }

        public bool GetPropertyAsString(string insensitiveName, out string value)
        {
            CyPropDescriptor pd = FindProp(insensitiveName);
            if (pd == null)
            {
                // A missing name leaves value as an empty string, not null.
                value = string.Empty;
                return false;
            }
            // The returned flag comes from the descriptor, so it can be false even for a property
            // that was found.
            return pd.GetValueAsString(out value);
        }

        public bool SetPropertyValue(string insensitiveName, object value)
        {
            CyPropDescriptor pd = FindProp(insensitiveName);
            if (pd == null)
            {
                return false;
            }
            // Unlike SetPropertyValueFromString, no validation is done here; true only means the
            // name was found.
            pd.SetValue(this, value);
            return true;
        }

        /// <summary>
        /// Parses and validates the text through the property's converter before setting it.
        /// </summary>
        public CyErr SetPropertyValueFromString(string insensitiveName, string value, bool deserializedData)
        {
            CyPropDescriptor pd = FindProp(insensitiveName);
            if (pd == null)
            {
                // The error names both the property and this page's insensitive name.
                return new CyErr("No property '{0}' on page '{1}'.", insensitiveName, m_insensitiveName);
            }
            return pd.SetValueFromString(value, deserializedData);
        }

        /// <summary>
        /// Whether every property's value passes its validator; msg tells the first that does
        /// not.
        /// </summary>
        public bool PropertiesValid(out string msg)
        {
            foreach (CyPropDescriptor pd in m_properties)
            {
                // Stops at the first invalid property in collection order, so msg describes only
                // that one.
                if (!pd.ValidateValue(pd, pd.GetValue(this), out msg))
                {
                    return false;
                }
            }
            // An empty bag, like one where every property passes, reports valid with msg null.
            msg = null;
            return true;
        }

        public bool HaveAnyValuesChanged()
        {
            foreach (CyPropDescriptor pd in m_properties)
            {
                // Stops at the first changed descriptor; an empty bag reports no change.
                if (pd.ValueChanged())
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return LocalizedName;
        }

        #region ICustomTypeDescriptor
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Passing true makes TypeDescriptor read the bag's own type information without coming
            // back through this ICustomTypeDescriptor, which would recurse.
            return TypeDescriptor.GetAttributes(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            // The class name and the component name are both the localized name.
            return LocalizedName;
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return LocalizedName;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return null;
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            // No events are exposed through the descriptor.
            return EventDescriptorCollection.Empty;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return EventDescriptorCollection.Empty;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Every descriptor is returned, with no filtering.
            return m_properties;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored and every property is returned.
            return m_properties;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // This is why a descriptor's GetValue and SetValue receive the bag as their component.
            return this;
        }
        #endregion
    }
}
