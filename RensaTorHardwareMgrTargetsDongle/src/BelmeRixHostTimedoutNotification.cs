/*
 * Sends a host-timed-out notification built from a caller-supplied command. The constructor leaves
 * the sync flag at the base default, turns off timeout notifications to the dongle and marks the
 * request as a notification. Execute serializes m_requestInfo, frames it with m_requestOpCode and
 * a 16-bit length word, sends it on the dongle channel and starts the timer.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;
    using RensaTor.Common.Automation;

    public class BelmeRixHostTimedoutNotification<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdHostTimedoutNotification, Ttag>
    {
        /// <summary>
        /// Must be set to a non-null command, because Execute calls GetBytes on it.
        /// </summary>
        private BelmeRixCmdHostTimedoutNotification m_requestInfo;

        #region Constructors

        public BelmeRixHostTimedoutNotification(object sender, BelmeRixCmdHostTimedoutNotification info,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {

            m_requestInfo = info;
            m_sendTimeoutNotificationToDongle = false;
            m_requestType = BelmeRixCommandType.NotificationRequest;
        }

        #endregion

        #region Overrided methods

        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);

            BelmeRixDongleRequestPacket packet = new
                BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);

            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((m_channel as IBelmeRixDongleChannel)).SendData(packet);
            // The timer starts only after SendData returns; the channel must implement
            // IBelmeRixDongleChannel.
            StartTimer();
        }

        /// <summary>
        /// This method is empty, so replies are not flagged and TrySignalCompletion is never called
        /// from this class.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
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
