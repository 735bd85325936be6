/*
 * Uint dongle identifier; UNKNOWN = 0 is also the default, so an unset value reads as UNKNOWN.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyDongleID : uint
    {
        UNKNOWN = 0,
        DONGLE_BLE_VERSION_4_1 = 1,
        DONGLE_BLE_VERSION_4_2 = 2,
    }
}
