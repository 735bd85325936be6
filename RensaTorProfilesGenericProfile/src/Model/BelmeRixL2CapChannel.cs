/*
 * Models one credit-based flow-control L2CAP channel to a connected peer. It buffers incoming
 * bytes, tracks the transmit credit the peer grants, and sends queued data on a background worker.
 * Communicator callbacks for received data, RX credit requests and TX credit updates fill the
 * receive buffer or m_credit and raise L2CapChannelEvent. TransmitDataToPeerDevice loads
 * m_transmitData and starts the worker, which cuts the queue into MTU-sized chunks, waits for
 * credit and for communicator readiness, sends each chunk and reports progress. m_creditSync links
 * the TX credit callback to a waiting worker, and m_transmitDataSync lets callers block until a
 * transfer ends; Dispose sets a flag that silences events and stops the worker loop.
 */
namespace RensaTor.Profiles.GenericProfile.Model
{
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.Common.Compatibility.Net20;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;
    using RensaTor.DongleCommunicator;
    using RensaTor.Profiles.GenericProfile.Automation;
    using NorleNo.Common.Base;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    public class BelmeRixL2CapChannel : IBelmeRixL2CapChannel, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Last TX credit reported by the peer, starting at the channel's LocalInitialCredits; it
        /// is read here without taking m_lock.
        /// </summary>
        public ushort AvailableCredit
        {
            get { return m_credit; }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Handlers are added and removed under m_lock; Dispose drops every subscriber at once by
        /// nulling the backing delegate.
        /// </summary>
        public event EventHandler<BelmeRixL2CapEvent> L2CapChannelEvent
        {
            add
            {
                lock (m_lock)
                {
                    m_L2CapChannelEvent += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_L2CapChannelEvent -= value;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All fields the callbacks use are set before the three registrations at the end, since
        /// those callbacks read m_channelInfo, m_credit, m_receivedData and the auto-credit
        /// settings.
        /// </summary>
        public BelmeRixL2CapChannel(object owner, IBelmeRixL2CapChannelInfo channelInfo, BelmeRixL2CapChannelExtraInfo extraInfo,
            ISolviTra communicator, ICommunicatorTransmitStatus communicatorTransmitStatus, IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo)
        {
            m_owner = owner;
            m_communicator = communicator;
            m_channelInfo = channelInfo;
            m_peerDeviceInfo = peerDeviceInfo;
            m_communicatorTransmitStatus = communicatorTransmitStatus;
            m_disposed = false;
            m_credit = m_channelInfo.LocalInitialCredits;
            m_receivedData = new BelmeRixThreadSafeList<byte>();
            m_transmitData = new BelmeRixSyncQueue<byte>();
            m_creditSync = new AutoResetEvent(false);
            m_transmitDataSync = new ManualResetEvent(false);
            m_channelStatus = BelmeRixL2CapChannelStatus.STOPPED;
            // With no extra info, auto credit stays off and the refill value defaults to 1.
            m_autoSendCreditsWhenLow = extraInfo != null ? extraInfo.AutoSendCreditWhenLow : false;
            m_autoSendCreditValue = extraInfo != null ? extraInfo.AutoSendCreditValue : (ushort)1;
            m_transmitWorker = new BackgroundWorker();
            m_transmitWorker.DoWork += transmitWorker_DoWork;
            m_transmitWorker.ProgressChanged += transmitWorker_ProgressChanged;
            m_transmitWorker.RunWorkerCompleted += transmitWorker_RunWorkerCompleted;
            m_transmitWorker.WorkerReportsProgress = true;
            m_transmitWorker.WorkerSupportsCancellation = true;

            //Register for data received notification
            RegisterForDataReceivedNotification(new BelmeRixCmdRegisterForCbfcDataReceivedNotification(new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), new BelmeRixWord(m_channelInfo.ChannelID)));
            //Register for RX credit indication
            RegisterForRxCreditIndication(new BelmeRixCmdRegisterForCbfcRxCreditIndication(new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), new BelmeRixWord(m_channelInfo.ChannelID)));
            //Register for TX credit indication
            RegisterForTxCreditIndication(new BelmeRixCmdRegisterForCbfcTxCreditIndication(new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), new BelmeRixWord(m_channelInfo.ChannelID)));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// sync is passed straight to the communicator; the only handling of the completion is
        /// passing err to ReportErrorToUser.
        /// </summary>
        public void SendCredits(BelmeRixCmdCbfcSendFlowControlCredit info, bool sync)
        {
            m_communicator.L2CapCbfcSendFlowControlCredit<object>(this, info, (result, err) =>
            {
                CyneRenUtils.ReportErrorToUser(CyneRenResource.FailedToSendFlowControlCredit, err);
            }, null, sync);
        }

        /// <summary>
        /// In the callback, a failed err is reported and the notification dropped; a valid result
        /// is appended to m_receivedData and raised as DATA_RECEIVED only when its result code
        /// converts to Success.
        /// </summary>
        public void RegisterForDataReceivedNotification(BelmeRixCmdRegisterForCbfcDataReceivedNotification info)
        {
            m_communicator.L2CapCbfcRegisterForDataReceivedNotifcation<object>(this, info, (result, err) =>
                {
                    if (err.IsNotOk)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.RegisterForDataReceivedNotification, err);
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        BelmeRixAutoL2CapCbfcResponseResult responseResult;

                        // The raw ushort result code is mapped onto the response enum; a value
                        // with no matching member fails the conversion and is reported as
                        // UnknownError below.
                        bool validResult = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(result.Value.Result.Value, out responseResult);

                        BelmeRixL2CapEvent evt = null;
                        if (validResult && responseResult == BelmeRixAutoL2CapCbfcResponseResult.Success)
                        {
                            // Bytes are appended one at a time, so ReceivedData accumulates every
                            // payload until ClearReceivedData empties the list.
                            foreach (byte b in result.Value.Data.Data)
                            {
                                m_receivedData.Add(b);
                            }

                            // The event carries only this notification's payload, not the whole
                            // accumulated buffer.
                            evt = new BelmeRixL2CapEvent(this, result.Value.Data.Data);
                        }
                        else
                        {
                            if (!validResult)
                            {
                                responseResult = BelmeRixAutoL2CapCbfcResponseResult.UnknownError;
                            }

                            // Failures still raise DATA_RECEIVED, but with the result name as
                            // Error and no data, so handlers must check Error before reading
                            // DataReceived.
                            evt = new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.DATA_RECEIVED, new CyErr(responseResult.ToString()));
                        }

                        if (evt != null)
                        {
                            OnL2CapEvent(evt);
                        }
                    }
                }, null);
        }

        /// <summary>
        /// Handles the peer asking for credit: if auto-send is on it first grants
        /// AutoSendCreditValue credits, then raises CREDIT_REQUEST_RECEIVED with the indicated
        /// credit in EventData, not in CreditReceived.
        /// </summary>
        public void RegisterForRxCreditIndication(BelmeRixCmdRegisterForCbfcRxCreditIndication info)
        {
            m_communicator.L2CapCbfcRegisterForRxCreditIndication<object>(this, info, (result, err) =>
            {
                if (err.IsNotOk)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.RegisterForRxCreditIndication, err);
                    return;
                }

                if (result.IsValueValid)
                {
                    if (AutoSendCreditsWhenLow)
                    {
                        // The grant targets this channel's ID and is sent with sync false, before
                        // the event below is raised.
                        SendCredits(new BelmeRixCmdCbfcSendFlowControlCredit(new BelmeRixWord(m_channelInfo.ChannelID), new BelmeRixWord(AutoSendCreditValue)), false);
                    }

                    OnL2CapEvent(new BelmeRixL2CapEvent(this,
                        BelmeRixL2CapEvent.EventType.CREDIT_REQUEST_RECEIVED, result.Value.Credit.Value));
                }
            }, null);
        }

        /// <summary>
        /// On a Success result the reported credit replaces m_credit rather than adding to it: with
        /// m_credit at 3 and an indication of 5, m_credit becomes 5, not 8. It then raises
        /// CREDIT_RECEIVED and signals m_creditSync so a worker waiting on zero credit resumes.
        /// </summary>
        public void RegisterForTxCreditIndication(BelmeRixCmdRegisterForCbfcTxCreditIndication info)
        {
            m_communicator.L2CapCbfcRegisterForTxCreditIndication<object>(this, info, (result, err) =>
            {
                if (err.IsNotOk)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.RegisterForTxCreditIndication, err);
                    return;
                }

                if (result.IsValueValid)
                {
                    BelmeRixAutoL2CapCbfcResponseResult responseResult;

                    bool validResult = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(result.Value.Result.Value, out responseResult);

                    BelmeRixL2CapEvent evt = null;
                    if (validResult && responseResult == BelmeRixAutoL2CapCbfcResponseResult.Success)
                    {
                        lock (m_lock)
                        {
                            m_credit = result.Value.Credit.Value;
                        }

                        // Uses the ushort constructor, so the value lands in CreditReceived rather
                        // than EventData.
                        evt = new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.CREDIT_RECEIVED, m_credit);
                        m_creditSync.Set();
                    }
                    else
                    {
                        if (!validResult)
                        {
                            responseResult = BelmeRixAutoL2CapCbfcResponseResult.UnknownError;
                        }

                        // On failure the type is still CREDIT_RECEIVED, m_credit stays unchanged
                        // and m_creditSync is not signalled.
                        evt = new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.CREDIT_RECEIVED, new CyErr(responseResult.ToString()));
                    }

                    OnL2CapEvent(evt);
                }
            }, null);
        }

        /// <summary>
        /// Returns true at once when no transfer runs; otherwise it requests cancellation and
        /// returns whether the worker signalled m_transmitDataSync within 5000 ms, false on
        /// timeout.
        /// </summary>
        public bool CancelTxInProgress()
        {
            bool result = true;
            if (m_transmitWorker.IsBusy)
            {
                m_transmitWorker.CancelAsync();
                result = m_transmitDataSync.WaitOne(5000);
            }

            return result;
        }

        /// <summary>
        /// Empties only the received buffer and announces it with RECEIVED_DATA_BUFFER_CLEARED;
        /// queued transmit data is untouched.
        /// </summary>
        public void ClearReceivedData()
        {
            m_receivedData.Clear();
            OnL2CapEvent(new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.RECEIVED_DATA_BUFFER_CLEARED));
        }

        #endregion

        #region Private Methos

        /// <summary>
        /// Every event of this class passes through here, so once Dispose sets m_disposed nothing
        /// more is raised.
        /// </summary>
        private void OnL2CapEvent(BelmeRixL2CapEvent arg)
        {
            if (!IsDisposed())
            {
                CyBasic.RaiseEvent(m_L2CapChannelEvent, this, arg);
            }
        }

        /// <summary>
        /// With del null the filter matches requests whose Sender is this channel; otherwise del
        /// alone decides. The result callback is empty, so the outcome is ignored.
        /// </summary>
        private void CancelPendingRequests(RensaTor.Common.Compatibility.Net20.Func<IBelmeRixCommandRequest, bool> del)
        {
            m_communicator.CancelPendingRequestSync<object>(this, new BelmeRixCancelRequestInfo((request) =>
            {
                if (del == null)
                {
                    if (request.Sender.Equals(this))
                    {
                        return true;
                    }

                    return false;
                }

                return del(request);
            }), (result, err) =>
            {
            }, null);
        }

        /// <summary>
        /// Data chunks are sent with m_transmitWorker as the sender, not this channel, so this
        /// filter matches only them and leaves registrations and credit requests alone.
        /// </summary>
        private void CancelPendingDataTransmistRequests()
        {
            CancelPendingRequests((request) =>
            {
                if (request.Sender.Equals(m_transmitWorker))
                {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Reads m_disposed under m_lock so the worker thread and callbacks see the flag set by
        /// Dispose.
        /// </summary>
        private bool IsDisposed()
        {
            bool isDisposed = false;
            lock (m_lock)
            {
                isDisposed = m_disposed;
            }

            return isDisposed;
        }

        /// <summary>
        /// A new transfer is accepted only when the worker is idle and the status is WAITING,
        /// STOPPED, TRANSMITTING_DATA_COMPLETED or DATA_TRANSMISSION_CANCELLED; otherwise the call
        /// is ignored without notice.
        /// With sync set, it blocks with no timeout until the worker signals m_transmitDataSync.
        /// </summary>
        public void TransmitDataToPeerDevice(BelmeRixCmdCbfcSendData info, bool sync)
        {
            if (!m_transmitWorker.IsBusy)
            {
                if (m_channelStatus == BelmeRixL2CapChannelStatus.WAITING ||
                    m_channelStatus == BelmeRixL2CapChannelStatus.STOPPED ||
                    m_channelStatus == BelmeRixL2CapChannelStatus.TRANSMITTING_DATA_COMPLETED ||
                    m_channelStatus == BelmeRixL2CapChannelStatus.DATA_TRANSMISSION_CANCELLED)
                {
                    // Bytes left from an earlier transfer are discarded before the new data is
                    // queued.
                    m_transmitData.Clear();
                    foreach (byte b in info.Data.Data)
                    {
                        m_transmitData.Enqueue(b);
                    }

                    // Reset before the worker starts so the wait below, or one in
                    // CancelTxInProgress, does not pass on the signal left by the previous
                    // transfer.
                    m_transmitDataSync.Reset();
                    m_transmitWorker.RunWorkerAsync(info);

                    if (sync)
                    {
                        m_transmitDataSync.WaitOne();
                    }
                }
            }
        }

        /// <summary>
        /// e.Cancelled comes from DoWork's finally block. An early return after a send error or a
        /// caught exception is not a cancellation, so it ends as TRANSMITTING_DATA_COMPLETED and
        /// also raises DATA_TRANSMISSION_COMPLETED.
        /// </summary>
        private void transmitWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BelmeRixL2CapEvent evt = null;

            lock (m_lock)
            {
                if (e.Cancelled)
                {
                    m_channelStatus = BelmeRixL2CapChannelStatus.DATA_TRANSMISSION_CANCELLED;
                    evt = new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.DATA_TRANSMISSION_CANCELLED);
                }
                else
                {
                    m_channelStatus = BelmeRixL2CapChannelStatus.TRANSMITTING_DATA_COMPLETED;
                    evt = new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.DATA_TRANSMISSION_COMPLETED);
                }

                m_transmitDataSync.Set();
            }

            if (evt != null)
            {
                OnL2CapEvent(evt);
            }
        }

        /// <summary>
        /// The percentage goes into EventData through the object constructor.
        /// </summary>
        private void transmitWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnL2CapEvent(new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.DATA_TRANSMISSION_PROGRESS, e.ProgressPercentage));
        }

        /// <summary>
        /// Each pass takes up to min(LocalMtu, RemoteMtu) bytes, waits while credit is zero, polls
        /// ReadyForTransmit, sends the chunk with the worker as sender and waits for its completion
        /// in 500 ms steps so cancellation is noticed. A ControllerReturnError_0x3F result leaves
        /// success false so the same chunk is resent; any other error raises
        /// ERROR_DURING_DATA_TRANSMISSION and ends the transfer.
        /// </summary>
        private void transmitWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                int dataSize = 0;

                lock (m_lock)
                {
                    m_channelStatus = BelmeRixL2CapChannelStatus.TRANSMITTING_DATA;
                }

                // Captured once, so progress is measured against the starting size.
                dataSize = m_transmitData.Count;

                BelmeRixCmdCbfcSendData info = e.Argument as BelmeRixCmdCbfcSendData;

                AutoResetEvent _sync = new AutoResetEvent(false);
                // With LocalMtu 23 and RemoteMtu 100 chunks are 23 bytes, so a 50-byte queue goes
                // out as 23, 23 and 4.
                int mtu = Math.Min(m_channelInfo.LocalMtu, m_channelInfo.RemoteMtu);
                List<byte> data = new List<byte>();

                bool success = true;

                // The loop also runs with an empty queue while success is false, so a rejected
                // last chunk is still retried; dispose or cancellation ends it.
                while ((m_transmitData.Count > 0 || success == false) && !IsDisposed() && !m_transmitWorker.CancellationPending)
                {
                    // New bytes are taken only after a successful send; after a retryable failure
                    // data still holds the previous chunk.
                    if (success)
                    {
                        data.Clear();
                        bool result = true;
                        // Stops early when TryDequeue fails, so the final chunk may be shorter
                        // than mtu.
                        for (int i = 0; i < mtu && result != false; i++)
                        {
                            byte b;
                            result = m_transmitData.TryDequeue(out b);

                            if (result)
                            {
                                data.Add(b);
                            }
                        }
                    }

                    ushort localCredit = 0;
                    lock (m_lock)
                    {
                        localCredit = m_credit;
                    }

                    // With no credit it waits in 500 ms slices for the TX credit callback to
                    // signal m_creditSync, checking cancellation between slices.
                    if (localCredit == 0)
                    {
                        while (true)
                        {
                            if (m_transmitWorker.CancellationPending)
                            {
                                break;
                            }

                            if (m_creditSync.WaitOne(500))
                            {
                                break;
                            }
                        }
                    }

                    // Polls the communicator's readiness every 50 ms; cancellation also ends the
                    // wait.
                    while (!m_transmitWorker.CancellationPending && m_communicatorTransmitStatus.ReadyForTransmit == false)
                    {
                        Thread.Sleep(50);
                    }

                    // Returning here still runs finally, which marks the run cancelled.
                    if (m_transmitWorker.CancellationPending)
                    {
                        return;
                    }

                    // Stays OK unless the completion callback reports a finished request with an
                    // error.
                    CyErr _err = CyErr.OK;

                    // The worker is the sender so CancelPendingDataTransmistRequests can target
                    // these sends; completion is awaited through _sync below.
                    m_communicator.L2CapCbfcSendData<object>(m_transmitWorker, new BelmeRixCmdCbfcSendData(info.ConnectionHandle, info.LocalCID, new BelmeRixData<ushort>(data.ToArray())), (result, err) =>
                    {
                        if (err.IsNotOk)
                        {
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.TxDataToPeerDevice, err);
                        }
                        // Only a completed request stores err and releases the wait; errors on
                        // results not yet completed are reported but leave the wait running.
                        if (result.IsRequestCompleted)
                        {
                            _err = err;
                            _sync.Set();
                        }
                    }, null, false);

                    // After a cancellation break the code falls through with _err possibly still
                    // OK, reports progress once more, and the loop condition then exits.
                    while (!_sync.WaitOne(500))
                    {
                        if (m_transmitWorker.CancellationPending)
                        {
                            break;
                        }
                    }

                    if (_err.IsNotOK)
                    {
                        BelmeRixAutoRequestStatus cmdError;

                        bool validResult = CyneRenUtils.TryGetErrorCodeFromError(_err, out cmdError);

                        // Only the ControllerReturnError_0x3F code is retried; any other code, or
                        // an error whose code cannot be extracted, ends the transfer.
                        bool credError = validResult && cmdError == BelmeRixAutoRequestStatus.ControllerReturnError_0x3F;

                        if (!credError)
                        {
                            OnL2CapEvent(new BelmeRixL2CapEvent(this, BelmeRixL2CapEvent.EventType.ERROR_DURING_DATA_TRANSMISSION, _err));
                            return;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = true;
                    }

                    // Progress is the share of the starting size already dequeued: with 120 bytes
                    // and 90 left, (120 - 90) * 100 / 120 = 25. A chunk awaiting retry is already
                    // dequeued, so it counts as sent.
                    m_transmitWorker.ReportProgress((dataSize - m_transmitData.Count) * 100 / dataSize);
                }
            }
            catch (Exception ex)
            {
                // A caught exception ends the transfer; it is written to the application log only
                // when a message manager exists.
                var _appMessager = CyApp.GetCurrentApp().MessageManager;
                if (_appMessager != null)
                {
                    _appMessager.LogFileWriteLine(ex.Message);
                    _appMessager.LogFileWriteLine(ex.StackTrace);
                }
            }
            finally
            {
                // Setting e.Cancel makes RunWorkerCompleted report DATA_TRANSMISSION_CANCELLED,
                // and the worker's still-pending sends are withdrawn from the communicator.
                if (m_transmitWorker.CancellationPending)
                {
                    e.Cancel = true;
                    CancelPendingDataTransmistRequests();
                }

                // Signalled on every exit path, so a synchronous TransmitDataToPeerDevice and
                // CancelTxInProgress stop waiting.
                m_transmitDataSync.Set();
            }
        }

        #endregion

        #region Public Properties

        public IBelmeRixL2CapChannelInfo ChannelInfo
        {
            get { return m_channelInfo; }
        }

        /// <summary>
        /// Read and written without m_lock; setting it from outside changes which states
        /// TransmitDataToPeerDevice accepts.
        /// </summary>
        public BelmeRixL2CapChannelStatus ChannelStatus
        {
            get { return m_channelStatus; }
            set { m_channelStatus = value; }
        }

        /// <summary>
        /// Read by the RX credit callback each time a credit request arrives, so a change applies
        /// from the next request.
        /// </summary>
        public bool AutoSendCreditsWhenLow
        {
            get
            {
                bool tmp = false;

                lock (m_lock)
                {
                    tmp = m_autoSendCreditsWhenLow;
                }

                return tmp;
            }
            set
            {
                lock (m_lock)
                {
                    m_autoSendCreditsWhenLow = value;
                }
            }
        }

        public ushort AutoSendCreditValue
        {
            get
            {
                ushort tmp = 0;

                lock (m_lock)
                {
                    tmp = m_autoSendCreditValue;
                }

                return tmp;
            }
            set
            {
                lock (m_lock)
                {
                    m_autoSendCreditValue = value;
                }
            }
        }

        /// <summary>
        /// Returns a fresh array copy of everything received since the last clear.
        /// </summary>
        public byte[] ReceivedData
        {
            get
            {
                List<byte> data = new List<byte>();

                foreach (byte b in m_receivedData)
                {
                    data.Add(b);
                }

                return data.ToArray();
            }
        }

        /// <summary>
        /// Snapshot of bytes still waiting to be sent; it shrinks as the worker dequeues chunks.
        /// </summary>
        public byte[] TransmitData
        {
            get
            {
                byte[] data = new byte[m_transmitData.Count];

                m_transmitData.CopyTo(data, 0);

                return data;
            }
        }

        #endregion

        #region Public Methods

        public RensaTor.Automation.IBelmeRixAutoConnectedPeerL2CapCbfc CreateAutomationProxy()
        {
            return new BelmeRixAutoConnectedPeerL2CapCbfc(this);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Also suppresses finalization, so the finalizer runs only when Dispose was never called.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs only when wasUser is true. Setting m_disposed first silences OnL2CapEvent
        /// and stops the worker loop at its next check. CancelPendingRequests(null) matches only
        /// requests sent by this channel, not the worker's data sends, and any exception from it is
        /// swallowed. The worker is then asked to cancel and its handlers detached.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_disposed = true;
                }

                try
                {
                    CancelPendingRequests(null);
                }
                catch (Exception)
                {
                }

                m_channelStatus = BelmeRixL2CapChannelStatus.STOPPED;

                if (m_transmitWorker != null)
                {
                    m_transmitWorker.CancelAsync();

                    m_transmitWorker.DoWork -= transmitWorker_DoWork;
                    m_transmitWorker.ProgressChanged -= transmitWorker_ProgressChanged;
                    m_transmitWorker.RunWorkerCompleted -= transmitWorker_RunWorkerCompleted;

                    m_transmitWorker.Dispose();
                }

                if (m_transmitData != null)
                {
                    m_transmitData.Dispose();
                }

                m_L2CapChannelEvent = null;
            }
        }

        /// <summary>
        /// Dispose(false) skips all cleanup.
        /// </summary>
        ~BelmeRixL2CapChannel()
        {
            Dispose(false);
        }

        #endregion

        #region Public Interfaces

        /// <summary>
        /// Supplies the readiness flag the worker polls before each chunk is sent.
        /// </summary>
        public interface ICommunicatorTransmitStatus
        {
            bool ReadyForTransmit { get; }
        }

        #endregion

        #region Members

        private object m_owner = null;
        private ISolviTra m_communicator = null;
        /// <summary>
        /// Guards m_disposed, m_credit, the auto-credit settings, event subscriptions and the
        /// status writes in the worker handlers.
        /// </summary>
        private readonly object m_lock = new object();
        private IBelmeRixL2CapChannelInfo m_channelInfo = null;
        private BelmeRixL2CapChannelStatus m_channelStatus = BelmeRixL2CapChannelStatus.STOPPED;
        private IBelmeRixConnectedPeerDeviceInfo m_peerDeviceInfo = null;
        /// <summary>
        /// Replaced, not incremented, by each successful TX credit indication.
        /// </summary>
        private ushort m_credit = 0;
        private BelmeRixThreadSafeList<byte> m_receivedData = null;
        private BelmeRixSyncQueue<byte> m_transmitData = null;
        private BackgroundWorker m_transmitWorker = null;
        private ICommunicatorTransmitStatus m_communicatorTransmitStatus = null;
        /// <summary>
        /// Auto-reset, so one credit indication releases one wait.
        /// </summary>
        private AutoResetEvent m_creditSync = null;
        /// <summary>
        /// Manual-reset: stays signalled after a transfer ends until the next
        /// TransmitDataToPeerDevice resets it.
        /// </summary>
        private ManualResetEvent m_transmitDataSync = null;
        private bool m_disposed = false;
        private bool m_autoSendCreditsWhenLow = false;
        private ushort m_autoSendCreditValue = 1;
        private event EventHandler<BelmeRixL2CapEvent> m_L2CapChannelEvent;

        #endregion
    }
}
