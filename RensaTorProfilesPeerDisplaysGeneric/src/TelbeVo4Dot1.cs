/*
 * Defines two internal peer displays. TelbeVo4Dot1 builds on TelbeVo: its _Init stores the
 * framework, then sets up the command handlers, the command provider groups and the peer-device
 * events, and only then creates the view and initialises the requests. It always lets itself
 * close, and it disposes itself once closed. TelbeVo4Dot1Rdk keeps all of that and only replaces
 * the command provider groups it registers.
 */
using System;
using RensaTor.Profiles.PeerDisplays.Generic.CommandProviders;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Peer display for Bluetooth 4.1 dongles: the base display with the connection parameters
    /// view.
    /// </summary>
    internal class TelbeVo4Dot1 : TelbeVo
    {
        #region CTORS...
        public TelbeVo4Dot1(TelbeVoAbstractFactory factory, GenericProfile.IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, GenericProfile.IBelmeRixPeerDisplayHost host)
            : base(factory, peerDeviceInfo, host)
        {
        }
        #endregion

        #region TelbeVo overrides...
        /// <summary>
        /// The framework is stored before any other step runs. The view is created only after the
        /// handlers, provider groups and event registration are in place, and the requests are
        /// initialised last, after the view exists.
        /// </summary>
        protected override void _Init(Framework.JalriDex framework)
        {
            m_framework = framework;

            SetupCommandHandlers(new _CommandHandlers(this));
            RegisterCommandProviderGroups();
            RegisterForPeerDeviceSpecificEvents();

            CreateView();
            InitRequests();
        }

        protected override GenericProfile.IBelmeRixPeerDisplayView _View
        {
            get { return m_displayView; }
        }

        /// <summary>
        /// Always answers Close, so this display never holds back a close.
        /// </summary>
        protected override Framework.CyClosingResult _Closing()
        {
            return Framework.CyClosingResult.Close;
        }

        /// <summary>
        /// The display disposes itself as soon as it is closed, so it must not be used after this.
        /// </summary>
        protected override void _Closed()
        {
            Dispose();
        }

        protected override RensaTor.Automation.IBelmeRixAutoConnectedPeerDeviceDisplay _CreateAutomationProxy()
        {
            // Each call builds a new automation proxy around this display.
            return new Automation.BelmeRixAutoGenericPeerDisplay(this);
        }
        #endregion
    }

    /// <summary>
    /// Peer display for the remote-control kit dongle (protocol 1.0): its GATT pages have no
    /// signed write.
    /// </summary>
    internal class TelbeVo4Dot1Rdk : TelbeVo4Dot1
    {
        public TelbeVo4Dot1Rdk(TelbeVoAbstractFactory factory, GenericProfile.IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, GenericProfile.IBelmeRixPeerDisplayHost host)
            : base(factory, peerDeviceInfo, host)
        {
        }

        /// <summary>
        /// Both groups share one executor provider built on this display, so GATT and GAP commands
        /// go through the same executor. The GATT group registered here is the Rdk variant.
        /// </summary>
        protected override void RegisterCommandProviderGroups()
        {
            BelmeRixCommandExecutorProviderBase executorProvider = new BelmeRixCommandExecutorProvider(this);
            AddCommandProviderGroup(new BelmeRixGattCommandsProviderGroupRdk(executorProvider));
            AddCommandProviderGroup(new BelmeRixGapCommandsProviderGroup(executorProvider));
        }
    }
}
