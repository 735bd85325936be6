/*
 * Bit flags that say which key material each side of pairing shares. The low nibble holds the
 * initiator's bits and the high nibble holds the responder's, and bits 0x08 and 0x80 are left
 * unused. IBelmeRixSecurityMgr.GenerateAuthenticationKeys takes a value of this type.
 */
using System;
namespace RensaTor.DongleCommunicator.API
{
    [Flags]
    public enum CyAuthenticationKeyFlags : byte
    {
        NONE = 0,
        INITIATOR_SHARES_ENCRYPTION_INFORMATION = 0x01,
        INITIATOR_SHARES_IDENTITY_INFORMATION	= 0x02,
        INITIATOR_SHARES_SIGNATURE_KEY          = 0x04,
        RESPONDER_SHARES_ENCRYPTION_INFORMATION	= 0x10,
        RESPONDER_SHARES_IDENTITY_INFORMATION	= 0x20,
        RESPONDER_SHARES_SIGNATURE_KEY          = 0x40,
        INITIATOR_SHARE_ALL                     = INITIATOR_SHARES_ENCRYPTION_INFORMATION |  INITIATOR_SHARES_IDENTITY_INFORMATION |
                                                  INITIATOR_SHARES_SIGNATURE_KEY,
        RESPONDER_SHARE_ALL                     = RESPONDER_SHARES_ENCRYPTION_INFORMATION |  RESPONDER_SHARES_IDENTITY_INFORMATION |
                                                  RESPONDER_SHARES_SIGNATURE_KEY,
        /// <summary>
        /// SHARE_ALL works out to 0x07 | 0x70 = 0x77.
        /// </summary>
        SHARE_ALL                               = INITIATOR_SHARE_ALL | RESPONDER_SHARE_ALL

    }
}
