#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Request that ends an existing connection. It completes only when the connection-terminated
    /// event arrives, not on the command status alone.
    /// </summary>
    public class BelmeRixTerminateConnectionRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdTerminateConnection
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdTerminateConnection m_requestInfo;
        
        //Constructor
        public BelmeRixTerminateConnectionRequest(BelmeRixCmdTerminateConnection info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData
                            , bool sync)
                            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Marked as an event command because the outcome comes as a later event rather than a
            // direct reply.
            this.m_requestType = BelmeRixCommandType.CMD_EVENT;
        }
        
        //Execute function where the request is formed and queued
        public override void Execute()
        {
            this.ExecuteHelper(m_requestInfo);
        }

        //ResponseReceived function which decides the outcome of the response received
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            var packet = response.Value as BelmeRixDongleResponsePacket;

            // Check whether command status event is received
            var status = this.TryNotifyStatus(packet);

            // A packet already taken as the command status is not parsed again as an event.
            if (!status)
            {
                // Parse the data
                System.Type respType;
                this.TryGetTypeFromOpCode(packet.OpCode, out respType);

                // Any other event type is ignored here, so the request stays open until this one
                // arrives or the timer runs out.
                if (respType == typeof (BelmeRixEvtConnectionTerminatedNotification))
                {
                    // The state is set before the result is built, so the result carries the
                    // completed state.
                    this.UpdateStateTo(BelmeRixCommandRequestState.STATE_COMPLETED);
                    var result
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData, this.State);
                    this.Callback(packet, result);
                }
            }

            if (status)
            {
                response.ResponseHandled = true;

                // The timer is restarted only after a command status, while the request is still
                // waiting for its event; once timed out it is left alone.
                if (!this.IsRequestedTimedOut && this.State == BelmeRixCommandRequestState.STATE_COMMAND_STATUS)
                {
                    /// Restart the timer since connection must have been initiated.
                    /// This should work fine for any command, even if no further event is
                    /// expected after command status. In that case, timer will timeout
                    /// unnecessarily after new specified duration.
                    this.RestartTimer();
                }
            }

            // Signal completion, if necessary
            this.TrySignalCompletion();
        }
    }
}
