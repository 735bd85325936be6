namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    
    /* Supported PHY's */
    public enum CyPhyType : byte
    {
        /// <summary>
        /// The only defined PHY, value 0.
        /// </summary>
        PHY_1MBPS = 0,
    }
}
