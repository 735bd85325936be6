using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Checks a value for a property; false with a message when the value is not allowed.
    /// </summary>
    public delegate bool CyPropValidator(PropertyDescriptor pd, object value, out string msg);

    /// <summary>
    /// Raised by a CyPropDescriptor when its value is set.
    /// </summary>
    public delegate void CyPropChangedEvent(CyPropDescriptor pd, object newValue, object oldValue);

    /// <summary>
    /// A property descriptor that can check a value before it is taken.
    /// </summary>
    public interface ICyPropDescriptorValidate
    {
        bool ValidateValue(PropertyDescriptor pd, object value, out string msg);
    }

    /// <summary>
    /// How a property is stored.
    /// </summary>
    public enum CySerializationMode
    {
        STANDARD,
        ComponentModel,
    }

    /// <summary>
    /// The context a CyPropDescriptor hands to its converter: the descriptor itself, so the
    /// converter can validate converted values with it.
    /// </summary>
    public class CyTypeDescriptorContext : ITypeDescriptorContext
    {
        private readonly CyPropDescriptor m_descriptor;

        public CyTypeDescriptorContext(CyPropDescriptor descriptor)
        {
            m_descriptor = descriptor;
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return m_descriptor; }
        }

        public IContainer Container
        {
            get { return null; }
        }

        public object Instance
        {
            get { return null; }
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }

        public object GetService(Type serviceType)
        {
            return null;
        }
    }

    /// <summary>
    /// Reading and writing of the XML element that an IXmlSerializable class of the application
    /// writes for itself: an element named after the type with a version attribute.
    /// </summary>
    public static class CyXmlSerializableTools
    {
        const string VERSION_ATTRIBUTE = "version";

        public static void WriteTypeStartElement(XmlWriter writer, Type type, int version)
        {
            writer.WriteStartElement(type.Name);
            writer.WriteAttributeString(VERSION_ATTRIBUTE, version.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// True when the reader stands on the type's element with a version; the reader then
        /// stays on the element so that its attributes can be read.
        /// </summary>
        public static bool ReadTypeStartElement(XmlReader reader, Type type, out string name, out int version)
        {
            reader.MoveToContent();
            name = type.Name;
            version = 0;
            if (reader.NodeType != XmlNodeType.Element || reader.LocalName != name)
            {
                return false;
            }
            return int.TryParse(reader.GetAttribute(VERSION_ATTRIBUTE), NumberStyles.Integer, CultureInfo.InvariantCulture, out version);
        }

        /// <summary>
        /// Moves past the named element (its start element, or its end element after its
        /// content was read); any other node is an error.
        /// </summary>
        public static void CheckEndElement(XmlReader reader, string name)
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == name)
            {
                reader.Skip();
                return;
            }
            if (reader.NodeType != XmlNodeType.EndElement || reader.LocalName != name)
            {
                throw new CySerializationException(string.Format("Expecting the end of element '{0}', found '{1}'.", name, reader.Name));
            }
            reader.ReadEndElement();
        }

        public static void ReadToContent(XmlReader reader)
        {
            reader.MoveToContent();
        }
    }

    /// <summary>
    /// A stored element has a version that its class does not read.
    /// </summary>
    public class CyXmlUnknownVersion : CySerializationException
    {
        public CyXmlUnknownVersion(string typeName, int version, int depth)
            : base(string.Format("Unknown version {1} of '{0}' at depth {2}.", typeName, version, depth))
        {
        }
    }
}
