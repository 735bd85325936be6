/*
 * Runs one command request to a dongle from start to finish. The request type Ttype is looked up
 * in the manager's RequestInfoMapper to get an opcode and a timeout setting. ExecuteHelper turns a
 * command into a request packet, starts the host timer and sends the packet on the channel.
 * Incoming response packets go through HandleResponse, which dispatches each event type to a
 * handler; the handler parses the payload, moves State to INPROGRESS or COMPLETE and reports a
 * result through Callback, which also stops the timer. For sync requests, an AutoResetEvent blocks
 * WaitForCompletion until a response leaves State at COMPLETE or the request is disposed. A host
 * timeout, or disposing an exec request that is still in flight, queues a host-timed-out
 * notification for the same opcode to the dongle.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    #region -- Generic Request Base --

    public abstract class BelmeRixDongleRequestBase<Ttype, Ttag> : BelmeRixCommandRequestBase<BelmeRixResponseData, Ttag>
    {
        #region -- Public --

        #endregion -- Public --

        #region -- Protected --

        /// <summary>
        /// Created only when the request is sync and null otherwise, so every use has to be guarded
        /// by m_sync, IsSync or a null check. TrySignalCompletion sets it to release a waiter, and
        /// Dispose sets it and then closes it.
        /// </summary>
        protected AutoResetEvent m_syncMgr;
        /// <summary>
        /// Key says whether the request takes part in the global host timeout, and Value is the
        /// timeout handed to the timer. StartTimer fills it in; until then it holds default(false,
        /// 0), so StopTimer and RestartTimer do nothing.
        /// </summary>
        protected KeyValuePair<bool, int> m_timeoutInfo;
        /// <summary>
        /// Key for every mapper lookup: the opcode, the timeout settings and the host-timeout
        /// notification.
        /// </summary>
        private Type m_requestInfoType;
        /// <summary>
        /// Resolved once in the constructor and null if the mapper has no entry, in which case
        /// IsRequestOpCodeMatch never matches.
        /// </summary>
        protected BelmeRixWord m_requestOpCode;
        /// <summary>
        /// SendHostTimeoutNotification only notifies the dongle while this is true; derived
        /// requests can clear it to stop the notification.
        /// </summary>
        protected bool m_sendTimeoutNotificationToDongle;
        protected IBelmeRixDongleRequestManager m_requestMgr;

        /// <summary>
        /// Read from the manager on every timer check, so changing the manager flag affects later
        /// starts, stops and restarts.
        /// </summary>
        private bool GlobalHostRequestTimeoutEnabled { get { return m_requestMgr.GlobalHostRequestTimeoutEnabled; } }

        protected BelmeRixRequestInfoMapper RequestInfoMapper { get { return m_requestMgr.RequestInfoMapper; } }

        /// <summary>
        /// Async form: delegates with sync = false, so no wait handle is created.
        /// </summary>
        protected BelmeRixDongleRequestBase(object sender, IBelmeRixDongleRequestManager requestMgr, 
                                         IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                         Ttag tagData): this(sender, requestMgr, channel, cb, tagData, false)
        {
        }

        protected BelmeRixDongleRequestBase(object sender, IBelmeRixDongleRequestManager requestMgr,
                                         IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                         Ttag tagData, bool sync): base(sender, channel, cb, tagData)
        {
            m_sync = sync;
            // Must be assigned before TryGetOpCode, because the opcode lookup is keyed by this
            // type and reaches the mapper through m_requestMgr.
            m_requestInfoType = typeof(Ttype);
            m_requestMgr = requestMgr;

            // The return value is ignored; if the lookup fails, m_requestOpCode stays null.
            TryGetOpCode(out m_requestOpCode);

            m_sendTimeoutNotificationToDongle = true;

            if (m_sync)
            {
                m_syncMgr = new AutoResetEvent(false);
            }
        }

        /// <summary>
        /// Runs when the host timer fires. The flag is set under m_lock first. The dongle is then
        /// notified, and State is moved to COMPLETE before the result is built, so the callback
        /// gets a REQUEST_TIMEDOUT error together with the COMPLETE state. OnRequestTimedOut is
        /// raised last.
        /// </summary>
        protected override void RequestTimedoutHandler(object sender, EventArgs e)
        {
            lock (m_lock)
            {
                m_isRequestTimedout = true;
            }

            // Queues the notification and calls WaitForCompletion on it before the caller's
            // callback runs.
            SendHostTimeoutNotification();

            CyErr err = new CyErr(BelmeRixAutoRequestStatus.REQUEST_TIMEDOUT.ToString());

            this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);

            m_callback(new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State), err);

            BelmeRixCommandRequestTimedOutEventArgs eventArgs = new BelmeRixCommandRequestTimedOutEventArgs(m_channel, this);

            this.OnRequestTimedOut(eventArgs);
        }

        /// <summary>
        /// Waits only for sync requests, until TrySignalCompletion or Dispose sets the event.
        /// ObjectDisposedException is swallowed because Dispose closes the handle, and a wait on a
        /// closed handle would otherwise throw.
        /// </summary>
        public override void WaitForCompletion()
        {
            try
            {
                if (this.IsSync)
                {
                    m_syncMgr.WaitOne();
                }
            }
            catch(ObjectDisposedException)
            {
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does work only on an explicit Dispose and only the first time. An exec-timeout or
        /// exec-task request that is still SCHEDULED or INPROGRESS first tells the dongle that the
        /// host gave up, and then the base class is disposed.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser && !IsDisposed)
            {
                if (this.State == BelmeRixCommandRequestState.SCHEDULED ||
                    this.State == BelmeRixCommandRequestState.INPROGRESS)
                {
                    if (this.RequestType == BelmeRixCommandType.EXEC_TIMEOUT_REQUEST ||
                        this.RequestType == BelmeRixCommandType.EXEC_TASK_REQUEST)
                    {
                        SendHostTimeoutNotification();
                    }
                }

                base.Dispose(wasUser);

                if (m_syncMgr != null)
                {
                    //end all waits event if not signaled to do so.
                    m_syncMgr.Set();
                    // Set comes before Close, so a thread blocked in WaitForCompletion wakes
                    // before the handle goes away.
                    m_syncMgr.Close();
                }
            }
        }

        /// <summary>
        /// Passes false, which skips every step in Dispose(bool) here, including the dongle
        /// notification.
        /// </summary>
        ~BelmeRixDongleRequestBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Looks the opcode up again through the mapper instead of using m_requestOpCode, and wraps
        /// it in a host-timed-out command. The command is sent as a separate request on the same
        /// channel and manager, with an empty callback. Nothing is sent if
        /// m_sendTimeoutNotificationToDongle is false or the lookup fails.
        /// </summary>
        protected void SendHostTimeoutNotification()
        {
            BelmeRixWord opCode = null;
            if (m_sendTimeoutNotificationToDongle && TryGetOpCode(out opCode))
            {
                BelmeRixHostTimedoutNotification<object> req = new BelmeRixHostTimedoutNotification<object>(this, new BelmeRixCmdHostTimedoutNotification(opCode), m_requestMgr, m_channel, (result, _err) =>
                {
                }, null);

                // The notification goes through the manager's queue rather than straight to the
                // channel, and WaitForCompletion is called on it next.
                m_requestMgr.QueueRequest(req);
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// Releases a sync waiter once State is COMPLETE. It is called at the end of each
        /// HandleResponse, so the waiter is released by the response handling that leaves the
        /// request complete. The timer is stopped first. Set is skipped after disposal because the
        /// event is already closed.
        /// </summary>
        protected void TrySignalCompletion()
        {
            if (m_sync && State == BelmeRixCommandRequestState.COMPLETE)
            {
                try
                {
                    StopTimer();

                    if (!IsDisposed)
                    {
                        m_syncMgr.Set();
                    }
                }
                catch (Exception)
                {
                    //this should not happend. if it does happen there are no corrective measures we can take.
                    //the worst thing that will happend is that the request will let stay active for until its dipose call.
                }
            }
        }

        /// <summary>
        /// Resolves the packet's opcode to an event type through the mapper and hands the packet to
        /// the matching handler. Any type not listed here leaves stop false, and the packet counts
        /// as not consumed by the event handlers.
        /// </summary>
        protected bool TryNotifyStatus(BelmeRixDongleResponsePacket packet)
        {
            bool stop = false;

            Type responseType;
            TryGetTypeFromOpCode(packet.OpCode, out responseType);

            if (responseType == typeof(BelmeRixEvtCmdStatus))
            {
                stop = EvtCmdStatusHandler(packet);
            }
            else if (responseType == typeof(BelmeRixEvtCmdComplete))
            {
                stop = EvtCmdCompleteHandler(packet);
            }
            else if (responseType == typeof(BelmeRixEvtGattErrorNotification))
            {
                stop = EvtGattErrorNotificationHandler(packet);
            }
            else if (responseType == typeof(BelmeRixEvtMiscNotification))
            {
                stop = EvtMiscNotificationHandler(packet);
            }
            else if (responseType == typeof(BelmeRixEvtGattTimeoutNotification))
            {
                stop = EvtGattTimeoutNotificationHandler(packet);
            }

            return stop;
        }

        /// <summary>
        /// Stops the host timer before the callback runs, so time spent in the callback does not
        /// count against the request. The packet is attached to the result: the outgoing request
        /// packet from ExecuteHelper, or the response packet from the handlers. If m_callback is
        /// null nothing happens. If result is null the timer is still stopped.
        /// </summary>
        protected void Callback(BelmeRixDonglePacket packet, BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result)
        {
            if (m_callback != null)
            {
                StopTimer();

                if (result != null)
                {
                    result.Packet = packet;

                    m_callback(result, result.Error);
                }
            }
        }

        /// <summary>
        /// A response belongs to this request only if the request opcode it echoes equals this
        /// request's opcode. A null packet, a null echoed opcode or an unmapped request opcode
        /// gives false, so such a request never accepts status, complete or GATT events.
        /// </summary>
        protected bool IsRequestOpCodeMatch(BelmeRixDongleResponsePacket packet)
        {
            return packet != null &&
                packet.RequestOpCode != null &&
                m_requestOpCode != null &&
                packet.RequestOpCode.Value == m_requestOpCode.Value;
        }

        /// <summary>
        /// Looks up (needs global timeout, timeout) for the request type. Example: a mapped entry
        /// (true, 5000) with the manager's global flag on and a timer present starts the timer with
        /// 5000. An entry (false, 5000), an unmapped type, or the global flag off starts nothing.
        /// </summary>
        protected virtual void StartTimer()
        {
            // Stores the lookup in m_timeoutInfo, and StopTimer and RestartTimer later decide from
            // that stored Key.
            bool found = RequestInfoMapper.TryGetRequestTimeout(m_requestInfoType, out m_timeoutInfo);
            bool needGlobalTimeout = m_timeoutInfo.Key;
            int requestTimeout = m_timeoutInfo.Value;

            if (found && needGlobalTimeout && GlobalHostRequestTimeoutEnabled && m_requestTimer != null)
            {
                m_requestTimer.StartTimer(requestTimeout);
            }
        }

        /// <summary>
        /// Uses the same conditions as StartTimer, apart from the lookup, and reads the Key that
        /// StartTimer stored.
        /// </summary>
        protected void StopTimer()
        {
            if (m_timeoutInfo.Key && GlobalHostRequestTimeoutEnabled && m_requestTimer != null)
            {
                m_requestTimer.StopTimer();
            }
        }

        /// <summary>
        /// Called after each handled response while the request is INPROGRESS, so each such
        /// response extends the deadline.
        /// </summary>
        protected void RestartTimer()
        {
            if (m_timeoutInfo.Key && GlobalHostRequestTimeoutEnabled && m_requestTimer != null)
            {
                m_requestTimer.RestartTimer();
            }
        }

        /// <summary>
        /// Returns false with a null opcode when the manager has no mapper. Otherwise it returns
        /// the mapper's own result.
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
        /// Reverse lookup from a packet's opcode to the event or response type it carries. The
        /// event handlers and IsResponseOfType use it.
        /// </summary>
        protected bool TryGetTypeFromOpCode(BelmeRixWord opCode, out Type type)
        {
            return RequestInfoMapper.TryGetTypeFromOpCode(opCode, out type);
        }

        /// <summary>
        /// Keeps a status word only if the enum defines that value. Any other value becomes
        /// UNKNOWN_ERROR.
        /// </summary>
        protected static BelmeRixAutoRequestStatus GetRequestStatus(ushort statusCode)
        {
            if (!Enum.IsDefined(typeof(BelmeRixAutoRequestStatus), statusCode))
            {
                return BelmeRixAutoRequestStatus.UNKNOWN_ERROR;
            }

            return (BelmeRixAutoRequestStatus)statusCode;
        }

        /// <summary>
        /// Helper for derived requests. It acts only on a GATT stop notification and does not check
        /// the opcode. It completes the request whether or not the payload parses: OK if it parses,
        /// EVT_NOTIFICATION_PARSE_ERROR if not. It reports through Callback and returns true. An
        /// exception returns false.
        /// </summary>
        protected bool TryEvtGattStopNotification(BelmeRixDongleResponsePacket packet)
        {
            bool handled = false;

            Type responseType;
            bool ret = TryGetTypeFromOpCode(packet.OpCode, out responseType);

            if (responseType == typeof(BelmeRixEvtGattStopNotification))
            {
                try
                {
                    int index = 0;
                    BelmeRixEvtGattStopNotification evtNotification = default(BelmeRixEvtGattStopNotification);
                    BelmeRixCommandIoResult <BelmeRixResponseData, Ttag> result;

                    result = null;
                    ret = BelmeRixEvtGattStopNotification.Create(packet.ParamsPayload, ref index, ref evtNotification);
                    if (ret)
                    {
                        this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);

                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                    }
                    else
                    {
                        this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                        CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());

                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                    }

                    Callback(packet, result);

                    handled = true;
                }
                catch (Exception)
                {
                    handled = false;
                }
            }

            return handled;
        }

        /// <summary>
        /// Helper for derived requests. It acts only on a misc notification whose event code
        /// converts to L2CAP_COMMAND_REJECT; every other packet returns false with no side effects.
        /// The reject reason becomes the error status, the request completes, the callback runs,
        /// and the dongle is notified of a host timeout.
        /// </summary>
        protected bool TryHandleL2CapCommandReject(BelmeRixDongleResponsePacket packet)
        {
            bool handled = false;
            Type responseType;

            bool ret = TryGetTypeFromOpCode(packet.OpCode, out responseType);

            if (responseType == typeof(BelmeRixEvtMiscNotification))
            {
                int index = 0;
                BelmeRixEvtMiscNotification evtNotification = default(BelmeRixEvtMiscNotification);

                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                ret = BelmeRixEvtMiscNotification.Create(packet.ParamsPayload, ref index, ref evtNotification);
                if (ret)
                {
                    BelmeRixMiscEventStatusCode eventType;
                    ret = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixMiscEventStatusCode, UInt16>(evtNotification.EventCode.Value, out eventType);
                    if (ret && eventType == BelmeRixMiscEventStatusCode.L2CAP_COMMAND_REJECT)
                    {
                        BelmeRixAutoRequestStatus status = BelmeRixAutoRequestStatus.UNKNOWN_ERROR;

                        // The reason is the first two bytes of event data, read by BitConverter in
                        // the machine's byte order. Data that is null or shorter than two bytes
                        // keeps UNKNOWN_ERROR.
                        if (evtNotification.EventData.Data != null && evtNotification.EventData.Data.Length >= 2)
                        {
                            UInt16 event_data = BitConverter.ToUInt16(evtNotification.EventData.Data, 0);

                            BelmeRixL2CapCommandRejectReason errorReason;
                            ret = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixL2CapCommandRejectReason, UInt16>(event_data, out errorReason);

                            switch (errorReason)
                            {
                                case BelmeRixL2CapCommandRejectReason.COMMAND_UNKNOWN:
                                    status = BelmeRixAutoRequestStatus.L2CAP_COMMAND_REJECT_COMMAND_UNKNOWN;
                                    break;

                                case BelmeRixL2CapCommandRejectReason.BUFFER_LENGTH_EXCEEDED:
                                    status = BelmeRixAutoRequestStatus.L2CAP_COMMAND_REJECT_BUFFER_LENGTH_EXCEEDED;
                                    break;

                                case BelmeRixL2CapCommandRejectReason.NOT_UNDERSTOOD:
                                    status = BelmeRixAutoRequestStatus.L2CAP_COMMAND_REJECT_NOT_UNDERSTOOD;
                                    break;

                                // Only the three listed reasons get their own status; any other
                                // reason maps to UNKNOWN_ERROR.
                                default:
                                    status = BelmeRixAutoRequestStatus.UNKNOWN_ERROR;
                                    break;
                            }
                        }

                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(status.ToString()), m_tagData, this.State);
                        this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);

                        Callback(packet, result);
                        SendHostTimeoutNotification();
                        handled = true;
                    }
                }
            }

            return handled;
        }

        /// <summary>
        /// Serializes the command and frames it with the request opcode and a length word equal to
        /// the payload size; for example, a 7-byte payload gets the length word 7. Before sending,
        /// the callback gets an OK result that carries the outgoing request packet.
        /// </summary>
        protected void ExecuteHelper(BelmeRixProtocolCmdBase requestInfo)
        {
            byte[] payload;
            requestInfo.GetBytes(out payload);

            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((UInt16)payload.Length), payload);

            Callback(packet, new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State));

            // The timer runs before the packet goes out: an answer can complete the request
            // before SendData returns, and its stop must find the timer started.
            StartTimer();
            // The channel must implement IBelmeRixDongleChannel. Otherwise the as-cast yields null
            // and the call throws NullReferenceException.
            CyErr result = (m_channel as IBelmeRixDongleChannel).SendData(packet);
            if (!result.IsOK)
            {
                // A failed send completes the request and stops its timer, so a sync waiter is
                // released by the TrySignalCompletion that follows the next response or by
                // Dispose.
                StopTimer();
                this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
            }
        }

        /// <summary>
        /// Extension point called first by both HandleResponse overloads. By default only the
        /// generic event dispatch can consume a packet.
        /// </summary>
        protected virtual bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            return TryNotifyStatus(packet);
        }

        /// <summary>
        /// By default any status other than NO_ERROR counts as a GATT error. Overrides can accept
        /// certain mapped GATT statuses as success, which then reaches the callback as CyErr.OK.
        /// </summary>
        protected virtual bool IsGattError(BelmeRixAutoRequestStatus status)
        {
            return status != BelmeRixAutoRequestStatus.NO_ERROR;
        }

        #endregion -- Protected --

        #region -- Private --

        #endregion -- Private --

        #region -- API --

        /// <summary>
        /// Event-only handling. A consumed packet is flagged on the response, and the timer
        /// restarts if the request is still INPROGRESS. TrySignalCompletion runs whether or not the
        /// packet was consumed.
        /// </summary>
        protected void HandleResponse(BelmeRixResponseData response)
        {
            BelmeRixDongleResponsePacket responsePacket = response.Value as BelmeRixDongleResponsePacket;

            bool handled = CheckHandled(responsePacket);

            if (handled)
            {
                response.ResponseHandled = true;

                if (this.State == BelmeRixCommandRequestState.INPROGRESS)
                {
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }

        /// <summary>
        /// False when the opcode has no mapped type. Otherwise true only when the mapped type is
        /// exactly T.
        /// </summary>
        protected bool IsResponseOfType<T>(BelmeRixResponseData response)
        {
            Type responseType;
            bool ret = TryGetTypeFromOpCode(response.Value.OpCode, out responseType);

            if (ret)
            {
                ret = (responseType == typeof(T));
            }

            return ret;
        }

        /// <summary>
        /// The event handlers get the packet first. A packet they don't consume is delivered as
        /// data only if it echoes this request's opcode and maps to type T. This path does not
        /// change State itself, so a sync waiter is released only if State is already COMPLETE.
        /// </summary>
        protected bool HandleResponse<T>(BelmeRixResponseData response)
        {
            bool handled = false;

            BelmeRixDongleResponsePacket responsePacket = response.Value as BelmeRixDongleResponsePacket;

            handled = CheckHandled(responsePacket);

            if (!handled && IsRequestOpCodeMatch(responsePacket) && this.IsResponseOfType<T>(response))
            {
                var returnData = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);

                Callback(responsePacket, returnData);
                handled = true;
            }

            if(handled)
            {
                response.ResponseHandled = true;

                if (this.State == BelmeRixCommandRequestState.INPROGRESS)
                {
                    RestartTimer();
                }
            }

            TrySignalCompletion();

            return handled;
        }

        #endregion -- API --

        #region -- Internal Handlers --

        /// <summary>
        /// Ignores packets for other requests. A NO_ERROR status moves the request to INPROGRESS
        /// and reports OK, so the request stays open for its completion. Any other status completes
        /// it with the status name as the error. A parse failure completes it with
        /// EVT_NOTIFICATION_PARSE_ERROR.
        /// </summary>
        private bool EvtCmdStatusHandler(BelmeRixDongleResponsePacket packet)
        {
            bool ret = false;

            if (!IsRequestOpCodeMatch(packet))
            {
                return ret;
            }

            int index = 0;
            BelmeRixEvtCmdStatus evtCommandStatus = default(BelmeRixEvtCmdStatus);
            ret = false;

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                ret = BelmeRixEvtCmdStatus.Create(packet.ParamsPayload, ref index, ref evtCommandStatus);
                if (ret)
                {
                    BelmeRixAutoRequestStatus requestStatus = GetRequestStatus(evtCommandStatus.Status.Value);

                    if (requestStatus == BelmeRixAutoRequestStatus.NO_ERROR)
                    {
                        this.UpdateStateTo(BelmeRixCommandRequestState.INPROGRESS);
                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                    }
                    else
                    {
                        this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, this.State);
                    }
                }
                else
                {
                    this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                    CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                }

                if (result != null)
                {
                    // The parsed event, or its default value if parsing failed, travels to the
                    // callback with the result.
                    result.AdditionalData = evtCommandStatus;

                    Callback(packet, result);
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// A matching command-complete event always ends the request, whether or not the payload
        /// parses. The status decides between OK and an error named after the status, and the
        /// parsed event is attached as AdditionalData.
        /// </summary>
        private bool EvtCmdCompleteHandler(BelmeRixDongleResponsePacket packet)
        {
            bool ret = false;

            if (!IsRequestOpCodeMatch(packet))
            {
                return ret;
            }

            int index = 0;
            BelmeRixEvtCmdComplete evtCommandComplete = default(BelmeRixEvtCmdComplete);
            ret = false;

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                ret = BelmeRixEvtCmdComplete.Create(packet.ParamsPayload, ref index, ref evtCommandComplete);
                if (ret)
                {
                    this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);

                    BelmeRixAutoRequestStatus requestStatus = GetRequestStatus(evtCommandComplete.Status.Value);

                    if (requestStatus == BelmeRixAutoRequestStatus.NO_ERROR)
                    {
                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                    }
                    else
                    {
                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(requestStatus.ToString()), m_tagData, this.State);
                    }
                }
                else
                {
                    this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                    CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                }

                if (result != null)
                {
                    result.AdditionalData = evtCommandComplete;

                    Callback(packet, result);
                    ret = true;
                }
            }
            catch (Exception) //this shouldn't happen, but nothing we can really do anyway.
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Ignores packets for other requests. The GATT code is mapped to a request status, and
        /// IsGattError decides whether the callback sees that status as an error or OK. A parse
        /// failure reports EVT_NOTIFICATION_PARSE_ERROR without changing State.
        /// </summary>
        private bool EvtGattErrorNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            bool ret = false;

            if (!IsRequestOpCodeMatch(packet))
            {
                return ret;
            }

            int index = 0;
            BelmeRixEvtGattErrorNotification evtGattError = default(BelmeRixEvtGattErrorNotification);
            ret = false;

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                ret = BelmeRixEvtGattErrorNotification.Create(packet.ParamsPayload, ref index, ref evtGattError);
                if (ret)
                {
                    // An error code of zero leaves the state unchanged but still reports a result.
                    // Codes outside BelmeRixGattErrorCode produce no result and leave the packet
                    // unhandled.
                    if (evtGattError.ErrorCode.Value != 0)
                    {
                        this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                    }

                    BelmeRixGattErrorCode gattErrorCode;
                    ret = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixGattErrorCode, byte>(evtGattError.ErrorCode.Value, out gattErrorCode);

                    if (ret)
                    {
                        BelmeRixAutoRequestStatus status = MelreLinBaseUtils.MapGattErrorCodesToRequestStatus(gattErrorCode);

                        if (IsGattError(status))
                        {
                            result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(status.ToString()), m_tagData, this.State);
                        }
                        else
                        {
                            result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                        }

                        result.AdditionalData = evtGattError;
                    }
                }
                else
                {
                    CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                }

                if(result != null)
                {
                    Callback(packet, result);
                    ret = true;
                }
            }
            catch (Exception) //this shouldn't happen, but nothing we can really do anyway.
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// A matching GATT timeout that parses completes the request with
        /// TIMEOUT_CONTROLLER_GENERATED and attaches the event. A parse failure reports a parse
        /// error and leaves State as it was.
        /// </summary>
        private bool EvtGattTimeoutNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            bool ret = false;

            if (!IsRequestOpCodeMatch(packet))
            {
                return ret;
            }

            int index = 0;
            BelmeRixEvtGattTimeoutNotification evtGattTimeout = default(BelmeRixEvtGattTimeoutNotification);
            ret = false;

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                ret = BelmeRixEvtGattTimeoutNotification.Create(packet.ParamsPayload, ref index, ref evtGattTimeout);
                if (ret)
                {
                    this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);

                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(BelmeRixAutoRequestStatus.TIMEOUT_CONTROLLER_GENERATED.ToString()), m_tagData, this.State);
                    result.AdditionalData = evtGattTimeout;
                }
                else
                {
                    CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                }

                if (result != null)
                {
                    Callback(packet, result);
                    ret = true;
                }
            }
            catch (Exception) //this shouldn't happen, but nothing we can really do anyway.
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Acts only for exec-timeout, async and sync request types, and does not check the opcode.
        /// Only three event codes can produce a result; other codes, or a status left at NO_ERROR,
        /// run no callback. A parse failure completes the request with
        /// EVT_NOTIFICATION_PARSE_ERROR.
        /// </summary>
        private bool EvtMiscNotificationHandler(BelmeRixDongleResponsePacket packet)
        {
            BelmeRixEvtMiscNotification evtMiscNotification = default(BelmeRixEvtMiscNotification);

            int index = 0;
            bool handled = false;

            if (this.RequestType != BelmeRixCommandType.EXEC_TIMEOUT_REQUEST &&
                this.RequestType != BelmeRixCommandType.ASYNC_REQUEST &&
                this.RequestType != BelmeRixCommandType.SYNC_REQUEST)
            {
                return handled;
            }

            try
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                bool ret = BelmeRixEvtMiscNotification.Create(packet.ParamsPayload, ref index, ref evtMiscNotification);

                if (ret)
                {
                    BelmeRixAutoRequestStatus status = BelmeRixAutoRequestStatus.NO_ERROR;

                    BelmeRixMiscEventStatusCode eventType;
                    ret = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixMiscEventStatusCode, UInt16>(evtMiscNotification.EventCode.Value, out eventType);
                    if (ret)
                    {
                        switch (eventType)
                        {
                            case BelmeRixMiscEventStatusCode.ATT_MTU_EXCHANGE_FAILED:
                                this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                                status = BelmeRixAutoRequestStatus.MTU_EXCHANGE_FAILURE;
                                break;
                            case BelmeRixMiscEventStatusCode.CONN_PARAM_UPDATE_FAILED:
                                {
                                    // An HCI status other than HCI_SUCCESS in the first data byte
                                    // completes the request with the mapped status and notifies
                                    // the dongle. Empty event data leaves the status at NO_ERROR,
                                    // so no result is reported.
                                    if (evtMiscNotification.EventData.Data != null && evtMiscNotification.EventData.Data.Length > 0)
                                    {
                                        BelmeRixHciStatusCode hciStatusCode;

                                        ret = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixHciStatusCode, byte>(evtMiscNotification.EventData.Data[0], out hciStatusCode);
                                        if (hciStatusCode != BelmeRixHciStatusCode.HCI_SUCCESS)
                                        {
                                            this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                                            status = MelreLinBaseUtils.MapHciStatusToRequestStatusCode(hciStatusCode);

                                            SendHostTimeoutNotification();
                                        }
                                    }
                                }
                                break;
                            case BelmeRixMiscEventStatusCode.PAIRING_FAILED:
                                {
                                    // Reports PAIRING_FAILED only when the first data byte is 0,
                                    // and does not change State.
                                    if (evtMiscNotification.EventData.Data != null && evtMiscNotification.EventData.Data.Length > 0 && evtMiscNotification.EventData.Data[0] == 0)
                                    {
                                        status = BelmeRixAutoRequestStatus.PAIRING_FAILED;
                                    }
                                }
                                break;
                        }
                    }


                    if (status != BelmeRixAutoRequestStatus.NO_ERROR)
                    {
                        result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(new CyErr(status.ToString()), m_tagData, this.State);
                    }
                }
                else
                {
                    this.UpdateStateTo(BelmeRixCommandRequestState.COMPLETE);
                    CyErr err = new CyErr(BelmeRixAutoRequestStatus.EVT_NOTIFICATION_PARSE_ERROR.ToString());
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(err, m_tagData, this.State);
                }

                if(result != null)
                {
                    Callback(packet, result);
                }
            }
            catch (Exception)
            {
                handled = false;
            }

            return handled;
        }
        #endregion -- Internal Handlers --
    }

    #endregion -- Generic Request Base --
}
