namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    /// <summary>
    /// Sends a GATT stop command; only status packets are handled, and no event payload is passed
    /// to the callback.
    /// </summary>
    public class BelmeRixGattStopRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGattStop, Ttag>
    {
        #region Private data members

        private BelmeRixCmdGattStop m_requestInfo;

        #endregion

        #region Constructor

        public BelmeRixGattStopRequest(
            BelmeRixCmdGattStop info,
            object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData) :
            this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGattStopRequest(
            BelmeRixCmdGattStop info,
            object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync) :
            base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Marked as a device command, unlike the requests that keep the base type.
            m_requestType = BelmeRixCommandType.DEVICE_COMMAND;
        }

        #endregion

        #region IBelmeRixCommandRequest Members

        public override void Execute()
        {
            // Log the exact command that is being sent.
            byte[] paramsPayLoad;
            m_requestInfo.GetBytes(out paramsPayLoad);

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

            BelmeRixDongleResponsePacket rsp = response.Value as BelmeRixDongleResponsePacket;

            // Handle any command specific responses.
            bool bResponseHandled = TryNotifyStatus(rsp);

            // Only status packets count as handled; anything else stays unmarked for other
            // listeners.
            if (bResponseHandled)
            {
                // Mark this response and it's content as handled.
                response.ResponseHandled = true;

                // Restarting here keeps the request alive while more status packets are still
                // expected.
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
