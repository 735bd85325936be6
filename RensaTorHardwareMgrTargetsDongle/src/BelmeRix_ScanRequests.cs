/*
 * Defines the dongle requests that stop a scan, wait for scan-stopped notifications and fetch
 * advertisement or scan-response data, each built on BelmeRixDongleRequestBase. The sending
 * requests serialize a command, wrap it with the request opcode and a 16-bit length in a packet,
 * log it, send it through the channel cast to IBelmeRixDongleChannel and start the timeout timer;
 * the registration request only logs and starts its timer. After a stop-scan send that reports OK,
 * an internal scan-stop-in-progress packet is queued with Immediate urgency on the dongle channel
 * manager. Incoming packets reach ResponseReceived, which uses the status check, the
 * opcode-to-type lookup and, for the two data requests, an opcode match to decide whether to call
 * back, then calls TrySignalCompletion.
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
    /// Stops scanning with a command built inside Execute, so no command object is taken from the
    /// caller, and completes on a scan-stopped notification.
    /// </summary>
    public class BelmeRixStopScanRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdStopScan, Ttag>
    {
        #region Constructor

        /// <summary>
        /// Forwards to the full constructor with sync set to false.
        /// </summary>
        public  BelmeRixStopScanRequest(object sender,
                                     IBelmeRixTransportChannel channel,
                                     BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                     Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {
        }


        public  BelmeRixStopScanRequest(object sender,
                                     IBelmeRixTransportChannel channel,
                                     BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                     Ttag tagData, bool sync)
            : base(sender, channel,cb, tagData, sync)
        {
            // Sets the request type to Command.
            m_requestType = BelmeRixCommandType.Command;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            // Default-constructed command, created for each Execute call.
            BelmeRixCmdStopScan request = new BelmeRixCmdStopScan();
            byte[] payload = null;

            request.GetBytes(out payload);
            // Opcode, 16-bit payload length and payload, as in the other sending requests.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

            // Shows the stop-scan text with the busy indicator on until Dispose clears it.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(LanneRioResource.StopScanText,
                                                                        /*Busy Indicator is visible?*/ true));

            // log the request
            CmdLogger.Log(request);
            CmdLogger.LogRawBytes(requestPacket);

            // The send result only decides whether the internal notification is queued; the timer
            // starts either way.
            CyErr err = (m_channel as IBelmeRixDongleChannel).SendData(requestPacket);
            if (err.IsOK)
            {
                // queue an internal message before reply
                BelmeRixWord opCode = null;
                // Without an opcode mapped to the internal notification type, nothing is queued.
                bool success = RequestInfoMapper.TryGetOpCode<BelmeRixEvtInternalScanStopInProgressNotification>(out opCode);
                if (success)
                {
                    byte[] internalPayload = null;
                    BelmeRixEvtInternalScanStopInProgressNotification internalRsp = new BelmeRixEvtInternalScanStopInProgressNotification();
                    internalRsp.GetBytes(out internalPayload);
                    // The internal notification is serialized from a default instance and wrapped
                    // in the same response packet type that ResponseReceived reads.
                    BelmeRixDongleResponsePacket devicePkt = new BelmeRixDongleResponsePacket(opCode, internalPayload);
                    BelmeRixDongleChannelMgr dngMgr = this.Channel.ChannelMgr as BelmeRixDongleChannelMgr;
                    // The channel manager is cast with as; if it is not a
                    // BelmeRixDongleChannelMgr, the internal packet is not queued.
                    if (dngMgr != null)
                    {
                        // Queued on this request's own channel with Immediate urgency.
                        dngMgr.QueueInternalResponses(this.Channel,
                                                      BelmeRixResponseUrgency.Immediate,
                                                      devicePkt);
                    }
                }
            }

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

            // The status check runs first; when it claims the packet, the scan-stopped check is
            // skipped.
            bool matched = TryNotifyStatus(rsp); //to handle control procedure timeout

            if (!matched)
            {
                Type type = null;
                // The return value of the lookup is not checked; only the type it yields is
                // compared.
                TryGetTypeFromOpCode(rsp.OpCode, out type);

                // A scan-stopped notification is accepted without an IsRequestOpCodeMatch check.
                if (type == typeof(BelmeRixEvtScanStoppedNotification))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                            m_tagData);
                    // The callback is invoked before the state becomes Complete.
                    Callback(ioResult);
                    UpdateStateTo(BelmeRixCommandRequestState.Complete);
                } 
            }

            // Only the status check sets matched, so the scan-stopped path completes the request
            // without marking the packet ResponseHandled.
            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (State == BelmeRixCommandRequestState.Parked) 
                {
                    RestartTimer();
                }
            }
            // Runs for every packet that gets past the timed-out check.
            TrySignalCompletion();
        }

        // Disposer
        public override void Dispose()
        {
            // Also clears the stop-scan progress text.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Sends nothing to the dongle; it logs a fresh registration command, starts the timer and
    /// completes on the next scan-stopped notification.
    /// </summary>
    public class BelmeRixRegisterForScanStoppedNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForScanStoppedNotification, Ttag>
    {
        #region Constructor

        public  BelmeRixRegisterForScanStoppedNotificationRequest(object sender,
                                                               IBelmeRixTransportChannel channel,
                                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                               Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {
        }


        public  BelmeRixRegisterForScanStoppedNotificationRequest(object sender,
                                                               IBelmeRixTransportChannel channel,
                                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                               Ttag tagData, bool sync)
            : base(sender, channel,cb, tagData, sync)
        {
            // Sets the request type to Indication.
            m_requestType = BelmeRixCommandType.Indication;
        }

        #endregion

        #region IBelmeRixProtocolRequest methods

        // Initiate the BLE Command
        public override void Execute()
        {
            // The logged command is default-constructed; no command object is kept.
            CmdLogger.Log(new BelmeRixCmdRegisterForScanStoppedNotification());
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
            // No timed-out check, status check or opcode match runs here, so any scan-stopped
            // notification completes this request.
            TryGetTypeFromOpCode(rsp.OpCode, out type);

            if (type == typeof(BelmeRixEvtScanStoppedNotification))
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                    = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                        m_tagData);
                // The callback is invoked before the state becomes Complete; the packet is not
                // marked ResponseHandled.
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

    /// <summary>
    /// Requests advertisement data and passes the matching response to the callback without setting
    /// the state to Complete in this method.
    /// </summary>
    public class BelmeRixGetAdvertisementDataRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetAdvertisementData, Ttag>
    {
        #region Private members
        /// <summary>
        /// Command object that Execute serializes and logs.
        /// </summary>
        private BelmeRixCmdGetAdvertisementData m_requestInfo = null;

        #endregion

        #region Constructor

        public BelmeRixGetAdvertisementDataRequest(BelmeRixCmdGetAdvertisementData info,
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
        public BelmeRixGetAdvertisementDataRequest(BelmeRixCmdGetAdvertisementData info,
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
            // Opcode, 16-bit payload length and payload; no progress text is shown for this
            // request.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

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

            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            bool matched = TryNotifyStatus(rsp); //to handle control procedure timeout

            // The response is considered only when the status check declined it and
            // IsRequestOpCodeMatch accepts it.
            if (!matched && IsRequestOpCodeMatch(rsp))
            {
                Type type = null;
                TryGetTypeFromOpCode(rsp.OpCode, out type);

                // Any other mapped type leaves matched false and the packet unclaimed.
                if (type == typeof(BelmeRixEvtGetAdvertisementDataRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                            m_tagData);
                    Callback(ioResult);
                    // Setting matched lets the block below mark the response handled and restart
                    // the timer if Parked.
                    matched = true;
                }
            }

            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (State == BelmeRixCommandRequestState.Parked)
                {
                    // Only a Parked request restarts its timeout.
                    RestartTimer();
                }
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

    /// <summary>
    /// Same flow as the advertisement-data request, but for scan-response data and its own response
    /// event type.
    /// </summary>
    public class BelmeRixGetScanResponseDataRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetScanResponseData, Ttag>
    {
        #region Private members
        /// <summary>
        /// Command object that Execute serializes and logs.
        /// </summary>
        private BelmeRixCmdGetScanResponseData m_requestInfo = null;

        #endregion

        #region Constructor

        public BelmeRixGetScanResponseDataRequest(BelmeRixCmdGetScanResponseData info,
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
        public BelmeRixGetScanResponseDataRequest(BelmeRixCmdGetScanResponseData info,
                                               object sender,
                                               IBelmeRixTransportChannel channel,
                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                               Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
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
            // Opcode, 16-bit payload length and payload; no progress text is shown for this
            // request.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode,
                                                                                  new BelmeRixWord((UInt16)payload.Length),
                                                                                  payload);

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

            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            bool matched = TryNotifyStatus(rsp); //to handle control procedure timeout

            // The response is considered only when the status check declined it and
            // IsRequestOpCodeMatch accepts it.
            if (!matched && IsRequestOpCodeMatch(rsp))
            {
                Type type = null;
                TryGetTypeFromOpCode(rsp.OpCode, out type);

                // Only the scan-response-data event is delivered; other types leave the packet
                // unclaimed.
                if (type == typeof(BelmeRixEvtGetScanResponseDataRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult
                        = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response,
                                                                            m_tagData);
                    Callback(ioResult);
                    // Setting matched lets the block below mark the response handled and restart
                    // the timer if Parked.
                    matched = true;
                }
            }

            if (matched)
            {
                response.ResponseHandled = true;

                // restart the timer.
                if (State == BelmeRixCommandRequestState.Parked)
                {
                    // Only a Parked request restarts its timeout.
                    RestartTimer();
                }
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

}
