using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for the GAP roles it supports. No payload.
    /// Answered by EvtGetSupportedGapRolesRsp (0x0405).
    /// </summary>
    [BelmeRixDongleCmd("FC05")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetSupportedGapRoles : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetSupportedGapRoles()
            : base("CMD_GET_SUPPORTED_GAP_ROLES", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetSupportedGapRoles obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetSupportedGapRoles();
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
