using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for the tool versions its firmware needs. No payload.
    /// Answered by EvtGetSupportedToolVersionRsp (0x0401).
    /// </summary>
    [BelmeRixDongleCmd("FC01")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetSupportedToolVersion : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetSupportedToolVersion()
            : base("CMD_GET_SUPPORTED_TOOL_VERSION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetSupportedToolVersion obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetSupportedToolVersion();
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
