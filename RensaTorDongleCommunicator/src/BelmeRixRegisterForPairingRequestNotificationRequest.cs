/*
 * Listens for pairing-request notifications and forwards only those for one connection. It is
 * built with sync false, typed as a notification, and has an empty Execute. For a pairing-request
 * event, the payload is parsed from offset 0 and its connection handle is compared with the handle
 * in m_requestInfo. A listener holding handle 5 therefore ignores a request on handle 7. Matching
 * packets go to Callback and are flagged handled, and TrySignalCompletion runs for every packet.
 */
#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForPairingRequestNotificationRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForPairingRequestNotification
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdRegisterForPairingRequestNotification m_requestInfo;
                
        //Constructor
        public BelmeRixRegisterForPairingRequestNotificationRequest(BelmeRixCmdRegisterForPairingRequestNotification info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData)
                            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            // Execute never sends this; it is kept for its ConnectionHandle, which filters every
            // incoming pairing request.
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
            // The lookup result is later overwritten by the parse result without being checked.
            var status = this.TryGetTypeFromOpCode(packet.OpCode, out respType);

            if (respType == typeof(BelmeRixEvtPairingRequestReceivedNotificaion))
            {
                // Parsing starts at the payload's first byte; offset is passed by ref but not read
                // afterwards.
                int offset = 0;
                BelmeRixEvtPairingRequestReceivedNotificaion datum;
                status = BelmeRixEvtPairingRequestReceivedNotificaion.Create(packet.ParamsPayload, ref offset, out datum);

                // Because && stops at a failed parse, datum is never read in that case. A failed
                // parse or a foreign handle leaves the response unflagged and skips the callback.
                if (status && datum.ConnectionHandle.Value == this.m_requestInfo.ConnectionHandle.Value)
                {
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                    this.Callback(packet, result);
                    response.ResponseHandled = true;
                }                
            }

            // Signal completion, if necessary
            this.TrySignalCompletion();
        }
    }
}
