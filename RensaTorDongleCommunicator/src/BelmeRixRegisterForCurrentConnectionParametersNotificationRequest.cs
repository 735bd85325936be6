/*
 * Listens for current-connection-parameters notification events from the dongle and hands each one
 * to the caller's callback. The request is built with sync fixed to false and typed as a
 * notification, and its Execute sends nothing, so it acts only through ResponseReceived. Each
 * incoming packet has its opcode mapped to an event type. A match is wrapped with the tag data,
 * passed to Callback and flagged as handled, and every packet, matching or not, ends with
 * TrySignalCompletion.
 */
#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForCurrentConnectionParametersNotificationRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCurrentConnectionParametersNotification
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdRegisterForCurrentConnectionParametersNotification m_requestInfo;
                
        //Constructor
        public BelmeRixRegisterForCurrentConnectionParametersNotificationRequest(BelmeRixCmdRegisterForCurrentConnectionParametersNotification info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData)
                            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            this.m_requestInfo = info;
            // Sets the request type to notification, unlike the command requests, which use the
            // command-event or response types or leave it unset.
            this.m_requestType = BelmeRixCommandType.CMD_NOTIFICATION;
        }
        
        //Execute function where the request is formed and queued
        public override void Execute()
        {
        }

        //ResponseReceived function which decides the outcome of the response received
        public override void ResponseReceived(BelmeRixResponseData response)        
        {
            var packet = response.Value as BelmeRixDongleResponsePacket;

            System.Type respType;
            // The success flag is not checked, so only the type comparison below decides whether
            // the packet is used.
            this.TryGetTypeFromOpCode(packet.OpCode, out respType);

            if (respType == typeof (BelmeRixEvtCurrentConnectionParametersNotification) )
            {             
                var result
                    = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                this.Callback(packet, result);
                // Only matching packets are flagged, and with no timed-out check here,
                // notifications keep reaching the callback.
                response.ResponseHandled = true;
            }

            // Signal completion, if necessary
            this.TrySignalCompletion();
        }
    }
}
