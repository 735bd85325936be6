/*
 * Ushort L2CAP result codes whose values differ from the similarly named CyStatus entries, so
 * casting between the two types mismatches the names.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyL2CapResultCode : ushort
    {
        SUCCESS = 0,
        COMMAND_TIMEOUT = 0x2318,
        INCORRECT_SDU_LENGTH = 0x2347,
        NOT_ENOUGH_CREDITS = 0x2371,
        CREDIT_OVERFLOW = 0x2373,
        UNACCEPTABLE_CREDIT_VALUE = 0x2374,
    }
}
