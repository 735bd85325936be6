using System.ComponentModel;

namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, may be reinterpret cast in the firmware.
    public enum CyPowerLevel : byte
    {
        /// <summary>
        /// Values start at 1 and rise with power through PWR_LEVEL_MAX = 9; zero is not a level.
        /// The Description text is meant for display and not for encoding.
        /// </summary>
        [Description("-18 dBm")]
        PWR_LEVEL_NEG_18_DBM = 1,
        [Description("-12 dBm")]
        PWR_LEVEL_NEG_12_DBM,
        [Description("-6 dBm")]
        PWR_LEVEL_NEG_6_DBM,
        [Description("-3 dBm")]
        PWR_LEVEL_NEG_3_DBM,
        [Description("-2 dBm")]
        PWR_LEVEL_NEG_2_DBM,
        [Description("-1 dBm")]
        PWR_LEVEL_NEG_1_DBM,
        [Description("0 dBm")]
        PWR_LEVEL_0_DBM,
        [Description("3 dBm")]
        PWR_LEVEL_3_DBM,
        [Description("Maximum")]
        PWR_LEVEL_MAX,
    }
}
