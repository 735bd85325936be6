using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Empties the resolving list. No payload.
    /// </summary>
    [BelmeRixDongleCmd("FEAA")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdClearResolvingList : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdClearResolvingList()
            : base("CMD_CLEAR_RESOLVING_LIST", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdClearResolvingList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdClearResolvingList();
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
