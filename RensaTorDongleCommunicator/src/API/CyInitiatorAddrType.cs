/*
 * Initiator address kinds numbered 0 to 3 from PUBLIC = 0 by declaration order, so reordering the
 * members changes their byte values.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyInitiatorAddrType : byte
    {                                                       
        PUBLIC = 0,
        RANDOM,
        RESOLVABLE_ADDRESS_OR_PUBLIC,
        RESOLVABLE_ADDRESS_OR_RANDOM
    }
}
