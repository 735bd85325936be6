/*
 * Byte switch for duplicate filtering during a scan: 0 turns it off and 1 turns it on.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyScanDuplicateFilterPolicy : byte
    {
        DISABLE_DUPLICATE_FILTERING = 0,
        ENABLE_DUPLICATE_FILTERING = 1,
    }
}
