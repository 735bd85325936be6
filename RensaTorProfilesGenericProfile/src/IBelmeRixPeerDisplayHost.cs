using System;
using System.Collections.Generic;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Host for the GUI display component
    /// </summary>
    public interface IBelmeRixPeerDisplayHost
    {
        /// <summary>
        /// The dongle channel shared by the displays this host serves.
        /// </summary>
        ISolviTra Communicator { get; }

        /// <summary>
        /// Provide the information of all  L2CAP PSMs registered for LE connection oriented Channels
        /// </summary>
        IEnumerable<BelmeRixRegisteredPsmInfo> RegisteredPSMs { get; }

        /// <summary>
        /// The master GAP settings that the host holds for its connections.
        /// </summary>
        BelmeRixMasterGapSettings MasterGapSettings { get; }

        /// <summary>
        /// Raised when the pairing status changes. It carries a pairing status argument despite the
        /// bonding name.
        /// </summary>
        event EventHandler<BelmeRixPairingStatusChangedEventArg> BondingStatusChanged;

        /// <summary>
        /// Settings are stored per display, so the peerDisplay passed in chooses whose key and
        /// value change.
        /// </summary>
        void UpdateSettings(IBelmeRixPeerDisplay peerDisplay, string key, object value);

        /// <summary>
        /// Removes every setting stored for the given display only.
        /// </summary>
        void ClearAllSettings(IBelmeRixPeerDisplay peerDisplay);

        /// <summary>
        /// Notifications for various Misc events
        /// </summary>
        event EventHandler<BelmeRixMiscNotificationEventArgs> MiscNotificationReceived;

        /// <summary>
        /// Notifications for connection parameter update
        /// </summary>
        event EventHandler<BelmeRixConnectionParamsUpdatedEventArgs> ConnectionParamsUpdated;

        /// <summary>
        /// Notifications for data length update
        /// </summary>
        event EventHandler<BelmeRixConnectionDleSettingsChangedEventArgs> ConnectionDleSettingsChanged;

    }
}
