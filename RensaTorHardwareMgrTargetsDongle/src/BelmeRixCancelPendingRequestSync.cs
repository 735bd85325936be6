/*
 * Cancels pending dongle requests on a channel that match a filter, running as a control request
 * that the base class is told to treat as synchronous (the final base argument is true). Execute
 * hands the channel and the cancel info to the dongle channel manager, then marks itself Timedout
 * and signals completion. Execute itself sends no packet, and replies are ignored.
 */
using System;

using RensaTor;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.HardwareMgr.Targets.Dongle.Services;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// This request is synchronous. 
    /// Hence will be processed imediately by IO Async 
    /// even though its priority should be low.
    /// </summary>
    /// <typeparam name="Ttag"></typeparam>
    public class BelmeRixCancelPendingRequestSync<Ttag> : BelmeRixDongleRequestBase<BelmeRixCancelRequestInfo, Ttag>
    {
        BelmeRixCancelRequestInfo m_requestInfo;
        public BelmeRixCancelPendingRequestSync( BelmeRixCancelRequestInfo info
                                            , object sender
                                            , IBelmeRixTransportChannel channel
                                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                                            , Ttag tagData
                                            )
            : base( sender
                  , channel
                  , cb
                  , tagData
                  , true
                  )
        { 
            m_requestInfo = info;
            // PrepareForExecute in the IO async manager treats ControlRequest as a reset: it drops
            // the current normal and secondary requests and clears every queue mask, so this
            // cancel is not held back by a request awaiting its reply.
            m_requestType = BelmeRixCommandType.ControlRequest;
            m_sendTimeoutNotificationToDongle = false;
        }
        public override void Execute()
        {
            // Without a filter nothing is cleared, but the request still falls through to
            // completion below.
            if (   m_channel != null
                && m_requestInfo != null
                && m_requestInfo.FilterRequestDelegate != null
                )
            {
                // Cancellation runs only when the channel manager is a BelmeRixDongleChannelMgr.
                // Otherwise the request just completes.
                BelmeRixDongleChannelMgr channelMgr = m_channel.ChannelMgr as BelmeRixDongleChannelMgr;

                if (channelMgr != null)
                {
                    channelMgr.ClearPendingRequests( m_channel as IBelmeRixDongleChannel, m_requestInfo );
                }
            }
            // This runs on every path. In the Timedout state, RequestExecuted disposes the request
            // instead of adding it to the wait-for-response queue.
            UpdateStateTo( BelmeRixCommandRequestState.Timedout );
            TrySignalCompletion();
        }
        /// <summary>
        /// ResponseHandled is never set here, so NotifyResponse goes on offering the response to
        /// the other waiting requests.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
        }
        public override void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
