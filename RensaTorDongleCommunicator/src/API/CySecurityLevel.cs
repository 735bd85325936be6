/*
 * Security levels that use int as the underlying type, unlike the byte-based enums beside them.
 * The values form two groups: 0x10 to 0x13 for the encryption levels and 0x21 to 0x22 for the
 * data-signing levels.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CySecurityLevel
    {
        NO_SECURITY                                         = 0x10,
        UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION             = 0x11,
        AUTHENTICATED_PAIRING_WITH_ENCRYPTION               = 0x12,
        AUTHENTICATED_LE_SECURE_CONNECTION_PAIRING_WITH_ENCRYPTION = 0x13,
        UNAUTHENTICATED_PAIRING_WITH_DATA_SIGNING           = 0x21,
        AUTHENTICATED_PAIRING_WITH_DATA_SIGNING             = 0x22
    }
}
