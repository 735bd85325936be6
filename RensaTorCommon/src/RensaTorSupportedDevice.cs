/*
 * Mirrors the device filter document for XmlSerializer, which builds the tree through the public
 * setters and writes it back through the getters. The root holds repeated Device elements. Each
 * device carries a Name attribute, a Description child, a Filters list of key/value matches, a
 * Channels list of typed settings, and Firmware entries with version bounds and a disk file. The
 * attributes mark which members are XML attributes, element lists with or without a wrapper
 * element, or text content. Specified flags tell an absent optional attribute from a zero or false
 * one.
 */
namespace RensaTor.Common
{
    using System.Xml.Serialization;

    /// <summary>
    /// The device filter file (conf/rensator_device_filter.xml): the dongles the tool talks to.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("RensaTorSupportedDevices", Namespace="", IsNullable=false)]
    public class RensaTorSupportedDeviceCollection
    {
        private RensaTorSupportedDevice[] itemsField;

        /// <summary>
        /// XmlElement on the array makes each item a Device element directly under the root, with
        /// no wrapping list element; document order is kept in the array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public RensaTorSupportedDevice[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    /// <summary>
    /// One kind of dongle: the kit it belongs to, the port properties that pick it out, the
    /// settings of its channel and the firmware the kit ships for it.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorSupportedDevice
    {
        private string nameField;

        private string descriptionField;

        private RensaTorKeyValue[] filtersField;

        private RensaTorSupportedDeviceChannel[] channelsField;

        private RensaTorFirmware[] firmwareField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// Having no attribute, Description is read from and written to a child element named after
        /// the property.
        /// </summary>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <summary>
        /// XmlArrayItem gives a wrapping Filters element with one Filter element per item, e.g.
        /// &lt;Filters&gt;&lt;Filter Key="A" Value="1"/&gt;&lt;/Filters&gt;. IsNullable=false means
        /// a null entry is not written as an xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Filter", IsNullable=false)]
        public RensaTorKeyValue[] Filters
        {
            get
            {
                return this.filtersField;
            }
            set
            {
                this.filtersField = value;
            }
        }

        /// <summary>
        /// Same wrapped shape as Filters: a Channels element holding Channel elements, each with
        /// its Type attribute and its settings.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Channel", IsNullable=false)]
        public RensaTorSupportedDeviceChannel[] Channels
        {
            get
            {
                return this.channelsField;
            }
            set
            {
                this.channelsField = value;
            }
        }

        /// <summary>
        /// Unlike Filters and Channels, firmware entries have no wrapper: each is a Firmware
        /// element directly inside Device.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Firmware")]
        public RensaTorFirmware[] Firmware
        {
            get
            {
                return this.firmwareField;
            }
            set
            {
                this.firmwareField = value;
            }
        }
    }

    /// <summary>
    /// A key and a value: a port property to match, or a channel setting.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorKeyValue
    {
        private string keyField;

        private string valueField;

        /// <summary>
        /// Key and Value are both attributes of the same element, so one entry is a single element
        /// such as &lt;Setting Key="A" Value="1"/&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// The settings of one channel type of a dongle.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorSupportedDeviceChannel
    {
        private string typeField;

        private RensaTorKeyValue[] settingField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <summary>
        /// Settings sit as repeated Setting elements directly inside Channel, with no wrapper, each
        /// one a key/value pair.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Setting")]
        public RensaTorKeyValue[] Setting
        {
            get
            {
                return this.settingField;
            }
            set
            {
                this.settingField = value;
            }
        }
    }

    /// <summary>
    /// The firmware the kit ships for a dongle with the given device id: its minimum and
    /// recommended versions, and the file on disk.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorFirmware
    {
        private uint deviceIdField;

        private bool deviceIdFieldSpecified;

        private RensaTorFirmwareVersion versionField;

        private RensaTorFirmwareDisk diskField;

        /// <summary>
        /// Read as an unsigned 32-bit attribute; text that is not a decimal number in that range
        /// makes deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint DeviceId
        {
            get
            {
                return this.deviceIdField;
            }
            set
            {
                this.deviceIdField = value;
            }
        }

        /// <summary>
        /// XmlSerializer sets this true only when the DeviceId attribute was present, and writes
        /// DeviceId only while it is true. With the attribute absent DeviceId stays 0, so this flag
        /// is what tells a missing id from id 0. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeviceIdSpecified
        {
            get
            {
                return this.deviceIdFieldSpecified;
            }
            set
            {
                this.deviceIdFieldSpecified = value;
            }
        }

        /// <summary>
        /// A Version child element whose bounds stay strings here; nothing in these classes parses
        /// or compares them.
        /// </summary>
        public RensaTorFirmwareVersion Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        public RensaTorFirmwareDisk Disk
        {
            get
            {
                return this.diskField;
            }
            set
            {
                this.diskField = value;
            }
        }
    }

    /// <summary>
    /// The Version element: two attributes holding the minimum and recommended firmware versions as
    /// plain text.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorFirmwareVersion
    {
        private string minimumField;

        private string recommendedField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Minimum
        {
            get
            {
                return this.minimumField;
            }
            set
            {
                this.minimumField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Recommended
        {
            get
            {
                return this.recommendedField;
            }
            set
            {
                this.recommendedField = value;
            }
        }
    }

    /// <summary>
    /// The firmware file, relative to the install location, and whether it is there.
    /// </summary>
    [System.SerializableAttribute()]
    public class RensaTorFirmwareDisk
    {
        private bool availableField;

        private bool availableFieldSpecified;

        private string valueField;

        /// <summary>
        /// Optional attribute: when it is missing, Available reads false and AvailableSpecified
        /// stays false, so only the flag separates "absent" from "false".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Available
        {
            get
            {
                return this.availableField;
            }
            set
            {
                this.availableField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableSpecified
        {
            get
            {
                return this.availableFieldSpecified;
            }
            set
            {
                this.availableFieldSpecified = value;
            }
        }

        /// <summary>
        /// XmlText makes the element's text content the file path, e.g. &lt;Disk
        /// Available="true"&gt;fw.bin&lt;/Disk&gt; gives Value "fw.bin" with Available and
        /// AvailableSpecified both true.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
