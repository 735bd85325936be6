/*
 * Expanded address kinds numbered 0 to 3 by declaration order; RESOLVABLE_RANDOM_BD_ADDR is an
 * alias that shares value 1.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyExpandedBdAddrType : byte
    {
        RANDOM_NON_RESOLVABLE,
        RANDOM_RESOLVABLE,
        PUBLIC,
        RANDOM_STATIC,
        RESOLVABLE_RANDOM_BD_ADDR = RANDOM_RESOLVABLE,
    }
}
