using System;
using System.Collections.Generic;
using System.Linq;

using RensaTor;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Exceptions;
using RensaTor.Common.Services;
using RensaTor.Common.Plugin;
using RensaTor.Common.Logger;
using RensaTor.HardwareMgr.Targets.Dongle.Services;

using System.Threading;
using RensaTor.Common.Base;
using RensaTor.Common.Utils;


namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Matches incoming dongle packets to requests waiting on each channel, and controls which
    /// request types may run by setting and clearing masks on the request queue.
    /// </summary>
    public class BelmeRixDongleIoAsyncMgr : BelmeRixDeviceIoAsyncMgr
    {
        /// <summary>
        /// Maps each channel to its requests that are executed but not yet finished. An entry is
        /// added the first time PrepareForExecute sees a request on that channel.
        /// </summary>
        Dictionary< IBelmeRixTransportChannel, BelmeRixThreadSafeList<IBelmeRixCommandRequest> > m_waitForResponseQueue;
        public BelmeRixDongleIoAsyncMgr(IBelmeRixChannelMgr channelMgr)
            : base(channelMgr)
        {
            m_waitForResponseQueue = new Dictionary<IBelmeRixTransportChannel, BelmeRixThreadSafeList<IBelmeRixCommandRequest>>();
            m_mapResponseData = new Dictionary<BelmeRixDonglePacket, BelmeRixDongleChannelDataReceivedEventArgs>();

            m_currentNormalRequest = null;

        }
        private BelmeRixRequestInfoMapper RequestInfoMapper { get { return BelmeRixDongleTransportPlugin.GetAppPlugin().OpCodeMapper; } }

        /// <summary>
        /// Maps each received packet to the event that carried it, so that NotifyResponse can find
        /// the packet's channel. Entries are removed once the packet is processed or cleared.
        /// </summary>
        Dictionary<BelmeRixDonglePacket, BelmeRixDongleChannelDataReceivedEventArgs> m_mapResponseData;
        void BelmeRixDongleIoAsyncMgr_OnDataReceived(object sender, BelmeRixDongleChannelDataReceivedEventArgs e)
        {
            if (e.ReceivedPacket != null)
            {
                lock (m_lock)
                {
                    // Dictionary.Add throws if the same packet instance is already mapped and not
                    // yet processed.
                    m_mapResponseData.Add(e.ReceivedPacket, e);
                }

                // since is data received from channel which does not distinguish bet. interrupt channel and polling channel, we always queue it to Regular queue at here.
                QueueResponseData(BelmeRixResponseUrgency.Normal, e.ReceivedPacket);
            }
        }

        /// <summary>
        /// The request currently holding the RequestPendingResp mask. When it is null, that mask
        /// can be lowered for queued normal requests.
        /// </summary>
        IBelmeRixCommandRequest m_currentNormalRequest;
        /// <summary>
        /// Set when a normal request times out while a secondary request is still in flight. The
        /// normal mask is then cleared only once that secondary request is handled.
        /// </summary>
        bool m_pendingNormalRequestClearMask = false;
        IBelmeRixCommandRequest m_currentSecondaryRequest;

        object m_lock = new object();
        /// <summary>
        /// Drops all work on a channel: unprocessed responses, waiting requests and queued user
        /// requests. It then clears all masks so the queue can run again.
        /// </summary>
        public void ClearAllPendingRequests( IBelmeRixTransportChannel channel )
        {
            if (   channel != null
                && m_waitForResponseQueue.ContainsKey( channel )
                )
            {
                try
                {
                    // Requests are collected under the lock but disposed after it is released, so
                    // Dispose callbacks cannot deadlock on m_lock.
                    List<IBelmeRixCommandRequest> postCompleteActions = new List<IBelmeRixCommandRequest>();

                    // aquire lock
                    lock (m_lock)
                    {
                        // 1- Find the response data received but not yet processed for this channel, and remove
                        List<BelmeRixDonglePacket> removeItems = new List<BelmeRixDonglePacket>();
                        foreach (KeyValuePair<BelmeRixDonglePacket, BelmeRixDongleChannelDataReceivedEventArgs> pairs in m_mapResponseData)
                        {
                            if (pairs.Value.Channel == channel)
                            {
                                removeItems.Add(pairs.Key);
                            }
                        }
                        foreach (BelmeRixDonglePacket resp in removeItems)
                        {
                            m_mapResponseData.Remove(resp);
                        }

                        // 2 - clear pending queue
                        foreach (IBelmeRixCommandRequest request in m_waitForResponseQueue[channel])
                        {
                            postCompleteActions.Add(request);
                        }
                        // The response queue itself is left alone. Responses for other channels
                        // still arrive there, while this channel's responses lose their map
                        // entries and are ignored.
                        m_waitForResponseQueue[channel].Clear();

                        // 3- Dequeue from request queue (user-requests)
                        IBelmeRixCommandRequest deqeuedRequest = null;
                        // This empties the whole request queue, not only the requests for this
                        // channel.
                        while (m_requestQueue.TryDequeue(out deqeuedRequest))
                        {
                            postCompleteActions.Add(deqeuedRequest);
                        }
                        m_currentNormalRequest = null;
                        m_currentSecondaryRequest = null;

                        // NOT CLEAR RESP QUEUE as other's commands are waiting as well (i.e timeout for flommng command)


                        // 4- IMPORTANT - RESET FLAGS.
                        m_requestQueue.ClearAllMasks();
                    }

                    // 5- Notify 
                    foreach (IBelmeRixCommandRequest requestRsp in postCompleteActions)
                    {
                        requestRsp.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Cancels only the waiting requests the filter selects, but still removes every request
        /// from the request queue.
        /// </summary>
        public void CancelPendingRequests( IBelmeRixTransportChannel channel, BelmeRixCancelRequestInfo info )
        {
            if (   channel != null
                && m_waitForResponseQueue.ContainsKey( channel )
                && info != null 
                && info.FilterRequestDelegate != null
                )
            {
                List<IBelmeRixCommandRequest> postCompleteActions = new List<IBelmeRixCommandRequest>();

                // aquire lock
                lock (m_lock)
                {
                    // 1- try find items in pending queue..
                    foreach (IBelmeRixCommandRequest request in m_waitForResponseQueue[channel])
                    {
                        if (info.FilterRequestDelegate(request))
                        {
                            // Need to clear the mask (thus current normal request mask) if it is current request waiting response
                            if (request.Equals(m_currentNormalRequest))
                            {
                                // If the cancelled request owns RequestPendingResp, that mask must
                                // be lowered so the next normal request can start.
                                m_requestQueue.ClearMask( BelmeRixCommandType.RequestPendingResp );
                                m_currentNormalRequest = null;
                            }
                            // Selected requests are removed from m_waitForResponseQueue after
                            // this loop, and disposed once the lock is released.
                            postCompleteActions.Add( request );
                        }
                    }

                    foreach (IBelmeRixCommandRequest cancelledRequest in postCompleteActions)
                    {
                        m_waitForResponseQueue[channel].Remove(cancelledRequest);
                    }

                    // 2- IMPORTANT - RESET FLAGS.
                    m_requestQueue.ClearAllMasks();

                    // 3- Dequeue from request queue (user-requests)
                    IBelmeRixCommandRequest deqeuedRequest = null;
                    while (m_requestQueue.TryDequeue( out deqeuedRequest ))
                    {
                        postCompleteActions.Add(deqeuedRequest);
                    }

                    // NOT CLEAR RESP QUEUE as other's commands are waiting as well (i.e timeout for flommng command)
                }

                // 4- Report Failure
                foreach (IBelmeRixCommandRequest requestRsp in postCompleteActions)
                {
                    requestRsp.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds an internally generated response so it is routed like a real channel packet. The
        /// map entry has to exist before the packet is enqueued.
        /// </summary>
        internal void QueueInternalResponses(IBelmeRixTransportChannel channel, BelmeRixResponseUrgency urgency, BelmeRixDongleResponsePacket response)
        {
            // Internal responses must be queued asynchronously, as caller might not support
            // synchronous queues. 
            lock (m_lock)
            {
                m_mapResponseData.Add(response, new BelmeRixDongleChannelDataReceivedEventArgs(channel, response));
            }
            // The enqueue is done outside the lock, because the response queue may call back into
            // NotifyResponse, which takes m_lock.
            m_responseQueue.Enqueue(urgency, response);
        }

        /// <summary>
        /// Offers a response to the requests waiting on its channel, one by one, until one handles
        /// it. It then removes and disposes any requests that have timed out.
        /// </summary>
        protected override void NotifyResponse(BelmeRixDonglePacket responseData)
        {
            BelmeRixResponseData rsp = new BelmeRixResponseData(responseData);
            BelmeRixDongleChannelDataReceivedEventArgs eventArg = null;
            Type rspType = null;

            // try find type of data, in order to check if it is notification pkt event
            RequestInfoMapper.TryGetTypeFromOpCode( rsp.Value.OpCode, out rspType);
            List<IBelmeRixCommandRequest> postResponseActions = null;
            
            lock (m_lock)
            {
                // A packet that is missing from the map has already been cleared or has been
                // processed. In that case no request is notified.
                if (m_mapResponseData.TryGetValue(responseData, out eventArg))
                {
                    m_mapResponseData.Remove(responseData);

                    // snapshot
                    postResponseActions = new List<IBelmeRixCommandRequest>(m_waitForResponseQueue[eventArg.Channel]);
                }
            }

            // Outside lock - notify request object of response...
            if (postResponseActions != null)
            {
                bool bResFlag = false;
                foreach (IBelmeRixCommandRequest request in postResponseActions)
                {
                    if (request.State != BelmeRixCommandRequestState.Timedout)
                    {
                        // If this command is wait for response Command, make sure it is in Pending state.
                        bool bWasPending = (request.State == BelmeRixCommandRequestState.WaitingForResponse);

                        request.ResponseReceived(rsp);

                        if (rsp.ResponseHandled)
                        {
                            bResFlag = true;

                            // To understand: following case happen when command was pending at Async layer, but received notification pkt earlier.. 
                            // - Returned from StatusResponseReceived() with state "Executed".. whilst current request has not yet received a response.
                            if (!bWasPending || (request.State != BelmeRixCommandRequestState.Executing
                                                && request.State != BelmeRixCommandRequestState.Timedout
                                    )
                                )
                            {
                                // A request that was not pending, or that has completed, does not
                                // release the masks. Only a request that is still Executing or
                                // Timedout lets the queue move on.
                                break;
                            }


                            // A pending request has received its reply, so async and secondary
                            // requests may start again.
                            m_requestQueue.ClearMask(BelmeRixCommandType.AsyncRequest);
                            m_requestQueue.ClearMask(BelmeRixCommandType.AsyncPending);
                            m_requestQueue.ClearMask(BelmeRixCommandType.Secondary);
                            if (m_currentNormalRequest == null)        // Get it down so it get executed before all pending commands flush...
                            {
                                m_requestQueue.ClearMask(BelmeRixCommandType.RequestPendingResp);
                            }

                            // This completes a normal-request timeout that was put off because a
                            // secondary request was in flight when it fired.
                            if (m_pendingNormalRequestClearMask && request.Equals(m_currentSecondaryRequest))
                            {
                                m_pendingNormalRequestClearMask = false;
                                m_currentNormalRequest = null;
                                m_requestQueue.ClearMask(BelmeRixCommandType.RequestPendingResp);
                            }
                            break;
                        }
                    }
                }

                // let log this raw response if no parties handles it
                if (!bResFlag)
                {
                    BelmeRixDongleTransportPlugin.GetAppPlugin().CmdLogger.LogRawBytes(responseData);
                }
            }

            // Register the data to post completion queue as well as clearing the pending request queue..
            if (eventArg != null)
            {
                // Requests that timed out while handling this response are cleaned up here,
                // because RequestTimedOut may not run for them.
                List<IBelmeRixCommandRequest> removeItems = null;

                lock (m_lock)
                {
                    removeItems = new List<IBelmeRixCommandRequest>();
                    foreach (IBelmeRixCommandRequest request in m_waitForResponseQueue[eventArg.Channel])
                    {
                        if (request.State == BelmeRixCommandRequestState.Timedout)
                        {
                            removeItems.Add(request);
                        }
                    }

                    // Gotcha: Some time event causes request to get timeout, so do the clean up this way if that happens.. (i.e RESET request SLEEP event)
                    foreach (IBelmeRixCommandRequest timedoutRequest in removeItems)
                    {
                        if(timedoutRequest.RequestType == BelmeRixCommandType.RequestPendingResp)
                        {
                            // I.E a reset request had timedout, however a dongle response triggered in just before the state update 
                            // just make sure the secondary request will run after it timed out..
                            if(m_currentSecondaryRequest != null)
                            {
                                if (   m_currentSecondaryRequest.State == BelmeRixCommandRequestState.PreExecuting 
                                    || m_currentSecondaryRequest.State == BelmeRixCommandRequestState.WaitingForResponse
                                    )
                                {
                                    // make sure it executed after current command is cleared. Note, this case should not happen. 
                                    m_pendingNormalRequestClearMask = true;
                                    // The request is removed here and then `continue` skips the
                                    // common removal below. It is still disposed with the others.
                                    m_waitForResponseQueue[eventArg.Channel].Remove(timedoutRequest);
                                    continue;
                                }
                            }

                            m_currentNormalRequest = null;
                            m_requestQueue.ClearMask(BelmeRixCommandType.RequestPendingResp);
                        }
                        else if (timedoutRequest.RequestType == BelmeRixCommandType.Secondary)
                        {
                            if (m_currentNormalRequest != null)
                            {
                                // A secondary request that was promoted to current normal still
                                // owns the normal mask, so it is released here.
                                if (m_currentNormalRequest.RequestType == BelmeRixCommandType.Secondary)
                                {
                                    m_currentNormalRequest = null;
                                    m_requestQueue.ClearMask(BelmeRixCommandType.RequestPendingResp);
                                }
                            }
                            
                        }

                        m_waitForResponseQueue[eventArg.Channel].Remove(timedoutRequest);
                    }
                }

                foreach (IBelmeRixCommandRequest toPostCompleteRequest in removeItems)
                {
                    toPostCompleteRequest.Dispose();
                }
            }

        }

        /// <summary>
        /// Removes the timed-out request and releases whichever slot it held. The async and
        /// secondary masks are cleared in every case.
        /// </summary>
        protected override void RequestTimedOut(BelmeRixCommandRequestTimedOutEventArgs eventArgs)
        {
            lock (m_lock)
            {
                m_waitForResponseQueue[eventArgs.Channel].Remove(eventArgs.TimedoutRequest);

                if (eventArgs.TimedoutRequest.Equals(m_currentNormalRequest))
                {
                    m_requestQueue.ClearMask(BelmeRixCommandType.RequestPendingResp);
                    m_currentNormalRequest = null;
                }
                else if (eventArgs.TimedoutRequest.Equals(m_currentSecondaryRequest))
                {
                    m_currentSecondaryRequest = null;
                }


                // Possible timing window between PrepareExecute and RequestExecuted
                m_requestQueue.ClearMask(BelmeRixCommandType.AsyncRequest);
                m_requestQueue.ClearMask(BelmeRixCommandType.AsyncPending);
                m_requestQueue.ClearMask(BelmeRixCommandType.Secondary);
            }

            eventArgs.TimedoutRequest.Dispose();

            // Done, should not notify anyone here...
        }
        /// <summary>
        /// Registers the channel the first time it is seen, records the current normal or secondary
        /// request, and raises blocking masks. It always returns true.
        /// </summary>
        protected override bool PrepareForExecute(IBelmeRixCommandRequest request)
        {
            bool bExectuteNow = false;
            lock (m_lock)
            {
                if (!m_waitForResponseQueue.ContainsKey(request.Channel))
                {
                    // Add the queue for it 
                    m_waitForResponseQueue.Add(request.Channel, new BelmeRixThreadSafeList<IBelmeRixCommandRequest>());

                    // Register for data 
                    IBelmeRixDongleChannel rfChannel = request.Channel as IBelmeRixDongleChannel;
                    // The handler is attached once per channel, together with the creation of the
                    // waiting list.
                    rfChannel.OnDataReceived += BelmeRixDongleIoAsyncMgr_OnDataReceived;
                }

                // A control request resets all tracking and masks, so it can run even while other
                // requests have stalled the queue.
                if( request.RequestType == BelmeRixCommandType.ControlRequest )
                {
                    // Everything must reset for this command only. 
                    m_currentNormalRequest = null;
                    m_currentSecondaryRequest = null;

                    // Override all masks.
                    m_requestQueue.ClearAllMasks();                    
                }
                else
                {
                    // Update current request flag if it is not async request
                    if(request.RequestType == BelmeRixCommandType.RequestPendingResp)
                    {
                        m_currentNormalRequest = request;
                    }
                    else if( request.RequestType == BelmeRixCommandType.Secondary)
                    {
                        if(m_currentNormalRequest == null)
                        {
                            // A secondary request with no normal request active takes the normal
                            // slot. Otherwise it waits in the secondary slot.
                            m_currentNormalRequest = request;
                        }
                        else
                        {
                            m_currentSecondaryRequest = request;
                        }
                    }

                    // User requests will block all user request and all pending req.. Prevent parallel flight of response itself 
                    // Following masks will be clear when response arrived.. Long-run and sync req do not need to block. 
                    if (   request.RequestType != BelmeRixCommandType.ReqNoAckReset 
                        && request.RequestType != BelmeRixCommandType.SyncRequest
                        )
                    {
                        // These masks stay raised until a response or a timeout clears them. Until
                        // then only one blocking request is in flight.
                        m_requestQueue.SetMask(BelmeRixCommandType.AsyncRequest);
                        m_requestQueue.SetMask(BelmeRixCommandType.AsyncPending);
                        m_requestQueue.SetMask(BelmeRixCommandType.RequestPendingResp);
                        m_requestQueue.SetMask(BelmeRixCommandType.Secondary);
                    }
                }


                // Execute the request
                bExectuteNow = true;
            }
            
            return bExectuteNow;
        }
        /// <summary>
        /// Adds the executed request to the waiting list. Sync requests and requests that have
        /// timed out are disposed at once instead.
        /// </summary>
        protected override void RequestExecuted( IBelmeRixCommandRequest request)
        {
            // don't post for timedout cmds, and for sync requests.
            if (request.State != BelmeRixCommandRequestState.Timedout && request.RequestType != BelmeRixCommandType.SyncRequest)
            {
                lock (m_lock)
                {
                    // Register that the request is being executed, by registering it
                    // in a queue. Will be queried on response from the function..
                    m_waitForResponseQueue[request.Channel].Add(request);

                    // Make sure request state is updated, if timeout cb get queued later than Response, user still
                    // get right response handling
                    if (   request.RequestType == BelmeRixCommandType.AsyncRequest
                        || request.RequestType == BelmeRixCommandType.AsyncPending
                        || request.RequestType == BelmeRixCommandType.RequestPendingResp
                        || request.RequestType == BelmeRixCommandType.Secondary
                        )
                    {
                        // The state is set under the lock, so a response handled later sees
                        // WaitingForResponse even if the timeout callback is queued after the
                        // response.
                        request.UpdateStateTo(BelmeRixCommandRequestState.WaitingForResponse);
                    }
                    else if(request.RequestType == BelmeRixCommandType.ReqNoAckReset )     // Long run command.. i.e register miscs event, setData 
                    {
                        // Long-running requests stay Executing, which lets their response handlers
                        // keep restarting the timer.
                        request.UpdateStateTo(BelmeRixCommandRequestState.Executing);
                    }
                }
            }
            else
            {
                request.Dispose();
            }

        }


        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Notify thread, so that thread can be idle
                lock (m_lock)
                {
                    // Wakes any threads waiting on m_lock so they can see the disposal and stop.
                    Monitor.PulseAll(m_lock);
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
