/*
 * Listens for update-connection-parameters notification events from the dongle and passes each one
 * to the caller's callback. The request is built with sync false and typed as a notification, and
 * Execute sends nothing, so all work happens in ResponseReceived. Each packet's opcode is mapped
 * to an event type. A match is wrapped with the tag data, handed to Callback and flagged as
 * handled, and TrySignalCompletion runs afterward whether or not the packet matched.
 */
#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForUpdateConnectionParametersNotificationRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForUpdateConnectionParametersNotification
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdRegisterForUpdateConnectionParametersNotification m_requestInfo;
                
        //Constructor
        public BelmeRixRegisterForUpdateConnectionParametersNotificationRequest(BelmeRixCmdRegisterForUpdateConnectionParametersNotification info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData)
                            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            this.m_requestInfo = info;
            // Sets the notification type, unlike the command requests, which use the command-event
            // or response types or leave it unset.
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
            // The lookup's success flag is discarded; a packet of any other type is left unflagged
            // and only reaches TrySignalCompletion.
            this.TryGetTypeFromOpCode(packet.OpCode, out respType);

            if (respType == typeof (BelmeRixEvtUpdateConnectionParametersNotification) )
            {             
                var result
                    = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                this.Callback(packet, result);
                // The flag is set only after Callback returns, and there is no timed-out check, so
                // the listener keeps forwarding every matching event.
                response.ResponseHandled = true;
            }

            // Signal completion, if necessary
            this.TrySignalCompletion();
        }
    }
}
