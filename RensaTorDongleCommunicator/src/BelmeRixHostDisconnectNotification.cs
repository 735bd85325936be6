/*
 * Sends a host-disconnect notification that expects no reply. The constructor forces sync mode,
 * turns off the timeout notification and marks the type NO_RESPONSE. Execute builds the packet
 * itself instead of using ExecuteHelper. It reports an OK result to the callback before the bytes
 * are sent, ignores the send result, and then moves the state to WAIT_FOR_RESPONSE.
 * WaitForCompletion blocks on m_syncMgr with a bound of 2000, but only in sync mode.
 */
using System.Text;

using RensaTor.Automation;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixHostDisconnectNotification<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdHostDisconnectNotification, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdHostDisconnectNotification m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixHostDisconnectNotification(object sender, BelmeRixCmdHostDisconnectNotification info, IBelmeRixDongleRequestManager requestMgr, 
                                        IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
                                        : base(sender, requestMgr, channel, cb, tagData, true)
        {
            m_requestInfo = info;
            m_sendTimeoutNotificationToDongle = false; // because this is the notification that signals the termination of request
            m_requestType = BelmeRixCommandType.NO_RESPONSE; // No response is expected
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            byte[] reqBytes;
            m_requestInfo.GetBytes(out reqBytes);
            // The packet holds the request opcode, the payload length as a 16-bit word, and the
            // payload itself. For example, a 6-byte payload gives a length word of 6.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)reqBytes.Length), reqBytes);
            var cmdResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, State);

            // The callback receives CyErr.OK before SendData runs, so what it sees does not depend
            // on whether the send succeeds.
            Callback(packet, cmdResult);

            // The channel is cast with as to IBelmeRixDongleChannel because SendData is called
            // through that interface.
            var result = (m_channel as IBelmeRixDongleChannel).SendData(packet);

            if (result.IsOK == false)
            {
                // Do nothing on dongle send fail
            }

            // The state moves to WAIT_FOR_RESPONSE even though ResponseReceived below does nothing
            // with any reply.
            UpdateStateTo(BelmeRixCommandRequestState.WAIT_FOR_RESPONSE);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
        }

        //-------------------------------------------------------------------
        public override void WaitForCompletion()
        {
            if (IsSync == true)
            {
                // IsSync is checked here even though the constructor passed true for sync to the
                // base.
                m_syncMgr.WaitOne(2000);
            }
        }
    }
}
