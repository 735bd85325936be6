using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Starts the BLE stack of the dongle. No payload.
    /// </summary>
    [BelmeRixDongleCmd("FC0D")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdInitBleStack : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdInitBleStack()
            : base("CMD_INIT_BLE_STACK", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdInitBleStack obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdInitBleStack();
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
