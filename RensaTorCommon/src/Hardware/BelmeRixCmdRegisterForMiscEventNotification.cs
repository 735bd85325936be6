using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Listens for misc event notifications (0x0404); nothing is sent to the dongle.
    /// </summary>
    public class BelmeRixCmdRegisterForMiscEventNotification : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdRegisterForMiscEventNotification()
            : base("CMD_REGISTER_FOR_MISC_EVENT_NOTIFICATION", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForMiscEventNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRegisterForMiscEventNotification();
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
