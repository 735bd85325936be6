using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its firmware version. No payload.
    /// Answered by EvtGetFirmwareVersionRsp (0x0402).
    /// </summary>
    [BelmeRixDongleCmd("FC02")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetFirmwareVersion : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetFirmwareVersion()
            : base("CMD_GET_FIRMWARE_VERSION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetFirmwareVersion obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetFirmwareVersion();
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
