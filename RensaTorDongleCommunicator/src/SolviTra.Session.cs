/*
 * Runs one session at a time over a dongle channel: incoming bytes are pushed into a byte queue,
 * and a reader loop waits on m_sync, asks the response packet builder for a packet and raises
 * OnResponseReceived with the current channel. Outgoing requests go to m_ioMgr, and are ignored
 * once the object is disposed. StartSession sets the wait handle so the loop runs, and StopSession
 * resets it so the loop blocks until the next session. When the channel reports that it is
 * closing, the client is told, pending requests are cleared, a host disconnect notification is
 * sent and the session ends. Dispose sets the disposed flag and wakes the loop so that it returns.
 */
using System;
using System.IO.Ports;
using System.Text;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        /// <summary>
        /// Handlers are added and removed under m_lock, so subscribers on different threads cannot
        /// overwrite each other's changes to the delegate.
        /// </summary>
        public event EventHandler<BelmeRixDongleChannelResponseReceivedEventArgs> OnResponseReceived
        {
            add
            {
                lock (m_lock)
                    m_responseReceived+=value;
            }
            remove
            {
                lock (m_lock)
                    m_responseReceived-=value;
            }
        }
        #region ISolviTra members

        /// <summary>
        /// Looks up the opcode's type through RequestInfoMapper. Only characteristic value
        /// notifications are High; an unknown opcode or any other type stays Normal.
        /// </summary>
        public BelmeRixResponsePriority GetResponsePriority (BelmeRixDonglePacket responseData)
        {
            BelmeRixResponsePriority priority = BelmeRixResponsePriority.Normal;

            Type responseType = null;
            if (RequestInfoMapper.TryGetTypeFromOpCode (responseData.OpCode, out responseType))
            {
                if (responseType == typeof (BelmeRixEvtCharacteristicValueNotification))
                {
                    priority = BelmeRixResponsePriority.High;
                }
            }

            return priority;
        }
        #endregion

        public void StartSession(ISolviTraClient client, IBelmeRixDongleChannel channel)
        {
            lock (m_lock)
            {
                lock (m_lock)
                {
                    m_client = client;
                    m_channel = channel;
                    // queue should ideally not have any items.
                    m_readQueue = new BelmeRixSyncQueue<byte>();
                    m_channel.OnDataReceived += m_channel_OnDataReceived;
                    // ChannelClosingCb then tears the session down when the channel closes.
                    m_channel.RegisterForChannelClosingEvent(this, ChannelClosingCb);
                    // Releases the reader loop in DonglePacketBuilder, which blocks on m_sync
                    // until a session exists.
                    m_sync.Set ();
                }
            }
        }

        /// <summary>
        /// Does nothing when no session is active, so calling it twice, or from both Dispose and
        /// ChannelClosingCb, is harmless.
        /// </summary>
        public void StopSession()
        {
            lock (m_lock)
            {
                // indicate to the read thread to quit if possible.
                if (m_channel != null)
                { 
                    // reset the wait, so that the read thread can truly quit until the
                    // next session is started.
                   if (!IsDisposed)
                        m_sync.Reset ();
                    m_client = null;
                    m_channel.OnDataReceived -= m_channel_OnDataReceived;
                    m_channel.UnRegisterForChannelClosingEvent(this);
                    m_channel = null;
                    // The read queue is disposed here, and TryReadNBytes checks for this and stops
                    // reading from it.
                    m_readQueue.Dispose();
                }
            }
        }

        public bool IsSessionActive
        {
            get
            {
                bool isActive;
                lock (m_lock)
                {
                    // A session counts as active exactly while a channel is attached.
                    isActive =  m_channel != null;
                }

                return isActive;
            }
        }
        public bool GlobalHostRequestTimeoutEnabled { get; private set; }
        public BelmeRixRequestInfoMapper RequestInfoMapper { get; private set; }

        public void ClearAllPendingRequests(IBelmeRixDongleChannel channel)
        {
            // After disposal the call does nothing, because m_ioMgr is released in Dispose.
            if (!this.IsDisposed)
                this.m_ioMgr.ClearAllPendingRequests(channel);
        }
        public void ClearPendingRequestsAfterFilter(IBelmeRixDongleChannel channel, BelmeRixCancelRequestInfo info)
        {
            if (!this.IsDisposed)
                this.m_ioMgr.CancelPendingRequests(channel, info);
        }
        public void QueueRequest(IBelmeRixCommandRequest request)
        {
            lock (m_lock)
            {
                if (!this.IsDisposed)
                    this.m_ioMgr.QueueRequest(request);
            }
        }
        public void QueueInternalResponses(IBelmeRixTransportChannel channel, BelmeRixResponsePriority urgency, BelmeRixDongleResponsePacket response)
        {
            lock (m_lock)
            {
                if (!this.IsDisposed)
                    this.m_ioMgr.QueueInternalResponses(channel, urgency, response);
            }
        }
        #region L2Cap CBFC Api
        public void L2CapCbfcRegisterForTxCreditIndication<Ttag>(object sender, BelmeRixCmdRegisterForCbfcTxCreditIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb, Ttag tagData)
        {
// The completion lambda parses the parameter payload from offset 0 into a credit indication. If
// parsing fails, the callback gets PacketIncompleteError; if the result carries no valid value,
// the original error is passed on with no data.
BelmeRixRegisterForCbfcTxCreditIndicationRequest<Ttag> requestPacket = new BelmeRixRegisterForCbfcTxCreditIndicationRequest<Ttag>(
                    info, sender, this, this.Channel, 
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        int offset;
                        BelmeRixEvtCbfcTxCreditIndication response = default(BelmeRixEvtCbfcTxCreditIndication);

                        if (result.IsValueValid)
                        {
                            offset = 0;
                            bool isValidResponse = BelmeRixEvtCbfcTxCreditIndication.Create (
                                result.Value.Value.ParamsPayload, ref offset, ref response);
                            ResponseDataCallback(cb, response,result, err, isValidResponse);
                        }
                        else
                        {
                            Callback(cb, result, err);
                        }
                    }, tagData);

            QueueRequest(requestPacket);
        }


        /// <summary>
        /// status is the outcome of parsing, and it decides whether the parsed response or a format
        /// error reaches the callback.
        /// </summary>
        protected void ResponseDataCallback<Tdata, Ttag> (BelmeRixCommandRequestCallback<Tdata, Ttag> cb, Tdata response, BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err, bool status)
        {
            if (status)
            {
                Callback(cb, response, result, err);
            }
            else
            {
                ReportInvalidResponseFormatError(cb, result);
            }                   
        }
        protected void ReportInvalidResponseFormatError<Tdata, Ttag> (BelmeRixCommandRequestCallback<Tdata, Ttag> cb, BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result)
        {
            Callback(cb, result, new CyErr(BelmeRixAutoRequestStatus.PacketIncompleteError.ToString()));
        }
        // passthrough the result and the response contents to the callback object callback
        protected void Callback<Tdata, Ttag>(BelmeRixCommandRequestCallback<Tdata, Ttag> cb, BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
        {
            // A null callback means the result is dropped.
            if (cb != null)
            {
                // The converted result carries the error instead of a value; the packet and
                // additional data are copied across so the caller still sees them.
                BelmeRixCommandIoResult<Tdata, Ttag> response =  new BelmeRixCommandIoResult<Tdata, Ttag>(err, result.TagData, result.RequestState);
                response.Packet=result.Packet;
                response.AdditionalData=result.AdditionalData;
                cb(response, err);
            }
        }

        protected void Callback<Tdata, Ttag>(BelmeRixCommandRequestCallback<Tdata, Ttag> cb, Tdata response, BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
        {
            if (cb != null)
            {
                // Same as the overload above, except that the parsed response becomes the result's
                // value.
                BelmeRixCommandIoResult<Tdata, Ttag> responseData =  new BelmeRixCommandIoResult<Tdata, Ttag>(response, result.TagData, result.RequestState);
                responseData.Packet=result.Packet;
                responseData.AdditionalData=result.AdditionalData;
                cb(responseData, err);
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Reader loop. Each pass blocks on m_sync, so it idles between sessions; Dispose sets
        /// m_disposed and then m_sync, which lets the loop wake up and return.
        /// </summary>
        private void DonglePacketBuilder ()
        {
            while (!m_disposed)
            {
                m_sync.WaitOne ();

                if (m_disposed)
                    return;
                
                BelmeRixDonglePacket responsePacket = BuildResponsePacketSync ();
                if (!m_disposed && responsePacket != null)
                {
                    // With no subscribers, a built packet is simply dropped.
                    if (m_responseReceived != null)
                    {
                        IBelmeRixDongleChannel activeChannel = null;
                        lock (m_lock)
                        {
                            // The channel is read under the lock; if StopSession has already
                            // cleared it, the packet is discarded and no event is raised.
                            activeChannel = m_channel;
                        }

                        if (activeChannel != null)
                        {
                            byte[] responseBytes;
                            responsePacket.GetBytes (out responseBytes);
                            m_responseReceived(this, new BelmeRixDongleChannelResponseReceivedEventArgs (activeChannel, responsePacket));
                        }
                    }
                }
            }
        }
        private void CheckDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
        private void CheckOnReaderThread()
        {
            if (!IsOnReaderThread)
            {
                throw new InvalidOperationException("This operation needs to be invoked only from the Reader thread");
            }
        }
        private BelmeRixDongleResponsePacket BuildResponsePacketSync()
        {
            // Both checks throw: ObjectDisposedException after disposal, and
            // InvalidOperationException off the reader thread.
            CheckDisposed();
            CheckOnReaderThread();

            BelmeRixDongleResponsePacket responsePacket;
            m_responsepacketBuilder.TryBuildDongleResponsePacket (out responsePacket);
            return responsePacket;
        }
        /// <summary>
        /// Takes bytes from the session queue one at a time, in arrival order. If disposal happens
        /// partway, the result is false. For example, if 4 bytes are asked for and disposal comes
        /// after 2, the method returns false and readData is set to a zero-length array rather than
        /// the half-filled buffer.
        /// </summary>
        private bool TryReadNBytes(int bytesToRead, out byte[] readData)
        {
            bool readStatus = false;
            readData = null;

            CheckOnReaderThread ();

            try
            {
                if (!m_readQueue.InstanceDisposed)
                {
                    readData = new byte[bytesToRead];

                    for (int index = 0; index < bytesToRead && !m_disposed; ++index)
                    {
                        readData[index] = m_readQueue.Dequeue();
                    }

                    // check if the dequeue operation was successfull.
                    readStatus = !m_disposed;
                }
            }
            catch (ObjectDisposedException)
            {
                readStatus = false;
            }
            catch (Exception)
            {
                readStatus = false;
            }
            finally
            {
                // if something goes wrong, the upper layers should not try
                // to construct a response from an invalid counter value.
                if (!readStatus)
                    readData = new byte[0];
            }

            return readStatus;
        }
        private void SendHostDisconnectNotification (BelmeRixCmdHostDisconnectNotification info, IBelmeRixDongleChannel channel)
        {
            // The request has an empty callback: only the fact that it was sent matters, not its
            // response.
            BelmeRixHostDisconnectNotification<object> request = new BelmeRixHostDisconnectNotification<object> (this, info, this, channel, (BelmeRixCommandIoResult<BelmeRixResponseData, object> result, CyErr err) => { }, null);
            QueueRequest (request);

            // dispose the request if it was never started, otherwise wait for its completion
            if (request.State == BelmeRixCommandRequestState.NotStarted)
                request.Dispose ();
            else
                request.WaitForCompletion ();
        }
        #endregion
        #region Event Handlers
        private void m_channel_OnDataReceived(object sender, BelmeRixDongleChannelDataReceivedEventArgs e)
        {
            // Null data is ignored. Bytes are queued in order so the packet builder can read them
            // as a stream.
            if (e.Data != null)
            {
                foreach (byte dataByte in e.Data)
                {
                    // packet builder will look through all the bytes.
                    m_readQueue.Enqueue (dataByte);
                }
            }
        }

        private void ChannelClosingCb(IBelmeRixDongleChannel channel)
        {
            if (channel != null)
            {
                // invoke the client's channel closing callback
                Action<IBelmeRixDongleChannel> clientChannelCloseCb = null;
                // The client callback is copied under the lock and invoked outside it, so client
                // code never runs while m_lock is held.
                lock (m_lock)
                {
                   if (m_client != null)
                        clientChannelCloseCb = m_client.ChannelClosingCb;
                }

                if (clientChannelCloseCb != null)
                {
                    clientChannelCloseCb.Invoke (channel);
                }

                // Order matters: the client is told first, then pending requests are cleared, then
                // the disconnect notification is sent while the channel is still attached, and
                // only then is the session stopped.
                ClearAllPendingRequests (channel);
                SendHostDisconnectNotification (new BelmeRixCmdHostDisconnectNotification (), channel);

                StopSession ();
            }
        }
        #endregion
        #region Ctor Dtor

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// When wasUser is false (the finalizer), nothing is released. m_disposed is set before
        /// m_sync is signalled so that the woken loop sees it and exits. Exceptions from the wait
        /// handle or StopSession are swallowed so the io manager is still disposed.
        /// </summary>
        protected virtual void Dispose (bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_disposed = true;
                }
                try
                {
                    // Set must come before Close; a reader blocked in WaitOne would otherwise
                    // never wake.
                    m_sync.Set ();
                    m_sync.Close ();
                    StopSession();
                }
                catch (Exception)
                {
                }
                    
                if (m_ioMgr != null)
                    m_ioMgr.Dispose ();
                m_ioMgr = null;
            }
        }

        ~SolviTra ()
        {
            Dispose (false);
        }
        #endregion
        #region Util methods
        /// <summary>
        /// Formats each byte as two upper-case hex digits, followed by the separator, then trims
        /// the trailing separator. For example, {0x0A, 0xFF} with '-' gives "0A-FF-", which becomes
        /// "0A-FF". A '\0' separator means no separator at all, and an empty array gives an empty
        /// string.
        /// </summary>
        private static string GetRawDataBytesAsString(byte[] data, char splitChar)
        {
            string returnString = string.Empty;

            StringBuilder dataAsString = new StringBuilder();
            string splitString = splitChar.Equals('\0') ? string.Empty : splitChar.ToString();

            foreach (byte tempByte in data)
            {
                dataAsString.Append(string.Format("{0:X2}{1}", tempByte, splitString));
            }
            returnString = dataAsString.ToString().TrimEnd(splitChar);

            return returnString;
        }

        #endregion
    }
}
