/*
 * Implements the automation facade for a GAP central / GATT client profile on top of the CyneRen
 * object returned by GetProfile. Property reads run through SafeCallCustom and return fresh
 * proxies or list snapshots. Commands that act on the link (scanning, PSM registration,
 * connecting, pairing, terminating) run through SafeCallAutomationThread, while advertisement
 * lookups and pairing-callback registration use SafeCall. Connected and discovered devices are
 * matched to requests by comparing Bluetooth device addresses. Scan completion is delivered by
 * subscribing to ScanStatusChanged in StartScan and invoking the single stored callback once the
 * profile reports no scan in progress.
 */
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework.Automation;
using RensaTor.ProfileMgr;
using RensaTor.ProfileMgr.Automation;
using RensaTor.Profiles.GenericProfile.Model;
using System;
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoGenericProfile : BelmeRixAutoProfile, IBelmeRixAutoGenericGapCentralGattClientProfile
    {
        /// <summary>
        /// Sentinel meaning no handle was found. Because 0xFFFF doubles as the sentinel, a device
        /// whose real handle is 0xFFFF is treated as not found by TryGetConnectionHandle.
        /// </summary>
        private const ushort InvalidConnectionHandle = 0xFFFF;

        private IBelmeRixAutoTargetGAPSettings m_masterGapSettings;
        private IBelmeRixAutoMasterDeviceList m_masterWhitelist;
        /// <summary>
        /// Single callback slot, where null means none. It is written by the Register/Unregister
        /// methods and read by profile_ScanStatusChanged, each under m_lock.
        /// </summary>
        private ScanCompleteCallback m_scanCompleteCallback;
        readonly object m_lock = new object();

        public BelmeRixAutoGenericProfile(CyneRen profile)
            : base(profile)
        {
            // Created once and returned unchanged by GAPSettings and WhiteList.
            m_masterGapSettings = profile.MasterGapSettings.CreateAutomationProxy();
            m_masterWhitelist = profile.MasterDeviceList.CreateAutomationProxy();
            m_scanCompleteCallback = null;
        }

        private void profile_ScanStatusChanged(object sender, EventArgs e)
        {
            // The handler runs on every status change, including the one raised when a scan
            // starts; only a change to not-in-progress counts as completion.
            CyneRen profile = GetProfile() as CyneRen;
            if (profile.IsScanInProgress)
            {
                //not scan complete, just ignore
                return;
            }

            //unregister scan complete callback
            profile.ScanStatusChanged -= profile_ScanStatusChanged;

            //callback scan completed
            ScanCompleteCallback delegateCopy = null;
            // The delegate is copied under the lock and invoked outside it. This keeps m_lock from
            // being held while caller code runs, and a concurrent unregister cannot clear the
            // field between the null check and the call.
            lock (m_lock)
            {
                delegateCopy = m_scanCompleteCallback;
            }

            if (delegateCopy != null)
            {
                delegateCopy();
            }
        }

        private bool TryGetConnectionHandle(IBelmeRixAutoBDAddr bdAddr, out ushort connectionHandle)
        {
            // Preset to the sentinel so the out value stays 0xFFFF when nothing matches.
            connectionHandle = InvalidConnectionHandle;

            CyneRen profile = GetProfile() as CyneRen;
            // The first address match wins. The foreach cast throws if an element is not a
            // BelmeRixConnectedPeerDevice.
            foreach (BelmeRixConnectedPeerDevice peerDevice in profile.ConnectedDevices)
            {
                if (peerDevice.PeerDeviceInfo.DeviceBdAddr.Equals(bdAddr))
                {
                    connectionHandle = peerDevice.PeerDeviceInfo.ConnectionHandle;
                    break;
                }
            }

            // Example: no connected address matches, the handle stays 0xFFFF and the method
            // returns false; a match with handle 0x0040 returns true.
            return connectionHandle != InvalidConnectionHandle;
        }

        public IBelmeRixAutoTargetGAPSettings GAPSettings
        {
            get { return m_masterGapSettings; }
        }

        public bool IsScanInProgress
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    return profile.IsScanInProgress;
                });
            }
        }

        public IEnumerable<IBelmeRixAutoPeerBleDevice> PeerBleDevices
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;

                    List<IBelmeRixAutoPeerBleDevice> discoveredDevices = new List<IBelmeRixAutoPeerBleDevice>();
                    // Iterates a copy of DiscoveredDevices, so the profile's collection is not
                    // enumerated while proxies are being created; each call returns a new list.
                    foreach (IBelmeRixDiscoveredDevice device in new List<IBelmeRixDiscoveredDevice>(profile.DiscoveredDevices))
                    {
                        discoveredDevices.Add(device.CreateAutomationProxy());
                    }

                    return discoveredDevices;
                });
            }
        }

        public uint PeerBleDevicesCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    return (uint)profile.DiscoveredDevicesCount;
                });
            }
        }

        public IBelmeRixAutoConnectedBleDevice ConnectedPeerBleDevice
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixAutoConnectedBleDevice connectedDevice = null;

                    CyneRen profile = GetProfile() as CyneRen;
                    // Snapshot of ConnectedDevices. Only the first entry is exposed, and null is
                    // returned when none are connected.
                    List<BelmeRixConnectedPeerDevice> peerDevices = new List<BelmeRixConnectedPeerDevice>(profile.ConnectedDevices);
                    if (peerDevices != null && peerDevices.Count > 0)
                    {
                        connectedDevice = peerDevices[0].CreateAutomationProxy();
                    }

                    return connectedDevice;
                });
            }
        }

        public IBelmeRixAutoMasterDeviceList WhiteList
        {
            get { return m_masterWhitelist; }
        }

        public IEnumerable<IBelmeRixAutoL2CapPsm> RegisteredPSMs
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;

                    List<IBelmeRixAutoL2CapPsm> psms = new List<IBelmeRixAutoL2CapPsm>();
                    // Each call builds fresh proxies; RegisterPsm relies on this to find the PSM
                    // it has just registered.
                    foreach (BelmeRixRegisteredPsmInfo psm in profile.RegisteredPSMs)
                    {
                        psms.Add(psm.CreateAutomationProxy());
                    }

                    return psms;
                });
            }
        }

        public BelmeRixAutoErr RegisterPsm(BelmeRixAutoL2CapRegisterPsmInfo info, out IBelmeRixAutoL2CapPsm registeredPsm)
        {
            // A lambda cannot capture an out parameter, so the result is collected in
            // _registeredPsm and copied out after SafeCallAutomationThread returns. registeredPsm
            // stays null unless the lambda reaches the assignment.
            registeredPsm = null;
            IBelmeRixAutoL2CapPsm _registeredPsm = null;

            BelmeRixAutoErr result = SafeCallAutomationThread(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    // PSM and low watermark are each wrapped as a BelmeRixWord for the command.
                    profile.RegisterPSM(
                        new BelmeRixCmdRegisterPsm(
                            new BelmeRixWord(info.PSM),
                            new BelmeRixWord(info.ReceiveLowWatermark)),
                        true);

                    //get the registered psm and return
                    foreach (IBelmeRixAutoL2CapPsm psm in RegisteredPSMs)
                    {
                        // The search reads this class's own RegisteredPSMs property and matches on
                        // the PSM value. If no entry with that PSM is listed afterwards, the
                        // method still returns OK with a null registeredPsm.
                        if (psm.PSM == info.PSM)
                        {
                            _registeredPsm = psm;
                            break;
                        }
                    }

                    return BelmeRixAutoErr.OK;
                });

            registeredPsm = _registeredPsm;
            return result;
        }

        public BelmeRixAutoErr UnregisterPsm(IBelmeRixAutoL2CapPsm psm)
        {
            return SafeCallAutomationThread(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    // Only the PSM value of the given proxy is used; the proxy itself is not
                    // checked against RegisteredPSMs.
                    profile.UnregisterPSM(new BelmeRixCmdUnregisterPsm(new BelmeRixWord(psm.PSM)), true);
                    return BelmeRixAutoErr.OK;
                });
        }

        public BelmeRixAutoErr RegisterScanCompleteCallback(ScanCompleteCallback callback)
        {
            lock (m_lock)
            {
                // Replaces any earlier callback; passing null has the same effect as
                // UnregisterScanCompleteCallback.
                m_scanCompleteCallback = callback;
            }

            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr UnregisterScanCompleteCallback()
        {
            lock (m_lock)
            {
                m_scanCompleteCallback = null;
            }

            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr StartScan()
        {
            return SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetProfile() as CyneRen;
                // Subscribed before StartScan is called, so a status change raised as soon as
                // scanning begins still reaches profile_ScanStatusChanged. The handler removes
                // itself once the scan has ended.
                profile.ScanStatusChanged += profile_ScanStatusChanged;
                profile.StartScan(false);
                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr StopScan()
        {
            // The pause below runs on the calling thread after SafeCallAutomationThread returns,
            // whatever the result, so StopScan always takes at least one second.
            BelmeRixAutoErr result = SafeCallAutomationThread(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    profile.StopScan(true);
                    return BelmeRixAutoErr.OK;
                });


            //wait 1 sec for the whole thing to take effect
            System.Threading.Thread.Sleep(1000);

            return result;
        }

        public BelmeRixAutoErr GetAdvertisementPacket(IBelmeRixAutoPeerBleDevice device, out IBelmeRixAutoAdvertisementPacket advertisement)
        {
            advertisement = null;
            BelmeRixAutoAdvertisementData _advertisement = null;

            BelmeRixAutoErr result = SafeCall(() =>
                {
                    BelmeRixAutoErr err = BelmeRixAutoErr.OK;

                    CyneRen profile = GetProfile() as CyneRen;
                    IBelmeRixDiscoveredDevice discoveredDevice = null;
                    // Matches by address against the live DiscoveredDevices; the proxy's
                    // BluetoothDeviceAddress is read afresh for each candidate.
                    foreach (IBelmeRixDiscoveredDevice dd in profile.DiscoveredDevices)
                    {
                        if (dd.DeviceBdAddr.Equals(device.BluetoothDeviceAddress))
                        {
                            discoveredDevice = dd;
                            break;
                        }
                    }

                    // An address no longer present in the profile's list yields a "Device not
                    // found" error and a null advertisement.
                    if (discoveredDevice != null)
                    {
                        _advertisement = new BelmeRixAutoAdvertisementData(discoveredDevice);
                    }
                    else
                    {
                        err = new BelmeRixAutoErr("Device not found");
                    }

                    return err;
                });

            advertisement = _advertisement;
            return result;
        }

        public BelmeRixAutoErr GetScanResponsePacket(IBelmeRixAutoPeerBleDevice device, out IBelmeRixAutoScanResponsePacket scanResponse)
        {
            scanResponse = null;
            BelmeRixAutoScanResponseData _scanResponseData = null;

            BelmeRixAutoErr result = SafeCall(() =>
                {
                    BelmeRixAutoErr err = BelmeRixAutoErr.OK;

                    CyneRen profile = GetProfile() as CyneRen;
                    IBelmeRixDiscoveredDevice discoveredDevice = null;
                    foreach (IBelmeRixDiscoveredDevice dd in profile.DiscoveredDevices)
                    {
                        if (dd.DeviceBdAddr.Equals(device.BluetoothDeviceAddress))
                        {
                            discoveredDevice = dd;
                            break;
                        }
                    }

                    // Same lookup as GetAdvertisementPacket, but the match is wrapped in
                    // BelmeRixAutoScanResponseData.
                    if (discoveredDevice != null)
                    {
                        _scanResponseData = new BelmeRixAutoScanResponseData(discoveredDevice);
                    }
                    else
                    {
                        err = new BelmeRixAutoErr("Device not found");
                    }

                    return err;
                });

            scanResponse = _scanResponseData;
            return result;
        }

        public BelmeRixAutoErr EstablishConnectionWithPeerBleDevice(BelmeRixEstablishConnectionInfo info, out IBelmeRixAutoConnectedBleDevice connectedDevice)
        {
            IBelmeRixAutoConnectedBleDevice _connectedDevice = null;
            connectedDevice = null;

            BelmeRixAutoErr result = SafeCallAutomationThread(() =>
                {
                    BelmeRixAutoErr err = BelmeRixAutoErr.OK;

                    CyneRen profile = GetProfile() as CyneRen;
                    // The address is read from the given peer proxy and wrapped as a
                    // BelmeRixBdAddr for the command.
                    profile.EstablishConnection(
                        new BelmeRixCmdEstablishConnection(
                            new BelmeRixBdAddr(info.PeerBleDevice.BluetoothDeviceAddress)),
                        true);

                    BelmeRixConnectedPeerDevice connectedPeerDevice = null;
                    // The device is looked up right after EstablishConnection returns. If it is
                    // not listed in ConnectedDevices by then, the call reports failure even though
                    // the command was sent.
                    foreach (BelmeRixConnectedPeerDevice peerDevice in profile.ConnectedDevices)
                    {
                        if (peerDevice.PeerDeviceInfo.DeviceBdAddr.Equals(info.PeerBleDevice.BluetoothDeviceAddress))
                        {
                            connectedPeerDevice = peerDevice;
                            break;
                        }
                    }

                    if (connectedPeerDevice != null)
                    {
                        _connectedDevice = connectedPeerDevice.CreateAutomationProxy();
                    }
                    else
                    {
                        err = new BelmeRixAutoErr("Error: Failed to establish connection");
                    }

                    return err;
                });

            connectedDevice = _connectedDevice;
            return result;
        }

        public BelmeRixAutoErr RegisterPairingAndBondingCallback(BelmeRixAutoPairingKeyDisplayCallback displayCallbackDelegate, BelmeRixAutoPairingKeyRequestCallback requestCallbackDelegate)
        {
            return SafeCall(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    // Both delegates are handed straight to the profile; this class keeps no copy
                    // of them.
                    profile.RegisterAutoBondingKeyDisplayCb(displayCallbackDelegate);
                    profile.RegisterAutoBondingKeyRequestCb(requestCallbackDelegate);

                    return BelmeRixAutoErr.OK;
                });
        }

        public BelmeRixAutoErr RegisterPairingAndBondingCompleteCallback(BelmeRixAutoPairingCompleteCallback statusCallbackDelegate)
        {
            return SafeCall(() =>
                {
                    CyneRen profile = GetProfile() as CyneRen;
                    profile.RegisterAutoBondingCompleteCb(statusCallbackDelegate);

                    return BelmeRixAutoErr.OK;
                });
        }

        public BelmeRixAutoErr RegisterForPairingRequestFromPeerDevice(BelmeRixAutoPairingRequestReceived cb)
        {
            return SafeCall(() =>
            {
                CyneRen profile = GetProfile() as CyneRen;
                profile.RegisterAutoPairingRequestReceivedCb(cb);

                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr InitiatePairingAndBonding(BelmeRixAutoStartPairingInfo info)
        {
            return SafeCallAutomationThread(() =>
                {
                    BelmeRixAutoErr err = BelmeRixAutoErr.OK;

                    //get connection handle
                    ushort connHandle = InvalidConnectionHandle;

                    CyneRen profile = GetProfile() as CyneRen;
                    // Pairing needs a live connection: the peer is found among the connected
                    // devices by address. An address with no connection gives an error, and no
                    // command is sent.
                    if (TryGetConnectionHandle(info.PeerBleDevice.BluetoothDeviceAddress, out connHandle))
                    {
                        profile.InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(connHandle)), false);
                    }
                    else
                    {
                        err = new BelmeRixAutoErr("The specified connected device was not found");
                    }

                    return err;
                });
        }

        public BelmeRixAutoErr TerminateConnection(IBelmeRixAutoConnectedBleDevice connectedDevice)
        {
            return SafeCallAutomationThread(() =>
                {
                    BelmeRixAutoErr err = BelmeRixAutoErr.OK;

                    //get connection handle
                    ushort connHandle = InvalidConnectionHandle;

                    CyneRen profile = GetProfile() as CyneRen;
                    if (TryGetConnectionHandle(connectedDevice.BluetoothDeviceAddress, out connHandle))
                    {
                        // Terminates by the handle found for the device's address, not by the
                        // proxy object. A device that has already dropped out of ConnectedDevices
                        // gives the not-found error.
                        profile.TerminateConnection(new BelmeRixCmdTerminateConnection(new BelmeRixWord(connHandle)), true);
                    }
                    else
                    {
                        err = new BelmeRixAutoErr("The specified device was not found");
                    }

                    return err;
                });
        }
    }
}
