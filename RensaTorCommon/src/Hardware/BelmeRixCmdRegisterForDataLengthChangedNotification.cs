using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Listens for data length changes (0x0699); nothing is sent to the dongle.
    /// </summary>
    public class BelmeRixCmdRegisterForDataLengthChangedNotification : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdRegisterForDataLengthChangedNotification()
            : base("CMD_REGISTER_FOR_DATA_LENGTH_CHANGED_NOTIFICATION", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForDataLengthChangedNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRegisterForDataLengthChangedNotification();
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
