/*
 * Exposes a connected BLE peer device to automation clients while holding the device itself only
 * through a WeakReference, so the proxy does not keep it alive. The constructor builds proxies for
 * the device's peer info and display once. Each value property then runs inside SafeCallCustom: it
 * first resolves the live device with GetConnectedPeerDevice and then reads either the cached info
 * proxy or the device itself.
 */
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using System;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoConnectedPeerDevice : BelmeRixAutoBase, IBelmeRixAutoConnectedBleDevice
    {
        /// <summary>
        /// Weak, so this proxy's lifetime does not extend the device's; the value properties reach
        /// the device only through GetConnectedPeerDevice.
        /// </summary>
        private WeakReference m_connectedPeerDevice;
        private IBelmeRixAutoPeerBleDevice m_peerBleDeviceInfo;
        private IBelmeRixAutoConnectedPeerDeviceDisplay m_peerDeviceDisplay;

        public BelmeRixAutoConnectedPeerDevice(IBelmeRixConnectedPeerDevice peerDevice)
        {
            m_connectedPeerDevice = new WeakReference(peerDevice);
            // Both proxies are built once from the live device and held as ordinary references, so
            // later property reads reuse them instead of asking the device again.
            m_peerBleDeviceInfo = peerDevice.PeerDeviceInfo.CreateAutomationProxy();
            m_peerDeviceDisplay = peerDevice.PeerDisplay.CreateAutomationProxy();
        }

        internal IBelmeRixConnectedPeerDevice GetConnectedPeerDevice()
        {
            return Strong<IBelmeRixConnectedPeerDevice>(m_connectedPeerDevice, "Attempt to access the connected peer device object after it has been disposed");
        }

        public IBelmeRixAutoConnectedPeerDeviceDisplay Display
        {
            get { return m_peerDeviceDisplay; }
        }

        public bool IsConnectable
        {
            get
            {
                return SafeCallCustom(() =>
                    {
                        // The result is discarded because the call is only a liveness check.
                        // Without it, the cached info proxy would keep answering after the
                        // connected device is gone, instead of the failure going through Strong
                        // with its message.
                        GetConnectedPeerDevice();
                        return this.m_peerBleDeviceInfo.IsConnectable;
                    });
            }
        }


        public RensaTor.Automation.IBelmeRixAutoBDAddr BluetoothDeviceAddress
        {
            get
            {
                return SafeCallCustom(() =>
                    {
                        GetConnectedPeerDevice();
                        return this.m_peerBleDeviceInfo.BluetoothDeviceAddress;
                    });
            }
        }

        public byte Rssi
        {
            get
            {
                return SafeCallCustom(() =>
                    {
                        GetConnectedPeerDevice();
                        return this.m_peerBleDeviceInfo.Rssi;
                    });
            }
        }

        public string DeviceName
        {
            get
            {
                return SafeCallCustom(() =>
                    {
                        // Unlike the other properties, the name is computed from the live device's
                        // PeerDeviceInfo, not from the cached info proxy.
                        IBelmeRixConnectedPeerDevice device = GetConnectedPeerDevice();
                        return CyneRenUtils.GetDiscoveredDeviceDisplayName(device.PeerDeviceInfo);
                    });
            }
        }
    }
}
