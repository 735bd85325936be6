using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for the RSSI of its last received packet. No payload.
    /// Answered by EvtGetRssiRsp (0x0409).
    /// </summary>
    [BelmeRixDongleCmd("FC09")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetRssi : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetRssi()
            : base("CMD_GET_RSSI", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetRssi obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetRssi();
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
