/*
 * Exposes a device found during a scan to automation clients, holding the discovered device only
 * through a WeakReference. Each property resolves the device with GetDiscoveredDevice inside
 * SafeCallCustom and derives its value at call time. Connectability comes from the advertising
 * event type, and the address is unwrapped from the stored data type. The name comes from the same
 * display-name helper that the connected-peer proxy uses.
 */
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Framework.Automation;
using System;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoDiscoveredDevice : BelmeRixAutoBase, IBelmeRixAutoPeerBleDevice
    {
        private WeakReference m_discoveredDevice;

        public BelmeRixAutoDiscoveredDevice(IBelmeRixDiscoveredDevice discoveredDevice)
        {
            m_discoveredDevice = new WeakReference(discoveredDevice);
        }

        private IBelmeRixDiscoveredDevice GetDiscoveredDevice()
        {
            // The message is what Strong is given for the case where the weak target is no longer
            // available.
            return Strong<IBelmeRixDiscoveredDevice>(m_discoveredDevice, "Attempt to access the discovered device object after it has been disposed");
        }

        public bool IsConnectable
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixDiscoveredDevice device = GetDiscoveredDevice();
                    BelmeRixAdvEventType type = device.AdvertisementEventType;
                    // Only these two advertising event types count as connectable; every other
                    // BelmeRixAdvEventType value yields false.
                    return type == BelmeRixAdvEventType.ADVERT_IND || type == BelmeRixAdvEventType.ADVERT_DIRECT_IND;
                });
            }
        }

        public IBelmeRixAutoBDAddr BluetoothDeviceAddress
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixDiscoveredDevice device = GetDiscoveredDevice();
                    // The cast assumes DeviceBdAddr is a BelmeRixBaseDataType wrapping an
                    // IBelmeRixAutoBDAddr. Any other type throws inside SafeCallCustom.
                    return ((BelmeRixBaseDataType<IBelmeRixAutoBDAddr>)device.DeviceBdAddr).Value;
                });
            }
        }

        public byte Rssi
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixDiscoveredDevice device = GetDiscoveredDevice();
                    // Returned as the raw byte stored on the discovered device, with no
                    // conversion.
                    return device.Rssi;
                });
            }
        }

        public string DeviceName
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixDiscoveredDevice device = GetDiscoveredDevice();

                    return CyneRenUtils.GetDiscoveredDeviceDisplayName(device);
                });
            }
        }
    }
}
