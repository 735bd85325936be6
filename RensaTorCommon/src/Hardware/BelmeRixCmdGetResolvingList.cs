using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the resolving list. No payload.
    /// Answered by EvtGetResolvingListRsp (0x06A0).
    /// </summary>
    [BelmeRixDongleCmd("FEA7")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetResolvingList : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetResolvingList()
            : base("CMD_GET_RESOLVING_LIST", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetResolvingList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetResolvingList();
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
