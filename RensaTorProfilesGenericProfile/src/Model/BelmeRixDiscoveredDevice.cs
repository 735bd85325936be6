/*
 * Keeps a live list of BLE peer devices found by scanning. StartScan and StopScan send scan
 * commands through the communicator. The start-scan callback puts each valid progress result on a
 * queue. A background worker, started in the constructor, drains that queue. It merges each
 * batch's records into device objects and then applies them to the observable list through
 * SafeCollectionUpdate. m_lock guards the scan flag, the disposed flag and the event's handler
 * list. Initialize must be called for scan-stopped notifications to clear the scan flag. Dispose
 * stops the worker and releases the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Class representing a BLE peer device. This class is a concrete implementation of the IBelmeRixDiscoveredDevice interface.
    /// </summary>
    internal class BelmeRixDiscoveredDevice : IBelmeRixDiscoveredDevice
    {
        /// <summary>
        /// Fixed at construction and used as the device's identity when looking entries up in the
        /// collection.
        /// </summary>
        private readonly BelmeRixBdAddr m_deviceBdAddr;

        /// <summary>
        /// Stays null until a record with an advertising event type arrives for this object, so
        /// readers must handle null.
        /// </summary>
        private IBelmeRixAdvertisementData m_advertisementData;
        /// <summary>
        /// Stays null until a ScanResponse record arrives for this object.
        /// </summary>
        private IBelmeRixAdvertisementData m_scanResponseData;

        /// <summary>
        /// Taken from the last advertising record only; scan response records leave it as it was.
        /// </summary>
        private BelmeRixAdvEventType m_advEventType;

        /// <summary>
        /// Overwritten by every record, scan responses included, so it holds the latest reading.
        /// </summary>
        private byte m_rssi;

        /// <summary>
        /// Starts false and is overwritten from each record.
        /// </summary>
        private bool m_isDirectRpaAdv;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceAddr">Bluetooth device address of the peer device.</param>
        public BelmeRixDiscoveredDevice(BelmeRixBdAddr deviceAddr)
        {
            m_deviceBdAddr = deviceAddr;
            m_advertisementData = null;
            m_scanResponseData = null;

            m_isDirectRpaAdv = false;
        }

        /// <summary>
        /// Shared placeholder instance with a public address type. The field is static and
        /// writable, and IsWhitelistStubDevice compares against this exact object.
        /// </summary>
        internal static BelmeRixDiscoveredDevice WHITELIST_DEVICE_STUB = new BelmeRixDiscoveredDevice(new BelmeRixBdAddr(RensaTor.Automation.BelmeRixAutoBdAddrType.Public, 0xFFFFFFFFFFFF));
        internal static bool IsWhitelistStubDevice(IBelmeRixDiscoveredDevice device)
        {
            // Returns false for null. This class does not override Equals, so for a
            // BelmeRixDiscoveredDevice argument only the stub object itself matches.
            return device != null && device.Equals(WHITELIST_DEVICE_STUB);
        }

        /// <summary>
        /// Bluetooth device address of the peer device.
        /// </summary>
        public BelmeRixBdAddr DeviceBdAddr
        {
            get { return m_deviceBdAddr; }
        }

        /// <summary>
        /// Return value of type 'BelmeRixAdvEventType' which indicates the type of advertisment event that corresponds to the peer device.
        /// </summary>
        public BelmeRixAdvEventType AdvertisementEventType
        {
            get { return m_advEventType; }
            // The internal setters on this class are written by the collection's scan worker as
            // records arrive.
            internal set { m_advEventType = value; }
        }

        /// <summary>
        /// Returns true if the peer device is a directed Resolvable Private Addressing (RPA) based advertiser, else false.
        /// </summary>
        public bool IsDirectedRpaAdv
        {
            get { return m_isDirectRpaAdv; }
            internal set { m_isDirectRpaAdv = value; }
        }

        /// <summary>
        /// Advertisement data received from the peer device.
        /// </summary>
        public IBelmeRixAdvertisementData AdvertisementData
        {
            get { return m_advertisementData; }
            internal set { m_advertisementData = value; }
        }

        /// <summary>
        /// Scan response received from the peer device in response to the scan request to this device.
        /// </summary>
        public IBelmeRixAdvertisementData ScanResponseData
        {
            get { return m_scanResponseData; }
            internal set { m_scanResponseData = value; }
        }

        /// <summary>
        /// RSSI of the peer device.
        /// </summary>
        public byte Rssi
        {
            get { return m_rssi; }
            internal set { m_rssi = value; }
        }

        /// <summary>
        /// Builds a new proxy around this instance on every call.
        /// </summary>
        public RensaTor.Automation.IBelmeRixAutoPeerBleDevice CreateAutomationProxy()
        {
            return new RensaTor.Profiles.GenericProfile.Automation.BelmeRixAutoDiscoveredDevice(this);
        }
    }

    /// <summary>
    /// This is an observable collection class that holds BLE peer devices. Updated device information will be automatically reflected in the UI.
    /// </summary>
    internal class BelmeRixDiscoveredDeviceCollection : ObservableCollection<IBelmeRixDiscoveredDevice>, IDisposable
    {
        /// <summary>
        /// Guards m_isScanInProgress writes, m_disposed and the handler list of
        /// DeviceScanStatusChanged.
        /// </summary>
        private readonly object m_lock = new object();

        private CyneRen m_genericProfile;
        private DongleCommunicator.ISolviTra m_communicator;

        private bool m_isScanInProgress;
        /// <summary>
        /// The setter raises DeviceScanStatusChanged only when the value actually changes, so
        /// repeated sets of the same value fire nothing. The event is raised outside the lock.
        /// </summary>
        public bool IsScanInProgress
        {
            get { return m_isScanInProgress; }
            private set
            {
                if (m_isScanInProgress != value)
                {
                    lock (m_lock)
                    {
                        m_isScanInProgress = value;
                    }
                    OnScanStatusChanged();
                }
            }
        }

        /// <summary>
        /// Filled by the StartScan callback and drained by m_scanResultWorker, which decouples
        /// communicator callbacks from list updates.
        /// </summary>
        private BelmeRixSyncQueue<global::RensaTor.Common.Hardware.BelmeRixScanProgressResultRsp> m_scanResultQueue;
        private System.ComponentModel.BackgroundWorker m_scanResultWorker;

        /// <summary>
        /// An enumerable list of peer devices.
        /// </summary>
        public IEnumerable<IBelmeRixDiscoveredDevice> DiscoveredDevices
        {
            // Returns the live Items list, not a copy, so it reflects later changes.
            get { return Items; }
        }

        private Framework.JalriDex MainFramework
        {
            get { return Framework.JalriDex.MainFramework; }
        }

        /// <summary>
        /// The worker thread polls this through IsDisposed, and the lock makes the flag set by
        /// Dispose visible to it.
        /// </summary>
        private bool m_disposed;
        private bool IsDisposed
        { 
            get
            {
                bool result = false;
                lock (m_lock) { result = m_disposed; }
                return result;
            }
            set
            {
                lock (m_lock) { m_disposed = value; }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="genericProfile">A reference to the parent generic profile object.</param>
        /// <param name="communicator">A reference to the dongle communicator object.</param>
        public BelmeRixDiscoveredDeviceCollection(CyneRen genericProfile, DongleCommunicator.ISolviTra communicator)
        {
            m_genericProfile = genericProfile;
            m_communicator = communicator;
            m_isScanInProgress = false;

            // The worker starts here and polls the queue from construction onward, even before any
            // scan is started.
            m_scanResultQueue = new BelmeRixSyncQueue<global::RensaTor.Common.Hardware.BelmeRixScanProgressResultRsp>();
            m_scanResultWorker = new System.ComponentModel.BackgroundWorker();
            m_scanResultWorker.WorkerSupportsCancellation = true;
            m_scanResultWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(m_scanResultWorker_DoWork);
            m_scanResultWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Kept apart from the constructor. Without this call no scan-stopped notification is
        /// registered, and a scan that ends on its own leaves IsScanInProgress true.
        /// </summary>
        internal void Initialize()
        {
            RegisterForScanStoppedNotification();
        }

        /// <summary>
        /// Starts scanning for peer devices.
        /// </summary>
        /// <param name="sync">Controls whether this is a sync (true) or async (false) call.</param>
        public void StartScan(bool sync)
        {
            // A second StartScan while a scan runs does nothing. The flag is set before the
            // command is sent.
            if (!m_isScanInProgress)
            {
                IsScanInProgress = true;

                // Clears old results first, so only connectable entries of connected devices
                // survive into the new scan.
                RetainConnectedDevicesOnly();

                m_communicator.StartScan(
                    m_genericProfile,
                    new global::RensaTor.Common.Hardware.BelmeRixCmdStartScan(),
                    delegate(global::RensaTor.Common.Hardware.BelmeRixCommandIoResult<global::RensaTor.Common.Hardware.BelmeRixScanProgressResultRsp, object> result, CyErr err)
                    {
                        // On error the flag is reset so a later StartScan can try again.
                        if (err.IsNotOK)
                        {
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.StartScanRequestName, err);
                            IsScanInProgress = false;
                        }
                        else if (result.IsValueValid)
                        {
                            // Results are queued rather than processed here, so the list update
                            // runs on the worker thread.
                            m_scanResultQueue.Enqueue(result.Value);
                        }
                    },
                    null,
                    sync);
            }
        }

        private void m_scanResultWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            global::RensaTor.Common.Hardware.BelmeRixScanProgressResultRsp scanResult;
            // The per-batch set of touched device objects: key and value are the same object. Keys
            // compare by reference, so two objects for one address are both kept.
            Dictionary<BelmeRixDiscoveredDevice, BelmeRixDiscoveredDevice> descriptors_copy = new Dictionary<BelmeRixDiscoveredDevice, BelmeRixDiscoveredDevice>();

            // Starts at 1 and drops by 1 per dequeued result, so a batch is flushed after each
            // result (counter 0) or when a wait returns nothing. If a result has no records, the
            // dictionary stays empty, the counter is not reset and goes negative, and later
            // flushes happen only on empty waits.
            int hitCounter = 1;

            while (!m_scanResultWorker.CancellationPending && !IsDisposed)
            {
                // Waits with a timeout argument of 10; a false return also triggers a flush of
                // anything pending.
                bool isDequeued = m_scanResultQueue.TryDequeue(out scanResult, 10);
                if (isDequeued)
                {
                    BelmeRixDiscoveredDevice discoveredDevice = null;
                    BelmeRixAdvEventType adveventtype;
                    BelmeRixAdvertisementData advData;
                    bool addNewDevice;
                    Int32 index;
                    foreach (global::RensaTor.Common.Hardware.BelmeRixScanProgressResultRsp.Record scanProgress in scanResult.Records)
                    {
                        // Converts the raw byte from the record into the advertising event enum.
                        adveventtype = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAdvEventType, byte>(scanProgress.AdvertisementType);
                        advData = new BelmeRixAdvertisementData(adveventtype, new BelmeRixData<byte>(scanProgress.EventData));
                        addNewDevice = true;

                        // Looks up by address in the live list from the worker thread, and only
                        // the first entry with that address is found.
                        index = IndexOfDevice(scanProgress.PeerBdAddr);
                        if (index > -1)
                        {
                            // Reuses the listed object, so its fields change in place before the
                            // flush applies it.
                            discoveredDevice = this.Items[index] as BelmeRixDiscoveredDevice;

                            addNewDevice = false;
                            // The active connection's device sending non-connectable advertising
                            // gets its own new object, so its existing entry is not overwritten.
                            // AddOrReplaceNonConnectableAdvFromConnectedDevice later places it.
                            if (IsConnectedDevice(discoveredDevice) && adveventtype == BelmeRixAdvEventType.NonconnectableUndirected)
                            {
                                addNewDevice = true;
                            }
                        }
                        
                        // An address not yet listed gets a new object for every record in the
                        // batch. At the flush, AddOrReplace applies them one after another to the
                        // same address, so one entry remains.
                        if (addNewDevice)
                        {
                            discoveredDevice = new BelmeRixDiscoveredDevice(scanProgress.PeerBdAddr);
                        }

                        // Event types not named here leave both data fields untouched, but RSSI
                        // and the RPA flag below are still updated.
                        switch (adveventtype)
                        {
                            case BelmeRixAdvEventType.ConnectableUndirected:
                            case BelmeRixAdvEventType.ConnectableDirected:
                            case BelmeRixAdvEventType.ScannableUndirected:
                            case BelmeRixAdvEventType.NonconnectableUndirected:
                                discoveredDevice.AdvertisementData = advData;
                                discoveredDevice.AdvertisementEventType = adveventtype;

                                break;

                            case BelmeRixAdvEventType.ScanResponse:
                                discoveredDevice.ScanResponseData = advData;

                                break;
                        }

                        discoveredDevice.Rssi = scanProgress.RSSI;
                        discoveredDevice.IsDirectedRpaAdv = scanProgress.IsDirectRpaAdv;

                        // Adding with null and then assigning keeps the object in the set without
                        // throwing on duplicates.
                        if (!descriptors_copy.ContainsKey(discoveredDevice))
                        {
                            descriptors_copy.Add(discoveredDevice, null);
                        }
                        descriptors_copy[discoveredDevice] = discoveredDevice;
                    }

                    hitCounter--;
                }

                // Skips the flush once Dispose has run, so no list changes happen during teardown.
                if (!IsDisposed)
                {
                    if (hitCounter == 0 || !isDequeued)
                    {
                        foreach (BelmeRixDiscoveredDevice item in descriptors_copy.Values)
                        {
                            // Connected devices' non-connectable entries go to their own slot.
                            // Other objects are applied only when the profile does not report the
                            // device as connected, so connected devices' entries are not replaced
                            // by scan data.
                            if (IsNonConnectableAdvFromConnectedDevice(item))
                            {
                                SafeCollectionUpdate(() => 
                                    {
                                        AddOrReplaceNonConnectableAdvFromConnectedDevice(item);
                                    });
                            }
                            else if (!m_genericProfile.IsDeviceConnected(item))
                            {
                                SafeCollectionUpdate(() => 
                                    {
                                        AddOrReplace(item);
                                    });
                            }
                        }
                        // The counter is re-armed only when something was flushed; see the note on
                        // hitCounter.
                        if (descriptors_copy.Count > 0)
                        {
                            descriptors_copy.Clear();
                            hitCounter = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both checks use the device's latest state, and the connection check compares only
        /// against the active connection.
        /// </summary>
        private bool IsNonConnectableAdvFromConnectedDevice(BelmeRixDiscoveredDevice discoveredDevice)
        {
            return IsConnectedDevice(discoveredDevice) && IsNonConnectableAdv(discoveredDevice);
        }

        private bool IsNonConnectableAdv(IBelmeRixDiscoveredDevice discoveredDevice)
        {
            return discoveredDevice.AdvertisementEventType == BelmeRixAdvEventType.NonconnectableUndirected;
        }

        /// <summary>
        /// Stops scanning.
        /// </summary>
        /// <param name="sync">Controls whether this is a sync (true) or async (false) call.</param>
        public void StopScan(bool sync)
        {
            // On success the flag is left set; it is cleared by ScanStoppedCallback when the stop
            // notification arrives.
            if (m_isScanInProgress)
            {
                m_communicator.StopScan(
                    m_genericProfile,
                    new global::RensaTor.Common.Hardware.BelmeRixCmdStopScan(),
                    delegate(global::RensaTor.Common.Hardware.BelmeRixCommandIoResult<object, object> result, CyErr err)
                    {
                        if (err.IsNotOK)
                        {
                            // On error the flag is cleared here, because no stop notification can
                            // be expected.
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.StopScanRequestName, err);
                            IsScanInProgress = false;
                        }
                    },
                    null,
                    sync);
            }
        }

        /// <summary>
        /// Registers once for scan-stopped events; each event is routed to ScanStoppedCallback.
        /// </summary>
        private void RegisterForScanStoppedNotification()
        {
            m_communicator.RegisterForScanStoppedNotification(
                m_genericProfile,
                new global::RensaTor.Common.Hardware.BelmeRixCmdRegisterForScanStoppedNotification(),
                delegate(global::RensaTor.Common.Hardware.BelmeRixCommandIoResult<global::RensaTor.Common.Hardware.BelmeRixEvtScanStoppedNotification, object> result, CyErr err)
                {
                    ScanStoppedCallback(result, err);
                },
                null);
        }

        /// <summary>
        /// A valid notification or an error ends the scan state. A result without a valid value
        /// leaves the flag unchanged.
        /// </summary>
        private void ScanStoppedCallback(global::RensaTor.Common.Hardware.BelmeRixCommandIoResult<global::RensaTor.Common.Hardware.BelmeRixEvtScanStoppedNotification, object> result, CyErr err)
        {
            if (err.IsNotOK)
            {
                CyneRenUtils.ReportErrorToUser(CyneRenResource.StopScanRequestName, err);
                IsScanInProgress = false;
            }
            else
            {
                if (result.IsValueValid)
                {
                    IsScanInProgress = false;
                }
            }
        }

        /// <summary>
        /// Check whether a peer device with a certain Bluetooth device address is present in the collection.
        /// </summary>
        /// <param name="deviceBdAddr">Bluetooth device address.</param>
        /// <param name="device">The peer device corresponding to this Bluetooth device address (If any).</param>
        internal bool TryGetDiscoveredDevice(BelmeRixBdAddr deviceBdAddr, out IBelmeRixDiscoveredDevice device)
        {
            // Linear search that returns the first entry with a matching address. It returns false
            // for an empty list.
            device = null;

            foreach (IBelmeRixDiscoveredDevice d in Items)
            {
                if (d.DeviceBdAddr.Equals(deviceBdAddr))
                {
                    device = d;
                    break;
                }
            }
            return device != null;
        }

        /// <summary>
        /// Returns -1 for a null address or no match. When a device has both a connectable and a
        /// non-connectable entry, the earlier one wins.
        /// </summary>
        private Int32 IndexOfDevice(BelmeRixBdAddr deviceAddr)
        {
            Int32 result = -1;
            if (deviceAddr != null)
            {
                for (Int32 i = 0; i < Items.Count; i++)
                {
                    if (Items[i].DeviceBdAddr.Equals(deviceAddr))
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matches on address and event type together, so a device's non-connectable entry is found
        /// apart from its other entry.
        /// </summary>
        private Int32 IndexOfDevice(BelmeRixBdAddr deviceAddr, BelmeRixAdvEventType advType)
        {
            Int32 result = -1;
            if (deviceAddr != null)
            {
                for (Int32 i = 0; i < Items.Count; i++)
                {
                    if (Items[i].DeviceBdAddr.Equals(deviceAddr) && Items[i].AdvertisementEventType == advType)
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An existing entry is replaced at the same index, so list order is kept. A new address is
        /// appended to the end.
        /// </summary>
        private void AddOrReplace(IBelmeRixDiscoveredDevice device)
        {
            if (device != null)
            {
                Int32 index = IndexOfDevice(device.DeviceBdAddr);
                if (index >= 0)
                {
                    SafeCollectionUpdate(() => 
                        {
                            base.SetItem(index, device);
                        });
                }
                else
                {
                    SafeCollectionUpdate(() =>
                    {
                        base.Add(device);
                    });
                }
            }
        }

        /// <summary>
        /// Same as AddOrReplace, but only a non-connectable entry of that address is replaced. A
        /// connected device therefore keeps its other entry alongside.
        /// </summary>
        private void AddOrReplaceNonConnectableAdvFromConnectedDevice(IBelmeRixDiscoveredDevice device)
        {
            if (device != null)
            {
                Int32 index = IndexOfDevice(device.DeviceBdAddr, BelmeRixAdvEventType.NonconnectableUndirected);
                if (index >= 0)
                {
                    SafeCollectionUpdate(() =>
                    {
                        base.SetItem(index, device);
                    });
                }
                else
                {
                    SafeCollectionUpdate(() =>
                    {
                        base.Add(device);
                    });
                }
            }
        }

        /// <summary>
        /// Removals are gathered first and applied afterwards, because removing while indexing
        /// Items would skip entries. An entry is kept only if its address belongs to a connected
        /// device and its event type is not non-connectable.
        /// </summary>
        private void RetainConnectedDevicesOnly()
        {
            List<IBelmeRixDiscoveredDevice> removeList = new List<IBelmeRixDiscoveredDevice>();
            for (Int32 i = 0; i < Items.Count; i++)
            {
                bool isConnectedDevice = false;
                foreach (BelmeRixConnectedPeerDevice device in m_genericProfile.ConnectedDevices)
                {
                    if (Items[i].DeviceBdAddr.Equals(device.PeerDeviceInfo.DeviceBdAddr) && Items[i].AdvertisementEventType != BelmeRixAdvEventType.NonconnectableUndirected)
                    {
                        isConnectedDevice = true;
                        break;
                    }
                }

                if (!isConnectedDevice)
                {
                    removeList.Add(Items[i]);
                }
            }
            foreach (IBelmeRixDiscoveredDevice item in removeList)
            {
                SafeCollectionUpdate(() =>
                {
                    base.Remove(item);
                });
            }
        }

        /// <summary>
        /// Checks only the profile's ActiveConnection, not every connected device; null devices and
        /// no active connection both give false.
        /// </summary>
        private bool IsConnectedDevice(BelmeRixDiscoveredDevice device)
        {
            bool result = false;
            if (device != null)
            {
                if (m_genericProfile.ActiveConnection != null && m_genericProfile.ActiveConnection.PeerDeviceInfo.DeviceBdAddr.Equals(device.DeviceBdAddr))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Backing delegate for DeviceScanStatusChanged. Its add and remove accessors take m_lock.
        /// </summary>
        private EventHandler m_deviceScanStatusChanged;
        /// <summary>
        /// Event that notifies consumers of changes to scan state.
        /// </summary>
        public event EventHandler DeviceScanStatusChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_deviceScanStatusChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_deviceScanStatusChanged -= value;
                }
            }
        }

        /// <summary>
        /// Raises the event with empty arguments through CyBasic.RaiseEvent and does nothing when
        /// no handler is attached.
        /// </summary>
        private void OnScanStatusChanged()
        {
            if (m_deviceScanStatusChanged != null)
            {
                CyBasic.RaiseEvent(m_deviceScanStatusChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Blocks the calling thread until CheckReentrancy stops throwing, pumping Windows Forms
        /// messages between tries, then runs the update once.
        /// </summary>
        private void SafeCollectionUpdate(RensaTor.Common.Compatibility.Net20.Action updateDelegate)
        {
            // For the Observable Distributor - this next step is essential
            // It prevents crashes when a device is scanned and we simultaneously change tabs
            bool successful_update = false;
            while (!successful_update)
            {
                try
                {
                    base.CheckReentrancy();
                    successful_update = true;
                }
                catch (System.InvalidOperationException)
                {
                    // Process any pending events (such as a tab change that might put us in the presentation distributor)
                    System.Windows.Forms.Application.DoEvents();
                    successful_update = false;
                }
            }

            updateDelegate();
        }

        #region IDisposable members

        /// <summary>
        /// Only a call from Dispose() does cleanup; the finalizer path does nothing. Setting
        /// IsDisposed first makes the worker loop stop flushing and exit.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                IsDisposed = true;
                m_scanResultWorker.CancelAsync();
                m_scanResultWorker.Dispose();
                m_scanResultQueue.Dispose();
            }
        }

        /// <summary>
        /// Suppresses finalization because all cleanup has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BelmeRixDiscoveredDeviceCollection()
        {
            Dispose(false);
        }

        #endregion
    }

}
