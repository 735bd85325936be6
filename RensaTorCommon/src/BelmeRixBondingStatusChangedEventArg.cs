/*
 * Carries one bonding status change to event handlers: the constructor sets the peer connection
 * handle, the new status and the error, and the private setters are only written there.
 */
using System;

using RensaTor.Common.Base;


namespace RensaTor.Common
{
    public class BelmeRixBondingStatusChangedEventArg : EventArgs
    {
        public BelmeRixBondingStatus BondingStatus { get; private set; }
        public ushort PeerDeviceConnectionHandle { get; private set; }
        public CyErr Error { get; private set; }

        public BelmeRixBondingStatusChangedEventArg(ushort connectionHandle, BelmeRixBondingStatus bondingStatus, CyErr err)
        {
            this.PeerDeviceConnectionHandle = connectionHandle;
            this.BondingStatus = bondingStatus;
            Error = err;
        }
    }
}
