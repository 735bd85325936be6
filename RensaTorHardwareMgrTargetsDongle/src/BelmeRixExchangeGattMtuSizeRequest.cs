namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    /// <summary>
    /// Sends an MTU exchange command and passes the BelmeRixEvtExchangeGattMtuSizeRsp event to the
    /// callback.
    /// </summary>
    public class BelmeRixExchangeGattMtuSizeRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdExchangeGattMtuSize, Ttag>
    {
        #region Private data members

        private BelmeRixCmdExchangeGattMtuSize m_requestInfo;

        #endregion

        #region Constructor

        public BelmeRixExchangeGattMtuSizeRequest(
            BelmeRixCmdExchangeGattMtuSize info,
            object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData) :
            this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixExchangeGattMtuSizeRequest(
            BelmeRixCmdExchangeGattMtuSize info,
            object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync) :
            base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #endregion

        #region IBelmeRixCommandRequest Members

        public override void Execute()
        {
            // Log the exact command that is being sent.
            byte[] paramsPayLoad;
            m_requestInfo.GetBytes(out paramsPayLoad);

            // The length field holds only the parameter byte count, cast to ushort, so a payload
            // over 65535 bytes would wrap.
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)paramsPayLoad.Length), paramsPayLoad);

            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            // Send the command and wait for response.
            (m_channel as IBelmeRixDongleChannel).SendData(packet);

            // Start response timer.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Packets arriving after a timeout are ignored and left unmarked, so other requests
            // may still take them.
            if (IsRequestedTimedOut)
            {
                return;
            }

            System.Type receivedEvent = typeof(UnknownResponse);
            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            // Handle any command specific responses.
            bool bResponseHandled = TryNotifyStatus(rsp);

            // Status packets are checked first; only an unclaimed packet whose opcode matches this
            // request is tried as the MTU event.
            if (!bResponseHandled && IsRequestOpCodeMatch(rsp))
            {
                // Handle the registered asynchronous response event.
                // In this scenario we expect BelmeRixEvtExchangeGattMtuSizeRsp event.
                BelmeRixDongleRequestBase<BelmeRixCmdExchangeGattMtuSize, Ttag>.TryGetTypeFromOpCode(rsp.OpCode, out receivedEvent);

                if (receivedEvent == typeof(BelmeRixEvtExchangeGattMtuSizeRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> cmdIoRes = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);
                    Callback(cmdIoRes);
                    bResponseHandled = true;
                }
            }

            if (bResponseHandled)
            {
                // Mark this response and it's content as handled.
                response.ResponseHandled = true;

                // Each handled packet restarts the timer while responses are still expected, so a
                // slow multi-part reply does not time out.
                if (State == BelmeRixCommandRequestState.InProgress)
                {
                    RestartTimer();
                }
            }

            // Check if all the asynchronous events for this request are complete.
            // If complete fire the completion event of this request if one is registered.
            TrySignalCompletion();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // Dispose of the resources held by this command.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
