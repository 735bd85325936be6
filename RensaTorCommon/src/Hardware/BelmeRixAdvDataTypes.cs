/*
 * Lists the type bytes of advertising data structures, the bits of the Flags structure and the LE
 * Role values, each with its display text in a Description attribute. The first two enums are
 * byte-backed, so each value fits one byte on the wire; the role enum keeps the default int
 * backing. The member names and numbers are the code; the readable names live only in the
 * attributes, so anything that shows them has to read the attributes through reflection.
 */
using System.ComponentModel;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Type byte of an advertising data structure (the Bluetooth assigned numbers).
    /// </summary>
    public enum BelmeRixADType : byte
    {
        /// <summary>
        /// A byte read from advertising data can be cast to this enum even when no member has its
        /// number, such as 0x0F or 0x13; that value then has no name and no Description.
        /// </summary>
        [Description("Flags")]
        FLAGS = 0x01,
        [Description("Incomplete List of 16-bit Service UUIDs")]
        INCOMPLETE_LIST_OF_16BIT_SERVICE_UUIDS = 0x02,
        [Description("Complete List of 16-bit Service UUIDs")]
        COMPLETE_LIST_OF_16BIT_SERVICE_UUIDS = 0x03,
        [Description("Incomplete List of 32-bit Service UUIDs")]
        INCOMPLETE_LIST_OF_32BIT_SERVICE_UUIDS = 0x04,
        [Description("Complete List of 32-bit Service UUIDs")]
        COMPLETE_LIST_OF_32BIT_SERVICE_UUIDS = 0x05,
        [Description("Incomplete List of 128-bit Service UUIDs")]
        INCOMPLETE_LIST_OF_128BIT_SERVICE_UUIDS = 0x06,
        [Description("Complete List of 128-bit Service UUIDs")]
        COMPLETE_LIST_OF_128BIT_SERVICE_UUIDS = 0x07,
        [Description("Shortened Local Name")]
        SHORTEN_DEVICE_NAME = 0x08,
        [Description("Complete Local Name")]
        DEVICE_NAME_COMPLETE = 0x09,
        [Description("Tx Power Level")]
        TX_POWER_LEVEL = 0x0A,
        [Description("Extended Name")]
        EXTENDED_NAME = 0x0B,
        [Description("Human Interface Device")]
        HUMAN_INTERFACE_DEVICE = 0x0C,
        [Description("Class of Device")]
        CLASS_OF_DEVICE = 0x0D,
        [Description("Pairing Out of Band Data")]
        PAIRING_OUT_OF_BAND_FLAGS = 0x0E,
        [Description("Security Manager TK Value")]
        SECURITY_MANAGER_TK_VALUE = 0x10,
        [Description("Security Manager Out of Band Flags")]
        SECURITY_MANAGER_OUT_OF_BAND_FLAGS = 0x11,
        [Description("Slave Connection Interval Range")]
        SLAVE_CONNECTION_INTERVAL = 0x12,
        [Description("List of 16-bit Service Solicitation UUIDs")]
        LIST_OF_16BIT_SERVICE_UUIDS_SOLICITATION = 0x14,
        [Description("List of 128-bit Service Solicitation UUIDs")]
        LIST_OF_128BIT_SERVICE_UUIDS_SOLICITATION = 0x15,
        [Description("Service Data - 16-bit UUID")]
        SERVICE_DATA_16BIT_UUID = 0x16,
        [Description("Public Target Address")]
        DEVICE_ADDRESS = 0x17,
        [Description("Random Target Address")]
        DEVICE_ADDRESS_TYPE = 0x18,
        [Description("Appearance")]
        APPEARANCE = 0x19,
        [Description("Advertising Interval")]
        ADVERTISING_INTERVAL = 0x1A,
        [Description("LE Bluetooth Device Address")]
        LINK_LAYER_ADDRESS = 0x1B,
        [Description("LE Role")]
        LE_ROLE = 0x1C,
        [Description("List of 32-bit Service Solicitation UUIDs")]
        LIST_OF_32BIT_SERVICE_UUIDS_SOLICITATION = 0x1F,
        [Description("Service Data - 32-bit UUID")]
        SERVICE_DATA_32BIT_UUID = 0x20,
        [Description("Service Data - 128-bit UUID")]
        SERVICE_DATA_128BIT_UUID = 0x21,
        [Description("URI")]
        URI = 0x24,
        [Description("LE Supported Features")]
        FEATURES = 0x27,
        [Description("Channel Map Update Indication")]
        CHANNEL_MAP_UPDATE_INDICATION = 0x28,
        [Description("3D Information Data")]
        INFORMATION_DATA_3D = 0x3D,
        [Description("Manufacturer Specific Data")]
        MANUFACTURER_SPECIFIC_DATA = 0xFF,

        /// <summary>
        /// A second name for 0x08, not a new value. Enum.ToString and Enum.GetName on 0x08 may
        /// return either name, and this alias's field has no Description attribute, so reflection
        /// on it finds no display text.
        /// </summary>
        DEVICE_NAME_SHORT = SHORTEN_DEVICE_NAME
    }

    /// <summary>
    /// Bits of the Flags advertising data structure.
    /// </summary>
    [System.Flags]
    public enum BelmeRixFlagType : byte
    {
        /// <summary>
        /// Bits combine with OR: a Flags byte of 0x06 holds LE_GENERAL_DISCOVERABLE_MODE (0x02) and
        /// BR_EDR_NOT_SUPPORTED (0x04). Bits 0x20 to 0x80 have no member, so a value with any of
        /// them set prints as a plain number in ToString.
        /// </summary>
        [Description("LE Limited Discoverable Mode")]
        LE_LIMITED_DISCOVERABLE_MODE = 0x01,
        [Description("LE General Discoverable Mode")]
        LE_GENERAL_DISCOVERABLE_MODE = 0x02,
        [Description("BR/EDR Not Supported")]
        BR_EDR_NOT_SUPPORTED = 0x04,
        [Description("Simultaneous LE and BR/EDR (Controller)")]
        SIMULTANEOUS_LE_BR_EDR_CONTROLLER = 0x08,
        [Description("Simultaneous LE and BR/EDR (Host)")]
        SIMULTANEOUS_LE_BR_EDR_HOST = 0x10
    }

    /// <summary>
    /// Value of the LE Role advertising data structure.
    /// </summary>
    public enum CyBLELERole
    {
        /// <summary>
        /// Only 0x00 to 0x03 are named. The two values that support both roles differ only in which
        /// role is preferred when a connection is set up.
        /// </summary>
        [Description("Only Peripheral Role supported")]
        PERIPHERAL_ONLY = 0x00,
        [Description("Only Central Role supported")]
        CENTRAL_ONLY = 0x01,
        [Description("Peripheral and Central Role supported, Peripheral Role preferred for connection establishment")]
        PERIPHERAL_PREFERRED = 0x02,
        [Description("Peripheral and Central Role supported, Central Role preferred for connection establishment")]
        CENTRAL_PREFERRED = 0x03
    }
}
