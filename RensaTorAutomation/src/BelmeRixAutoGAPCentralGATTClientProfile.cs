/*
 * Defines the central GATT client profile that scans for peers, reads their advertising data,
 * connects and pairs. GAPSettings holds the values that govern scanning, connecting and security.
 * Scan state, found peers and the current connection are exposed as properties. Every operation
 * returns a BelmeRixAutoErr status, and any object it produces comes back through an out
 * parameter. A connection made from a BelmeRixEstablishConnectionInfo yields an
 * IBelmeRixAutoConnectedBleDevice, which TerminateConnection later takes back.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Automation
{
    /// <summary>
    /// UnregisterScanCompleteCallback takes no argument, so the interface gives no way to name a
    /// particular handler to remove.
    /// </summary>
    [Serializable]
    public delegate void ScanCompleteCallback();

    /// <summary>
    /// A central and GATT client profile. It is reached through
    /// IBelmeRixAutoProfile.AsGenericGapCentralGattClientProfile once
    /// IsGenericGapCentralGattClientProfile is true.
    /// </summary>
    public interface IBelmeRixAutoGenericGapCentralGattClientProfile : IBelmeRixAutoProfile
    {
        IBelmeRixAutoTargetGAPSettings GAPSettings { get; }
        bool IsScanInProgress { get; }

        IEnumerable<IBelmeRixAutoPeerBleDevice> PeerBleDevices { get; }
        /// <summary>
        /// The count is a uint, while the L2CAP connection count elsewhere is Int32, so comparing
        /// the two needs a cast.
        /// </summary>
        uint PeerBleDevicesCount { get; }

        IBelmeRixAutoConnectedBleDevice ConnectedPeerBleDevice { get; }

        IBelmeRixAutoMasterDeviceList WhiteList { get; }

        IEnumerable<IBelmeRixAutoL2CapPsm> RegisteredPSMs { get; }
        /// <summary>
        /// The registered entry comes back through registeredPsm; its type is the one
        /// RegisteredPSMs enumerates and UnregisterPsm accepts.
        /// </summary>
        BelmeRixAutoErr RegisterPsm(BelmeRixAutoL2CapRegisterPsmInfo info, out IBelmeRixAutoL2CapPsm registeredPsm);
        BelmeRixAutoErr UnregisterPsm(IBelmeRixAutoL2CapPsm psm);
        BelmeRixAutoErr RegisterScanCompleteCallback(ScanCompleteCallback callback);
        BelmeRixAutoErr UnregisterScanCompleteCallback();
        BelmeRixAutoErr StartScan();
        BelmeRixAutoErr StopScan();
        BelmeRixAutoErr GetAdvertisementPacket(IBelmeRixAutoPeerBleDevice device,
            out IBelmeRixAutoAdvertisementPacket advertisement);
        BelmeRixAutoErr GetScanResponsePacket(IBelmeRixAutoPeerBleDevice device,
            out IBelmeRixAutoScanResponsePacket scanResponse);
        BelmeRixAutoErr EstablishConnectionWithPeerBleDevice(BelmeRixEstablishConnectionInfo info,
            out IBelmeRixAutoConnectedBleDevice connectedDevice);
        /// <summary>
        /// Key display and key request handlers are registered as a pair, while completion status
        /// and peer-initiated pairing requests each have their own registration method.
        /// </summary>
        BelmeRixAutoErr RegisterPairingAndBondingCallback(BelmeRixAutoPairingKeyDisplayCallback displayCallbackDelegate,
            BelmeRixAutoPairingKeyRequestCallback requestCallbackDelegate);
        BelmeRixAutoErr RegisterPairingAndBondingCompleteCallback(BelmeRixAutoPairingCompleteCallback statusCallbackDelegate);
        BelmeRixAutoErr RegisterForPairingRequestFromPeerDevice(BelmeRixAutoPairingRequestReceived cb);
        BelmeRixAutoErr InitiatePairingAndBonding(BelmeRixAutoStartPairingInfo info);
        BelmeRixAutoErr TerminateConnection(IBelmeRixAutoConnectedBleDevice connectedDevice);
    }
}
