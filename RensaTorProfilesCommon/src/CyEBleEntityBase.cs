/*
 * Shared enums for BLE object kinds, UUID byte lengths, GATT and GAP roles and characteristic
 * property bits, plus an interface exposing name, uuid and type strings.
 */
#region using

using System.Xml.Serialization;

#endregion

namespace RensaTor.Profiles.Common
{
    #region Enums
    public enum CyEBleOblectType
    {
        PROFILE,
        SERVICE,
        CHARACTERISTIC,
        DESCRIPTOR,
        /// <summary>
        /// These aliases reuse the CHARACTERISTIC and DESCRIPTOR values, so one number maps to two
        /// names.
        /// </summary>
        E_BLE_OBJECT_TYPE_CHARACTERISTIC = CHARACTERISTIC,
        E_BLE_OBJECT_TYPE_DESCRIPTOR = DESCRIPTOR
    }

    public enum CyEUuidLength
    {
        /// <summary>
        /// Values are byte counts: 16 bits is 2 bytes.
        /// </summary>
        BIT_16 = 2,
        BIT_32 = 4,
        BIT_128 = 16
    }

    public enum CyEGattRole
    {
        SERVER = 0x1,
        CLIENT = 0x2,
        /// <summary>
        /// Equals SERVER | CLIENT (1 | 2 = 3).
        /// </summary>
        CLIENT_SERVER = 0x3,
        NONE = 0x0
    }

    public enum CyEGapRole
    {
        PERIPHERAL = 1,
        CENTRAL = 2,
        PERIPHERAL_AND_CENTRAL = 3,
        BROADCASTER = 4,
        OBSERVER = 8
    }

    public enum CyECharacteristicProperties
    {
        /// <summary>
        /// Each value is a separate bit, so READ | NOTIFY gives 18.
        /// </summary>
        BROADCAST = 1,
        READ = 2,
        WRITE_WITHOUT_RESPONSE = 4,
        WRITE = 8,
        NOTIFY = 16,
        INDICATE = 32,
        AUTHENTICATED_SIGNED_WRITES = 64,
        EXTENDED_PROPERTIES = 128,
        RELIABLE_WRITE = 256,
        WRITABLE_AUXILIARIES = 512
    }
    #endregion Enums

    public interface ICyBaseBleObject
    {
        string name { get; set; }
        string uuid { get; set; }
        string type { get; set; }

    }
}
