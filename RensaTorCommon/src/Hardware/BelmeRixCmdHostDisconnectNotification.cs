using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Tells the dongle that the host closes the channel. No payload, no response.
    /// </summary>
    [BelmeRixDongleCmd("FC12")]
    public class BelmeRixCmdHostDisconnectNotification : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdHostDisconnectNotification()
            : base("CMD_HOST_DISCONNECT_NOTIFICATION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdHostDisconnectNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdHostDisconnectNotification();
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
