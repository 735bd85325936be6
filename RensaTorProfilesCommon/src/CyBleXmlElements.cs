using System.Xml.Serialization;

namespace RensaTor.Profiles.Common
{
    #region classes

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Profile", Namespace = "", IsNullable = false)]
    public class CyProfile : ICyBaseBleObject
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Role")]
        public CyProfileRole[] Role { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Role", Namespace = "", IsNullable = false)]
    public class CyProfileRole
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Service")]
        public CyService[] Service { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Service", Namespace = "", IsNullable = false)]
    public class CyService : ICyBaseBleObject
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Characteristic", Namespace = "", IsNullable = false)]
    public class CyCharacteristic : ICyBaseBleObject
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Field", IsNullable = false)]
        public CyField[] Value { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Descriptor", Namespace = "", IsNullable = false)]
    public class CyDescriptor : ICyBaseBleObject
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Field", IsNullable = false)]
        public CyField[] Value { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Field")]
    public class CyField
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Enumerations", typeof(CyEnumerationWithReserved))]
        [System.Xml.Serialization.XmlElementAttribute("Format", typeof(CyEFormats))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CyEItemsChoiceType[] ItemsElementName { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Enumerations")]
    public class CyEnumerationWithReserved
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Enumeration")]
        public CyEnumeration[] Enumeration { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Enumeration")]
    public class CyEnumeration
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value { get; set; }
    }
    #endregion classes
}
