/*
 * Ushort L2CAP connection response codes. CONNECTION_SUCCESSFUL is implicitly 0 and SUCCESS is an
 * alias for it. The values 0x01 and 0x03 have no member, so casting them gives an unnamed value.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyL2CapConnectionResponseCode : ushort
    {
        CONNECTION_SUCCESSFUL,
        CONNECTION_REFUSED_PSM_NOT_SUPPORTED = 0x02,
        CONNECTION_REFUSED_NO_RESOURCE = 0x04,
        CONNECTION_REFUSED_INSUFFICIENT_AUTHENTICATION = 0x05,
        CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION = 0x06,
        CONNECTION_REFUSED_INSUFFICIENT_ENCRYPTION_KEY_SIZE = 0x07,
        SUCCESS = CONNECTION_SUCCESSFUL
    }
}
