using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for the version of its BLE stack. No payload.
    /// Answered by EvtGetBleStackVersionRsp (0x0403).
    /// </summary>
    [BelmeRixDongleCmd("FC03")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetBleStackVersion : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetBleStackVersion()
            : base("CMD_GET_BLE_STACK_VERSION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetBleStackVersion obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetBleStackVersion();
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
