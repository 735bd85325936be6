using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the keys the local device hands out when bonding. No payload.
    /// Answered by EvtGetLocalDeviceSecurityKeysRsp (0x069E).
    /// </summary>
    [BelmeRixDongleCmd("FEA1")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetLocalDeviceSecurityKeys : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetLocalDeviceSecurityKeys()
            : base("CMD_GET_LOCAL_DEVICE_SECURITY_KEYS", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetLocalDeviceSecurityKeys obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetLocalDeviceSecurityKeys();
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
