using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using RensaTor.Framework;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Local copy of a connected peer's GATT attribute table. It sends GATT requests through the
    /// communicator, stores discovered attributes and values, and raises change events for views. A
    /// background worker applies notifications, and a cancel flag lets GattStop end a discover-all
    /// walk.
    /// </summary>
    public class BelmeRixPeerDeviceGattDb : IDisposable
    {
        /// <summary>
        /// Passed as the sender of every communicator request. It is this instance when no owner is
        /// given.
        /// </summary>
        object m_owner = null;
        BelmeRixAttributeTable m_attributeTable = null;
        ISolviTra m_communicator = null;
        BelmeRixGattOperationStatus m_gattOperationStatus;
        bool m_enableGattOperationStatusNotification = false;
        bool m_cancelDiscoverAllAttributes = false;
        bool m_discoverAllAttributesStatus = false;
        bool m_discoverAllAttributesInProgress = false;
        /// <summary>
        /// Filled by the notification callback and drained by the notification worker.
        /// </summary>
        BelmeRixSyncQueue<BelmeRixEvtCharacteristicValueNotification> m_notificationQueue = null;
        BackgroundWorker m_notificationWorker = null;
        bool m_showProgressUpdate = true;
        bool m_disposed = false;
        bool m_prepareWriteQueueFullHandlingSupported = true;

        /// <summary>
        /// Subscribe and unsubscribe take m_lock so handlers can be attached from any thread. The
        /// On... raisers read the backing field without the lock.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> AttributeTableChanged
        {
            add
            {
                lock (m_lock) { m_attributeTableChanged += value; }
            }
            remove
            {
                lock (m_lock) { m_attributeTableChanged -= value; }
            }
        }

        event EventHandler<NotifyCollectionChangedEventArgs> m_attributeTableChanged;

        public event EventHandler<BelmeRixAttributeValueChangedEventArg> AttributeValueChanged
        {
            add
            {
                lock (m_lock) { m_attributeValueChanged += value; }
            }
            remove
            {
                lock (m_lock) { m_attributeValueChanged -= value; }
            }
        }

        event EventHandler<BelmeRixAttributeValueChangedEventArg> m_attributeValueChanged;

        public event EventHandler<BelmeRixGattOperationNotificationEventArg> GattOperationStatusChanged
        {
            add
            {
                lock (m_lock) { m_gattOperationStatusChanged += value; }
            }
            remove
            {
                lock(m_lock) { m_gattOperationStatusChanged -= value; }
            }
        }

        event EventHandler<BelmeRixGattOperationNotificationEventArg> m_gattOperationStatusChanged;

        public event EventHandler AttributeTableCleared
        {
            add
            {
                lock (m_lock) { m_attributeTableCleared += value; }
            }
            remove
            {
                lock (m_lock) { m_attributeTableCleared -= value; }
            }
        }

        event EventHandler m_attributeTableCleared;

        public event EventHandler DiscoverAllAttributesStatusChanged
        {
            add
            {
                lock (m_lock) { m_discoverAllAttributesStatusChanged += value; }
            }
            remove
            {
                lock (m_lock) { m_discoverAllAttributesStatusChanged -= value; }
            }
        }

        event EventHandler m_discoverAllAttributesStatusChanged;


        /// <summary>
        /// Guards every flag and status field in this class. Field initializers run before the
        /// constructor body, so the lock exists before any of the events or properties below can be
        /// used.
        /// </summary>
        readonly object m_lock = new object();

        #region Constructors

        /// <summary>
        /// Default constructor. 
        /// </summary>
        public BelmeRixPeerDeviceGattDb(ISolviTra communicator)
            : this(null, communicator)
        {

        }


        /// <summary>
        /// Constructor that sets owner. Bundles ( ble profile components ) that use this class should use this constructor.
        /// </summary>
        /// <param name="owner"></param>
        public BelmeRixPeerDeviceGattDb(object owner, ISolviTra communicator)
        {
            // A null owner falls back to this instance, so requests always carry a non-null
            // sender.
            m_owner = owner == null ? this : owner;
            m_communicator = communicator;
            
            m_attributeTable = new BelmeRixAttributeTable();
            m_notificationQueue = new BelmeRixSyncQueue<BelmeRixEvtCharacteristicValueNotification>();
            m_notificationWorker = new BackgroundWorker();
            m_notificationWorker.WorkerSupportsCancellation = true;
            m_notificationWorker.DoWork += new DoWorkEventHandler(m_notificationWorker_DoWork);
            // The worker runs from construction until Dispose sets IsDisposed or cancels it.
            m_notificationWorker.RunWorkerAsync();
            m_showProgressUpdate = true;

            m_discoverAllAttributesInProgress = false;

            PrepareWriteQueueFullHandlingSupported = true;

            // Events are enabled before the first status is set. No handler can be attached yet,
            // so setting COMPLETED only fixes the starting state.
            GattOperationStatusChangeNotificationEnabled = true;

            GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;

            // Attached last, so table changes are forwarded only once the rest of the state is set
            // up.
            m_attributeTable.CollectionChanged += new NotifyCollectionChangedEventHandler(OnAttributeTableChanged);
        }
       
        #endregion
        /*********************************************************************************************/

        #region Properties

        public IEnumerable<global::RensaTor.Automation.IBelmeRixAutoBleAttr> AttributeTable
        {
            get
            {
                return m_attributeTable;
            }
        }

        /// <summary>
        /// Returns a snapshot list of the primary services in the table.
        /// </summary>
        public IEnumerable<global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService> Pvt_PrimaryServices
        {
            get
            {
                return GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService>();
            }
        }

        public BelmeRixGattOperationStatus GattOperationStatus
        {
            get
            {
                lock (m_lock)
                {
                    return m_gattOperationStatus;
                }
            }

            // The event is raised after the lock is released, so handlers never run while m_lock
            // is held. The argument re-reads the property, so it carries whatever value is current
            // when it is built.
            private set
            {
                bool updated = false;
                lock (m_lock)
                {
                    if (m_gattOperationStatus != value)
                    {
                        m_gattOperationStatus = value;
                        updated = true;
                    }
                }

                // While events are disabled the status still changes. Only the notification is
                // skipped.
                if (updated && GattOperationStatusChangeNotificationEnabled)
                {
                    OnGattOperationStatusChanged(this, new BelmeRixGattOperationNotificationEventArg(GattOperationStatus));
                }
            }
        }

        bool GattOperationStatusChangeNotificationEnabled
        {
            get
            {
                lock (m_lock)
                {
                    return m_enableGattOperationStatusNotification;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_enableGattOperationStatusNotification = value;
                }
            }
        }

        /// <summary>
        /// Flag indicating whether all attributes has been discovered or not.
        /// </summary>
        public bool IsAllAttributesDiscovered
        {
            get
            {
                bool result = false;

                lock (m_lock)
                {
                    result = m_discoverAllAttributesStatus;
                }
                
                return result;
            }

            // The event is raised only on a real change, and outside the lock.
            private set
            {
                if (IsAllAttributesDiscovered != value)
                {
                    lock (m_lock)
                    {
                        m_discoverAllAttributesStatus = value;
                    }
                    OnDiscoverAllAttributesStatusChanged();
                }
            }
        }

        /// <summary>
        /// Flag indicating whether discover all attribute in progress
        /// </summary>
        bool IsDiscoverAllAttributesInProgress
        {
            get
            {
                bool result = false;

                lock (m_lock)
                {
                    result = m_discoverAllAttributesInProgress;
                }

                return result;
            }
        }

        /// <summary>
        /// BelmeRix Framework instance.
        /// </summary>
        JalriDex MainFramework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }

        /// <summary>
        /// Property to set whether to show progress update when doing attribute discovery and generans requests.
        /// </summary>
        public bool ShowProgressUpdate
        {
            get
            {
                lock (m_lock)
                {
                    return m_showProgressUpdate;
                }
            }
            set
            {
                lock (m_lock)
                {
                    if (m_showProgressUpdate != value)
                    {
                        m_showProgressUpdate = value;
                    }
                }
            }
        }

        /// <summary>
        /// Indicate if any Application level specific handling supported while Prepare Write Queue is full on the DUT
        /// </summary>
        public bool PrepareWriteQueueFullHandlingSupported
        {
            get
            {
                lock (m_lock)
                {
                    return m_prepareWriteQueueFullHandlingSupported;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_prepareWriteQueueFullHandlingSupported = value;
                }
            }
        }

        private bool IsDisposed
        {
            get
            {
                lock (m_lock)
                {
                    return m_disposed;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_disposed = value;
                }
            }
        }

        /// <summary>
        /// Used for the prepare-queue-full dialog.
        /// </summary>
        NorleNo.Common.Base.CyStsMsgMgr MessageMgr
        {
            get
            {
                return CyApp.GetCurrentApp().MessageManager;
            }
        }

        #endregion
        /*********************************************************************************************/

        #region BelmeRixPeerDeviceGattDb Interface APIs.

        /// <summary>
        /// BelmeRixPeerDeviceGattDb discover all attributes.
        /// This call blocks until all attribute discovery finishes.
        /// or user cancels initiated command by calling GattStop.
        /// </summary>
        public void DiscoverAllAttributesSync(BelmeRixDiscoverAllAttributesInfo info)
        {
            CheckInvokingThread();
            CyErr rc = CyErr.OK;

            try
            {
                BelmeRixWord connectionHandle = new BelmeRixWord(info.ConnectionHandle);

                // The cancel flag and the in-progress flag are set together under the lock so a
                // GattStop cannot land between them.
                lock (m_lock)
                {
                    m_cancelDiscoverAllAttributes = false;
                    m_discoverAllAttributesInProgress = true;
                    MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(CyneRenResource.DiscoverAllAttributes, true));
                }

                GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

                // Every discovery request below flips the status between IN_PROGRESS and
                // COMPLETED. With events off those flips are silent, so listeners see one
                // IN_PROGRESS here and one final COMPLETED or STOPPED. Every exit path turns
                // events back on: the end of the walk, CheckDiscoveredAllAttributesCancelled, and
                // the finally block when rc is not OK.
                GattOperationStatusChangeNotificationEnabled = false; // Disable notification until the Discover all attribute completes for slow speed optimization

                // This check comes before every request. It consumes the cancel flag, re-enables
                // status events and reports STOPPED.
                if (IsDisposed || CheckDiscoveredAllAttributesCancelled())
                {
                    return;
                }

                rc = DiscoverAllPrimaryServices(new BelmeRixCmdDiscoverAllPrimaryServices(connectionHandle), true);

                // A GattStop during this walk does not reach rc, because the callbacks drop
                // ERROR_GATT_STOPPED_UNEXPECTEDLY. The following cancellation check is what ends
                // the walk in that case.
                if (rc.IsNotOk)
                {
                    return;
                }

                // Holds every primary service and every included service whose characteristics
                // still have to be discovered, in first-in first-out order.
                Queue<global::RensaTor.Automation.IBelmeRixAutoBleService> queue = new Queue<global::RensaTor.Automation.IBelmeRixAutoBleService>();
                // GetAttributesByType returns a new list, so FindIncludedServices can add to the
                // table while this loop runs without disturbing the enumeration.
                foreach (global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService autoPrimaryService in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService>())
                {
                    BelmeRixPrimaryService primaryService = autoPrimaryService as BelmeRixPrimaryService;
                    queue.Enqueue(autoPrimaryService);

                    if (IsDisposed || CheckDiscoveredAllAttributesCancelled())
                    {
                        return;
                    }

                    rc = FindIncludedServices(new BelmeRixCmdFindIncludedServices(connectionHandle, new BelmeRixWord(autoPrimaryService.Handle), new BelmeRixWord(autoPrimaryService.EndHandle)), true);
                    
                    if (rc.IsNotOk)
                    {
                        return;
                    }
                    foreach (global::RensaTor.Automation.IBelmeRixAutoBleIncludedService autoIncludedService in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleIncludedService>(autoPrimaryService.Handle, autoPrimaryService.EndHandle))
                    {
                        BelmeRixIncludedService includedService = autoIncludedService as BelmeRixIncludedService;
                        primaryService.AddIncludedService(includedService);
                        queue.Enqueue(autoIncludedService.Service);
                    }
                }

                while (queue.Count > 0)
                {
                    global::RensaTor.Automation.IBelmeRixAutoBleService nextService = queue.Dequeue();
                    BelmeRixService service = nextService as BelmeRixService;

                    if (IsDisposed || CheckDiscoveredAllAttributesCancelled())
                    {
                        return;
                    }
                    // The copy of an included service that the table holds as a primary service is
                    // walked as that primary; walking it again would replace its attributes.
                    if (!(nextService is global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService) && m_attributeTable.GetAttributeFromHandle(nextService.Handle) is global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService) continue;

                    rc = DiscoverAllCharacteristics(new BelmeRixCmdDiscoverAllCharacteristics(connectionHandle, new BelmeRixWord(nextService.Handle), new BelmeRixWord(nextService.EndHandle)), true);

                    if (rc.IsNotOk)
                    {
                        return;
                    }

                    // Each characteristic's end handle is derived from the handle-sorted table: it
                    // ends one before the next characteristic declaration, and the last one ends
                    // at the service's end handle. Example: a service spanning 0x0010-0x0020 with
                    // declarations at 0x0011, 0x0015 and 0x001A gives end handles 0x0014, 0x0019
                    // and 0x0020. This relies on Sort() having run when DiscoverAllCharacteristics
                    // completed.
                    Stack<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic> StackOfCharacteristicQueue = new Stack<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic>();
                    // True only for the first characteristic, which has no earlier entry whose end
                    // handle needs setting.
                    bool sameLevel = true;

                    foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic characteristic in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic>(nextService.Handle, nextService.EndHandle))
                    {
                        if (sameLevel)
                        {
                            StackOfCharacteristicQueue.Push(characteristic);
                            sameLevel = false;
                        }
                        else
                        {
                            (StackOfCharacteristicQueue.Peek() as BelmeRixCharacteristicAttribute).EndHandle = (ushort)(characteristic.Handle - 1);
                            StackOfCharacteristicQueue.Push(characteristic);
                        }
                    }
                    // The top of the stack is the highest-handle characteristic, so it takes the
                    // service's end handle. The guard skips services with no characteristics.
                    if (StackOfCharacteristicQueue.Count > 0)
                    {
                        (StackOfCharacteristicQueue.Peek() as BelmeRixCharacteristicAttribute).EndHandle = nextService.EndHandle;
                    }
                    // Popping visits characteristics from highest handle to lowest, so they are
                    // added to the service in that order.
                    while (StackOfCharacteristicQueue.Count > 0)
                    {
                        global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic characteristic = StackOfCharacteristicQueue.Pop();
                        BelmeRixCharacteristicAttribute cyCharacteristic = characteristic as BelmeRixCharacteristicAttribute;
                        service.AddCharacteristic(cyCharacteristic);

                        // Descriptors can only sit between the value handle and the
                        // characteristic's end handle. Example: value at 0x0012 and end at 0x0014
                        // gives a descriptor range of 0x0013-0x0014. When the value handle equals
                        // the end handle there is nothing to ask for, and no request is sent.
                        ushort characteristicValueHandle = (ushort)(characteristic.CharacteristicValue.Handle + 1);
                        if (characteristicValueHandle <= characteristic.EndHandle)
                        {
                            if (IsDisposed || CheckDiscoveredAllAttributesCancelled())
                            {
                                return;
                            }

                            rc = DiscoverAllCharacteristicDescriptors(new BelmeRixCmdDiscoverAllCharacteristicDescriptors(connectionHandle, new BelmeRixWord(characteristicValueHandle), new BelmeRixWord(characteristic.EndHandle)), true);

                            if (rc.IsNotOk)
                            {
                                return;
                            }

                            foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor characteristicDescriptor in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor>(characteristicValueHandle, characteristic.EndHandle))
                            {
                                BelmeRixCharacteristicDescriptor cyDescriptor = characteristicDescriptor as BelmeRixCharacteristicDescriptor;
                                cyCharacteristic.AddCharacteristicDescriptor(cyDescriptor);
                            }

                        }
                    }
                }
                // Clears a cancel that arrived after the last check, so it does not stop the next
                // walk.
                lock (m_lock)
                {
                    m_cancelDiscoverAllAttributes = false;
                }
                // The last sub-operation already left the status at COMPLETED, so it is first set
                // to STOPPED while events are still off. Re-enabling events and then setting
                // COMPLETED is then a real change, and exactly one COMPLETED event is raised for
                // the whole walk.
                IsAllAttributesDiscovered = true;

                GattOperationStatus = BelmeRixGattOperationStatus.STOPPED;

                GattOperationStatusChangeNotificationEnabled = true;

                GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
            }
            catch (Exception ex)
            {
                rc = new CyErr(ex);
            }
            finally
            {
                // Always cleared, even after an early return or an exception, so per-request
                // progress updates work again afterwards.
                lock (m_lock)
                {
                    m_discoverAllAttributesInProgress = false;
                }

                // Error exits reach here with status events still off. They are turned back on
                // before STOPPED is set so listeners see the stop.
                if (rc.IsNotOK)
                {
                    GattOperationStatusChangeNotificationEnabled = true;
                    GattOperationStatus = BelmeRixGattOperationStatus.STOPPED;
                }

                // Cleared directly, because ClearProgress does nothing while a walk is in
                // progress.
                MainFramework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
            }
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb discover all primary services.
        /// This function discoveries all primary service attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr DiscoverAllPrimaryServices(BelmeRixCmdDiscoverAllPrimaryServices info, bool sync)
        {
            // err is set inside the callback. With sync false the call can return before the
            // callback runs, so OK only means the request was sent.
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.DiscoverAllPrimaryServicesRequestName);
            // The callback may run once per partial result. Every call adds its services, and only
            // the call with IsRequestCompleted sorts the table and finishes the operation.
            m_communicator.DiscoverAllPrimaryServices(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    bool reportError = true;
                    global::RensaTor.Automation.BelmeRixAutoRequestStatus result_enum;

                    /* 
                     * GATT Stop - results in Cancelled operation call back, Discover all attributes error needs not be logged. 
                     */ 
                    if (IsDiscoverAllAttributesInProgress && MelreLinBaseUtils.TryConvertStringToEnum<global::RensaTor.Automation.BelmeRixAutoRequestStatus>(_err.ToString(), out result_enum))
                    {
                        // A suppressed error is also kept out of err, so the walk's rc stays OK
                        // and the cancellation check decides instead.
                        reportError = result_enum != global::RensaTor.Automation.BelmeRixAutoRequestStatus.ERROR_GATT_STOPPED_UNEXPECTEDLY;
                    }
                    if (reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.DiscoverAllPrimaryServicesRequestName, _err);
                        err = _err;
                    }
                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        foreach (BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.BelmeRixPrimaryServicesInfo service in result.Value.PrimaryServices)
                        {
                            m_attributeTable.AddOrReplace(new BelmeRixPrimaryService(service.StartHandle.Value, service.EndHandle.Value, service.ServiceUUID));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    // The table is kept in handle order after every discovery, and the end-handle
                    // calculation in DiscoverAllAttributesSync depends on that order.
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb discover primary service uuid
        /// This function discoveries primary service attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr DiscoverPrimaryServicesByUUID(BelmeRixCmdDiscoverPrimaryServicesByUUID info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.DiscoverPrimaryServicesByUUIDRequestName);
            m_communicator.DiscoverPrimaryServicesByUUID(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.DiscoverPrimaryServicesByUUIDRequestName, _err);
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        foreach (BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.BelmeRixPrimaryServicesByUUIDInfo service in result.Value.PrimaryServices)
                        {
                            // The UUID for each found service is taken from the request.
                            m_attributeTable.AddOrReplace(new BelmeRixPrimaryService(service.StartHandle.Value, service.EndHandle.Value, info.PrimaryServiceUUID.Value));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb find included services.
        /// This function discoveries all include service attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr FindIncludedServices(BelmeRixCmdFindIncludedServices info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.FindIncludedServicesRequestName);
            m_communicator.FindIncludedServices(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtFindIncludedServicesResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    bool reportError = true;
                    global::RensaTor.Automation.BelmeRixAutoRequestStatus result_enum;

                    /* 
                     * GATT Stop - results in Cancelled operation call back, Discover all attributes error needs not be logged. 
                     */ 
                    if (IsDiscoverAllAttributesInProgress && MelreLinBaseUtils.TryConvertStringToEnum<global::RensaTor.Automation.BelmeRixAutoRequestStatus>(_err.ToString(), out result_enum))
                    {
                        reportError = result_enum != global::RensaTor.Automation.BelmeRixAutoRequestStatus.ERROR_GATT_STOPPED_UNEXPECTEDLY;
                    }
                    if (reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.FindIncludedServicesRequestName, _err);
                        err = _err;
                    }
                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        BelmeRixIncludedService includedService;
                        foreach (BelmeRixEvtFindIncludedServicesResultProgress.BelmeRixIncludedServicesInfo service in result.Value.IncludedServices)
                        {
                            includedService = new BelmeRixIncludedService(service.IncludedHandle.Value, service.StartHandle.Value, service.EndHandle.Value, service.ServiceUUID);
                            m_attributeTable.AddOrReplace(includedService);
                            // Both the include declaration and the service it points to go into
                            // the table, so the included service can later be walked for
                            // characteristics; a primary service the table already holds stays.
                            if (!m_attributeTable.Contains(includedService.Service)) m_attributeTable.AddOrReplace(includedService.Service);
                            // A handle-only included service that carries neither a 16-bit nor a
                            // 32-bit UUID has a 128-bit UUID. That UUID is fetched by a separate
                            // read at the included service's start handle.
                            if (!service.ServiceUUID.IsUUID16Valid && !service.ServiceUUID.IsUUID32Valid)
                            {
                                GetIncludedService128BitUuid(info.ConnectionHandle, includedService);
                            }
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// The read is sent async (sync false), so the UUID arrives after FindIncludedServices may
        /// already have returned. Re-adding both entries updates the table when it does.
        /// </summary>
        private void GetIncludedService128BitUuid(BelmeRixWord connectionHandle, BelmeRixIncludedService includedService)
        {
            if (includedService != null)
            {
                m_communicator.ReadCharacteristicValue(m_owner, new BelmeRixCmdReadCharacteristicValue(connectionHandle, new BelmeRixWord(includedService.Service.Handle)), delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, object> result, CyErr err) 
                {
                    /* Sync update may not reach before the attribute query is made */
                    if (result.IsValueValid)
                    {
                        BelmeRixUUID uuid = new BelmeRixUUID(result.Value.Value.Data);
                        includedService.UpdateIncludedServiceUUID(uuid);
                        m_attributeTable.AddOrReplace(includedService);
                        m_attributeTable.AddOrReplace(includedService.Service);
                    }
                }, null, false);
            }
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb discover all characteristics.
        /// This function discoveries all characteristic attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr DiscoverAllCharacteristics(BelmeRixCmdDiscoverAllCharacteristics info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.DiscoverAllCharacteristicsRequestName);
            m_communicator.DiscoverAllCharacteristics(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    bool reportError = true;
                    global::RensaTor.Automation.BelmeRixAutoRequestStatus result_enum;

                    /* 
                     * GATT Stop - results in Cancelled operation call back, Discover all attributes error needs not be logged. 
                     */ 
                    if (IsDiscoverAllAttributesInProgress && MelreLinBaseUtils.TryConvertStringToEnum<global::RensaTor.Automation.BelmeRixAutoRequestStatus>(_err.ToString(), out result_enum))
                    {
                        reportError = result_enum != global::RensaTor.Automation.BelmeRixAutoRequestStatus.ERROR_GATT_STOPPED_UNEXPECTEDLY;
                    }
                    if (reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.DiscoverAllCharacteristicsRequestName, _err);
                        err = _err;
                    }
                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        
                        BelmeRixCharacteristicAttribute characteristic;
                        foreach (BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo item in result.Value.Characteristics)
                        {
                            characteristic = new BelmeRixCharacteristicAttribute(item.DeclarationHandle.Value, item.ValueHandle.Value,
                                                item.CharacteristicPropertiesFlag.Value.ConvertValueToEnum<global::RensaTor.Automation.BelmeRixAutoBleAttrProperty, byte>(),
                                                item.CharacteristicUUID);

                            m_attributeTable.AddOrReplace(characteristic);
                            // Both the declaration and its value attribute are stored, so reads
                            // and writes by value handle find an entry.
                            m_attributeTable.AddOrReplace(characteristic.CharacteristicValue);
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb discover characteristics by uuid.
        /// This function discoveries all characteristic attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr DiscoverCharacteristicsByUUID(BelmeRixCmdDiscoverCharacteristicsByUUID info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.DiscoverCharacteristicsByUUIDRequestName);
            m_communicator.DiscoverCharacteristicsByUUID(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error 
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.DiscoverCharacteristicsByUUIDRequestName, _err);
                    err = _err;
                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        BelmeRixCharacteristicAttribute characteristic;
                        foreach (BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo item in result.Value.Characteristics)
                        {
                            characteristic = new BelmeRixCharacteristicAttribute(item.DeclarationHandle.Value, item.ValueHandle.Value,
                                                item.CharacteristicPropertiesFlag.Value.ConvertValueToEnum<global::RensaTor.Automation.BelmeRixAutoBleAttrProperty, byte>(),
                                                info.CharacteristicUUID);
                            m_attributeTable.AddOrReplace(characteristic);
                            m_attributeTable.AddOrReplace(characteristic.CharacteristicValue);
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb discover all characteristic descriptors.
        /// This function discoveries all characteristic descriptor attributes on remote device, and adds them into AttributeTable.
        /// Depending on the sync parameter, this function blocks until discovery finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr DiscoverAllCharacteristicDescriptors(BelmeRixCmdDiscoverAllCharacteristicDescriptors info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.DiscoverAllCharacteristicDescriptorsRequestName);
            m_communicator.DiscoverAllCharacteristicDescriptors(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    bool reportError = true;
                    global::RensaTor.Automation.BelmeRixAutoRequestStatus result_enum;

                    /* 
                     * GATT Stop - results in Cancelled operation call back, Discover all attributes error needs not be logged. 
                     */ 
                    if (IsDiscoverAllAttributesInProgress && MelreLinBaseUtils.TryConvertStringToEnum<global::RensaTor.Automation.BelmeRixAutoRequestStatus>(_err.ToString(), out result_enum))
                    {
                        reportError = result_enum != global::RensaTor.Automation.BelmeRixAutoRequestStatus.ERROR_GATT_STOPPED_UNEXPECTEDLY;
                    }
                    if (reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.DiscoverAllCharacteristicDescriptorsRequestName, _err);
                        err = _err;
                    }
                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        foreach (BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo desc in result.Value.Descriptors)
                        {
                            m_attributeTable.AddOrReplace(new BelmeRixCharacteristicDescriptor(desc.DeclarationHandle.Value, desc.DescriptorUUID,
                                                            0));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    Sort();
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    // A descriptor discovery outside a discover-all walk clears
                    // IsAllAttributesDiscovered.
                    if (!IsDiscoverAllAttributesInProgress)
                    {
                        DisableDiscoverAllAttributesStatus();
                    }
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read characteristic value.
        /// This function reads the value of the speicifed characteristic value attribute on the remote device.
        /// Depending on the sync parameter, this function blocks until reading finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadCharacteristicValue(BelmeRixCmdReadCharacteristicValue info, bool sync)
        {
            // Errors are reported to the user by default.
            return ReadCharacteristicValue(info, sync, true);
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read characteristic value.
        /// This function reads the value of the speicifed characteristic value attribute on the remote device.
        /// Depending on the sync parameter, this function blocks until reading finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <param name="reportErrorToUser">checks if Error needs to be reported or not</param>
        /// <returns>error code</returns>
        public CyErr ReadCharacteristicValue(BelmeRixCmdReadCharacteristicValue info, bool sync, bool reportErrorToUser)
        {
            return ReadCharacteristicValueHelper(info, sync, reportErrorToUser, BelmeRixAttributeValueChangeType.READ);
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read using characteristic uuid.
        /// This function reads the value of the Characteristic UUID values on the remote device.
        /// Depending on the sync parameter, this function blocks until read finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadUsingCharacteristicUUID(BelmeRixCmdReadUsingCharacteristicUUID info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadUsingCharacteristicUUIDRequestName);
            m_communicator.ReadUsingCharacteristicUUID(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadUsingCharacteristicUUIDRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadUsingCharacteristicUUIDRequestName, _err);
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        bool updated = false;

                        foreach (BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo item in result.Value.Values)
                        {
                            // The loop stops at the first value the table does not accept, and an
                            // event is raised only if every returned value was accepted.
                            updated = m_attributeTable.SetAttributeValue(item.AttributeHandle.Value, item.CharacteristicValue.Data);
                            if (!updated)
                            {
                                break;
                            }

                            changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ, m_attributeTable.GetAttributeFromHandle(item.AttributeHandle.Value)));
                        }

                        if (updated)
                        {
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                        }

                        #endregion
                    }

                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read long characteristic value.
        /// This function reads the value of the speicifed characteristic value attribute on the remote device.
        /// Depending on the sync parameter, this function blocks until read finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadLongCharacteristicValue(BelmeRixCmdReadLongCharacteristicValue info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadLongCharacteristicValueRequestName);

            // The stored value is emptied first, and a READ_LONG change is raised, because the
            // response chunks below are appended. Without this the new value would be appended to
            // the old one.
            bool updated = m_attributeTable.SetAttributeValue(info.AttributeHandle.Value, new byte[] { });
            if (updated)
            {
                List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
            }

            m_communicator.ReadLongCharacteristicValue(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicValueRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadLongCharacteristicValueRequestName, _err);
                    err = _err;

                    #endregion
                }
                else
                {
                    #region Handle Response
                    if (result.IsValueValid)
                    {
                        // Each partial response is appended to the stored value. Views are told
                        // only once, when the request completes.
                        m_attributeTable.AppendAttributeValue(info.AttributeHandle.Value, result.Value.Value.Data);
                    }

                    // The event is skipped when the handle is not in the table.
                    if (result.IsRequestCompleted && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                    }
                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read multiple characteristic values, the response values are ignored.
        /// This function reads the values of the speicified characteristic value attributes on the remote device.
        /// Depending on the sync parameter, this function blocks until reading finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadMultipleCharacteristicValues(BelmeRixCmdReadMultipleCharacteristicValues info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadMultipleCharacteristicValuesRequestName);
            // The response values are not stored in the table. Only errors and completion are
            // handled.
            m_communicator.ReadMultipleCharacteristicValues(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadMultipleCharacteristicsValueRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadMultipleCharacteristicValuesRequestName, _err);
                    err = _err;
                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read all characteristic values.
        /// This function reads the value of the speicifed characteristic value attribute on the remote device.
        /// This call parameters to the async variant of BelmeRixFw ReadCharacteristicValue
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        public void ReadAllCharacteristicValues(BelmeRixReadAllCharacteristicsInfo info)
        {
            // Every read below is sync, so the loop runs on a thread-pool thread, and this method
            // returns before any read is done.
            ThreadPool.QueueUserWorkItem(delegate(object o)
            {
                bool reportErrorForTheFirstTry = true;
                CyErr rc = CyErr.OK;

                foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicValue charValue in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicValue>())
                {
                    // Only values whose properties include READ are requested.
                    if ((charValue.Property & global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_READ) == global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_READ)
                    {
                        // rc holds the previous read's result, so once one read has failed, errors
                        // from all later reads are not shown. Example: read 2 fails and is
                        // reported, read 3 fails silently.
                        if (reportErrorForTheFirstTry && rc.IsNotOK)
                        {
                            reportErrorForTheFirstTry = false;
                        }
                        // Sync, so the reads go out one after another and rc is this read's
                        // result.
                        rc = ReadCharacteristicValueHelper(new BelmeRixCmdReadCharacteristicValue(info.ConnectionHandle, new BelmeRixWord(charValue.Handle)), true, reportErrorForTheFirstTry, BelmeRixAttributeValueChangeType.READ_ALL);
                    }
                }
            });
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read characteristic value helper.
        /// This function reads the value of the speicifed characteristic value attribute on the remote device.
        /// This API only contains logic for invoking Communicator interface API.
        /// The code for executing as per the Async or Sync behaviour is handled by the IO Thread.
        /// </summary>
        CyErr ReadCharacteristicValueHelper(BelmeRixCmdReadCharacteristicValue info, bool sync, bool reportErrorToUser, BelmeRixAttributeValueChangeType changeType)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadCharacteristicValueRequestName);
            m_communicator.ReadCharacteristicValue(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    if (reportErrorToUser)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadCharacteristicValueRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        bool updated = m_attributeTable.SetAttributeValue(info.AttributeHandle.Value, result.Value.Value.Data);
                        if (updated)
                        {
                            changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(changeType, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write characteristic value without Response.
        /// This function writes the speicifed value to a characteristic value attribute specified on the remote device without expecting response.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr WriteCharacteristicValueWithoutResponse(BelmeRixCmdWriteCharacteristicValueWithoutResponse info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.WriteCharacteristicValueWithoutResponseRequestName);
            m_communicator.WriteCharacteristicValueWithoutResponse(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.WriteCharacteristicValueWithoutResponseRequestName, _err);
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    // A write does not change the stored value in the table. The WRITE change only
                    // tells views that the write succeeded on a known handle.
                    if(result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write characteristic value, which is signed.
        /// This function writes the speicifed value to a characteristic value attribute specified on the remote device, and signs using the connection's local CSRK, and adds SignCounter to the packet which makes it atleast 16 bytes
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr SignedCharacteristicValueWriteWithoutResponse(BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.SignedCharacteristicValueWriteWithoutResponseRequestName);
            m_communicator.SignedCharacteristicValueWriteWithoutResponse(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SignedCharacteristicValueWriteWithoutResponseRequestName, _err);
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    if (result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write characteristic value.
        /// This function writes the speicifed value to a characteristic value attribute specified on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr WriteCharacteristicValue(BelmeRixCmdWriteCharacteristicValue info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.WriteCharacteristicValueRequestName);

            m_communicator.WriteCharacteristicValue(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err) 
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.WriteCharacteristicValueRequestName, _err);
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    if (result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);
            
            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write long characteristic value.
        /// This function writes the speicifed value to a characteristic value attribute specified on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr WriteLongCharacteristicValue(BelmeRixCmdWriteLongCharacteristicValue info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.WriteLongCharacteristicValueRequestName);

            m_communicator.WriteLongCharacteristicValue(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err) 
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    // When queue-full handling is on, a prepare-queue-full error asks the user
                    // whether to execute or cancel the queued writes instead of reporting the
                    // error. err is set either way.
                    if (PrepareWriteQueueFullHandlingSupported && IsPrepareWriteQueueFullError(_err))
                    {
                        HandlePrepareWriteQueueFull(CyneRenResource.WriteLongCharacteristicValueRequestName, info.ConnectionHandle);
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.WriteLongCharacteristicValueRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    if (result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);
            
            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write reliable characteristic values.
        /// This function performs a reliable write procedure where the specified Characteristic Values are written to the
        /// remote device as a single atomic write operation.
        /// During this atomic write operation, none of the specified characteristic values can change on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReliableCharacteristicValueWrites(BelmeRixCmdReliableCharacteristicValueWrites info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReliableCharacteristicValueWritesRequestName);

            m_communicator.ReliableCharacteristicValueWrites(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err) 
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    if (PrepareWriteQueueFullHandlingSupported && IsPrepareWriteQueueFullError(_err))
                    {
                        HandlePrepareWriteQueueFull(CyneRenResource.ReliableCharacteristicValueWritesRequestName, info.ConnectionHandle);
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.ReliableCharacteristicValueWritesRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    // One event lists every written handle that exists in the table, and no event
                    // is raised when none of them does.
                    if (result.IsSuccessful)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        foreach (BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo item in info.ReliableValueWrites)
                        {
                            if (m_attributeTable.GetAttributeFromHandle(item.AttributeHandle.Value) != null)
                            {
                                ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE, m_attributeTable.GetAttributeFromHandle(item.AttributeHandle.Value)));
                            }
                        }
                        if (ChangedAttributes.Count > 0)
                        {
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                        }
                    }
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read all characteristic value descriptors.
        /// This function reads the speicifed characteristic descriptor attribute value on the remote device.
        /// This call parameters to the async variant of BelmeRixFw ReadCharacteristicValue
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        public void ReadAllDescriptor(BelmeRixReadAllDescriptorsInfo info)
        {
            // Every descriptor in the table is read, with no property check. As with
            // ReadAllCharacteristicValues, only the first failure is shown.
            ThreadPool.QueueUserWorkItem(delegate(object o)
            {
                bool reportErrorForTheFirstTry = true;
                CyErr rc = CyErr.OK;

                foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor charDescriptor in GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor>())
                {
                    if (reportErrorForTheFirstTry && rc.IsNotOK)
                    {
                        reportErrorForTheFirstTry = false;
                    }
                    rc = ReadCharacteristicDescriptorHelper(new BelmeRixCmdReadCharacteristicDescriptor(info.ConnectionHandle, new BelmeRixWord(charDescriptor.Handle)), true, reportErrorForTheFirstTry, BelmeRixAttributeValueChangeType.READ_ALL);
                }
            });
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read characteristic value descriptor.
        /// This function reads the value of the speicifed characteristic descriptor attribute on the remote device.
        /// Depending on the sync parameter, this function blocks until reading finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadCharacteristicDescriptor(BelmeRixCmdReadCharacteristicDescriptor info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadCharacteristicDescriptorRequestName);
            m_communicator.ReadCharacteristicDescriptor(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicDescriptorRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadCharacteristicDescriptorRequestName, _err);
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();

                        bool updated = m_attributeTable.SetAttributeValue(info.AttributeHandle.Value, result.Value.DescriptorValue.Data);
                        if (updated)
                        {
                            changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read characteristic value descriptor.
        /// This function reads the value of the speicifed characteristic descriptor attribute on the remote device.
        /// This API only contains logic for invoking Communicator interface API.
        /// The code for executing as per the Async or Sync behaviour is handled by the IO Thread.
        /// </summary>
        CyErr ReadCharacteristicDescriptorHelper(BelmeRixCmdReadCharacteristicDescriptor info, bool sync, bool reportError, BelmeRixAttributeValueChangeType changeType)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadCharacteristicDescriptorRequestName);
            m_communicator.ReadCharacteristicDescriptor(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicDescriptorRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    if(reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadCharacteristicDescriptorRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();

                        bool updated = m_attributeTable.SetAttributeValue(info.AttributeHandle.Value, result.Value.DescriptorValue.Data);
                        if (updated)
                        {
                            changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(changeType, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb read long characteristic value descriptor.
        /// This function reads the value of the speicifed characteristic descriptor attribute on the remote device.
        /// Depending on the sync parameter, this function blocks until reading finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr ReadLongCharacteristicDescriptor(BelmeRixCmdReadLongCharacteristicDescriptor info, bool sync)
        {
            CyErr err = CyErr.OK;

            // Emptied before the chunks are appended. Unlike the characteristic long read, every
            // appended chunk raises its own READ_LONG change here.
            bool updated = m_attributeTable.SetAttributeValue(info.AttributeHandle.Value, new byte[] { });
            if (updated)
            {
                List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
            }

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.ReadLongCharacteristicDescriptorRequestName);
            m_communicator.ReadLongCharacteristicDescriptor(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicDescriptorRsp, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ReadLongCharacteristicDescriptorRequestName, _err);
                    err = _err;

                    #endregion
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        #region Handle Response
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();

                        bool updatedAttr = m_attributeTable.AppendAttributeValue(info.AttributeHandle.Value, result.Value.DescriptorValue.Data);
                        if (updatedAttr)
                        {
                            changedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.READ_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(changedAttributes));
                        }
                        #endregion
                    }
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write descriptor characteristic value.
        /// This function writes the speicifed value to a characteristic descriptor attribute specified on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr WriteCharacteristicDescriptor(BelmeRixCmdWriteCharacteristicDescriptor info, bool sync)
        {
            return WriteCharacteristicDescriptorHelper(info, sync, true);
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write descriptor characteristic value.
        /// This function writes the speicifed value to a characteristic descriptor attribute specified on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// Can be cancelled using the GattStop API while in progress
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <param name="reportError">checks if Error needs to be reported or not</param>
        /// <returns>error code</returns>
        CyErr WriteCharacteristicDescriptorHelper(BelmeRixCmdWriteCharacteristicDescriptor info, bool sync, bool reportError)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.WriteCharacteristicDescriptorRequestName);
            m_communicator.WriteCharacteristicDescriptor(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    if (reportError)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.WriteCharacteristicDescriptorRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    if (result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb write long characteristic value descriptor.
        /// This function writes the specified value to a characteristic descriptor attribute specified on the remote device.
        /// Depending on the sync parameter, this function blocks until writing finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr WriteLongCharacteristicDescriptor(BelmeRixCmdWriteLongCharacteristicDescriptor info, bool sync)
        {
            CyErr err = CyErr.OK;

            GattOperationStatus = BelmeRixGattOperationStatus.IN_PROGRESS;

            UpdateProgress(CyneRenResource.WriteLongCharacteristicDescriptorRequestName);
            m_communicator.WriteLongCharacteristicDescriptor(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
            {
                if (_err.IsNotOK)
                {
                    #region Handle Error

                    if (PrepareWriteQueueFullHandlingSupported && IsPrepareWriteQueueFullError(_err))
                    {
                        HandlePrepareWriteQueueFull(CyneRenResource.WriteLongCharacteristicDescriptorRequestName, info.ConnectionHandle);
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.WriteLongCharacteristicDescriptorRequestName, _err);
                    }
                    err = _err;

                    #endregion
                }

                if (result.IsRequestCompleted)
                {
                    GattOperationStatus = BelmeRixGattOperationStatus.COMPLETED;
                    ClearProgress();
                    if (result.IsSuccessful && m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value) != null)
                    {
                        List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.WRITE_LONG, m_attributeTable.GetAttributeFromHandle(info.AttributeHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb update service notifications.
        /// This API subscribes or unsubscribes the notification for the particular characteristic based on the value for EnableNotification in the Service
        /// </summary>
        /// <param name="sync">in case the call needs to wait till the request is complete</param>
        /// <param name="info">Gatt Command structure containing command parameter</param>

        public void UpdateServiceNotifications(BelmeRixUpdateServiceNotificationInfo info, bool sync)
        {
            // Lets a sync caller block until the worker item has visited every service. Set is
            // called only when sync is true.
            AutoResetEvent syncer = new AutoResetEvent(false);
            ThreadPool.QueueUserWorkItem(delegate(object o)
            {
                bool reportError = true;
                CyErr rc = CyErr.OK;

                foreach (global::RensaTor.Automation.IBelmeRixAutoBleService serviceToUpdate in info.Services)
                {
                    foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic charToUpdate in serviceToUpdate.Characteristics)
                    {
                        global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicValue charValue = charToUpdate.CharacteristicValue;
                        if ((charValue.Property & global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_NOTIFY) == global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_NOTIFY ||
                        (charValue.Property & global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_INDICATE) == global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_PROP_INDICATE)
                        {
                            foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor charDescriptor in charToUpdate.Descriptors)
                            {
                                if (charDescriptor.UUID.Equals(MelreLinUtils.UUID_CLIENT_CHAR_CONFIG_DESC))
                                {
                                    byte[] newDescVal = MelreLinUtils.GetClientCharacteristicDescValue(charValue.Property, info.EnableNotification);

                                    BelmeRixWord attributeHandle = new BelmeRixWord(charDescriptor.Handle);
                                    // Writes run synchronously while reportError is still true,
                                    // even when the caller asked for async, so the first failure
                                    // is seen here. After one failure with sync false, the
                                    // remaining writes are sent without waiting, and rc reflects
                                    // only what was known when each call returned.
                                    rc = WriteCharacteristicDescriptorHelper(new BelmeRixCmdWriteCharacteristicDescriptor(info.ConnectionHandle, attributeHandle, new BelmeRixData<ushort>(newDescVal)), (reportError || sync), reportError);

                                    // Only the first failed write is shown to the user. Later
                                    // failures stay silent.
                                    if (reportError && rc.IsNotOK)
                                    {
                                        reportError = false;
                                    }

                                    // The descriptor is read back so its stored value is refreshed
                                    // and a NOTIFICATION_REGISTERED or NOTIFICATION_UNREGISTERED
                                    // change is raised. Errors from that read are never shown.
                                    if (rc.IsOK)
                                    {
                                        ReadCharacteristicDescriptorHelper(new BelmeRixCmdReadCharacteristicDescriptor(info.ConnectionHandle, attributeHandle), sync, false, info.EnableNotification ? BelmeRixAttributeValueChangeType.NOTIFICATION_REGISTERED : BelmeRixAttributeValueChangeType.NOTIFICATION_UNREGISTERED);
                                    }
                                }
                            }
                        }
                    }
                }

                if (sync)
                {
                    syncer.Set();
                }

            });

            // When sync is false the handle is closed immediately, and the worker never touches
            // it.
            if (sync)
            {
                syncer.WaitOne();
            }
            // Closing is wrapped so an exception from Close does not escape.
            MelreLinUtils.ExceptionSafeCall(delegate { syncer.Close(); });
        }

        /// <summary>
        /// This BelmeRixPeerDeviceGattDb gatt stop.
        /// this function cancels all discovery, read, write requested with BelmeRixPeerDeviceGattDb.
        /// Depending on the sync parameter, this function blocks until cancel finishes.
        /// Or, this function returns immediately after sending GATT request to the dongle.
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        /// <param name="sync">block until command completes</param>
        /// <returns>error code</returns>
        public CyErr GattStop(BelmeRixCmdGattStop info, bool sync)
        {
            CyErr err = CyErr.OK;

            // The flag is set before the stop request goes out, so a discover-all walk sees it at
            // its next check even if this callback arrives later.
            MarkDiscoverAllAttributesCancelled();
            
            m_communicator.GattStop(m_owner, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
            {
                if (_err.IsNotOk)
                {
                    err = _err;
                }
            }, null, sync);

            return err;
        }

        /// <summary>
        /// Register for characteristic notification
        /// After this call, this BelmeRixPeerDeviceGattDb instance will receive notification from remote device.
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        public void RegisterForNotification(BelmeRixCmdRegisterCharacteristicValueNotification info)
        {
            // Notifications are not applied on the communicator's callback thread. They are queued
            // and the notification worker applies them in batches. Errors from the communicator
            // are dropped here.
            m_communicator.RegisterCharacteristicValueNotification(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, object> result, CyErr err)
            {
                //updating of characteristic value happens in the BelmeRixPeerDeviceGattDb, any error in the Communicator is ignored
                if(err.IsOK && result.IsValueValid)
                {
                    m_notificationQueue.Enqueue(result.Value);
                }
            }, null);
        }

        /// <summary>
        /// Register for indication.
        /// After this call, a convenience handling of indication notification will be enabled.
        /// Whenever a user enable a characteristic indication on a remote device, the indication will be handled by this instance of BelmeRixPeerDeviceGattDb.
        /// In a case that the user prefers to register for indication on their own and handle it inside the peer application, 
        /// the user should not call the RegisterForIndication.
        /// </summary>
        /// <param name="info">Gatt Command structure containing command parameter</param>
        public void RegisterForIndication(BelmeRixCmdRegisterCharacteristicValueIndication info)
        {
            // Indications, unlike notifications, are applied straight away in the callback and
            // raise one event each.
            m_communicator.RegisterCharacteristicValueIndication(m_owner, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, object> result, CyErr err)
            {
                if (err.IsOK && result.IsValueValid)
                {
                    List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
                    bool updated = m_attributeTable.SetAttributeValue(result.Value.CharacteristicValueHandle.Value, result.Value.IndicatedValue.Data);
                    if (updated)
                    {
                        ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.INDICATION, m_attributeTable.GetAttributeFromHandle(result.Value.CharacteristicValueHandle.Value)));
                        OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                    }
                }
            }, null);
        }

        #endregion
        /*********************************************************************************************/

        #region Public helper APIs

        /// <summary>
        /// This API erases all the attributes, discovered and inserted into the local cache
        /// </summary>
        public void ClearAttributeTable()
        {
            // The table is emptied before the discovered flag drops, and AttributeTableCleared is
            // raised last.
            m_attributeTable.Clear();

            IsAllAttributesDiscovered = false;

            if (m_attributeTableCleared != null)
            {
                CyBasic.RaiseEvent(m_attributeTableCleared, this, EventArgs.Empty);
            }
        }

        #endregion
        /*********************************************************************************************/

        #region Helpers

        /// <summary>
        /// This API cancels Dsicover all attributes operation
        /// </summary>
        void MarkDiscoverAllAttributesCancelled()
        {
            lock (m_lock)
            {
                m_cancelDiscoverAllAttributes = true;
            }
        }

        /// <summary>
        /// This API marks the DiscoveredAllAttribute status 
        /// This API can be used to forcefully mark the DiscoverAllAttributesStatus even if if GattDb contains the informtion.
        /// </summary>
        public void DisableDiscoverAllAttributesStatus()
        {
            // Clears the flag even if the table still holds attributes.
            IsAllAttributesDiscovered = false;
        }

        void OnAttributeValueChanged(BelmeRixAttributeValueChangedEventArg args)
        {
            if (m_attributeValueChanged != null)
            {
                CyBasic.RaiseEvent<BelmeRixAttributeValueChangedEventArg>(m_attributeValueChanged, this, args);
            }
        }

        /// <summary>
        /// Table changes stop being forwarded once the instance is disposed.
        /// </summary>
        void OnAttributeTableChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (!IsDisposed && m_attributeTableChanged != null)
            {
                CyBasic.RaiseEvent<NotifyCollectionChangedEventArgs>(m_attributeTableChanged, this, args);
            }
        }

        void OnGattOperationStatusChanged(object sender, BelmeRixGattOperationNotificationEventArg args)
        {
            if (m_gattOperationStatusChanged != null)
            {
                CyBasic.RaiseEvent<BelmeRixGattOperationNotificationEventArg>(m_gattOperationStatusChanged, this, args);
            }
        }

        void OnDiscoverAllAttributesStatusChanged()
        {
            if (m_discoverAllAttributesStatusChanged != null)
            {
                CyBasic.RaiseEvent(m_discoverAllAttributesStatusChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns a new list, a snapshot of the table at call time, so callers may change the
        /// table while iterating the result.
        /// </summary>
        public IEnumerable<T> GetAttributesByType<T>() where T : global::RensaTor.Automation.IBelmeRixAutoBleAttr
        {
            List<T> lst = new List<T>();
            foreach (global::RensaTor.Automation.IBelmeRixAutoBleAttr item in AttributeTable)
            {
                if (item is T)
                {
                    lst.Add((T)item);
                }
            }
            return lst;
        }

        /// <summary>
        /// Both ends of the handle range are inclusive.
        /// </summary>
        public IEnumerable<T> GetAttributesByType<T>(ushort startHandle, ushort endHandle) where T : global::RensaTor.Automation.IBelmeRixAutoBleAttr
        {
            List<T> lst = new List<T>();
            foreach (T item in GetAttributesByType<T>())
            {
                if (item.Handle >= startHandle && item.Handle <= endHandle)
                {
                    lst.Add(item);
                }
            }
            return lst;
        }

        void Sort()
        {
            m_attributeTable.Sort(delegate(global::RensaTor.Automation.IBelmeRixAutoBleAttr item1, global::RensaTor.Automation.IBelmeRixAutoBleAttr item2)
            {
                // Ascending by handle, and equal handles compare as 0.
                return item1.Handle < item2.Handle ? -1 : item1.Handle == item2.Handle ? 0 : 1;
            });
        }

        /// <summary>
        /// Discover-all blocks on sync requests, so it must not run on the GUI thread. The check is
        /// skipped when there is no current app or automation is active.
        /// </summary>
        void CheckInvokingThread()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null && !app.InvokeRequired && !JalriDex.MainFramework.AutomationHost.AutomationActive)
            {
                throw new InvalidOperationException("This method should not be called from the application's GUI thread");
            }
        }

        /// <summary>
        /// Check-and-clear: a pending cancel is consumed, so a second call returns false until
        /// GattStop is called again. On a cancel, status events are turned back on before STOPPED
        /// is set, so listeners get the STOPPED event.
        /// </summary>
        bool CheckDiscoveredAllAttributesCancelled()
        {
            bool cancelled = false;

            lock (m_lock)
            {
                cancelled = m_cancelDiscoverAllAttributes;
            }

            if (cancelled)
            {
                lock (m_lock)
                {
                    m_cancelDiscoverAllAttributes = false;
                }
                cancelled = true;
                GattOperationStatusChangeNotificationEnabled = true;
            }

            if (cancelled)
            {
                GattOperationStatus = BelmeRixGattOperationStatus.STOPPED;
            }

            return cancelled;
        }

        /// <summary>
        /// Suppressed while a discover-all walk runs. The walk shows one message of its own and
        /// clears it in its finally block.
        /// </summary>
        void ClearProgress()
        {
            if(!IsDiscoverAllAttributesInProgress && ShowProgressUpdate)
            {
                MainFramework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
            }
        }

        /// <summary>
        /// Suppressed while a discover-all walk runs, so the walk's own progress message is not
        /// replaced by each sub-request.
        /// </summary>
        void UpdateProgress(string msg)
        {
            if (!IsDiscoverAllAttributesInProgress && ShowProgressUpdate)
            {
                MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(msg, true));
            }
        }

        /// <summary>
        /// Cancels every pending request sent on behalf of the owner, the notification and
        /// indication listeners included. The result callback ignores the outcome.
        /// </summary>
        void CancelPendingRequests()
        {
            m_communicator.CancelPendingRequestSync(this, new BelmeRixCancelRequestInfo(delegate(IBelmeRixCommandRequest request)
                {
                    if(request.Sender.Equals(m_owner))
                    {
                        return true;
                    }
                    return false;
                }), delegate(BelmeRixCommandIoResult<object, object> result, CyErr err) { }, null);
        }

        void CancelNotExecutedRequests()
        {
            m_communicator.CancelPendingRequestSync(this, new BelmeRixCancelRequestInfo(delegate(IBelmeRixCommandRequest request)
                {
                    return false;
                }), delegate(BelmeRixCommandIoResult<object, object> result, CyErr err) { }, null);
        }


        /// <summary>
        /// Returns false when the error cannot be mapped to a request status.
        /// </summary>
        bool IsPrepareWriteQueueFullError(CyErr err)
        {
            bool isQueueFull = false;
            global::RensaTor.Automation.BelmeRixAutoRequestStatus result_enum;
            if (CyneRenUtils.TryGetErrorCodeFromError(err, out result_enum))
            {
                isQueueFull = result_enum == global::RensaTor.Automation.BelmeRixAutoRequestStatus.ERROR_PREPARE_QUEUE_FULL;
            }
            return isQueueFull;
        }

        /// <summary>
        /// Runs the dialog through SafeUpdateUIAsync and returns at once. A YES answer sends an
        /// execute-write with EXECUTE; any other answer sends CANCEL. The execute-write is async,
        /// and only its failure is reported.
        /// </summary>
        void HandlePrepareWriteQueueFull(string commandName, BelmeRixWord connectionHandle)
        {
            //This is an expected failure from the layers down here, hence we need to ask if
            //whether the user wants to execute whatever command that the user has issued earlier
            //or cancel all of them
            MelreLinUtils.SafeUpdateUIAsync(delegate
                {
                    global::RensaTor.Automation.BelmeRixAutoPrepareWriteResponse response = global::RensaTor.Automation.BelmeRixAutoPrepareWriteResponse.CANCEL;
                    NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = gpm.GattPrepareQueueFull(MessageMgr, commandName);
                    if(result.StsMsgResponse == global::RensaTor.Automation.BelmeRixAutoStsMsgResponse.YES)
                    {
                        response = global::RensaTor.Automation.BelmeRixAutoPrepareWriteResponse.EXECUTE;
                    }

                    m_communicator.ExecuteWrite<object>(m_owner, new BelmeRixCmdExecuteWrite(connectionHandle, new BelmeRixByte((byte)response)),
                    delegate(BelmeRixCommandIoResult<object, object> _result, CyErr err)
                    {
                        if (err.IsNotOK)
                        {
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.ExecuteWriteRequestName, err);
                        }
                    }, null, false);
                });
        }
        #endregion
        /*********************************************************************************************/

        #region Private Thread Functions
        void m_notificationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BelmeRixEvtCharacteristicValueNotification item;
            List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> ChangedAttributes = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
            List<BelmeRixEvtCharacteristicValueNotification> notificationChunk = new List<BelmeRixEvtCharacteristicValueNotification>();
            // Notifications are applied in batches: a batch is flushed after 20 items, or as soon
            // as one wait of 10 on the queue ends empty. Example: 45 notifications arriving
            // together produce events with 20, 20 and 5 changes. Each batch raises at most one
            // AttributeValueChanged.
            int retryCount = 20;

            while (!m_notificationWorker.CancellationPending && !IsDisposed)
            {
                bool updated = m_notificationQueue.TryDequeue(out item, 10);
                
                if (updated)
                {
                    notificationChunk.Add(item);
                    retryCount--;
                }

                // Checked again after the wait, because Dispose can run while this thread is
                // blocked on the queue.
                if (IsDisposed)
                {
                    break;
                }

                // An empty wait with nothing collected produces no event, because
                // ChangedAttributes stays empty.
                if (retryCount == 0 || !updated)
                {
                    foreach (BelmeRixEvtCharacteristicValueNotification notification in notificationChunk)
                    {
                        updated = m_attributeTable.SetAttributeValue(notification.CharacteristicValueHandle.Value, notification.NotifiedValue.Data);

                        if (updated)
                        {
                            ChangedAttributes.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(BelmeRixAttributeValueChangeType.NOTIFICATION, m_attributeTable.GetAttributeFromHandle(notification.CharacteristicValueHandle.Value)));
                        }
                    }
                    if (ChangedAttributes.Count > 0)
                    {
                        if (!IsDisposed)
                        {
                            OnAttributeValueChanged(new BelmeRixAttributeValueChangedEventArg(ChangedAttributes));
                        }
                        ChangedAttributes.Clear();
                    }
                    notificationChunk.Clear();
                    // The counter is reset after every flush so the next batch can again hold up
                    // to 20 items.
                    retryCount = 20;
                }
            }
        }

        #endregion
        /*********************************************************************************************/

        protected virtual void Dispose(bool wasUser)
        {
            // IsDisposed is set first, so the notification worker and the table-change forwarding
            // stop before the queue is disposed. Nothing is done from the finalizer (wasUser
            // false), because the objects released here may already have been finalized.
            if (wasUser)
            {
                IsDisposed = true;
                ClearProgress();
                CancelPendingRequests();
                m_notificationWorker.CancelAsync();
                m_notificationQueue.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is skipped after an explicit Dispose, since the finalizer only calls
            // Dispose(false).
            GC.SuppressFinalize(this);
        }

        ~BelmeRixPeerDeviceGattDb()
        {
            Dispose(false);
        }
    }
}
