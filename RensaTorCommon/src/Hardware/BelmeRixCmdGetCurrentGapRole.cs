using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its current GAP role. No payload.
    /// Answered by EvtGetCurrentGapRoleRsp (0x0406).
    /// </summary>
    [BelmeRixDongleCmd("FC06")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetCurrentGapRole : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetCurrentGapRole()
            : base("CMD_GET_CURRENT_GAP_ROLE", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetCurrentGapRole obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetCurrentGapRole();
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
        }
    }
}
