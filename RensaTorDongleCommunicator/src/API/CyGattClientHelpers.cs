using System;
using System.Collections.Generic;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// An instance of a delegate must be passed to BelmeRixGattClient:DiscoverPrimaryService(...)
    /// method, which queues the action for execution. This delegate is called back with a list
    /// of all the CyGattService objects discovered. 
    /// </summary>
    public abstract class CyDiscoverPrimaryServiceCallback
    {
        public abstract void OnPrimaryServiceDiscovered(List<CyGattService> services, CyStatus status);
    }

    /// <summary>
    /// Helper calls to discover all the primary services
    /// </summary>
    internal class CyDiscoverAllPrimaryServicesHelper : CyDiscoverPrimaryServiceCallback, IDisposable
    {
        private CyStatus m_status;
        private BelmeRixGattClient m_gattClient;
        private CySyncHelper m_sync;


        public List<CyGattService> Services { get; private set; }

        internal CyDiscoverAllPrimaryServicesHelper(BelmeRixGattClient client)
        {
            this.m_sync = new CySyncHelper();
            this.m_gattClient = client;
            this.m_status = CyStatus.BLE_STATUS_OK;
        }

        /// <summary>
        /// Resetting before the request keeps an old signal from ending the wait early. A callback
        /// that runs before the wait still releases it, because the event stays set. There is no
        /// timeout.
        /// </summary>
        internal CyStatus Run()
        {
            this.m_sync.ResetSync();
            this.m_gattClient.DiscoverPrimaryServices(this);
            this.m_sync.WaitForCompletion();
            return this.m_status;
        }

        /// <summary>
        /// On any non-OK status, including Attribute Not Found, Services becomes an empty list and
        /// the list passed in is ignored.
        /// </summary>
        public override void OnPrimaryServiceDiscovered(List<CyGattService> services, CyStatus status)
        {
            if (status == CyStatus.BLE_STATUS_OK)
            {
                this.Services = services;
            }
            else
            {
                this.Services = new List<CyGattService>();
            }
            // The status is stored before signalling so that Run returns this call's value.
            this.m_status = status;
            this.m_sync.SignalCompletion();
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            // Disposing the sync object also releases a Run still waiting, which then returns the
            // last stored status.
            if (wasUser)
            {
                this.m_gattClient = null;
                this.m_sync.Dispose();
                this.m_sync = null;
            }
        }

        ~CyDiscoverAllPrimaryServicesHelper()
        {
            Dispose(false);
        }

        #endregion
    }

    /// <summary>
    /// An instance of this delegate must be passed to BelmeRixGattClient:FindIncludedServices(...)
    /// method, which queues the action for execution. This delegate is called back with list
    /// of all the CyGattIncludeService included under the GATT service (as specified through
    /// CyFindIncludedServicesInfo, which is an input to the BelmeRixGattClient:FindIncludedServices
    /// method call.
    /// </summary>
    public abstract class CyFindIncludedServicesCallback
    {
        public abstract void OnFindIncludedServices(CyFindIncludedServicesResult result, CyStatus status);
    }

    /// <summary>
    /// Helper calls to find all the included services in a given GATT service
    /// </summary>
    internal class CyFindIncludedServiceHelper : CyFindIncludedServicesCallback, IDisposable
    {
        private CyStatus m_status;
        private CyGattService m_service;
        private BelmeRixGattClient m_gattClient;
        private CySyncHelper m_sync;

        internal CyFindIncludedServiceHelper(BelmeRixGattClient client, CyGattService service)
        {
            this.m_gattClient = client;
            this.m_service = service;
            this.m_sync = new CySyncHelper();
            this.m_status = CyStatus.BLE_STATUS_OK;
        }

        internal CyStatus Run()
        {
            this.m_sync.ResetSync();
            // The search covers only this service's own handle range.
            this.m_gattClient.FindIncludedServices(new CyFindIncludedServicesInfo(m_service.StartHandle, m_service.EndHandle), this);
            this.m_sync.WaitForCompletion();
            return this.m_status;
        }

        public override void OnFindIncludedServices(CyFindIncludedServicesResult result, CyStatus status)
        {
            // Results are kept even when the status reports an error, so partial finds stay
            // attached to the service.
            if (result != null)
            {
                foreach (CyGattIncludedService includedService in result.IncludedServices)
                {
                    this.m_service.AddIncludedService(includedService);
                }
            }
            this.m_status = status;
            this.m_sync.SignalCompletion();
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                this.m_service = null;
                this.m_gattClient = null;
                this.m_sync.Dispose();
                this.m_sync = null;
            }
        }

        ~CyFindIncludedServiceHelper()
        {
            Dispose(false);
        }

        #endregion
    }

    /// <summary>
    /// An instance of this delegate is expected to be passed on to the BelmeRixGattClient:DiscoverCharacteristics(...)
    /// method. The callback is initiated on completion of the request. If the there were no errors in the command,
    /// then the CyDiscoverCharacteristicsResult contains all the characteristic discovered (if any). Otherwise,
    /// the CyStatus will contain the appropriate ATT error responded in the response to the Discover Characteristics
    /// request.
    /// </summary>
    public abstract class CyDiscoverCharacteristicsCallback
    {
        public abstract void OnCharacteristicsDiscovered(CyDiscoverCharacteristicsResult result, CyStatus status);
    }

    /// <summary>
    /// Helper calls to discover all the characteristics for a given service
    /// </summary>
    internal class CyDiscoverCharacteristicHelper : CyDiscoverCharacteristicsCallback, IDisposable
    {
        private CyStatus m_status;
        private CyGattService m_service;
        private BelmeRixGattClient m_gattClient;
        private CySyncHelper m_sync;

        internal CyDiscoverCharacteristicHelper(BelmeRixGattClient client, CyGattService service)
        {
            this.m_gattClient = client;
            this.m_service = service;
            this.m_sync = new CySyncHelper();
            this.m_status = CyStatus.BLE_STATUS_OK;
        }

        internal CyStatus Run()
        {
            this.m_sync.ResetSync();
            this.m_gattClient.DiscoverCharacteristics(new CyDiscoverCharacteristicsInfo(m_service.StartHandle, m_service.EndHandle), this);
            this.m_sync.WaitForCompletion();
            return this.m_status;
        }

        public override void OnCharacteristicsDiscovered(CyDiscoverCharacteristicsResult result, CyStatus status)
        {
            // End handles are derived from the next characteristic's declaration, which assumes
            // results arrive in ascending handle order. Example: a service spanning 0x0010–0x0020
            // with declarations at 0x0011 and 0x0015 gives end handles 0x0014 and 0x0020.
            if (result != null && result.Characteristics.Count > 0)
            {
                CyGattCharacteristic prev = null;
                CyGattCharacteristic curr = null;

                foreach (CyGattCharacteristic characteristic in result.Characteristics)
                {
                    prev = curr;
                    curr = characteristic;
                    if (prev != null)
                    {
                        //The end handle of the previous characteristic is one before the declaration
                        //handle of the current characteristic
                        prev.EndHandle = (ushort)(curr.DeclarationHandle - 1);
                    }
                    this.m_service.AddCharacteristic(curr);
                    // The back-reference lets later code reach the owning service's handle range
                    // from a characteristic.
                    curr.Service = m_service;
                }

                //The end handle of the last characteristic is the last attribute of the service
                curr.EndHandle = this.m_service.EndHandle;
            }
            this.m_status = status;
            this.m_sync.SignalCompletion();
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                this.m_service = null;
                this.m_gattClient = null;
                this.m_sync.Dispose();
                this.m_sync = null;
            }
        }

        ~CyDiscoverCharacteristicHelper()
        {
            Dispose(false);
        }

        #endregion
    }

    /// <summary>
    /// An instance of this delegate is expected to be passed to BelmeRixGattClient:DiscoverDescriptors(...). The callback
    /// is initiated on completion of the request. Should the optional descriptors be discovered successfully,
    /// the CyDiscoverDescriptorsResult object contains all the descriptors discovered. Otherwise, CyStatus contains
    /// the appropriate error, as responded to in the Discover Descriptors response.
    /// </summary>
    public abstract class CyDiscoverDescriptorsCallback
    {
        public abstract void OnDescriptorDiscovered(CyDiscoverDescriptorsResult result, CyStatus status);
    }

    /// <summary>
    /// Helper calls to discover all the descriptors for a given characteristic
    /// </summary>
    internal class CyDiscoverDescriptorHelper : CyDiscoverDescriptorsCallback, IDisposable
    {
        private CyStatus m_status;
        private CyGattCharacteristic m_characteristic;
        private BelmeRixGattClient m_gattClient;
        private CySyncHelper m_sync;

        internal CyDiscoverDescriptorHelper(BelmeRixGattClient client, CyGattCharacteristic characteristic)
        {
            this.m_gattClient = client;
            this.m_characteristic = characteristic;
            this.m_sync = new CySyncHelper();
            this.m_status = CyStatus.BLE_STATUS_OK;
        }

        internal CyStatus Run()
        {
            this.m_sync.ResetSync();
            // Descriptors follow the value handle. For example, Handle 0x0013 and EndHandle 0x0016
            // searches 0x0014–0x0016.
            ushort startHandle = (ushort)(m_characteristic.Handle + 1);
            m_gattClient.DiscoverDescriptors(new CyDiscoverDescriptorsInfo(startHandle, m_characteristic.EndHandle), this);
            this.m_sync.WaitForCompletion();
            return this.m_status;
        }

        public override void OnDescriptorDiscovered(CyDiscoverDescriptorsResult result, CyStatus status)
        {
            if (result != null)
            {
                foreach (CyGattDescriptor d in result.Descriptors)
                {
                    this.m_characteristic.AddDescriptor(d);
                    // Each descriptor keeps a link to its characteristic for later reads and
                    // writes.
                    d.Characteristic = m_characteristic;
                }
            }
            this.m_status = status;
            this.m_sync.SignalCompletion();
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                this.m_characteristic = null;
                this.m_gattClient = null;
                this.m_sync.Dispose();
                this.m_sync = null;
            }
        }

        ~CyDiscoverDescriptorHelper()
        {
            Dispose(false);
        }
        #endregion
    }
}
