/*
 * Byte pairing option flags; None and KeyPressOption are aliases, and both options set together
 * give 0x03.
 */
using System;
namespace RensaTor.DongleCommunicator.API
{
    [Flags]
    public enum CyPairingProperties : byte
    {
        NONE = 0,
        USE_MITM = 0x01,
        USE_KEYPRESS_NOTIFICATION = 0x02,
        None = NONE,
        KeyPressOption = USE_KEYPRESS_NOTIFICATION,
    }
}
