using System;
using System.Threading;
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Pairs the profile with the peer of one connection (for the firmware update) and reports the
    /// pairing status of that connection.
    /// </summary>
    internal class BelmeRixPairingHelper
    {
        private readonly CyneRen m_profile;
        private readonly ushort m_connectionHandle;

        public event EventHandler<BelmeRixPairingStatusChangedEventArg> PairingStatusChanged;

        public BelmeRixPairingHelper(Bootloader.IBelmeRixOtaBootloaderServer server, CyneRen profile, ushort connectionHandle)
        {
            m_profile = profile;
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        /// Starts pairing; with sync the call returns once the pairing of the connection ended.
        /// </summary>
        public void Pair(bool sync)
        {
            ManualResetEvent completed = new ManualResetEvent(false);
            EventHandler<BelmeRixPairingStatusChangedEventArg> handler = null;
            handler = (sender, e) =>
            {
                if (e.PeerDeviceConnectionHandle != m_connectionHandle)
                {
                    return;
                }
                m_profile.BondingStatusChanged -= handler;
                global::RensaTor.Common.Base.CyBasic.RaiseEvent(PairingStatusChanged, this, e);
                completed.Set();
            };
            m_profile.BondingStatusChanged += handler;
            m_profile.InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(m_connectionHandle)), false);
            if (sync)
            {
                completed.WaitOne();
            }
        }
    }
}
