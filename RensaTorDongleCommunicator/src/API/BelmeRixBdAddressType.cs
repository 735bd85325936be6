namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum BelmeRixBdAddressType : byte
    {
        PUBLIC_ADDRESS = 0,
        RANDOM_ADDRESS = 1,
        /// <summary>
        /// Implicitly 2 and 3; inserting a member would shift these values.
        /// </summary>
        PUBLIC_ID_ADDRESS ,
        RANDOM_STATIC_ID_ADDRESS,
    }
}
