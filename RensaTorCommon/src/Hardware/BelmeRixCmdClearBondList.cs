using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Removes all bonded devices. No payload.
    /// </summary>
    [BelmeRixDongleCmd("FEAC")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdClearBondList : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdClearBondList()
            : base("CMD_CLEAR_BOND_LIST", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdClearBondList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdClearBondList();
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
