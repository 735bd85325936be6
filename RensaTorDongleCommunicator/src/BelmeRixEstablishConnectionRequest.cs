/*
 * Runs a connection-establishment request whose reply can be either a matching connection response
 * or a connection-cancelled notification. Execute sends the stored command through the base
 * ExecuteHelper. ResponseReceived first lets TryNotifyStatus claim the packet, then maps the
 * packet's opcode to a response type to choose the result given to the callback. A handled packet
 * is marked on the response and restarts the timer while the request still waits.
 * TrySignalCompletion runs for every packet that arrives before the timeout.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixEstablishConnectionRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Connection Est. request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixEstablishConnectionRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdEstablishConnection, Ttag>
    {
        BelmeRixCmdEstablishConnection m_requestInfo;
        
        public BelmeRixEstablishConnectionRequest
            (
              BelmeRixCmdEstablishConnection info, 
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
             )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;            
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            var pkt = (response.Value as BelmeRixDongleResponsePacket);

            // If TryNotifyStatus claims the packet, the opcode dispatch below is skipped.
            bool responseHandled = TryNotifyStatus(pkt);

            if (!responseHandled)
            {
                Type respType;
                // If the opcode is not mapped, ret is false and ioResult stays null.
                bool ret = TryGetTypeFromOpCode(pkt.OpCode, out respType);

                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;

                if (ret == true)
                {
                    // The connection response is accepted only when IsRequestOpCodeMatch confirms
                    // it belongs to this request. The result carries the raw response.
                    if ((respType == typeof(BelmeRixEvtEstablishConnectionRsp)) && (IsRequestOpCodeMatch(pkt)))
                    {
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    }
                    else if (respType == typeof(BelmeRixEvtConnectionCancelledNotification))
                    {
                        // The state becomes Finished before the result is built, so the result
                        // reports Finished together with CyErr.OK rather than the response data.
                        this.UpdateStateTo(BelmeRixCommandRequestState.Finished);
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                    }
                }

                // For any other type, ioResult stays null, so the packet is neither passed to the
                // callback nor marked handled.
                if (ioResult != null)
                {
                    this.Callback(pkt, ioResult);
                    responseHandled = true;
                }
            }

            if (responseHandled)
            {
                response.ResponseHandled = true;
                // After a cancellation the state is Finished, so the timer is not restarted.
                if (State == BelmeRixCommandRequestState.WaitingForResponse)
                {
                    this.RestartTimer();
                }
            }

            TrySignalCompletion();
        }
    }
}
