/*
 * Sends the init-BLE-stack command to the dongle and handles replies only through TryNotifyStatus.
 * Execute serializes a fresh command, frames it under m_requestOpCode with a 16-bit length word,
 * logs it, sends it and starts the timer. Unlike the query requests, ResponseReceived never checks
 * the opcode and never invokes the callback itself. A reply is flagged handled only when
 * TryNotifyStatus accepts it, and completion is attempted for every reply that arrives before the
 * timeout.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    public class BelmeRixInitBleStackRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdInitBleStack, Ttag>
    {
        #region Constructors
        
        public BelmeRixInitBleStackRequest(object sender, IBelmeRixTransportChannel channel, 
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        { }

        public BelmeRixInitBleStackRequest(object sender, IBelmeRixTransportChannel channel, 
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, Boolean sync)
            : base(sender, channel, cb, tagData, sync)
        { }

        #endregion

        #region Overrided methods

        public override void Execute()
        {
            BelmeRixCmdInitBleStack cmd = new BelmeRixCmdInitBleStack();

            Byte[] data;
            cmd.GetBytes(out data);

            // The length word is the payload byte count cast to 16 bits, so 2 bytes give a word of
            // 2.
            BelmeRixDongleRequestPacket packet = new 
                BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);

            CmdLogger.Log(cmd);
            CmdLogger.LogRawBytes(packet);
            
            ((m_channel as IBelmeRixDongleChannel)).SendData(packet);
            // The timer is started after SendData returns. The channel must be an
            // IBelmeRixDongleChannel, or the as-cast gives null and the send throws.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
            {
                // A late reply returns here unflagged and without a completion attempt.
                return;
            }
        
            BelmeRixDongleResponsePacket packet = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;

            // Have to check whether this has to handled by subscribed features at 1st hand. 
            // This check should be the first one.
            Boolean isNotifyStatusHndldByFeatureStack = TryNotifyStatus(packet);

            if (isNotifyStatusHndldByFeatureStack)
            {
                response.ResponseHandled = true;
                if (base.State == BelmeRixCommandRequestState.ResponsePending)
                {
                    // Possibly a long response is under progress, so restart timer
                    RestartTimer();
                }
            }

            // Reached for every reply after the timeout check, whether or not TryNotifyStatus took
            // it.
            TrySignalCompletion();
        }
        
        /// <summary>
        /// Dispose the request object
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
