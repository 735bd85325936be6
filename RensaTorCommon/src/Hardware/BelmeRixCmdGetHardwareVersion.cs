using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its hardware version. No payload.
    /// Answered by EvtGetHardwareVersionRsp (0x040B).
    /// </summary>
    [BelmeRixDongleCmd("FC0B")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetHardwareVersion : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetHardwareVersion()
            : base("CMD_GET_HARDWARE_VERSION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetHardwareVersion obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetHardwareVersion();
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
