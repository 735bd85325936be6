using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its device id. No payload.
    /// Answered by EvtGetDeviceIdRsp (0x040D).
    /// </summary>
    [BelmeRixDongleCmd("FC0C")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetDeviceId : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetDeviceId()
            : base("CMD_GET_DEVICE_ID", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetDeviceId obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetDeviceId();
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
