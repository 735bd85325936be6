#region UsingDeclarations

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Automation;

#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Starts pairing and passes the passkey, display and comparison prompts to the caller until
    /// pairing fails or ends.
    /// </summary>
    public class BelmeRixInitiatePairingRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdInitiatePairingRequest
                                , Ttag>
    {
        /// <summary>
        /// Two minutes, which leaves room for a user to type a passkey.
        /// </summary>
        private const int PASSKEY_ENTRY_REQUEST_RESPONSE_TIMEOUT = 120 * 1000; //In milliseconds
        
        //Data structures, variables
        private BelmeRixCmdInitiatePairingRequest m_requestInfo;

        //Constructor
        public BelmeRixInitiatePairingRequest(BelmeRixCmdInitiatePairingRequest info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData
                            , bool sync)
                            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            this.m_requestInfo = info;
        }
        
        //Execute function where the request is formed and queued
        public override void Execute()
        {
            this.ExecuteHelper(m_requestInfo);
        }

        //ResponseReceived function which decides the outcome of the response received
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // We don't need to handle any more response if requested timed out already
            if (this.IsRequestedTimedOut)
                return;

            // Parse the data
            var packet = response.Value as BelmeRixDongleResponsePacket;

            System.Type respType;
            var status = this.TryGetTypeFromOpCode(packet.OpCode, out respType);

            // Type lookup comes before the status check so both results are available; a status
            // packet skips all event parsing.
            var isHandled = this.TryNotifyStatus(packet);

            if (!isHandled)
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;

                // Authentication errors and passkey prompts count only when their opcode matches
                // this request. Negotiated parameters are accepted whatever the opcode.
                if (this.IsRequestOpCodeMatch(packet))
                {
                    // Check whether authentication error 
                    if (respType == typeof (BelmeRixEvtAuthenticationErrorNotificaion))
                    {
                        int offset = 0;
                        BelmeRixEvtAuthenticationErrorNotificaion datum;
                        status = BelmeRixEvtAuthenticationErrorNotificaion.Create(packet.ParamsPayload, ref offset,
                            out datum);

                        // An error payload that fails to parse, or a status byte outside the enum,
                        // is dropped without a callback.
                        if (status)
                        {
                            BelmeRixGapAuthenticationErrorCode errCode;
                            status
                                = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixGapAuthenticationErrorCode, byte>(
                                    datum.Status.Value, out errCode);

                            if (status)
                            {
                                // Continue waiting in case of Passkey entry failure update
                                var statusCode = MelreLinBaseUtils.ConvertAuthErrCodeToRequestStatusCode(errCode);

                                // A wrong passkey does not end the request. It goes back to
                                // waiting so the user can retry within the timeout.
                                if (statusCode == BelmeRixAutoRequestStatus.BELMERIX_REQUEST_PASSKEY_ENTRY_FAILURE)
                                {
                                    this.UpdateStateTo(BelmeRixCommandRequestState.STATE_WAIT_FOR_EVENT);
                                }
                                else if (statusCode != BelmeRixAutoRequestStatus.BELMERIX_NOERROR)
                                {
                                    this.UpdateStateTo(BelmeRixCommandRequestState.STATE_COMPLETED);

                                    // Construct new Err and add it to result
                                    result
                                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(
                                            new CyErr(statusCode.ToString()), this.m_tagData, this.State);
                                    // The parsed error event is attached so the caller can read
                                    // the raw status beside the mapped error.
                                    result.AdditionalData = datum;
                                }
                            }
                        }
                    }
                    else if ((respType == typeof (BelmeRixEvtPasskeyEntryRequest)) ||
                             (respType == typeof (BelmeRixEvtPasskeyDisplayRequest)) ||
                             (respType == typeof (BelmeRixEvtNumericComparisonRequest)))
                    {
                        // Prompts leave the state unchanged, so the request keeps waiting for the
                        // final outcome after the caller answers.
                        result
                            = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                        // The user gets the passkey timeout to answer; the restart below keeps it.
                        if (this.m_timeoutInfo.Key && this.m_requestMgr.GlobalHostRequestTimeoutEnabled && this.m_requestTimer != null)
                        {
                            this.m_requestTimer.StartTimer(PASSKEY_ENTRY_REQUEST_RESPONSE_TIMEOUT);
                        }
                    }
                }
                else if (respType == typeof (BelmeRixEvtNegotiatedPairingParameters))
                {
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                }

                if (result != null)
                {
                    this.Callback(packet, result);
                    isHandled = true;
                }
            }

            if (isHandled)
            {
                response.ResponseHandled = true;
                // Unlike the terminate request, this restart does not check for timeout here,
                // because a timed-out request already returned at the top.
                if (this.State == BelmeRixCommandRequestState.STATE_COMMAND_STATUS)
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
