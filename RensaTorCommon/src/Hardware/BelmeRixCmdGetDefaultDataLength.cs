using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the suggested and the supported data lengths. No payload.
    /// Answered by EvtGetDataLengthRsp (0x069D).
    /// </summary>
    [BelmeRixDongleCmd("FEA4")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetDefaultDataLength : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetDefaultDataLength()
            : base("CMD_GET_DEFAULT_DATA_LENGTH", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetDefaultDataLength obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetDefaultDataLength();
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
