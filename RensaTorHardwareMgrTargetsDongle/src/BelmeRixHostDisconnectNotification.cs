/*
 * Sends a host-disconnect notification built from a caller-supplied command and waits briefly
 * after it. The constructor always makes the request synchronous, turns off timeout notifications
 * to the dongle and marks the request as a notification. Execute serializes m_requestInfo, frames
 * it under m_requestOpCode, sends it and starts the timer. Replies are ignored, and
 * WaitForCompletion blocks for at most 2000 ms.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;
    using RensaTor.Common.Automation;

    public class BelmeRixHostDisconnectNotification<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdHostDisconnectNotification, Ttag>
    {
        /// <summary>
        /// Must be non-null by the time Execute runs, because Execute calls GetBytes on it.
        /// </summary>
        private BelmeRixCmdHostDisconnectNotification m_requestInfo;

        #region Constructors

        public BelmeRixHostDisconnectNotification(object sender, BelmeRixCmdHostDisconnectNotification info,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData, true)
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
            StartTimer();
        }

        /// <summary>
        /// This method is empty, so replies are never marked handled and completion is never
        /// signalled from this class.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
        }
        public override void WaitForCompletion()
        {
            if (IsSync)
            {
                // The WaitOne result is not checked, so the method returns the same way whether
                // signalled or after 2000 milliseconds.
                m_syncMgr.WaitOne(2000);
            }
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
