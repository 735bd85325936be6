namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using RensaTor.Common.Hardware;

    /// <summary>
    /// Request that sends nothing to the dongle and only listens for characteristic value
    /// indication events until its timer or completion check ends it.
    /// </summary>
    public class BelmeRixRegisterCharacteristicValueIndicationRequest<Ttag> :
        BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueIndication, Ttag>
    {
        #region Private data members

        private BelmeRixCmdRegisterCharacteristicValueIndication m_requestInfo;
        #endregion

        #region

        public BelmeRixRegisterCharacteristicValueIndicationRequest(
            BelmeRixCmdRegisterCharacteristicValueIndication info,
            object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData) :
            base(sender, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            m_requestType = BelmeRixCommandType.Register;
        }

        #endregion

        #region IBelmeRixCommandRequest Members

        public override void Execute()
        {
            // Only the request info is logged, since no packet is built or sent for this command.
            CmdLogger.Log(m_requestInfo);
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            // Stays UnknownResponse if the opcode has no registered type, so the comparison below
            // fails and the packet is left unhandled.
            System.Type receivedEvent = typeof(UnknownResponse);

            // Handles the async response events that we expect to receive after send this command.
            // In this case we expect to receive BelmeRixEvtCharacteristicValueIndication
            BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueIndication, Ttag>.TryGetTypeFromOpCode(packet.OpCode, out receivedEvent);

            // Every matching indication goes to the callback, so one registration may report many
            // events.
            if (receivedEvent == typeof(BelmeRixEvtCharacteristicValueIndication))
            {
               
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> cmdIoRes = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, this.m_tagData);

                Callback(cmdIoRes);

                // Mark this response and it's content as handled.
                response.ResponseHandled = true;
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
