using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the dongle for the GATT roles it supports. No payload.
    /// Answered by EvtGetSupportedGattRolesRsp (0x0407).
    /// </summary>
    [BelmeRixDongleCmd("FC07")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetSupportedGattRoles : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGetSupportedGattRoles()
            : base("CMD_GET_SUPPORTED_GATT_ROLES", "General")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetSupportedGattRoles obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetSupportedGattRoles();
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
