/*
 * Models one outgoing dongle command and turns the dongle's status, completion, GATT,
 * miscellaneous and stop events into one callback result per outcome. Ttype picks the opcode and
 * the timeout entry from the plugin's mapper. A subclass sends the packet and calls StartTimer,
 * then hands each incoming packet to TryNotifyStatus, which routes by the packet's opcode type to
 * a handler. Each handler parses the payload, moves the request state and calls back. The Failed
 * state marks the end: TrySignalCompletion releases a synchronous waiter only then. The host
 * timer, a dongle timeout notification or Dispose can also end the request.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Common.Datatypes;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Ttype only serves as a key: its runtime type is looked up for the opcode and the timeout
    /// settings. Responses are always BelmeRixResponseData, and Ttag is passed back unchanged in
    /// every callback result.
    /// </summary>
    public abstract class BelmeRixDongleRequestBase<Ttype, Ttag> : BelmeRixCommandRequestBase<BelmeRixResponseData, Ttag>
    {
        #region Local Variables

        /// <summary>
        /// Created unsignalled and only for synchronous requests. WaitForCompletion blocks on it,
        /// and TrySignalCompletion or Dispose sets it.
        /// </summary>
        protected AutoResetEvent m_syncMgr;

        /// <summary>
        /// The key says whether this request type uses the host timer, and the value is the
        /// duration passed to the timer. StartTimer refreshes it; before that it holds the default
        /// (false, 0), so StopTimer and RestartTimer do nothing.
        /// </summary>
        protected KeyValuePair<bool, int> m_timeoutInfo;

        /// <summary>
        /// Holds typeof(Ttype) and is the lookup key for both the opcode and the timeout entry.
        /// </summary>
        private Type m_requestInfoType;

        /// <summary>
        /// Resolved once in the constructor and null when the mapper has no entry.
        /// IsRequestOpCodeMatch then never matches, so the opcode-checked handlers ignore every
        /// packet.
        /// </summary>
        protected BelmeRixWord m_requestOpCode;

        /// <summary>
        /// Denotes whether command timeout notification should be sent to Dongle.
        /// </summary>
        /// <remarks>
        /// This applies only to exclusive commands.
        /// </remarks>
        protected bool m_sendTimeoutNotificationToDongle;

        #endregion

        #region Properties

        /// <summary>
        /// Read from the plugin on each access, so no logger is held by the request.
        /// </summary>
        protected BelmeRixCmdLogHelper CmdLogger
        {
            get
            {
                return BelmeRixDongleTransportPlugin.GetAppPlugin().CmdLogger;
            }
        }

        /// <summary>
        /// App-wide switch. The host timer runs only when this and the per-type flag in
        /// m_timeoutInfo are both true.
        /// </summary>
        private bool GlobalHostRequestTimeoutEnabled
        {
            get
            {
                return BelmeRixDongleTransportPlugin.GetAppPlugin().HostRequestTimeoutEnabled;
            }
        }

        /// <summary>
        /// Main framework object to access Progressbar, Notification window
        /// </summary>
        protected JalriDex MainFramework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }

        /// <summary>
        /// Can be null; TryGetOpCode checks for that, while TryGetTypeFromOpCode reads the plugin's
        /// mapper without a check.
        /// </summary>
        protected BelmeRixRequestInfoMapper RequestInfoMapper
        {
            get { return BelmeRixDongleTransportPlugin.GetAppPlugin().OpCodeMapper; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Makes an asynchronous request, so WaitForCompletion returns at once.
        /// </summary>
        protected BelmeRixDongleRequestBase(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {
        }

        /// <summary>
        /// m_requestInfoType has to be set before TryGetOpCode, because the lookup keys on it.
        /// </summary>
        protected BelmeRixDongleRequestBase(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData)
        {
            m_disposed = false;
            m_sync = sync;
            m_requestInfoType = typeof(Ttype);
            // A failed lookup is not an error here; the opcode simply stays null.
            TryGetOpCode(out m_requestOpCode);

            m_sendTimeoutNotificationToDongle = true;

            if (m_sync)
            {
                // Starts unsignalled, so WaitForCompletion blocks until the request ends or is
                // disposed.
                m_syncMgr = new AutoResetEvent(false);
            }
        }

        #endregion

        #region BelmeRixCommandRequestBase<BelmeRixResponseData,Ttag> - Overrides

        /// <summary>
        /// Runs when the host timer expires. It sets the timed-out flag under m_lock, asks the
        /// dongle to drop the command, marks the request Failed, calls back with CYRET_TIMEOUT,
        /// then raises the timed-out event. The callback is called directly rather than through
        /// Callback, so there is no null check and StopTimer is not called.
        /// </summary>
        protected override void RequestTimedoutHandler(object sender, EventArgs e)
        {
            lock (m_lock)
            {
                m_isRequestTimedout = true;
            }

            SendHostTimeoutNotification();

            CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_TIMEOUT.ToString());
            UpdateStateTo(BelmeRixCommandRequestState.Failed);
            m_callback(new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State), cyErr);
            OnRequestTimedOut(new BelmeRixCommandRequestTimedOutEventArgs(m_channel, this));
        }

        #endregion

        /// <summary>
        /// For a synchronous request this blocks until TrySignalCompletion sees Failed or Dispose
        /// sets the event; otherwise it returns at once.
        /// </summary>
        public override void WaitForCompletion()
        {
            if (IsSync)
            {
                m_syncMgr.WaitOne();
            }
        }

        /// <summary>
        /// Runs only for a user dispose. If the command is still Sent or InProgress and is an API
        /// or Exclusive command, the dongle is told first. After the base disposes, the event is
        /// set so a thread in WaitForCompletion wakes, and only then is it closed.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if(wasUser && !m_disposed)
            {
                if(this.State == BelmeRixCommandRequestState.Sent || this.State == BelmeRixCommandRequestState.InProgress)
                    if(this.RequestType == BelmeRixCommandType.API || this.RequestType == BelmeRixCommandType.Exclusive)
                    {
                        SendHostTimeoutNotification();
                    }

                base.Dispose(wasUser);
                if (m_syncMgr != null)
                {
                    m_syncMgr.Set();
                    m_syncMgr.Close();
                }
            }
        }

        #region Destructor

        /// <summary>
        /// Passes false, so none of the dongle cleanup in Dispose runs from the finalizer.
        /// </summary>
        ~BelmeRixDongleRequestBase()
        {
            Dispose(false);
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// Does nothing when the flag is off or Ttype has no opcode. Otherwise it queues a timeout
        /// notice carrying this request's opcode, with a no-op callback and a null tag. The notice
        /// is queued only when the channel's manager is a BelmeRixDongleChannelMgr.
        /// </summary>
        protected void SendHostTimeoutNotification()
        {
            BelmeRixWord opCode = null;
            if (m_sendTimeoutNotificationToDongle
                && TryGetOpCode(out opCode))
            {
                BelmeRixHostTimedoutNotification<object> request = new BelmeRixHostTimedoutNotification<object>(this, new BelmeRixCmdHostTimedoutNotification(opCode), m_channel, (result, _err) => { }, null);

                BelmeRixDongleChannelMgr channelMgr = m_channel.ChannelMgr as BelmeRixDongleChannelMgr;
                if (channelMgr != null)
                {
                    channelMgr.QueueRequest(request);
                }
            }
        }

        /// <summary>
        /// Failed is the end state every handler here sets, so it is the only trigger. An
        /// InProgress state from a successful status event keeps the caller waiting. The timer is
        /// stopped before the waiter is released.
        /// </summary>
        protected void TrySignalCompletion()
        {
            if (m_sync
                && State == BelmeRixCommandRequestState.Failed)
            {
                StopTimer();
                m_syncMgr.Set();
            }
        }

        /// <summary>
        /// Returns true only when a handler built a result and called back. Opcodes with no mapped
        /// type, or with a type outside the five listed, return false and leave the packet to other
        /// requests.
        /// </summary>
        protected bool TryNotifyStatus(BelmeRixDongleResponsePacket packet)
        {
            bool result = false;
            Type occurredMsgType;

            // The lookup's return value is not checked; an unmatched type just falls through every
            // branch.
            TryGetTypeFromOpCode(packet.OpCode, out occurredMsgType);
            if (occurredMsgType == typeof(BelmeRixEvtCmdStatus))
            {
                result = EvtCmdStatusHandler(packet);
            }
            else if (occurredMsgType == typeof(BelmeRixEvtCmdComplete))
            {
                result = EvtCmdCompleteHandler(packet);
            }
            else if (occurredMsgType == typeof(BelmeRixEvtGattErrorNotification))
            {
                result = EvtGattErrorNotificationHandler(packet);
            }
            else if (occurredMsgType == typeof(BelmeRixEvtMiscNotification))
            {
                result = EvtMiscNotificationHandler(packet);
            }
            else if (occurredMsgType == typeof(BelmeRixEvtGattTimeoutNotification))
            {
                result = EvtGattTimeoutNotificationHandler(packet);
            }

            return result;
        }

        /// <summary>
        /// The timer is stopped before the callback runs, so a slow callback cannot trigger a
        /// timeout. With no callback set, the timer keeps running.
        /// </summary>
        protected void Callback(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result)
        {
            if (m_callback != null)
            {
                StopTimer();
                m_callback(result, result.Error);
            }
        }

        /// <summary>
        /// Compares the request opcode carried in the packet with this request's opcode by Value. A
        /// null on either side gives false, so one request's events are never taken by another.
        /// </summary>
        protected bool IsRequestOpCodeMatch(BelmeRixDongleResponsePacket packet)
        {
            return (packet != null
                && packet.RequestOpCode != null
                && m_requestOpCode != null
                && packet.RequestOpCode.Value == m_requestOpCode.Value);
        }

        /// <summary>
        /// The timer starts only when all of these hold: the mapper has an entry for Ttype, the
        /// entry's flag is true, the global switch is on, and a timer exists. For example, an entry
        /// of (true, 5) with the switch on calls StartTimer(5).
        /// </summary>
        protected virtual void StartTimer()
        {
            bool timerState;
            int timeoutDurationS;
            // The out argument overwrites m_timeoutInfo on every call. StopTimer and RestartTimer
            // read that cached copy, so they follow the same decision.
            if (RequestInfoMapper.TryGetRequestTimeout(m_requestInfoType, out m_timeoutInfo))
            {
                timerState = m_timeoutInfo.Key;
                timeoutDurationS = m_timeoutInfo.Value;
                if ((timerState && GlobalHostRequestTimeoutEnabled) && (m_requestTimer != null))
                {
                    m_requestTimer.StartTimer(timeoutDurationS);
                }
            }
        }

        /// <summary>
        /// Checks the same three conditions as StartTimer, so it never touches a timer that was not
        /// started under this request's settings.
        /// </summary>
        protected void StopTimer()
        {
            if (m_timeoutInfo.Key && GlobalHostRequestTimeoutEnabled && (m_requestTimer != null))
            {
                m_requestTimer.StopTimer();
            }
        }

        /// <summary>
        /// Restarts the timer, with the same guard as StopTimer.
        /// </summary>
        protected void RestartTimer()
        {
            if (m_timeoutInfo.Key && GlobalHostRequestTimeoutEnabled && (m_requestTimer != null))
            {
                m_requestTimer.RestartTimer();
            }
        }

        #endregion

        #region RequestOpCode Helpers

        /// <summary>
        /// opCode is null whenever this returns false, including when there is no mapper.
        /// </summary>
        protected bool TryGetOpCode(out BelmeRixWord opCode)
        {
            opCode = null;
            if (RequestInfoMapper == null)
            {
                return false;
            }
            return RequestInfoMapper.TryGetOpCode(m_requestInfoType, out opCode);
        }

        /// <summary>
        /// Static so it can run without an instance. It assumes the plugin's mapper is present.
        /// </summary>
        protected static bool TryGetTypeFromOpCode(BelmeRixWord opCode, out Type type)
        {
            BelmeRixRequestInfoMapper opCodeMapper = BelmeRixDongleTransportPlugin.GetAppPlugin().OpCodeMapper;
            return opCodeMapper.TryGetTypeFromOpCode(opCode, out type);
        }

        #endregion

        #region Status Code Helpers

        /// <summary>
        /// Status codes from the dongle that are not members of the enum become CYRET_EXT_UNKNOWN
        /// instead of an undefined enum value.
        /// </summary>
        protected static BelmeRixAutoRequestStatus GetRequestStatus(ushort statusCode)
        {
            bool isValid = (Enum.IsDefined(typeof(BelmeRixAutoRequestStatus), statusCode));
            if (!isValid)
            {
                return BelmeRixAutoRequestStatus.CYRET_EXT_UNKNOWN;
            }

            return (BelmeRixAutoRequestStatus)statusCode;
        }

        #endregion

        #region Notification Handlers

        /// <summary>
        /// Called by subclasses and, unlike the routed handlers, does not check the opcode, so any
        /// request can take a GATT stop event. A parsed event gives CyErr.OK, and a parse failure
        /// gives CYRET_UNDEFINED_ERROR. Both mark the request Failed, call back and return true. An
        /// exception returns false.
        /// </summary>
        protected bool TryEvtGattStopNotification(BelmeRixDongleResponsePacket packet)
        {
            bool result = false;
            Type occurredMsgType;

            bool isOpCodeMapped = TryGetTypeFromOpCode(packet.OpCode, out occurredMsgType);
            if (occurredMsgType == typeof(BelmeRixEvtGattStopNotification))
            {
                try
                {
                    int currentIndex = 0;
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                    BelmeRixEvtGattStopNotification eventData;
                    isOpCodeMapped = BelmeRixEvtGattStopNotification.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                    if (isOpCodeMapped)
                    {
                        CmdLogger.Log(eventData);
                        CmdLogger.LogRawBytes(packet);

                        // Update request state
                        UpdateStateTo(BelmeRixCommandRequestState.Failed);

                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, State);
                    }
                    else
                    {
                        CmdLogger.LogRawBytes(packet);

                        // Update request state
                        UpdateStateTo(BelmeRixCommandRequestState.Failed);

                        CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                    }
                    Callback(ioResult);

                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles only a misc notification whose event code is CMD_REJECTED; any other code
        /// returns false and the packet is left for the routed handlers. There is no opcode check
        /// or exception handler. The request is called back, marked Failed, and the dongle is told
        /// to drop the command.
        /// </summary>
        protected bool TryHandleL2CapCommandReject(BelmeRixDongleResponsePacket packet)
        {
            bool result = false;
            Type occurredMsgType;

            bool isOpCodeMapped = TryGetTypeFromOpCode(packet.OpCode, out occurredMsgType);
            if (occurredMsgType == typeof(BelmeRixEvtMiscNotification))
            {
                int currentIndex = 0;
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                BelmeRixEvtMiscNotification eventData;

                isOpCodeMapped = BelmeRixEvtMiscNotification.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                if (isOpCodeMapped)
                {
                    BelmeRixMiscEventStatusCode status;
                    isOpCodeMapped = MelreLinUtils.TryConvertValueToEnum<BelmeRixMiscEventStatusCode, ushort>(eventData.EventCode.Value, out status);
                    if(isOpCodeMapped && (status == BelmeRixMiscEventStatusCode.BELMERIX_USER_EVT_CMD_REJECTED))
                    {
                        BelmeRixAutoRequestStatus requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_UNKNOWN;

                        // Fewer than two data bytes leaves CYRET_EXT_UNKNOWN.
                        if ((eventData.EventData.Data != null) && (eventData.EventData.Data.Length >= 2))
                        {
                            // The reason is the first two bytes, read with BitConverter in host
                            // byte order. For example, the reason INVALID_HANDLE maps to
                            // CYRET_EXT_INVALID_HANDLE, and any unlisted reason maps to
                            // CYRET_EXT_UNKNOWN.
                            ushort data = BitConverter.ToUInt16(eventData.EventData.Data, 0);
                            BelmeRixL2CapCommandRejectReason reason;
                            isOpCodeMapped = MelreLinUtils.TryConvertValueToEnum(data, out reason);

                            switch(reason)
                            {
                                case BelmeRixL2CapCommandRejectReason.BELMERIX_CMD_REJECTED_REASON_INVALID_CID:
                                    requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_INVALID_CID;
                                    break;
                                case BelmeRixL2CapCommandRejectReason.BELMERIX_CMD_REJECTED_REASON_MTU_EXCEEDED:
                                    requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_MTU_EXCEEDED;
                                    break;
                                case BelmeRixL2CapCommandRejectReason.BELMERIX_CMD_REJECTED_REASON_INVALID_HANDLE:
                                    requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_INVALID_HANDLE;
                                    break;
                                default:
                                    requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_UNKNOWN;
                                    break;
                            }
                        }

                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, State);

                        // Update request state
                        UpdateStateTo(BelmeRixCommandRequestState.Failed);
                        Callback(ioResult);
                        SendHostTimeoutNotification();

                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resets the shared progress bar through the main framework.
        /// </summary>
        protected void ClearProgressBar()
        {
            MainFramework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
        }

        /// <summary>
        /// A success status moves the request to InProgress and reports CyErr.OK, so the caller
        /// sees that the command was accepted while the request stays open. Callback stops the
        /// timer, and the subclass then restarts it for the InProgress state. Any other status, or
        /// a payload that fails to parse, marks the request Failed.
        /// </summary>
        private bool EvtCmdStatusHandler(BelmeRixDongleResponsePacket packet)
        {
            if (!IsRequestOpCodeMatch(packet))
            {
                return false;
            }
            int currentIndex = 0;
            bool result = false;
            try
            {
                BelmeRixEvtCmdStatus eventData;
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;

                bool isDataCreated = BelmeRixEvtCmdStatus.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                if (isDataCreated)
                {
                    CmdLogger.Log(eventData);
                    CmdLogger.LogRawBytes(packet);

                    BelmeRixAutoRequestStatus requestStatus = GetRequestStatus(eventData.Status.Value);
                    if (requestStatus == BelmeRixAutoRequestStatus.CYRET_SUCCESS)
                    {
                        UpdateStateTo(BelmeRixCommandRequestState.InProgress);
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, State);
                    }
                    else
                    {
                        // Update request state
                        UpdateStateTo(BelmeRixCommandRequestState.Failed);
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, State);
                    }
                }
                else
                {
                    CmdLogger.LogRawBytes(packet);
                    // Update request state
                    UpdateStateTo(BelmeRixCommandRequestState.Failed);

                    CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The request is marked Failed before the status is read, so success and error results
        /// both carry Failed. TrySignalCompletion treats that as finished. Success reports
        /// CyErr.OK, and other statuses report their mapped status name.
        /// </summary>
        private bool EvtCmdCompleteHandler(BelmeRixDongleResponsePacket packet)
        {
            if (!IsRequestOpCodeMatch(packet))
            {
                return false;
            }
            int currentIndex = 0;
            bool result = false;
            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                BelmeRixEvtCmdComplete eventData;
                bool isDataCreated = BelmeRixEvtCmdComplete.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                if (isDataCreated)
                {
                    CmdLogger.Log(eventData);
                    CmdLogger.LogRawBytes(packet);

                    UpdateStateTo(BelmeRixCommandRequestState.Failed);
                    BelmeRixAutoRequestStatus requestStatus = GetRequestStatus(eventData.Status.Value);
                    if (requestStatus == BelmeRixAutoRequestStatus.CYRET_SUCCESS)
                    {
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, State);
                    }
                    else
                    {
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, State);
                    }
                }
                else
                {
                    CmdLogger.LogRawBytes(packet);

                    UpdateStateTo(BelmeRixCommandRequestState.Failed);

                    CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Error codes 0 and 10 leave the state unchanged; all others mark the request Failed. A
        /// result is built only when the code converts to BelmeRixGattErrorCode and maps to a
        /// non-success status. Otherwise there is no callback and the method returns false, even
        /// though the state may already be Failed. A parse failure calls back with an undefined
        /// error without changing the state.
        /// </summary>
        private bool EvtGattErrorNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            if (!IsRequestOpCodeMatch(packet))
            {
                return false;
            }

            int currentIndex = 0;
            bool result = false;
            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                BelmeRixEvtGattErrorNotification eventData;
                bool isDataCreated = BelmeRixEvtGattErrorNotification.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                if (isDataCreated)
                {
                    CmdLogger.Log(eventData);
                    CmdLogger.LogRawBytes(packet);

                    if ((eventData.ErrorCode.Value != 0)
                        && (eventData.ErrorCode.Value != 10)
                        )
                    {
                        UpdateStateTo(BelmeRixCommandRequestState.Failed);
                    }

                    BelmeRixGattErrorCode errorCode;
                    isDataCreated = MelreLinUtils.TryConvertValueToEnum<BelmeRixGattErrorCode, byte>(eventData.ErrorCode.Value, out errorCode);
                    if (isDataCreated)
                    {
                        BelmeRixAutoRequestStatus requestStatus = MelreLinUtils.MapGattErrorCodesToRequestStatus(errorCode);
                        if (requestStatus != BelmeRixAutoRequestStatus.CYRET_SUCCESS)
                        {
                            ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, State);
                        }
                    }
                }
                else
                {
                    CmdLogger.LogRawBytes(packet);

                    CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Any parsed GATT timeout ends the request with CYRET_EXT_RESPONSE_TIMEDOUT.
        /// </summary>
        private bool EvtGattTimeoutNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            if (!IsRequestOpCodeMatch(packet))
            {
                return false;
            }

            int currentIndex = 0;
            bool result = false;
            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                BelmeRixEvtGattTimeoutNotification eventData;
                bool isDataCreated = BelmeRixEvtGattTimeoutNotification.Create(packet.ParamsPayload, ref currentIndex, out eventData);
                if (isDataCreated)
                {
                    CmdLogger.Log(eventData);
                    CmdLogger.LogRawBytes(packet);

                    UpdateStateTo(BelmeRixCommandRequestState.Failed);
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(BelmeRixAutoRequestStatus.CYRET_EXT_RESPONSE_TIMEDOUT.ToString()), m_tagData, State);
                }
                else
                {
                    // A payload that fails to parse still calls back with an undefined error, but
                    // the state is not changed.
                    CmdLogger.LogRawBytes(packet);

                    CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Applies only to API, Blocking and Issued requests, and does not check the opcode.
        /// requestStatus starts at success, so unlisted event codes, empty event data or a status
        /// that does not map produce no callback and a false return.
        /// </summary>
        private bool EvtMiscNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            int currentIndex = 0;
            bool result = false;
            
            if (this.RequestType != BelmeRixCommandType.API &&
                this.RequestType != BelmeRixCommandType.Blocking &&
                this.RequestType != BelmeRixCommandType.Issued)
                return false;

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = null;
                BelmeRixEvtMiscNotification eventData;
                bool isDataCreated = BelmeRixEvtMiscNotification.Create(packet.ParamsPayload, ref currentIndex, out eventData);

                if (isDataCreated)
                {
                    BelmeRixAutoRequestStatus requestStatus = BelmeRixAutoRequestStatus.CYRET_SUCCESS;

                    BelmeRixMiscEventStatusCode status;
                    isDataCreated = MelreLinUtils.TryConvertValueToEnum<BelmeRixMiscEventStatusCode, ushort>(eventData.EventCode.Value, out status);
                    if(isDataCreated)
                    { 
                        switch (status)
                        {
                            // An HCI status event always rejects the request.
                            case BelmeRixMiscEventStatusCode.BELMERIX_USER_EVT_HCI_STATUS:
                            {
                                UpdateStateTo(BelmeRixCommandRequestState.Failed);
                                requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_CMD_REJECTED;
                                break;
                            }
                            case BelmeRixMiscEventStatusCode.BELMERIX_USER_EVT_RESPONSE_TIMEDOUT:
                            {
                                // Handle RESPONSE_TIMEOUT notification
                                if ((eventData.EventData.Data != null)
                                    && (eventData.EventData.Data.Length > 0))
                                {
                                    BelmeRixHciStatusCode hciStatus;
                                    // The first data byte is read as an HCI status. A non-success
                                    // value fails the request with the mapped status and also
                                    // tells the dongle to drop the command.
                                    isDataCreated = MelreLinUtils.TryConvertValueToEnum<BelmeRixHciStatusCode, byte>(eventData.EventData.Data[0], out hciStatus);
                                    if (hciStatus != BelmeRixHciStatusCode.BELMERIX_CMD_SUCCESS)
                                    {
                                        UpdateStateTo(BelmeRixCommandRequestState.Failed);
                                        requestStatus = MelreLinUtils.MapHciStatusToRequestStatusCode(hciStatus);
                                        SendHostTimeoutNotification();
                                    }
                                }
                                break;
                            }
                            case BelmeRixMiscEventStatusCode.BELMERIX_USER_EVT_COMMAND_TIMEDOUT:
                            {
                                // Handle BELMERIX_USER_EVT_COMMAND_TIMEDOUT notification
                                if ((eventData.EventData.Data != null)
                                    && (eventData.EventData.Data.Length > 0))
                                {
                                    // Only a first data byte of exactly 1 ends the request as
                                    // CYRET_EXT_CMD_TIMEDOUT.
                                    if (eventData.EventData.Data[0] == 1)
                                    {
                                        UpdateStateTo(BelmeRixCommandRequestState.Failed);
                                        requestStatus = BelmeRixAutoRequestStatus.CYRET_EXT_CMD_TIMEDOUT;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    
                    if (requestStatus != BelmeRixAutoRequestStatus.CYRET_SUCCESS)
                    {
                        ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, State);
                    }
                }
                else
                {
                    CmdLogger.LogRawBytes(packet);

                    UpdateStateTo(BelmeRixCommandRequestState.Failed);
                    CyErr cyErr = new CyErr(BelmeRixAutoRequestStatus.CYRET_UNDEFINED_ERROR.ToString());
                    ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(cyErr, m_tagData, State);
                }

                if (ioResult != null)
                {
                    Callback(ioResult);
                    result = true;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            // This method returns true only after a callback, so ResponseReceived marks the misc
            // notification handled once a request has taken it.
            return result;
        }
        #endregion
    }
}
