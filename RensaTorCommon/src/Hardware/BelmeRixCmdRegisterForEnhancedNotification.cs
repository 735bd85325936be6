using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Listens for enhanced connection complete events (0x069B); nothing is sent to the dongle.
    /// </summary>
    public class BelmeRixCmdRegisterForEnhancedNotification : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdRegisterForEnhancedNotification()
            : base("CMD_REGISTER_FOR_ENHANCED_CONNECTION_COMPLETE_NOTIFICATION", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForEnhancedNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRegisterForEnhancedNotification();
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
