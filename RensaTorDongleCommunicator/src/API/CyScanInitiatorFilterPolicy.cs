/*
 * Byte scan filter policy with values 0 to 3. It has no Flags attribute, so 0x03 is a member in
 * its own right even though it equals 0x01 | 0x02.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyScanInitiatorFilterPolicy : byte
    {
        ACCEPT_ALL_ADV                          = 0,
        ACCEPT_ADV_FROM_WHITELIST               = 0x01,
        ACCEPT_DIRECTED_RPA_ADV                 = 0x02,
        ACCEPT_WHITELIST_DIRECTED_RPA_ADV       = 0x03,
    }
}
