/*
 * Waits for a connection-terminated notification from the dongle, reports it to the caller, and
 * then moves its own state to completed. It is built with sync false and typed as a notification,
 * and its Execute is empty, so it acts only through ResponseReceived. A packet whose opcode maps
 * to the terminated event is wrapped with the tag data and passed to Callback. TrySignalCompletion
 * runs after every packet.
 */
#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForDisconnectNotificationRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueIndication
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdRegisterForDisconnectNotification m_requestInfo;
                
        //Constructor
        public BelmeRixRegisterForDisconnectNotificationRequest(BelmeRixCmdRegisterForDisconnectNotification info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData)
                            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            this.m_requestInfo = info;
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
            // The lookup's success flag is ignored, and a packet of any other type falls straight
            // through to TrySignalCompletion.
            this.TryGetTypeFromOpCode(packet.OpCode, out respType);

            if (respType == typeof (BelmeRixEvtConnectionTerminatedNotification))
            {             
                var result
                    = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                this.Callback(packet, result);

                // The state changes only after Callback has returned, so the caller handles the
                // event first. This is the only notification request here that sets a completed
                // state.
                this.UpdateStateTo(BelmeRixCommandRequestState.STATE_COMPLETED);
            }

            // Signal completion, if necessary
            this.TrySignalCompletion();
        }
    }
}
