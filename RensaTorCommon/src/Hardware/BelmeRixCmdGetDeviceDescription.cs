using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for its manufacturer and product strings. No payload.
    /// Answered by EvtGetDeviceDescriptionRsp (0x040A).
    /// </summary>
    [BelmeRixDongleCmd("FC0A")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetDeviceDescription : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetDeviceDescription()
            : base("CMD_GET_DEVICE_DESCRIPTION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetDeviceDescription obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetDeviceDescription();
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
