/*
 * Represents the L2CAP request for CBFC limits, which carries no payload fields. Unlike the
 * attributed commands beside it, this class has no dongle-command or timeout attribute.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using RensaTor.Common.Datatypes;

    public class BelmeRixCmdCbfcGetL2CapLimits : BelmeRixProtocolCmdBase
    {        
        public BelmeRixCmdCbfcGetL2CapLimits()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_GET_L2CAP_LIMITS_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Reads nothing and leaves index unchanged. It only builds an instance, so it reports
        /// success unless construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcGetL2CapLimits obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcGetL2CapLimits();

                status = true;
            }
            catch (Exception)
            {
                status = false;
            }
            finally
            {
                if (!status)
                {
                    obj = null;
                }
            }

            return status;
        }
    }
}
