/*
 * Runs dongle requests and matches their responses, per transport channel, on top of the base
 * async manager. PrepareForExecute adds each request to its channel's wait list and sets the
 * request-queue masks. Incoming packets are mapped to their channel and queued by priority.
 * NotifyResponse offers each packet to that channel's waiting requests until one handles it, then
 * clears masks, prunes completed requests and disposes them. Timeouts, cancellation and clearing
 * also clear masks. Shared state lives in the wait lists, the response map and the
 * Normal/secondary slot fields, all changed under m_lock, while requests are disposed after the
 * lock is released.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDongleIoAsyncMgr : BelmeRixDeviceIoAsyncMgr
    {
        /// <summary>
        /// Per-channel requests that have been prepared and not yet removed. Entries are added in
        /// PrepareForExecute and removed in NotifyResponse, RequestTimedOut, RequestExecuted,
        /// CancelPendingRequests and ClearAllPendingRequests.
        /// </summary>
        private readonly Dictionary<IBelmeRixTransportChannel, BelmeRixThreadSafeList<IBelmeRixCommandRequest>>
            m_waitForResponseQueue;

        /// <summary>
        /// Links each queued response packet to the event args that carry its channel, so
        /// NotifyResponse can find the right wait list. Dictionary.Add throws if the same packet
        /// instance is mapped twice.
        /// </summary>
        private readonly Dictionary<BelmeRixDonglePacket, BelmeRixDongleChannelResponseReceivedEventArgs> m_mapResponseData;

        /// <summary>
        /// Normal slot: holds the current Normal request, or the first Data request prepared while
        /// the slot is empty.
        /// </summary>
        private IBelmeRixCommandRequest m_currentNormalRequest = null;
        /// <summary>
        /// Set when a Normal request completes while the secondary Data request is still Executing
        /// or WaitingForResponse. Releasing the Normal mask then waits until that secondary is
        /// answered or times out.
        /// </summary>
        private bool m_pendingNormalRequestClearMask = false;
        /// <summary>
        /// Data request prepared while the Normal slot was already taken. Each later such Data
        /// request overwrites it.
        /// </summary>
        private IBelmeRixCommandRequest m_currentSecondaryRequest = null;

        /// <summary>
        /// Guards both dictionaries, the slot fields and the mask changes. These are touched from
        /// the response event, the base overrides and the cancel and clear methods.
        /// </summary>
        private object m_lock = new object();

        private IBelmeRixDongleRequestManager m_requestMgr;
        private IBelmeRixDongleResponseManager m_responseMgr;

        public BelmeRixDongleIoAsyncMgr(IBelmeRixDongleRequestManager requestMgr, IBelmeRixDongleResponseManager responseMgr)
            : base()
        {
            m_requestMgr = requestMgr;
            m_responseMgr = responseMgr;

            m_waitForResponseQueue = new Dictionary<IBelmeRixTransportChannel, BelmeRixThreadSafeList<IBelmeRixCommandRequest>>();
            m_mapResponseData = new Dictionary<BelmeRixDonglePacket, BelmeRixDongleChannelResponseReceivedEventArgs>();

            m_responseMgr.OnResponseReceived += BelmeRixDongleIoAsyncMgr_OnResponseReceived;
            m_currentNormalRequest = null;
        }

        private BelmeRixRequestInfoMapper RequestInfoMapper
        {
            get { return m_requestMgr.RequestInfoMapper; }
        }

        private void BelmeRixDongleIoAsyncMgr_OnResponseReceived(object sender, BelmeRixDongleChannelResponseReceivedEventArgs e)
        {
            // A null response is ignored. The map entry is added before QueueResponseData so the
            // packet is already mapped when NotifyResponse dequeues it.
            var resp = e.Response;
            if (resp != null)
            {
                lock (m_lock)
                {
                    m_mapResponseData.Add(resp, e);
                }
                QueueResponseData(m_responseMgr.GetResponsePriority(resp), resp);
            }
        }

        public void ClearAllPendingRequests(IBelmeRixTransportChannel channel)
        {
            // Does nothing for a null channel, or for a channel that never had a request prepared,
            // because only PrepareForExecute adds channels to the dictionary.
            if (channel != null && m_waitForResponseQueue.ContainsKey(channel))
            {
                try
                {
                    var list = new List<IBelmeRixCommandRequest>();

                    lock (m_lock)
                    {
                        // Collects keys first and removes them afterwards, because a Dictionary
                        // cannot be changed while it is being enumerated.
                        var keys = new List<BelmeRixDonglePacket>();
                        foreach (var dic in m_mapResponseData)
                        {
                            if (dic.Value.Channel == channel)
                            {
                                keys.Add(dic.Key);
                            }
                        }

                        foreach (var key in keys)
                        {
                            m_mapResponseData.Remove(key);
                        }

                        foreach (var rq in m_waitForResponseQueue[channel])
                        {
                            list.Add(rq);
                        }
                        m_waitForResponseQueue[channel].Clear();

                        IBelmeRixCommandRequest request = null;
                        // Drains every request still in m_requestQueue, whatever its channel,
                        // before both slots and all masks are reset.
                        while (m_requestQueue.TryDequeue(ref request))
                        {
                            list.Add(request);
                        }

                        m_currentNormalRequest = null;
                        m_currentSecondaryRequest = null;
                        m_requestQueue.ClearAllMasks();
                    }

                    // Disposal runs after the lock is released. An exception at any step ends the
                    // remaining work and is swallowed by the empty catch.
                    foreach (var request in list)
                    {
                        request.Dispose();
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        public void CancelPendingRequests(IBelmeRixTransportChannel channel, BelmeRixCancelRequestInfo info)
        {
            // Needs a non-null channel already known to the wait dictionary and a filter delegate;
            // otherwise nothing is cancelled.
            if (channel != null
                && m_waitForResponseQueue.ContainsKey(channel)
                && info != null
                && info.FilterRequestDelegate != null)
            {
                var list = new List<IBelmeRixCommandRequest>();
                lock (m_lock)
                {
                    foreach (var r in m_waitForResponseQueue[channel])
                    {
                        if (info.FilterRequestDelegate(r))
                        {
                            // If a cancelled request holds the Normal slot, the slot is freed and
                            // the Normal mask is cleared.
                            if (r.Equals(m_currentNormalRequest))
                            {
                                m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                                m_currentNormalRequest = null;
                            }

                            list.Add(r);
                            m_waitForResponseQueue[channel].Remove(r);
                        }
                    }

                    // After filtering, all masks are cleared and the whole request queue is
                    // drained into the dispose list, not just the filtered requests.
                    m_requestQueue.ClearAllMasks();
                    IBelmeRixCommandRequest request = null;
                    while (m_requestQueue.TryDequeue(ref request))
                    {
                        list.Add(request);
                    }
                }

                foreach (var r in list)
                {
                    r.Dispose();
                }
            }
        }

        /// <summary>
        /// Injects a locally built response for a channel with a priority chosen by the caller
        /// instead of the response manager. It keeps the same map-then-enqueue order as the event
        /// handler.
        /// </summary>
        internal void QueueInternalResponses(IBelmeRixTransportChannel channel,
            BelmeRixResponsePriority urgency, BelmeRixDongleResponsePacket response)
        {
            lock (m_lock)
            {
                m_mapResponseData.Add(response, new BelmeRixDongleChannelResponseReceivedEventArgs(channel, response));
            }
            m_responseQueue.Enqueue(urgency, response);
        }

        protected override void NotifyResponse(BelmeRixDonglePacket responseData)
        {
            var responseObj = new BelmeRixResponseData(responseData);

            BelmeRixDongleChannelResponseReceivedEventArgs responseEvtArgs = null;

            Type responseType = null;
            RequestInfoMapper.TryGetTypeFromOpCode(responseObj.Value.OpCode, out responseType);

            List<IBelmeRixCommandRequest> copyRequestList = null;
            lock (m_lock)
            {
                // A packet that is not in the map, for example because its channel was cleared, is
                // neither delivered nor followed by cleanup, since responseEvtArgs stays null.
                if (m_mapResponseData.TryGetValue(responseData, out responseEvtArgs))
                {
                    m_mapResponseData.Remove(responseData);
                    // A snapshot is taken under the lock so that ResponseReceived callbacks run
                    // without holding m_lock while the live list may change.
                    copyRequestList = new List<IBelmeRixCommandRequest>(m_waitForResponseQueue[responseEvtArgs.Channel]);
                }
            }

            if (copyRequestList != null)
            {
                // Requests are offered in wait-list order. Every path inside the ResponseHandled
                // branch breaks, so the first request that handles the packet ends delivery.
                foreach (var request in copyRequestList)
                {
                    if (!request.IsDisposed
                        && request.State != BelmeRixCommandRequestState.Completed
                        && request.RequestType != BelmeRixCommandType.NoResponse)
                    {
                        // Captured before delivery; only a request that was already sent may
                        // release the queue masks afterwards (the answer can come before
                        // RequestExecuted marks it waiting).
                        var shouldSignalDone = request.State == BelmeRixCommandRequestState.WaitingForResponse
                            || request.State == BelmeRixCommandRequestState.Executing;
                        // Ensure response signal ready.   
                        request.ResponseReceived(responseObj);
                        if (responseObj.ResponseHandled)
                        {
                            // Masks stay set when the handler was not yet sent, or when it handled
                            // an intermediate packet without reaching Responded or Completed.
                            if (!shouldSignalDone || (request.State != BelmeRixCommandRequestState.Responded && request.State != BelmeRixCommandRequestState.Completed))
                                break;
                            m_requestQueue.ClearMask(BelmeRixCommandType.Urgent);
                            m_requestQueue.ClearMask(BelmeRixCommandType.High);
                            m_requestQueue.ClearMask(BelmeRixCommandType.Data);
                            // Normal is released here only when no request holds the Normal slot.
                            // Otherwise release waits for the cleanup pass below or for a timeout.
                            if (m_currentNormalRequest == null)
                                m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                            // Deferred release: for example, Normal N completed while Data D was
                            // waiting, which set the pending flag. When D's answer arrives here,
                            // the flag is reset and Normal is cleared.
                            if (!m_pendingNormalRequestClearMask
                                || !request.Equals(m_currentSecondaryRequest))
                                break;
                            //should clear Normal command queue
                            m_pendingNormalRequestClearMask = false;
                            m_currentNormalRequest = null;
                            m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                            break;
                        }
                    }
                }
            }

            //Remove all request needed to remove from queue;
            #region Clear request from queue....

            if (responseEvtArgs != null)
            {
                // Cleanup pass: every Completed request on the channel is removed, and the slot it
                // held is released or deferred.
                List<IBelmeRixCommandRequest> cleanRequestList = null;
                lock (m_lock)
                {
                    cleanRequestList = new List<IBelmeRixCommandRequest>();
                    foreach (var request in m_waitForResponseQueue[responseEvtArgs.Channel])
                    {
                        if (request.State == BelmeRixCommandRequestState.Completed)
                        {
                            cleanRequestList.Add(request);
                        }
                    }

                    foreach (var request in cleanRequestList)
                    {
                        if (request.RequestType == BelmeRixCommandType.Normal)
                        {
                            // While the secondary Data request is still in flight, the Normal mask
                            // is kept and the flag is set. The release then happens in the
                            // delivery loop above or in RequestTimedOut.
                            if (m_currentSecondaryRequest != null
                                && (m_currentSecondaryRequest.State == BelmeRixCommandRequestState.Executing
                                    || m_currentSecondaryRequest.State == BelmeRixCommandRequestState.WaitingForResponse))
                            {
                                m_pendingNormalRequestClearMask = true;
                            }
                            else
                            {
                                m_currentNormalRequest = null;
                                m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                            }
                        }
                        else if (request.RequestType == BelmeRixCommandType.Data
                                 && m_currentNormalRequest != null
                                 && m_currentNormalRequest.RequestType == BelmeRixCommandType.Data)
                        {
                            m_currentNormalRequest = null; // prevent first data packet is already timeout, second data packet on workter queue normal highest priroty should not execute.
                            m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                        }

                        m_waitForResponseQueue[responseEvtArgs.Channel].Remove(request);
                    }
                }
                // Completed requests are disposed after the lock is released.
                foreach (var request in cleanRequestList)
                {
                    request.Dispose();
                }
            }
            #endregion
        }

        protected override void RequestTimedOut(BelmeRixCommandRequestTimedOutEventArgs eventArgs)
        {
            lock (m_lock)
            {
                // Assumes the channel already has a wait list, which PrepareForExecute creates
                // before any request runs.
                m_waitForResponseQueue[eventArgs.Channel].Remove(eventArgs.TimedoutRequest);

                // Normal is cleared when the timed-out request holds the Normal slot, or when no
                // request holds it.
                if (eventArgs.TimedoutRequest.Equals(m_currentNormalRequest) || m_currentNormalRequest == null)
                {
                    m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                    m_currentNormalRequest = null;
                }
                else if (eventArgs.TimedoutRequest.Equals(m_currentSecondaryRequest))
                {
                    // When the secondary times out, any deferred Normal release is carried out
                    // now, so it does not depend on an answer that will never arrive.
                    m_currentSecondaryRequest = null;
                    if (m_pendingNormalRequestClearMask)
                    {
                        m_pendingNormalRequestClearMask = false;
                        m_currentNormalRequest = null;
                        m_requestQueue.ClearMask(BelmeRixCommandType.Normal);
                    }
                }
               
                
                // The other three masks are cleared on every timeout, whichever branch ran above.
                m_requestQueue.ClearMask(BelmeRixCommandType.Urgent);
                m_requestQueue.ClearMask(BelmeRixCommandType.High);
                m_requestQueue.ClearMask(BelmeRixCommandType.Data);
            }

            eventArgs.TimedoutRequest.Dispose();
        }

        /// <summary>
        /// Note: Should only invoked in QueueRequest method ...
        /// </summary>
        /// <returns>Return <c>true</c> if the request successfully prepared</returns>
        protected override bool PrepareForExecute(IBelmeRixCommandRequest request)
        {
            // Always returns true once the lock is taken. The false initial value is returned only
            // if an exception escapes.
            var ret = false;

            lock (m_lock)
            {
                // Creates the channel's wait list on first use. Clear and Cancel rely on this
                // entry existing.
                if (!m_waitForResponseQueue.ContainsKey(request.Channel))
                {
                    m_waitForResponseQueue.Add(request.Channel, new BelmeRixThreadSafeList<IBelmeRixCommandRequest>());
                }

                if (request.RequestType == BelmeRixCommandType.Cancel)
                {
                    // A Cancel request resets both slots and every mask, and is still added to the
                    // wait list below.
                    m_currentNormalRequest = null;
                    m_currentSecondaryRequest = null;
                    m_requestQueue.ClearAllMasks();
                }
                else
                {
                    if (request.RequestType == BelmeRixCommandType.Normal)
                    {
                        m_currentNormalRequest = request;
                    }
                    else if (request.RequestType == BelmeRixCommandType.Data)
                    {
                        // Data takes the Normal slot when it is free and otherwise becomes the
                        // secondary request.
                        if (m_currentNormalRequest == null)
                            m_currentNormalRequest = request;
                        else
                            m_currentSecondaryRequest = request;
                    }
                    // Notification and NoResponse requests leave the masks unchanged. Every other
                    // non-Cancel type, Urgent and High included, sets all four masks.
                    if (request.RequestType != BelmeRixCommandType.Notification
                        && request.RequestType != BelmeRixCommandType.NoResponse)
                    {
                        m_requestQueue.SetMask(BelmeRixCommandType.Urgent);
                        m_requestQueue.SetMask(BelmeRixCommandType.High);
                        m_requestQueue.SetMask(BelmeRixCommandType.Normal);
                        m_requestQueue.SetMask(BelmeRixCommandType.Data);
                    }
                }

                // Monitor locks are re-entrant, so taking m_lock again on the same thread does not
                // block.
                lock (m_lock)
                {
                    m_waitForResponseQueue[request.Channel].Add(request);
                }

                ret = true;
            }

            return ret;
        }

        protected override void RequestExecuted(IBelmeRixCommandRequest request)
        {
            // Completed or NoResponse requests are removed from the wait list and disposed at
            // once, since no answer will be matched to them.
            if (request.State != BelmeRixCommandRequestState.Completed && request.RequestType != BelmeRixCommandType.NoResponse)
            {
                lock (m_lock)
                {
                    // If the state has already moved past Executing, for example because the
                    // response arrived first, the state is left unchanged.
                    if (request.State != BelmeRixCommandRequestState.Executing)
                        return;
                    if (request.RequestType == BelmeRixCommandType.Urgent ||
                        request.RequestType == BelmeRixCommandType.High ||
                        request.RequestType == BelmeRixCommandType.Normal ||
                        request.RequestType == BelmeRixCommandType.Data)
                        request.UpdateStateTo(BelmeRixCommandRequestState.WaitingForResponse);
                    else if (request.RequestType == BelmeRixCommandType.Notification)
                        request.UpdateStateTo(BelmeRixCommandRequestState.Responded);
                }
            }
            else
            {
                lock (m_lock)
                {
                    if (m_waitForResponseQueue[request.Channel].Contains(request))
                        m_waitForResponseQueue[request.Channel].Remove(request);
                }

                request.Dispose();
            }
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    // Wakes any thread blocked in Monitor.Wait on m_lock before base disposal.
                    // This is skipped when called from the finalizer.
                    System.Threading.Monitor.PulseAll(m_lock);
                }
            }

            base.Dispose(wasUser);
        }

        ~BelmeRixDongleIoAsyncMgr()
        {
            Dispose(false);
        }
    }
}
