using System;
using RensaTor.Common.Base;

namespace RensaTor.Common
{
	/// <summary>This Argument is used for the pairing status change security manager events</summary>
	public class BelmeRixPairingStatusChangedEventArg : EventArgs
	{
        /// <summary>Gets the bonding status.</summary>
        /// <value>The bonding status.</value>
        public BelmeRixPairingStatus BondingStatus { get; private set; }

        /// <summary>Gets the peer device connection handle.</summary>
        /// <value>The peer device connection handle.</value>
        public UInt16 PeerDeviceConnectionHandle { get; private set; }

        /// <summary>Gets the error.</summary>
        /// <value>The error.</value>
        public CyErr Error { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="BelmeRixPairingStatusChangedEventArg"/> class.</summary>
        /// <param name="connectionHandle">The connection handle.</param>
        /// <param name="bondingStatus">The bonding status.</param>
        /// <param name="err">The error.</param>
		public BelmeRixPairingStatusChangedEventArg(UInt16 connectionHandle, BelmeRixPairingStatus bondingStatus, CyErr err)
		{
			// The handle is stored as given, without being checked against
			// UNKOWN_CONNECTION_HANDLE.
			PeerDeviceConnectionHandle = connectionHandle;
			BondingStatus = bondingStatus;
            // Error may be whatever the caller passes, including null, because nothing here checks
            // it.
            Error = err;
		}
	}
}
