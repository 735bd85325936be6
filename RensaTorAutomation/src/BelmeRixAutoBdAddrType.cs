/*
 * Defines byte values 0 to 3 for device address types, each with several alias names that share
 * its value.
 */
namespace RensaTor.Automation
{
    /// <summary>
    /// Backed by byte, with only 0 and 1 named.
    /// </summary>
    public enum BelmeRixAutoBdAddrType : byte
    {
        PUBLIC_ADDRESS  = 0,
        RANDOM_ADDRESS  = 1,
        /// <summary>
        /// Any byte can be cast to this enum, but only 0 through 3 match a named member.
        /// </summary>
        PUBLIC_ID       = 2,
        RANDOM_STATIC_ID = 3,
        /// <summary>
        /// From here on, each alias adds no new value and equals one of the four members above, so
        /// switching on any of these names gives the same byte, and ToString on a shared value may
        /// return any of its names.
        /// </summary>
        PUBLIC = PUBLIC_ADDRESS,
        Public = PUBLIC_ADDRESS,
        PublicAddress = PUBLIC_ADDRESS,
        PUBLIC_ADDR = PUBLIC_ADDRESS,
        BD_PUBLIC_ADDRESS = PUBLIC_ADDRESS,
        BELMERIX_BD_ADDR_TYPE_PUBLIC = PUBLIC_ADDRESS,
        BELMERIX_AUTO_BD_ADDR_PUBLIC = PUBLIC_ADDRESS,
        RANDOM = RANDOM_ADDRESS,
        Random = RANDOM_ADDRESS,
        RandomAddress = RANDOM_ADDRESS,
        RANDOM_ADDR = RANDOM_ADDRESS,
        BD_RANDOM_ADDRESS = RANDOM_ADDRESS,
        BELMERIX_BD_ADDR_TYPE_RANDOM = RANDOM_ADDRESS,
        BELMERIX_AUTO_BD_ADDR_RANDOM = RANDOM_ADDRESS,
        BD_PUBLIC_ID_ADDRESS = PUBLIC_ID,
        BELMERIX_BD_ADDR_TYPE_PUBLIC_ID = PUBLIC_ID,
        BD_RANDOM_STATIC_ID_ADDRESS = RANDOM_STATIC_ID,
        BELMERIX_BD_ADDR_TYPE_RANDOM_STATIC_ID = RANDOM_STATIC_ID
    }
}
