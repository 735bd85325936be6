using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its current GATT role. No payload.
    /// Answered by EvtGetCurrentGattRoleRsp (0x0408).
    /// </summary>
    [BelmeRixDongleCmd("FC08")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetCurrentGattRole : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetCurrentGattRole()
            : base("CMD_GET_CURRENT_GATT_ROLE", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetCurrentGattRole obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetCurrentGattRole();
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
