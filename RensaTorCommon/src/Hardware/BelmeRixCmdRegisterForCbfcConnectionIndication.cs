/*
 * Builds or parses the L2CAP request that registers for CBFC connection indications, whose sole
 * payload field is one connection handle. Create reads the handle at the shared buffer index, and
 * GetBytes writes it back out.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    /// <summary>
    /// Unlike the PSM and connection commands beside it, this class has no dongle-command or
    /// timeout attribute.
    /// </summary>
    public class BelmeRixCmdRegisterForCbfcConnectionIndication : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;

        /// <summary>
        /// Used by Create. The handle stays null until it is parsed.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcConnectionIndication()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_REGISTER_CBFC_CONNECTION_INDICATION_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        public BelmeRixCmdRegisterForCbfcConnectionIndication(BelmeRixWord connectionHandle)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_REGISTER_CBFC_CONNECTION_INDICATION_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_connectionHandle = connectionHandle;
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return this.m_connectionHandle;
            }
        }

        /// <summary>
        /// Reports false with obj null on a failed read or any caught exception. The finally block
        /// clears obj on every failing path, including the early return.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCbfcConnectionIndication obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCbfcConnectionIndication();

                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!status)
                {
                    return status;
                }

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

        /// <summary>
        /// The payload is only the connection handle's bytes, appended to an empty array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_connectionHandle.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
