using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixStopScanRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Scan immediate Request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixStopScanRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdStopScan, Ttag>
    {
        BelmeRixCmdStopScan m_requestInfo;

        #region Constructor
        public BelmeRixStopScanRequest
            (
              object sender,
              BelmeRixCmdStopScan info, 
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel,  cb, tagData, sync)
        {
            m_requestInfo = info;
            // The stop request is tagged GapManager.
            m_requestType = BelmeRixCommandType.GapManager;
        }

        #endregion Constructor

        public override void Execute()
        {
            byte[] payload;
            // The packet is built here instead of through ExecuteHelper, so the base send path is
            // skipped entirely.
            m_requestInfo.GetBytes(out payload);

            var requestPkt = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((UInt16)payload.Length), payload);

            // The stop command is not put in the queue. It is sent to BLE Dongle as is.
            var ioStatusImmediateResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(CyErr.OK, m_tagData, this.State);
            // The caller is notified with OK before the packet is sent. The callback therefore
            // runs even if SendData later fails.
            this.Callback(requestPkt, ioStatusImmediateResult);

            // The packet goes straight to the channel rather than into the request queue, so the
            // stop can reach the dongle while the scan request is still active. This assumes the
            // channel implements IBelmeRixDongleChannel.
            var err = (m_channel as IBelmeRixDongleChannel).SendData(requestPkt);

            // Give Request Manager a chance to generate a response for "BelmeRixEvtInternalScanStopInProgressNotification".
            if (err.IsOK == true)
            {
                BelmeRixWord opCodeOfInternalResponse;
                // An internal event is synthesized only when the mapper knows its opcode.
                // Otherwise the scan request never gets its stop flag and keeps forwarding
                // reports.
                bool ret = RequestInfoMapper.TryGetOpCode<BelmeRixEvtInternalScanStopInProgressNotification>(out opCodeOfInternalResponse);
                if (ret)
                {
                    byte[] internalPayload = null;
                    BelmeRixEvtInternalScanStopInProgressNotification internalResp = new BelmeRixEvtInternalScanStopInProgressNotification();
                    internalResp.GetBytes(out internalPayload);

                    // This packet does not come from the dongle. It exists to tell the active scan
                    // request to start dropping reports.
                    BelmeRixDongleResponsePacket dummyRespPkt = new BelmeRixDongleResponsePacket(opCodeOfInternalResponse, internalPayload);
                    
                    // Queue this response immediately.
                    m_requestMgr.QueueInternalResponses(this.Channel, BelmeRixResponsePriority.High, dummyRespPkt);
                }
            }            

            // Request level timer restart.
            StartTimer();            
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            HandleResponse(response);
        }
    }
}
