/*
 * Carries a CBFC flow-control credit command: a local CID word followed by a credit word. Create
 * reads the two in that order from a buffer position shared by reference. GetBytes appends them in
 * the same order, and both methods must agree on that order for parsed and built commands to match
 * byte for byte.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_FLOW_CONTROL_CREDIT)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdCbfcSendFlowControlCredit : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_localCID;
        
        private BelmeRixWord m_credit;

        /// <summary>
        /// Parsing-only constructor. Create sets both fields.
        /// </summary>
        private BelmeRixCmdCbfcSendFlowControlCredit()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_FLOW_CONTROL_CREDIT), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Stores both words as given. Neither may be null by the time GetBytes is called, because
        /// it calls GetBytes on each.
        /// </summary>
        public BelmeRixCmdCbfcSendFlowControlCredit(BelmeRixWord localCID, BelmeRixWord credit)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_FLOW_CONTROL_CREDIT), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_localCID = localCID;
            this.m_credit = credit;
        }

        public BelmeRixWord LocalCID
        {
            get
            {
                return this.m_localCID;
            }
        }

        public BelmeRixWord Credit
        {
            get
            {
                return this.m_credit;
            }
        }

        /// <summary>
        /// Returns at once on a failed read, and finally then clears obj. A caller therefore sees
        /// false with null, never a command missing its credit. Caught exceptions produce the same
        /// result.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcSendFlowControlCredit obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcSendFlowControlCredit();

                status = BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_credit);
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
        /// The result is the CID bytes followed directly by the credit bytes, matching Create's
        /// read order.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_localCID.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_credit.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
