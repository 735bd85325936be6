namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.Common.Datatypes;
    #endregion

    /// <summary>
    /// This class contains the information of the peer device that is in connected state.
    /// </summary>
    internal class BelmeRixConnectedPeerDeviceInfo : IBelmeRixConnectedPeerDeviceInfo, IBelmeRixDiscoveredDevice
    {
        #region Members

        /// <summary>
        /// Represents discovered bluetooth device.
        /// </summary>
        private IBelmeRixDiscoveredDevice m_discoveredDeviceInfo;
        #endregion

        #region constructor
        /// <summary>
        /// This constructor initializes all the members of the class. 
        /// </summary>
        /// <param name="discoveredDeviceInfo">Information of the discovered device.</param>
        /// <param name="connectionHandle">Connection handle of this device after connection
        /// is established</param>
        public BelmeRixConnectedPeerDeviceInfo(IBelmeRixDiscoveredDevice discoveredDeviceInfo, ushort connectionHandle)
        {
            // A null device is allowed; every forwarding property below falls back to a default
            // value instead of throwing.
            m_discoveredDeviceInfo = discoveredDeviceInfo;
            // The handle is kept separately from the wrapped device, so it stays readable even
            // when that device is null.
            ConnectionHandle = connectionHandle;
        }
        #endregion

        #region IBelmeRixConnectedPeerDeviceInfo members
        /// <summary>
        /// This property represents the connection handle of the peer device that is
        /// in a connection state with the PSoC 4.
        /// </summary>
        public ushort ConnectionHandle
        {
            get;
            private set;
        }
        #endregion

        #region IBelmeRixDiscoveredDevice Members

        /// <summary>
        /// This property gets the Bd address of the device.
        /// </summary>
        public BelmeRixBdAddr DeviceBdAddr
        {
            get
            {
                // Falls back to null when no device is wrapped.
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.DeviceBdAddr;
                }
                return null;
            }
        }

        /// <summary>
        /// This property gives the type of advertisment data
        /// that is received.
        /// </summary>
        public RensaTor.Common.Base.BelmeRixAdvEventType AdvertisementEventType
        {
            get
            {
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.AdvertisementEventType;
                }
                // INVALID stands in for the event type when no device is wrapped, so callers can
                // test for it instead of checking for null.
                return RensaTor.Common.Base.BelmeRixAdvEventType.INVALID;
            }
        }

        /// <summary>
        /// This property represents the advertisment data received 
        /// from the peer device.
        /// </summary>
        public IBelmeRixAdvertisementData AdvertisementData
        {
            get
            {
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.AdvertisementData;
                }
                // Null here means no device is wrapped, and also covers a device that has no
                // advertisement data.
                return null;
            }
        }

        /// <summary>
        /// This property contains the scan response data received from
        /// the peer device.
        /// </summary>
        public IBelmeRixAdvertisementData ScanResponseData
        {
            get
            {
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.ScanResponseData;
                }
                // Null is returned both when no device is wrapped and when the device has no scan
                // response.
                return null;
            }
        }

        /// <summary>
        /// This property shows whether the peer device is
        /// advertising Directed RPA or not.
        /// </summary>
        public bool IsDirectedRpaAdv
        {
            get
            {
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.IsDirectedRpaAdv;
                }
                // Without a wrapped device, directed RPA advertising is reported as absent.
                return false;
            }
        }

        /// <summary>
        /// This property gives the RSSI values of the detected 
        /// BLE device while scanning.
        /// </summary>
        public byte Rssi
        {
            get
            {
                if (m_discoveredDeviceInfo != null)
                {
                    return m_discoveredDeviceInfo.Rssi;
                }
                // 127 is returned when no device is wrapped, so it cannot be told apart from a
                // device that really reported 127.
                return 127;
            }
        }

        /// <summary>
        /// This method creates an instance of IBelmeRixAutoPeerBleDevice
        /// </summary>
        /// <returns>Instance of a class for peer device operations.</returns>
        IBelmeRixAutoPeerBleDevice IBelmeRixDiscoveredDevice.CreateAutomationProxy()
        {
            RensaTor.Automation.IBelmeRixAutoPeerBleDevice proxy = null;
            if (m_discoveredDeviceInfo != null)
            {
                proxy = m_discoveredDeviceInfo.CreateAutomationProxy();
            }
            // Stays null when no device is wrapped, so callers must check the result before using
            // it.
            return proxy;
        }
        #endregion
    }
}
