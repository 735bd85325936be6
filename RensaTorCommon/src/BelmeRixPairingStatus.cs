namespace RensaTor.Common
{
    /// <summary>
    /// Outcome of pairing with a peer device; NONE until a pairing has finished.
    /// </summary>
    public enum BelmeRixPairingStatus
    {
        NONE,
        SUCCESS,
        FAILED,
    }

    /// <summary>
    /// Outcome of bonding with a peer device; NONE until a bonding has finished.
    /// </summary>
    public enum BelmeRixBondingStatus
    {
        NONE,
        SUCCESS,
        FAILED,
    }
}
