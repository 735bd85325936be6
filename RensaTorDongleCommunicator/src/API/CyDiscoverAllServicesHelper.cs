/*
 * Discovers the whole GATT database of a connected device on a BackgroundWorker thread. It finds
 * the primary services first, then the included services of each primary, then the characteristics
 * of every primary and included service, and finally the descriptors of each characteristic that
 * has room for them. Each step runs a helper whose Run blocks until its callback fires, so the
 * requests go out one at a time. Cancellation is checked before each request. The final status and
 * the collected services reach the caller's callback in the completion handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RensaTor.DongleCommunicator.API
{
    internal class CyDiscoverAllServicesHelper
    {
        private BelmeRixGattClient m_gattClient;
        private BackgroundWorker m_worker;
        /// <summary>
        /// Set under m_lock when discovery starts and taken and cleared in the completion handler,
        /// so one start fires the callback at most once.
        /// </summary>
        private RensaTor.Common.Compatibility.Net20.Action<CyDiscoverAllServicesResult, CyStatus> m_cb;
        /// <summary>
        /// Written on the worker thread and read in the completion handler after DoWork has
        /// returned.
        /// </summary>
        private List<CyGattService> m_services;
        private readonly object m_lock = new object();

        internal CyDiscoverAllServicesHelper(BelmeRixGattClient client)
        {
            this.m_gattClient = client;
            m_worker = new BackgroundWorker();
            m_worker.DoWork += new DoWorkEventHandler(this.m_worker_DoWork);
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.m_worker_RunWorkerCompleted);
            m_worker.WorkerReportsProgress = false;
            m_worker.WorkerSupportsCancellation = true;
        }

        public RensaTor.Common.Base.CyErr StartDiscoverAllServices(RensaTor.Common.Compatibility.Net20.Action<CyDiscoverAllServicesResult, CyStatus> cb)
        {
            RensaTor.Common.Base.CyErr result = RensaTor.Common.Base.CyErr.OK;
            // A second start while discovery runs returns an error and leaves the pending callback
            // in place.
            if (this.m_worker.IsBusy)
            {
                result = new RensaTor.Common.Base.CyErr(RensaTorApiResource.ErrAnotherServiceDiscoveryIsInProgress);
            }
            else
            {
                lock (m_lock)
                {
                    m_cb = cb;
                }

                this.m_worker.RunWorkerAsync();
            }
            return result;
        }

        public void Cancel()
        {
            if (this.m_worker.IsBusy)
            {
                // CancelAsync only sets CancellationPending. A request already in flight is not
                // interrupted; the flag is seen at the next CheckIfCancelled, before the next
                // request.
                this.m_worker.CancelAsync();
            }
        }

        /// <summary>
        /// Takes the callback out under the lock, then invokes it outside the lock. The cast of
        /// e.Result works because every path in DoWork, including both catch blocks, assigns a
        /// CyStatus.
        /// </summary>
        private void m_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RensaTor.Common.Compatibility.Net20.Action<CyDiscoverAllServicesResult, CyStatus> cb = null;

            lock (m_lock)
            {
                cb = m_cb;
                m_cb = null;
            }
            
            if (cb != null)
            {
                cb(new CyDiscoverAllServicesResult(m_services), (CyStatus)e.Result);
            }
        }

        private void m_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Starts empty, so the callback still gets a list if primary discovery throws. On
                // success it is replaced by the helper's list.
                m_services = new List<CyGattService>();
                CyStatus status = DiscoverAllPrimaryServices();
                if (status != CyStatus.BLE_STATUS_OK)
                {
                    e.Result = status;
                    return;
                }

                status = DiscoverAllIncludedServices();
                if (status != CyStatus.BLE_STATUS_OK)
                {
                    e.Result = status;
                    return;
                }

                // Included services are queued right after their parent, so characteristics are
                // found for both kinds.
                Queue<CyGattService> serviceQueue = GetAllServicesForCharacteristicDiscovery();
                while (serviceQueue.Count > 0)
                {
                    status = DiscoverCharacteristicAndDescriptors(serviceQueue.Dequeue());
                    if (status != CyStatus.BLE_STATUS_OK)
                    {
                        break;
                    }
                }
                // Stays OK when the queue is empty. Otherwise it is the status of the service that
                // failed, or OK after the last one.
                e.Result = status;
            }
            catch (OperationCanceledException oce)
            {
                Object.ReferenceEquals(oce, oce); //Placeholder
                e.Result = CyStatus.BLE_ERROR_OPERATION_CANCELLED;
            }
            catch (Exception ex)
            {
                // Any other exception, such as one raised by a helper, becomes a status through
                // CyErr, so the worker never completes with an unhandled error.
                e.Result = BelmeRixApiUtils.GetStatus(new RensaTor.Common.Base.CyErr(ex));
            }
        }

        private CyStatus DiscoverAllPrimaryServices()
        {
            CheckIfCancelled();
            CyStatus status = CyStatus.BLE_STATUS_OK;
            using (CyDiscoverAllPrimaryServicesHelper helper = new CyDiscoverAllPrimaryServicesHelper(this.m_gattClient))
            {
                status = helper.Run();
                // In GATT, Attribute Not Found means nothing (more) lies in the searched range, so
                // an empty result is reported as success.
                if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                {
                    status = CyStatus.BLE_STATUS_OK;
                }
                // Taken even on a failed status; the helper's callback sets an empty list in that
                // case.
                m_services = helper.Services;
            }
            return status;
        }

        private CyStatus DiscoverAllIncludedServices()
        {
            CyStatus status = CyStatus.BLE_STATUS_OK;
            // Included services are looked up only under primary services, not recursively under
            // included ones.
            foreach (CyGattService service in m_services)
            {
                status = DiscoverIncludedService(service);
                if (status != CyStatus.BLE_STATUS_OK)
                {
                    break;
                }
            }
            return status;
        }

        private CyStatus DiscoverIncludedService(CyGattService service)
        {
            CheckIfCancelled();
            CyStatus status = CyStatus.BLE_STATUS_OK;
            using (CyFindIncludedServiceHelper helper = new CyFindIncludedServiceHelper(this.m_gattClient, service))
            {
                status = helper.Run();
                if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                {
                    status = CyStatus.BLE_STATUS_OK;
                }
            }
            return status;
        }

        private CyStatus DiscoverCharacteristicAndDescriptors(CyGattService service)
        {
            CyStatus status = DiscoverCharacteristics(service);
            if (status != CyStatus.BLE_STATUS_OK)
            {
                return status;
            }

            foreach (CyGattCharacteristic characteristic in service.Characteristics)
            {
                // Descriptors can lie only between the value handle plus one and EndHandle. For
                // example, a characteristic declared at 0x10 with value handle 0x11 and a next
                // declaration at 0x13 gets EndHandle 0x12, so 0x12 is searched. With value handle
                // 0x12 and EndHandle 0x12, the start would be 0x13 and the characteristic is
                // skipped.
                ushort startHandle = (ushort)(characteristic.Handle + 1);
                if (startHandle <= characteristic.EndHandle)
                {
                    status = DiscoverDescriptors(characteristic);
                    if (status != CyStatus.BLE_STATUS_OK)
                    {
                        break;
                    }
                }
            }
            return status;
        }

        private CyStatus DiscoverCharacteristics(CyGattService service)
        {
            CheckIfCancelled();
            CyStatus status = CyStatus.BLE_STATUS_OK;
            using (CyDiscoverCharacteristicHelper helper = new CyDiscoverCharacteristicHelper(this.m_gattClient, service))
            {
                status = helper.Run();
                if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                {
                    status = CyStatus.BLE_STATUS_OK;
                }
            }
            return status;
        }

        private CyStatus DiscoverDescriptors(CyGattCharacteristic characteristic)
        {
            CheckIfCancelled();
            CyStatus status = CyStatus.BLE_STATUS_OK;
            using (CyDiscoverDescriptorHelper helper = new CyDiscoverDescriptorHelper(this.m_gattClient, characteristic))
            {
                status = helper.Run();
                if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                {
                    status = CyStatus.BLE_STATUS_OK;
                }
            }
            return status;
        }

        private Queue<CyGattService> GetAllServicesForCharacteristicDiscovery()
        {
            Queue<CyGattService> queue = new Queue<CyGattService>();
            foreach (CyGattService service in m_services)
            {
                queue.Enqueue(service);
                foreach(CyGattIncludedService included in service.IncludedServices)
                {
                    queue.Enqueue(included.IncludedService);
                }
            }
            return queue;
        }

        /// <summary>
        /// Throwing unwinds DoWork to its OperationCanceledException handler, which reports
        /// BLE_ERROR_OPERATION_CANCELLED.
        /// </summary>
        private void CheckIfCancelled()
        {
            if (m_worker.CancellationPending)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
