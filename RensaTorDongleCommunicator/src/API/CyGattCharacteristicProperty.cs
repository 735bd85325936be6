/*
 * Byte flags with one member per GATT characteristic property bit. Notify, Indicate and
 * WRITE_NO_RSP are aliases, so ToString on those values may return either name.
 */
using System;
namespace RensaTor.DongleCommunicator.API
{
    [Flags]
    public enum CyGattCharacteristicProperty : byte
    {
        NONE = 0,
        BROADCAST = 0x01,
        READ = 0x02,
        WRITE_WITHOUT_RESPONSE = 0x04,
        WRITE = 0x08,
        NOTIFY = 0x10,
        INDICATE = 0x20,
        AUTHENTICATED_SIGNED_WRITES = 0x40,
        EXTENDED_PROPERTIES = 0x80,
        Notify = NOTIFY,
        Indicate = INDICATE,
        WRITE_NO_RSP = WRITE_WITHOUT_RESPONSE,
    }
}
