/*
 * Defines the dongle requests that open, close and pair a connection, plus two that wait for
 * disconnect or pairing-request notifications, each built on BelmeRixDongleRequestBase. The
 * sending requests serialize their command object in Execute, wrap it with the request opcode and
 * a 16-bit length in a request packet, log it, send it through the channel cast to
 * IBelmeRixDongleChannel and start the timeout timer. The two registration requests send nothing:
 * Execute only logs and starts the timer. Each incoming packet reaches ResponseReceived, which
 * maps its opcode to an event type, decides whether the packet belongs to this request and, if so,
 * hands a BelmeRixCommandIoResult to the callback. A claimed packet is marked ResponseHandled, and
 * a claimed packet arriving while the request is Parked restarts the timer.
 */
using System;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.HardwareMgr;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Sends the establish-connection command and finishes on either the matching
    /// establish-connection response or a connection-cancelled notification.
    /// </summary>
    public class BelmeRixEstablishConnectionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdEstablishConnection, Ttag>
    {
        #region Private members
        /// <summary>
        /// Command object that Execute serializes and logs; the constructor sets it.
        /// </summary>
        private BelmeRixCmdEstablishConnection m_requestInfo = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Forwards to the full constructor with sync set to false.
        /// </summary>
        public  BelmeRixEstablishConnectionRequest(BelmeRixCmdEstablishConnection info,
                                                object sender,
                                                IBelmeRixTransportChannel channel,
                                                BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        /// <summary>
        /// Passes sync through to the base unchanged and keeps the command object for Execute;
        /// m_requestType is left as the base sets it.
        /// </summary>
        public  BelmeRixEstablishConnectionRequest(BelmeRixCmdEstablishConnection info,
                                                object sender,
                                                IBelmeRixTransportChannel channel,
                                                BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                Ttag tagData, bool sync)
            : base(sender, channel,cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            byte[] payload = null;

            // GetBytes returns the serialized command through its out parameter, and the packet
            // below reads payload.Length, so payload must be non-null after this call.
            m_requestInfo.GetBytes(out payload);
            // The packet holds the opcode from the base, a length word equal to the payload size
            // (a 7-byte payload gives 7) and the payload; the UInt16 cast keeps only the low 16
            // bits of the length.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

            // Shows the establish-connection text with the busy indicator on; Dispose later calls
            // ClearProgressBar.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(  LanneRioResource.EstablishConnectionText,
                                                                        /*Busy Indicator is visible?*/ true));

            // log the request
            CmdLogger.Log(m_requestInfo);
            // The decoded command is logged first, then the raw packet bytes.
            CmdLogger.LogRawBytes(requestPacket);

            (m_channel as IBelmeRixDongleChannel).SendData(requestPacket);

            // starts the timer for timeout
            StartTimer();
        }

        /// <summary>
        /// Invokes the associated Response Handler
        /// after processing the response and signals
        /// the completion of the request.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Request already timed out, so don't do anything.
            if (IsRequestedTimedOut) return;

            // The value is cast with as, and rsp.OpCode is read below, so a dongle response packet
            // is expected here.
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            // The status check runs first, and when it claims the packet, the event lookup below
            // is skipped.
            bool matched = TryNotifyStatus(rsp); //to handle control procedure timeout

            if (!matched)
            {
                Type type = null;
                // When no event type is mapped to the opcode, success is false and no result is
                // built.
                bool success = TryGetTypeFromOpCode(rsp.OpCode, out type);

                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;

                if (success)
                {
                    // A response counts only when it is the establish-connection response and
                    // IsRequestOpCodeMatch accepts the packet; it is then passed on as received,
                    // and the request state is not changed here.
                    if (type == typeof(BelmeRixEvtEstablishConnectionRsp) && IsRequestOpCodeMatch(rsp))
                    {
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    }
                    else if (type == typeof(BelmeRixEvtConnectionCancelledNotification))
                    {
                        // A cancellation ends the request: State is set to Complete before the
                        // result is built, so the result carries the Complete state and an OK
                        // error.
                        UpdateStateTo(BelmeRixCommandRequestState.Complete);
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, State);
                    }
                }

                // Any other event type leaves ioResult null, so the packet is not claimed and its
                // ResponseHandled flag is left as it was.
                if (ioResult != null)
                {
                    Callback(ioResult);
                    matched = true;
                }
            }

            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (State == BelmeRixCommandRequestState.Parked)
                {
                    // Only a Parked request restarts its timeout; a request set to Complete above
                    // does not.
                    RestartTimer();
                }
            }

            // Runs for every packet that gets past the timed-out check, claimed or not.
            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            // Releases base resources first, then clears the progress text that Execute showed,
            // then suppresses finalization.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Sends the terminate-connection command and completes when a connection-terminated
    /// notification arrives.
    /// </summary>
    public class BelmeRixTerminateConnectionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdTerminateConnection, Ttag>
    {
        #region Private members
        private BelmeRixCmdTerminateConnection m_requestInfo = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Forwards to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixTerminateConnectionRequest(BelmeRixCmdTerminateConnection info, 
                                               object sender, 
                                               IBelmeRixTransportChannel channel,
                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                               Ttag tagData)
            :this(info,sender,channel,cb,tagData,false)
        {
        }


        public BelmeRixTerminateConnectionRequest(BelmeRixCmdTerminateConnection info, 
                                               object sender, 
                                               IBelmeRixTransportChannel channel,
                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                               Ttag tagData, bool sync)
            : base(sender, channel,cb, tagData, sync)
        {
            m_requestInfo = info;
            // Unlike the establish-connection request, this one sets its type to Command.
            m_requestType = BelmeRixCommandType.Command;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            byte[] payload = null;

            m_requestInfo.GetBytes(out payload);
            // Same packet layout as the other sending requests: opcode, 16-bit payload length,
            // payload.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

            // Shows the terminate-connection text with the busy indicator on until Dispose clears
            // it.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(  LanneRioResource.TerminateConnectionText,
                                                                        /*Busy Indicator is visible?*/ true));

            // log the request
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            (m_channel as IBelmeRixDongleChannel).SendData(requestPacket);

            // starts the timer for timeout
            StartTimer();
        }

        /// <summary>
        /// Invokes the associated Response Handler
        /// after processing the response and signals
        /// the completion of the request.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // This handler has no timed-out check at its start; the timeout flag is only consulted
            // before restarting the timer below.
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            bool matched = TryNotifyStatus(rsp); //to handle control procedure timeout

            if (!matched)
            {
                Type type = null;
                // The return value of the lookup is not checked; only the type it yields is
                // compared.
                TryGetTypeFromOpCode(rsp.OpCode, out type);
                // The terminated notification is accepted without an IsRequestOpCodeMatch check.
                if (type == typeof(BelmeRixEvtConnectionTerminatedNotification))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                            m_tagData);
                    // The callback is invoked before the state becomes Complete.
                    Callback(ioResult);
                    UpdateStateTo(BelmeRixCommandRequestState.Complete);
                }
            }
            
            // Only the status check sets matched here; the terminated-notification path does not,
            // so that packet's ResponseHandled flag is not set in this method.
            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (!IsRequestedTimedOut && State == BelmeRixCommandRequestState.Parked)
                {
                    // The restart needs both a request that has not timed out and the Parked
                    // state.
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            // Also clears the progress text that Execute showed.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Sends nothing to the dongle; it waits for a connection-terminated notification and completes
    /// when one arrives.
    /// </summary>
    public class BelmeRixRegisterForDisconnectNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueIndication, Ttag>
    {
        #region Private members
        /// <summary>
        /// Used only for logging in Execute.
        /// </summary>
        private BelmeRixCmdRegisterForDisconnectNotification m_requestInfo = null;
        #endregion

        #region Constructor

        /// <summary>
        /// No sync overload: the base always gets sync false, and the type is set to Indication.
        /// </summary>
        public  BelmeRixRegisterForDisconnectNotificationRequest(BelmeRixCmdRegisterForDisconnectNotification info,
                                                              object sender,
                                                              IBelmeRixTransportChannel channel,
                                                              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                              Ttag tagData)
            : base(sender, channel,cb, tagData, false)
        {
            m_requestInfo = info;
            m_requestType = BelmeRixCommandType.Indication;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            // log the request
            CmdLogger.Log(m_requestInfo);

            // starts the timer for timeout
            StartTimer();
        }

        /// <summary>
        /// Invokes the associated Response Handler
        /// after processing the response and signals
        /// the completion of the request.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

                Type type = null;
                // There is no timed-out check, status check or opcode match, so any
                // connection-terminated notification completes this request.
                TryGetTypeFromOpCode(rsp.OpCode, out type);
                
                if(type==typeof(BelmeRixEvtConnectionTerminatedNotification) )
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                            m_tagData);
                    // The packet is not marked ResponseHandled here.
                    Callback(ioResult);
                    UpdateStateTo(BelmeRixCommandRequestState.Complete);
                }

            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            // No ClearProgressBar call, as Execute shows no progress text.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #region BelmeRixRegisterForPairingRequestNotificationRequest Class

    /// <summary>
    /// Sends nothing; it waits for pairing-request notifications and passes those for one
    /// connection handle to the callback.
    /// </summary>
    public class BelmeRixRegisterForPairingRequestNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForPairingRequestNotification, Ttag>
    {
        #region Private members
        private BelmeRixCmdRegisterForPairingRequestNotification m_requestInfo = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Always passes sync false to the base and sets the type to Indication.
        /// </summary>
        public BelmeRixRegisterForPairingRequestNotificationRequest(BelmeRixCmdRegisterForPairingRequestNotification info,
                                                                 object sender,
                                                                 IBelmeRixTransportChannel channel,
                                                                 BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                                 Ttag tagData)
            : base(sender, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            m_requestType = BelmeRixCommandType.Indication;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            // log the request
            CmdLogger.Log(m_requestInfo);

            // starts the timer for timeout
            StartTimer();
        }

        /// <summary>
        /// Invokes the associated Response Handler
        /// after processing the response and signals
        /// the completion of the request.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // matched first holds whether the opcode mapped to a type; the parse result below
            // overwrites it.
            bool matched = TryGetTypeFromOpCode(rsp.OpCode, out type);

                if (type == typeof(BelmeRixEvtPairingRequestReceivedNotificaion))
                {
                    // i is the read offset into ParamsPayload, starting at 0 and passed to Create
                    // by reference.
                    int i = 0;
                    BelmeRixEvtPairingRequestReceivedNotificaion info;
                    // A payload that fails to parse leaves matched false and nothing is delivered.
                    matched = BelmeRixEvtPairingRequestReceivedNotificaion.Create(rsp.ParamsPayload, ref i, out info);
                    if (matched)
                    {
                        // Only a notification whose connection handle equals the one in the
                        // command object reaches the callback; with 0x40 in the command, a
                        // notification for 0x41 is ignored.
                        if(info.ConnectionHandle.Value == m_requestInfo.ConnectionHandle.Value)
                        {
                            BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                                = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                                    m_tagData);
                            Callback(ioResult);
                            // The state is not changed here, so a matching notification does not
                            // complete the request in this method.
                            response.ResponseHandled = true;
                        }
                    }
                }

            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Sends the initiate-pairing command and handles the passkey prompts and authentication errors
    /// that follow it.
    /// </summary>
    public class BelmeRixInitiatePairingRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdInitiatePairingRequest, Ttag>
    {
        #region Private members
        private BelmeRixCmdInitiatePairingRequest m_requestInfo = null;
        /// <summary>
        /// 120000 ms gives two minutes for passkey entry.
        /// </summary>
        private const int PASSKEY_ENTRY_REQUEST_RESPONSE_TIMEOUT = 120000;
        #endregion

        #region Constructor

        public  BelmeRixInitiatePairingRequest(BelmeRixCmdInitiatePairingRequest info,
                                            object sender,
                                            IBelmeRixTransportChannel channel,
                                            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                            Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        /// <summary>
        /// Passes sync through to the base and keeps the command object for Execute.
        /// </summary>
        public  BelmeRixInitiatePairingRequest(BelmeRixCmdInitiatePairingRequest info,
                                            object sender,
                                            IBelmeRixTransportChannel channel,
                                            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                            Ttag tagData, bool sync)
            : base(sender, channel,cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            byte[] payload = null;

            m_requestInfo.GetBytes(out payload);
            // Opcode, 16-bit payload length and payload, as in the other sending requests.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

            // Shows the pairing-in-progress text until Dispose clears it.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(  LanneRioResource.PairingInProgressText,
                                                                        /*Busy Indicator is visible?*/ true));
            // log the request
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            (m_channel as IBelmeRixDongleChannel).SendData(requestPacket);

            // starts the timer for timeout
            StartTimer();
        }

        /// <summary>
        /// Invokes the associated Response Handler
        /// after processing the response and signals
        /// the completion of the request.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Request already timed out, so don't do anything.
            if (IsRequestedTimedOut) return;

            // The value is cast with as, and rsp.OpCode is read below, so a dongle response packet
            // is expected here.
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // matched starts as "status consumed" and is set below only for packets this
            // request actually handles.
            TryGetTypeFromOpCode(rsp.OpCode, out type);

            // The type lookup runs before the status check; matched follows the status result.
            bool statusMatched = TryNotifyStatus(rsp); //to handle control procedure timeout
            bool matched = statusMatched;

            // Events are handled only when the status check did not claim the packet and
            // IsRequestOpCodeMatch accepts it.
            if (!statusMatched && IsRequestOpCodeMatch(rsp))
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;

                if (type == typeof(BelmeRixEvtAuthenticationErrorNotificaion))
                {
                    int i = 0;
                    BelmeRixEvtAuthenticationErrorNotificaion info;
                    // A payload that fails to parse leaves matched false, so the packet is not
                    // claimed.
                    matched = BelmeRixEvtAuthenticationErrorNotificaion.Create(rsp.ParamsPayload, ref i, out info);
                    if (matched)
                    {
                        // The parsed error and the raw packet are logged before the status is
                        // interpreted.
                        CmdLogger.Log(info);
                        CmdLogger.LogRawBytes(rsp);

                        BelmeRixGapAuthenticationErrorCode authErrCode;
                        // The raw status must map to a BelmeRixGapAuthenticationErrorCode member;
                        // an unmapped value leaves matched false.
                        matched = MelreLinUtils.TryConvertValueToEnum(info.Status.Value,out authErrCode);
                        if(matched)
                        {
                            BelmeRixAutoRequestStatus status = MelreLinUtils.ConvertAuthErrCodeToRequestStatusCode(authErrCode);
                            // Three outcomes: PasskeyEntryFailed completes with no result passed
                            // to the callback; ReadyToExecute neither completes nor calls back;
                            // either way the packet is claimed because matched is true.
                            if (status == BelmeRixAutoRequestStatus.PasskeyEntryFailed)
                            {
                                UpdateStateTo(BelmeRixCommandRequestState.Complete);
                            }
                            else if (status != BelmeRixAutoRequestStatus.ReadyToExecute)
                            {
                                // Any other status is an error: the request completes and the
                                // callback gets a CyErr built from the status name.
                                UpdateStateTo(BelmeRixCommandRequestState.Complete);
                                ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(status.ToString()), m_tagData, State);
                            }
                        }
                    }
                }
                else if (type == typeof(BelmeRixEvtPasskeyEntryRequest) || type == typeof(BelmeRixEvtPasskeyDisplayRequest))
                {
                    // Both passkey prompts are passed on as received, and the state is left
                    // unchanged.
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    // The user gets the passkey timeout to answer; the restart below keeps it.
                    if (m_timeoutInfo.Key && BelmeRixDongleTransportPlugin.GetAppPlugin().HostRequestTimeoutEnabled && (m_requestTimer != null))
                    {
                        // Runs only when m_timeoutInfo.Key is true, the app plugin has host
                        // request timeouts enabled and a timer exists.
                        m_requestTimer.StartTimer(PASSKEY_ENTRY_REQUEST_RESPONSE_TIMEOUT);
                    }
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    // Marking matched here claims the packet even when the error branch above had
                    // set it otherwise.
                    matched = true;
                }
            }

            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (State == BelmeRixCommandRequestState.Parked)
                {
                    // A Parked request also gets RestartTimer after any passkey timer start above.
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            // Also clears the pairing progress text that Execute showed.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
