/*
 * Drives a scan whose replies are a stream of progress reports ending in a scan-stopped
 * notification. ResponseReceived first offers each packet to TryNotifyStatus, then sorts it by the
 * type mapped from its opcode. m_scanStopInProgress, guarded by m_lock, is set when the internal
 * stop-in-progress notification queued by the stop request arrives. From then on, progress reports
 * are withheld from the callback. Handled reports restart the timer while the request is still
 * waiting.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixStartScanRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Start Scan request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixStartScanRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdStartScan, Ttag>
    {
        BelmeRixCmdStartScan m_requestInfo;
        /// <summary>
        /// Starts false and is only ever set to true afterwards; it is never cleared.
        /// </summary>
        bool m_scanStopInProgress;

        #region Constructor
        public BelmeRixStartScanRequest(object sender, BelmeRixCmdStartScan info, IBelmeRixDongleRequestManager requestMgr,IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;

            lock (m_lock)
            {
                m_scanStopInProgress = false;
            }
        }
        #endregion Constructor

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            var pkt = (response.Value as BelmeRixDongleResponsePacket);

            bool responseHandled = TryNotifyStatus(pkt);

            if (!responseHandled)
            {
                // Before notifying to the client we should filter some BL events.
                Type respType;
                if ((TryGetTypeFromOpCode(pkt.OpCode, out respType)))
                {
                    // Both kinds of progress report must match this request's opcode. For example,
                    // the sequence report, report, stop-in-progress, report forwards the first two
                    // reports and suppresses the third.
                    if (((respType == typeof(BelmeRixEvtScanProgressResult)) || (respType == typeof(BelmeRixEvtDirectAdvScanProgressResult))) && (IsRequestOpCodeMatch(pkt)))
                    {
                        bool scanStopInProgress = false;
                        lock (m_lock)
                        {
                            // The flag is copied under the lock so that the callback runs outside
                            // it.
                            scanStopInProgress = m_scanStopInProgress;
                        }

                        if (scanStopInProgress == false)
                        {
                            // We need to filter all the scan reports from BL if ScanStop is in Progress.
                            var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                            this.Callback(pkt, ioResult);
                        }
                        // Suppressed reports still count as handled, so they are marked and keep
                        // the timer alive.
                        responseHandled = true;
                    }
                    else if (respType == typeof(BelmeRixEvtScanStoppedNotification))
                    {
                        // Finished is set first so the result carries that state. responseHandled
                        // stays false, so the timer is not restarted.
                        this.UpdateStateTo(BelmeRixCommandRequestState.Finished);
                        var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
                        this.Callback(pkt, ioResult);
                    }
                    else if(respType == typeof(BelmeRixEvtInternalScanStopInProgressNotification))
                    {
                        // Only the flag changes; the notification is not passed to the callback or
                        // marked handled.
                        lock (m_lock)
                        {
                            m_scanStopInProgress = true;
                        }
                    }
                }
            }

            if (responseHandled)
            {
                response.ResponseHandled = true;
                if (State == BelmeRixCommandRequestState.WaitingForResponse)
                {
                    this.RestartTimer();
                }
            }

            // This runs after every packet that arrives before the timeout, including unmatched
            // ones.
            TrySignalCompletion();
        }
    }
}
