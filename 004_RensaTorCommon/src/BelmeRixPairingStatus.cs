namespace RensaTor.Common
{
    /// <summary>
    /// Outcome of a pairing procedure.
    /// </summary>
    public enum BelmeRixPairingStatus
    {
        NOT_PAIRED,
        SUCCESS,
        FAILED
    }

    /// <summary>
    /// Outcome of a bonding procedure.
    /// </summary>
    public enum BelmeRixBondingStatus
    {
        NOT_BONDED,
        SUCCESS,
        FAILED
    }
}
