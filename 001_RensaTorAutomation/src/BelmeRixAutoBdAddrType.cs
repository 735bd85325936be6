namespace RensaTor.Automation
{
    /// <summary>
    /// Backed by byte, with only 0 and 1 named.
    /// </summary>
    public enum BelmeRixAutoBdAddrType : byte
    {
        PUBLIC_ADDRESS  = 0,
        RANDOM_ADDRESS  = 1
    }
}
