/*
 * Maps GATT client requests for one connected peer onto a communicator that sends commands to a
 * dongle and reports results through delegates. Most public methods build a command carrying the
 * peer's connection handle and wrap the send in SafeCall, so an exception becomes an error code.
 * They return that code at once. Results arrive later in a delegate that may run several times: it
 * collects partial values and, once the request is completed, reports them through the callback
 * set by RegisterCallback or through a callback passed to that call. Notifications and indications
 * are subscribed in the constructor and forwarded as characteristic-changed events. Long and
 * reliable writes that meet a full prepare-write queue store a pending record and ask the callback
 * how to proceed; they finish only after SendWriteBufferFullResponse issues an execute-write.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using System;
using System.Collections.Generic;
using System.Threading;
using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.DongleCommunicator.API
{
    internal class BelmeRixGattClient : ZalbeVoBase, ICyGattClient
    {
        /// <summary>
        /// Guards m_callback and m_executeWriteCallbackData. Outside the constructor, every access
        /// goes through the Callback and ExecuteWriteCallbackData properties, which take this lock.
        /// Those fields are written by API calls and Dispose and read inside communicator
        /// delegates.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Receives connection-wide results: MTU exchange, service discovery through the helper,
        /// reads, writes, stop, and value notifications. It stays null until RegisterCallback, and
        /// while it is null those results are dropped. Most other discovery methods take their own
        /// callback argument instead.
        /// </summary>
        private CyGattClientCallback m_callback;
        /// <summary>
        /// Peer whose Handle is copied into m_connectionHandle at construction. Dispose clears this
        /// reference.
        /// </summary>
        private IBelmeRixDevice m_peerDevice;
        /// <summary>
        /// Runs the discovery behind DiscoverAllServices. It is constructed with a reference to
        /// this client and reports back through the delegate given in DiscoverAllServices.
        /// </summary>
        private CyDiscoverAllServicesHelper m_discoverAllServicesHelper;
        /// <summary>
        /// Connection handle sent as the first argument of every command in this class. It is
        /// readonly, so it keeps the value taken from the peer at construction, even after Dispose
        /// clears m_peerDevice.
        /// </summary>
        private readonly BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Pending execute-write context: the handle and request type recorded when a long or
        /// reliable write meets a full prepare queue. The ExecuteWrite completion consumes it and
        /// clears it. Only one is kept, so a second queue-full before the response replaces the
        /// first.
        /// </summary>
        private CyExecuteWriteCallbackData m_executeWriteCallbackData;

        #region Properties
        /// <summary>
        /// Locked accessor read by almost every completion delegate in this class before a result
        /// is reported.
        /// </summary>
        private CyGattClientCallback Callback
        {
            get { lock (m_lock) { return m_callback; } }
            set { lock (m_lock) { m_callback = value; } }
        }


        /// <summary>
        /// Locked accessor shared by the three queue-full branches, which set it, and the
        /// ExecuteWrite completion, which reads and resets it.
        /// </summary>
        private CyExecuteWriteCallbackData ExecuteWriteCallbackData
        {
            get { lock (m_lock) { return m_executeWriteCallbackData; } }
            set { lock (m_lock) { m_executeWriteCallbackData = value; } }
        }

        #endregion

        /// <summary>
        /// The order of steps matters: m_connectionHandle must be built before the two register
        /// calls, because both commands are created from it. Subscribing here happens before any
        /// callback can be registered, so notifications or indications arriving before
        /// RegisterCallback find Callback null and are not delivered.
        /// </summary>
        public BelmeRixGattClient(IBelmeRixDevice peerDevice, ISolviTra communicator) : base(communicator)
        {
            m_peerDevice = peerDevice;
            m_connectionHandle = new BelmeRixWord(m_peerDevice.Handle);

            m_discoverAllServicesHelper = new CyDiscoverAllServicesHelper(this);

            // No queue-full is pending until a long or reliable write reports one.
            m_executeWriteCallbackData = null;

            RegisterForIndications();
            RegisterForNotifications();
        }

        #region Client Methods

        /// <summary>
        /// Replaces the callback under the lock. Passing null stops later results and events from
        /// being reported, as every reporting path checks for null first. SafeCall turns an
        /// exception into a CyErr, and ConvertToApiError maps that to the returned API error.
        /// </summary>
        public ZalbeVoErr RegisterCallback(CyGattClientCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate { Callback = cb; });
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Sends the requested MTU and returns once the command is handed over; the outcome arrives
        /// through OnGattMtuExchanged. For example, asking for 247 and getting a response whose
        /// MtuSize is 185 yields a result built from 247 and 185.
        /// </summary>
        public ZalbeVoErr ExchangeMtu(CyGattExchangeMtuInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.ExchangeGattMtuSize<Object>(this, new BelmeRixCmdExchangeGattMtuSize(m_connectionHandle, new BelmeRixWord(info.GattMtu)), delegate(BelmeRixCommandIoResult<BelmeRixEvtExchangeGattMtuSizeRsp, Object> result, CyErr _err)
                {
                    // Unlike the other handlers, this one does not test IsRequestCompleted. It
                    // reports on any error, and on success only when the value is valid, so an OK
                    // result without a valid value produces no callback.
                    if (_err.IsNotOK)
                    {
                        if (Callback != null)
                        {
                            // On failure the callback gets a null result together with the status
                            // converted from the error.
                            Callback.OnGattMtuExchanged(null, BelmeRixApiUtils.GetStatus(_err));
                        }
                    }
                    else if (result.IsValueValid)
                    {
                        if (Callback != null)
                        {
                            Callback.OnGattMtuExchanged(new CyGattExchangeMtuResult(info.GattMtu, result.Value.MtuSize.Value), BelmeRixApiUtils.GetStatus(_err));
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Uses try/catch instead of SafeCall. The CyErr returned by StartDiscoverAllServices is
        /// passed through, and a thrown exception becomes a CyErr built from it. The helper's
        /// results and status go to the registered Callback, not to a parameter.
        /// </summary>
        public ZalbeVoErr DiscoverAllServices()
        {
            CyErr err = CyErr.OK;
            try
            {
                err = m_discoverAllServicesHelper.StartDiscoverAllServices(delegate(CyDiscoverAllServicesResult result, CyStatus status)
                {
                    if (Callback != null)
                    {
                        Callback.OnServiceDiscovered(result, status);
                    }
                });
            }
            catch (Exception exc)
            {
                err = new CyErr(exc);
            }

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Lists every primary service. The handler may run several times; each valid chunk appends
        /// its ranges to the list created for this call, and cb fires once, when IsRequestCompleted
        /// is set.
        /// </summary>
        public ZalbeVoErr DiscoverPrimaryServices(CyDiscoverPrimaryServiceCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                // A fresh list per call, captured by the handler, so results from separate
                // discovery calls stay apart.
                List<CyGattService> services = new List<CyGattService>();
                Communicator.DiscoverAllPrimaryServices<Object>(
                this,
                new BelmeRixCmdDiscoverAllPrimaryServices(m_connectionHandle),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Object> result, CyErr _err)
                {
                    // Chunks are collected only while the error is OK. A chunk that arrives with
                    // an error adds nothing, but its error still decides the final status.
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.PrimaryServices)
                            {
                                services.Add(new CyGattService(BelmeRixApiUtils.ConvertToUUID(it.ServiceUUID), it.StartHandle.Value, it.EndHandle.Value, true));
                            }
                        }
                    }

                    // Partial chunks are never reported on their own; only completion triggers cb,
                    // and only if cb is not null.
                    if (result.IsRequestCompleted)
                    {
                        if (cb != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // GATT discovery ends with an Attribute Not Found error once the
                            // handle range is used up, so that status counts as success when
                            // anything was found. For example, two services followed by NOT_FOUND
                            // gives OK with both services; no services gives NOT_FOUND with a null
                            // list.
                            if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                            {
                                if (services.Count > 0)
                                {
                                    status = CyStatus.BLE_STATUS_OK;
                                }
                            }
                            // Any other non-OK status, or NOT_FOUND with an empty list, reports
                            // null rather than the partial list.
                            if (status != CyStatus.BLE_STATUS_OK)
                            {
                                cb.OnPrimaryServiceDiscovered(null, status);
                            }
                            else
                            {
                                cb.OnPrimaryServiceDiscovered(services, status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Same accumulate-then-report flow as DiscoverPrimaryServices, but the command carries the
        /// UUID converted by ConvertFromUUID, and only services with that UUID are requested.
        /// </summary>
        public ZalbeVoErr DiscoverPrimaryServicesByUUID(CyDiscoverPrimaryServicesByUUIDInfo info, CyDiscoverPrimaryServiceCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattService> services = new List<CyGattService>();
                Communicator.DiscoverPrimaryServicesByUUID<Object>(
                this,
                new BelmeRixCmdDiscoverPrimaryServicesByUUID(m_connectionHandle, BelmeRixApiUtils.ConvertFromUUID(info.UUID)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.PrimaryServices)
                            {
                                // Only handle ranges are read from the event here, so each found
                                // service is tagged with the requested info.UUID.
                                services.Add(new CyGattService(info.UUID, it.StartHandle.Value, it.EndHandle.Value, true));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (cb != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Same rule as the unfiltered discovery: NOT_FOUND after at least one
                            // match is turned into OK.
                            if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                            {
                                if (services.Count > 0)
                                {
                                    status = CyStatus.BLE_STATUS_OK;
                                }
                            }
                            if (status != CyStatus.BLE_STATUS_OK)
                            {
                                cb.OnPrimaryServiceDiscovered(null, status);
                            }
                            else
                            {
                                cb.OnPrimaryServiceDiscovered(services, status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Works in two stages. First the command collects include entries within info.StartHandle
        /// to info.EndHandle. Then, on completion, a thread-pool work item fills in each UUID that
        /// is not 16-bit and calls cb. cb is therefore called later, from that work item, or
        /// directly on failure.
        /// </summary>
        public ZalbeVoErr FindIncludedServices(CyFindIncludedServicesInfo info, CyFindIncludedServicesCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattIncludedService> includedServices = new List<CyGattIncludedService>();
                Communicator.FindIncludedServices<Object>(
                this,
                new BelmeRixCmdFindIncludedServices(m_connectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtFindIncludedServicesResultProgress, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.IncludedServices)
                            {
                                // Each entry keeps the include declaration's own handle plus the
                                // included service's UUID and handle range.
                                includedServices.Add(new CyGattIncludedService(it.IncludedHandle.Value, new CyGattService(BelmeRixApiUtils.ConvertToUUID(it.ServiceUUID), it.StartHandle.Value, it.EndHandle.Value, false)));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                        // NOT_FOUND with at least one entry counts as success, as in the other
                        // discovery methods.
                        if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                        {
                            if (includedServices.Count > 0)
                            {
                                status = CyStatus.BLE_STATUS_OK;
                            }
                        }
                        // When cb is null, the else branch runs whatever the status is; the work
                        // item still performs its reads but reports nothing.
                        if (status != CyStatus.BLE_STATUS_OK && cb != null)
                        {
                            cb.OnFindIncludedServices(null, status);
                        }
                        else
                        {
                            // GetIncludedServiceUUID128Helper blocks on each read, so the reads
                            // are queued to the thread pool rather than run inside this completion
                            // handler.
                            GetIncludedServiceUUID128(includedServices, cb);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Queues the work and returns at once. The list and cb are captured by the anonymous
        /// delegate, so the work item sees this call's entries.
        /// </summary>
        private void GetIncludedServiceUUID128(List<CyGattIncludedService> includedServices, CyFindIncludedServicesCallback cb)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate { DoGetIncludedServiceUUID128(includedServices, cb); }));
        }

        /// <summary>
        /// Reads UUIDs one at a time and stops at the first error. Entries already updated keep
        /// their new UUIDs, but any failure sends null to cb. For example, with three entries where
        /// the read for the second fails, the third is not attempted and cb gets null with that
        /// read's status.
        /// </summary>
        private void DoGetIncludedServiceUUID128(List<CyGattIncludedService> includedServices, CyFindIncludedServicesCallback cb)
        {
            CyErr err = CyErr.OK;

            foreach (var it in includedServices)
            {
                // Under the Bluetooth Core specification, an include declaration carries the
                // service UUID only when it is 16-bit, so only entries without a valid 16-bit UUID
                // need the extra read.
                if (!it.IncludedService.UUID.IsUUID16Valid)
                {
                    err = GetIncludedServiceUUID128Helper(it);
                    if (err.IsNotOK)
                    {
                        break;
                    }
                }
            }

            if (cb != null)
            {
                // err stays OK when there are no entries or every entry already has a 16-bit UUID,
                // so the full list is reported with OK status without any read.
                CyStatus status = BelmeRixApiUtils.GetStatus(err);
                if (err.IsNotOK)
                {
                    cb.OnFindIncludedServices(null, status);
                }
                else
                {
                    cb.OnFindIncludedServices(new CyFindIncludedServicesResult(includedServices), status);
                }
            }
        }

        /// <summary>
        /// Helper method for the above parent method. It sends a Read Characteristic Value command to retrieve
        /// the First UUID of the included service and thus can be assumed to be a Service Declaration with a UUID.
        /// This method blocks until the read completes.
        /// </summary>
        /// <param name="includedService">The include Gatt Service description</param>
        /// <returns>CyErr.OK on success, else the appropriate error condition</returns>
        private CyErr GetIncludedServiceUUID128Helper(CyGattIncludedService includedService)
        {
            // err is captured by the completion delegate and set only when the request completes.
            // The method reads it right after SafeCall returns, which depends on the blocking
            // behaviour described above.
            CyErr err = CyErr.OK;
            CyErr callErr = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.ReadCharacteristicValue<Object>(
                this,
                new BelmeRixCmdReadCharacteristicValue(m_connectionHandle, new BelmeRixWord(includedService.IncludedService.StartHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            // On a valid value, the raw bytes replace the UUID on this same entry
                            // object, so the list later passed to cb sees the change.
                            CyUUID uuid = new CyUUID(result.Value.Value.Data);
                            includedService.Service.UUID = uuid;
                        }
                    }

                    // This is effectively a synchronous call - don't call callback here, set local error variable
                    if (result.IsRequestCompleted)
                    {
                        err = _err;
                    }
                }, null, true);
            });
            // The read's own error takes precedence, and SafeCall's error is used only when that
            // error is OK. For example, a read that completes with an error returns that error; an
            // exception caught by SafeCall, with err still OK, returns the exception's CyErr.
            if (err.IsOK)
            {
                err = callErr;
            }
            return err;
        }

        /// <summary>
        /// Discovers characteristics between info.StartHandle and info.EndHandle, using the same
        /// accumulate-then-report flow as the service discovery methods, and reports to cb.
        /// </summary>
        public ZalbeVoErr DiscoverCharacteristics(CyDiscoverCharacteristicsInfo info, CyDiscoverCharacteristicsCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattCharacteristic> characteristics = new List<CyGattCharacteristic>();
                Communicator.DiscoverAllCharacteristics<Object>(
                this,
                new BelmeRixCmdDiscoverAllCharacteristics(m_connectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.Characteristics)
                            {
                                // The properties byte is converted to CyGattCharacteristicProperty
                                // by ConvertValueToEnum; the declaration and value handles come
                                // straight from the event.
                                characteristics.Add(new CyGattCharacteristic(it.DeclarationHandle.Value, BelmeRixApiUtils.ConvertToUUID(it.CharacteristicUUID), it.ValueHandle.Value, MelreLinBaseUtils.ConvertValueToEnum<CyGattCharacteristicProperty, byte>(it.CharacteristicPropertiesFlag.Value)));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (cb != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // NOT_FOUND after at least one characteristic becomes OK; with none,
                            // cb gets null and NOT_FOUND.
                            if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                            {
                                if (characteristics.Count > 0)
                                {
                                    status = CyStatus.BLE_STATUS_OK;
                                }
                            }
                            if (status != CyStatus.BLE_STATUS_OK)
                            {
                                cb.OnCharacteristicsDiscovered(null, status);
                            }
                            else
                            {
                                cb.OnCharacteristicsDiscovered(new CyDiscoverCharacteristicsResult(characteristics), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Like DiscoverCharacteristics, but only characteristics matching info.UUID inside the
        /// handle range are requested.
        /// </summary>
        public ZalbeVoErr DiscoverCharacteristicsByUUID(CyDiscoverCharacteristicsByUUIDInfo info, CyDiscoverCharacteristicsCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattCharacteristic> characteristics = new List<CyGattCharacteristic>();
                Communicator.DiscoverCharacteristicsByUUID<Object>(
                this,
                new BelmeRixCmdDiscoverCharacteristicsByUUID(m_connectionHandle, BelmeRixApiUtils.ConvertFromUUID(info.UUID), new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.Characteristics)
                            {
                                // The UUID attached to each characteristic is the requested
                                // info.UUID, not one read from the event.
                                characteristics.Add(new CyGattCharacteristic(it.DeclarationHandle.Value, info.UUID, it.ValueHandle.Value, MelreLinBaseUtils.ConvertValueToEnum<CyGattCharacteristicProperty, byte>(it.CharacteristicPropertiesFlag.Value)));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (cb != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                            {
                                if (characteristics.Count > 0)
                                {
                                    status = CyStatus.BLE_STATUS_OK;
                                }
                            }
                            if (status != CyStatus.BLE_STATUS_OK)
                            {
                                cb.OnCharacteristicsDiscovered(null, status);
                            }
                            else
                            {
                                cb.OnCharacteristicsDiscovered(new CyDiscoverCharacteristicsResult(characteristics), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Discovers descriptors in the given handle range and reports them through cb once the
        /// request completes.
        /// </summary>
        public ZalbeVoErr DiscoverDescriptors(CyDiscoverDescriptorsInfo info, CyDiscoverDescriptorsCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattDescriptor> descriptors = new List<CyGattDescriptor>();
                Communicator.DiscoverAllCharacteristicDescriptors<Object>(
                this,
                new BelmeRixCmdDiscoverAllCharacteristicDescriptors(m_connectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.Descriptors)
                            {
                                // Each descriptor keeps its UUID and its own attribute handle,
                                // taken from DeclarationHandle in the event.
                                descriptors.Add(new CyGattDescriptor(BelmeRixApiUtils.ConvertToUUID(it.DescriptorUUID), it.DeclarationHandle.Value));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (cb != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Same NOT_FOUND handling as the other discovery methods.
                            if (status == CyStatus.BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND)
                            {
                                if (descriptors.Count > 0)
                                {
                                    status = CyStatus.BLE_STATUS_OK;
                                }
                            }
                            if (status != CyStatus.BLE_STATUS_OK)
                            {
                                cb.OnDescriptorDiscovered(null, status);
                            }
                            else
                            {
                                cb.OnDescriptorDiscovered(new CyDiscoverDescriptorsResult(descriptors), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reads one characteristic value by handle and reports it through the registered Callback,
        /// not through a parameter.
        /// </summary>
        public ZalbeVoErr ReadCharacteristic(CyGattReadInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattReadResult> readResult = new List<CyGattReadResult>();
                Communicator.ReadCharacteristicValue<Object>(
                this,
                new BelmeRixCmdReadCharacteristicValue(m_connectionHandle, new BelmeRixWord(info.Handle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            // The result records the handle from the request, not from the event.
                            readResult.Add(new CyGattReadResult(info.Handle, result.Value.Value.Data));
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Unlike the discovery methods, any non-OK status, including
                            // NOT_FOUND, gives a null result.
                            if (_err.IsNotOK)
                            {
                                Callback.OnCharacteristicRead(null, status);
                            }
                            else
                            {
                                // Passes the first collected result, built from info.Handle and
                                // the data returned.
                                Callback.OnCharacteristicRead(readResult[0], status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reads every characteristic of the given UUID inside the handle range. Each value in the
        /// response carries its own attribute handle.
        /// </summary>
        public ZalbeVoErr ReadCharacteristicByUUID(CyReadCharacteristicByUUIDInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattReadResult> readResult = new List<CyGattReadResult>();
                Communicator.ReadUsingCharacteristicUUID<Object>(
                this,
                new BelmeRixCmdReadUsingCharacteristicUUID(m_connectionHandle, BelmeRixApiUtils.ConvertFromUUID(info.UUID), new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            foreach (var it in result.Value.Values)
                            {
                                // The handle is taken per value from the event, because one
                                // response can cover several characteristics.
                                readResult.Add(new CyGattReadResult(it.AttributeHandle.Value, it.CharacteristicValue.Data));
                            }
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (_err.IsNotOK)
                            {
                                Callback.OnCharacteristicReadByUUID(null, status);
                            }
                            else
                            {
                                // ToArray copies the collected pairs into the result, so later
                                // changes to the local list cannot reach the callback.
                                Callback.OnCharacteristicReadByUUID(new CyReadCharacteristicByUUIDResult(readResult.ToArray()), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reads a value starting at info.Offset. Chunks are collected as they arrive and merged
        /// into one result on completion.
        /// </summary>
        public ZalbeVoErr ReadLongCharacteristic(CyGattReadInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattReadResult> readResult = new List<CyGattReadResult>();
                Communicator.ReadLongCharacteristicValue<Object>(
                this,
                new BelmeRixCmdReadLongCharacteristicValue(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixWord(info.Offset)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicValueRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            // Every chunk is recorded with the request's handle and offset, so the
                            // merged result reports the starting offset.
                            readResult.Add(new CyGattReadResult(info.Handle, info.Offset, result.Value.Value.Data));
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (_err.IsNotOK)
                            {
                                Callback.OnCharacteristicRead(null, status);
                            }
                            else
                            {
                                // MergeGattReadResult joins the chunks in arrival order into one
                                // value, as MergeGattReadResult describes.
                                Callback.OnCharacteristicRead(MergeGattReadResult(readResult), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reads several characteristics in one request. Each handle from info is wrapped into a
        /// command record, kept in the order given.
        /// </summary>
        public ZalbeVoErr ReadMultipleCharacteristic(CyReadMultipleCharacteristicInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyReadMultipleCharacteristicResult> readResult = new List<CyReadMultipleCharacteristicResult>();
                List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo> handles = new List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo>();
                foreach (var it in info.Handles)
                {
                    handles.Add(new BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo(new BelmeRixWord(it)));
                }

                Communicator.ReadMultipleCharacteristicValues<Object>(
                this,
                new BelmeRixCmdReadMultipleCharacteristicValues(m_connectionHandle, new BelmeRixWord((ushort)handles.Count), handles),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            // The response is one block of concatenated values; no per-handle
                            // split is done here.
                            readResult.Add(new CyReadMultipleCharacteristicResult(result.Value.Value.Data));
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (_err.IsNotOK)
                            {
                                Callback.OnReadMultipleCharacteristics(null, status);
                            }
                            else
                            {
                                Callback.OnReadMultipleCharacteristics(readResult[0], status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Even with no response expected from the peer, OnCharacteristicWrite is still raised once
        /// the command completes, with whatever status the communicator reports.
        /// </summary>
        public ZalbeVoErr WriteCharacteristicWithoutResponse(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.WriteCharacteristicValueWithoutResponse<Object>(
                this,
                new BelmeRixCmdWriteCharacteristicValueWithoutResponse(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            Callback.OnCharacteristicWrite(new CyGattWriteResult(info.Handle), status);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Plain write: completion reports OnCharacteristicWrite with the request's handle and the
        /// converted status. This path has no queue-full branch.
        /// </summary>
        public ZalbeVoErr WriteCharacteristic(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.WriteCharacteristicValue<Object>(
                this,
                new BelmeRixCmdWriteCharacteristicValue(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            Callback.OnCharacteristicWrite(new CyGattWriteResult(info.Handle), status);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// On completion, either reports the write or, for a full prepare queue, records the
        /// pending context and asks the callback through OnWriteBufferFull. In the second case the
        /// final OnCharacteristicWrite comes from RespondToWriteQueueFull, after the caller sends
        /// SendWriteBufferFullResponse.
        /// </summary>
        public ZalbeVoErr WriteLongCharacteristic(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.WriteLongCharacteristicValue<Object>(
                this,
                new BelmeRixCmdWriteLongCharacteristicValue(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixWord(info.Offset), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Prepare Write Queue is full error is handled as a special case
                            if (IsWriteBufferFull(status))
                            {
                                // The error event is cast from AdditionalData; its attribute
                                // handle goes into the response offered to the callback.
                                BelmeRixEvtGattErrorNotification data = (BelmeRixEvtGattErrorNotification)result.AdditionalData;
                                // Stored before HandleWriteBufferFullError runs, so a response
                                // sent from inside OnWriteBufferFull already finds the pending
                                // context.
                                ExecuteWriteCallbackData = new CyExecuteWriteCallbackData(info.Handle, 1); // 1 is the request type for write long characteristic value
                                HandleWriteBufferFullError(data);
                            }
                            else
                            {
                                Callback.OnCharacteristicWrite(new CyGattWriteResult(info.Handle), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Sends every record in one command, each with its own handle, offset and value.
        /// Queue-full is handled as in WriteLongCharacteristic, but the final report is
        /// OnReliableWriteCompleted.
        /// </summary>
        public ZalbeVoErr ReliableWrite(CyReliableWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo> records = new List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo>();
                foreach (var it in info.Records)
                {
                    records.Add(new BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo(new BelmeRixWord(it.Handle), new BelmeRixWord(it.Offset), new BelmeRixData<ushort>(it.Value)));
                }

                Communicator.ReliableCharacteristicValueWrites<Object>(
                this,
                new BelmeRixCmdReliableCharacteristicValueWrites(m_connectionHandle, new BelmeRixWord((ushort)records.Count), records),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Prepare Write Queue is full error is handled as a special case
                            if (IsWriteBufferFull(status))
                            {
                                BelmeRixEvtGattErrorNotification data = (BelmeRixEvtGattErrorNotification)result.AdditionalData;
                                // Here the stored handle comes from the error event rather than
                                // the request, because a reliable write has no single request
                                // handle.
                                ExecuteWriteCallbackData = new CyExecuteWriteCallbackData(data.AttributeHandle.Value, 3); // 3 is the request type for reliable write
                                HandleWriteBufferFullError(data);
                            }
                            else
                            {
                                Callback.OnReliableWriteCompleted(status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Second half of queue-full handling: called after OnWriteBufferFull with the chosen
        /// response. The completion of the resulting execute-write delivers the deferred write
        /// callback.
        /// </summary>
        public ZalbeVoErr SendWriteBufferFullResponse(CyWriteBufferFullResponse response)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                RespondToWriteQueueFull(response);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Same reporting as WriteCharacteristicWithoutResponse, but the communicator is asked for
        /// a signed write command.
        /// </summary>
        public ZalbeVoErr SignedCharacteristicWriteWithoutResponse(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.SignedCharacteristicValueWriteWithoutResponse<Object>(
                this,
                new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            Callback.OnCharacteristicWrite(new CyGattWriteResult(info.Handle), status);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reads one descriptor by handle. As with ReadCharacteristic, any non-OK status reports
        /// null and success reports the first result.
        /// </summary>
        public ZalbeVoErr ReadDescriptor(CyGattReadInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattReadResult> readResult = new List<CyGattReadResult>();
                Communicator.ReadCharacteristicDescriptor<Object>(
                this,
                new BelmeRixCmdReadCharacteristicDescriptor(m_connectionHandle, new BelmeRixWord(info.Handle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicDescriptorRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            readResult.Add(new CyGattReadResult(info.Handle, result.Value.DescriptorValue.Data));
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (_err.IsNotOK)
                            {
                                Callback.OnDescriptorRead(null, status);
                            }
                            else
                            {
                                Callback.OnDescriptorRead(readResult[0], status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Long descriptor read from info.Offset; chunks are merged as in ReadLongCharacteristic
        /// and reported through OnDescriptorRead.
        /// </summary>
        public ZalbeVoErr ReadLongDescriptor(CyGattReadInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyGattReadResult> readResult = new List<CyGattReadResult>();
                Communicator.ReadLongCharacteristicDescriptor<Object>(
                this,
                new BelmeRixCmdReadLongCharacteristicDescriptor(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixWord(info.Offset)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Object> result, CyErr _err)
                {
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            readResult.Add(new CyGattReadResult(info.Handle, info.Offset, result.Value.DescriptorValue.Data));
                        }
                    }

                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            if (_err.IsNotOK)
                            {
                                Callback.OnDescriptorRead(null, status);
                            }
                            else
                            {
                                Callback.OnDescriptorRead(MergeGattReadResult(readResult), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Writes a descriptor and reports OnDescriptorWrite with the request's handle on
        /// completion. This path has no queue-full branch.
        /// </summary>
        public ZalbeVoErr WriteDescriptor(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.WriteCharacteristicDescriptor<Object>(
                this,
                new BelmeRixCmdWriteCharacteristicDescriptor(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            Callback.OnDescriptorWrite(new CyGattWriteResult(info.Handle), status);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Long descriptor write. A full prepare queue defers OnDescriptorWrite until the
        /// execute-write completes, as in WriteLongCharacteristic.
        /// </summary>
        public ZalbeVoErr WriteLongDescriptor(CyGattWriteInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.WriteLongCharacteristicDescriptor<Object>(
                this,
                new BelmeRixCmdWriteLongCharacteristicDescriptor(m_connectionHandle, new BelmeRixWord(info.Handle), new BelmeRixWord(info.Offset), new BelmeRixData<ushort>(info.Value)),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            // Prepare Write Queue is full error is handled as a special case
                            
                            if (IsWriteBufferFull(status))
                            {
                                BelmeRixEvtGattErrorNotification data = (BelmeRixEvtGattErrorNotification)result.AdditionalData;
                                // Set before the callback is raised, so a response given during
                                // OnWriteBufferFull sees it.
                                ExecuteWriteCallbackData = new CyExecuteWriteCallbackData(info.Handle, 2); // 2 is the request type for write long descriptor
                                HandleWriteBufferFullError(data);
                            }
                            else
                            {
                                Callback.OnDescriptorWrite(new CyGattWriteResult(info.Handle), status);
                            }
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Sends a stop for this connection and reports OnGattStop. It does not clear the callback,
        /// the pending execute-write record or the value registrations.
        /// </summary>
        public ZalbeVoErr GattStop()
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.GattStop<Object>(
                this,
                new BelmeRixCmdGattStop(m_connectionHandle),
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted)
                    {
                        if (Callback != null)
                        {
                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                            Callback.OnGattStop(status);
                        }
                    }
                }, null, false);
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }
        /// <summary>
        /// Register for notification events on this particular Gatt connection handle
        /// </summary>
        private void RegisterForNotifications()
        {
            // The registration stays active for the life of the connection. Each valid
            // notification is forwarded with its value handle and data, and error results are
            // ignored.
            Communicator.RegisterCharacteristicValueNotification<Object>(
                this,
                new BelmeRixCmdRegisterCharacteristicValueNotification(m_connectionHandle),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, Object> result, CyErr _err)
                {
                    // It is expected for this API callback to be called without error.  As long as an EventValueNotification
                    // event is received, it is processed as long as the ValueHandler is not empty
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            if (Callback != null)
                            {
                                // Notifications and indications are both delivered through
                                // OnCharacteristicChanged with the same info type.
                                Callback.OnCharacteristicChanged(new CyCharacteristicChangedInfo(result.Value.CharacteristicValueHandle.Value, result.Value.NotifiedValue.Data));
                            }
                        }
                    }
                }, null
            );
        }

        /// <summary>
        /// Register for indication events on this particular Gatt connection handle
        /// </summary>
        private void RegisterForIndications()
        {
            // Mirrors RegisterForNotifications, but reads IndicatedValue from the indication
            // event.
            Communicator.RegisterCharacteristicValueIndication<Object>(
                this,
                new BelmeRixCmdRegisterCharacteristicValueIndication(m_connectionHandle),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, Object> result, CyErr _err)
                {
                    // It is expected for this API callback to be called without error.  As long as an EventValueIndication
                    // event is received, it is processed as long as the ValueHandler is not empty
                    if (_err.IsOK)
                    {
                        if (result.IsValueValid)
                        {
                            if (Callback != null)
                            {
                                Callback.OnCharacteristicChanged(new CyCharacteristicChangedInfo(result.Value.CharacteristicValueHandle.Value, result.Value.IndicatedValue.Data));
                            }
                        }
                    }
                }, null
            );
        }

        #endregion

        /// <summary>
        /// This method checks if the buffer is full or not for data greater than 20
        /// </summary>
        /// <param name="status">CyStatus error code</param>
        /// <returns></returns>
        private bool IsWriteBufferFull(CyStatus status)
        {
            // True only for the prepare-write-queue-full status; every other status goes to the
            // normal write callback.
            return (status == CyStatus.BLE_ERROR_GATT_PREPARE_WRITE_QUEUE_FULL ? true : false);
        }

        /// <summary>
        /// This method raises a call to user's OnWriteBufferFull() method to handle the Buffer Full
        /// condition
        /// </summary>
        /// <param name="data">BelmeRixEvtGattErrorNotification containing handle for attribute whose data size can be greater
        /// than 20</param>
        private void HandleWriteBufferFullError(BelmeRixEvtGattErrorNotification data)
        {
            // With no callback or no error event, nothing is raised, and any stored
            // ExecuteWriteCallbackData stays set until an ExecuteWrite completes.
            if (Callback != null && data != null)
            {
                // The response offered to the callback is pre-filled with the failing attribute's
                // handle and ABORT; the callback gets it and can send a response through
                // SendWriteBufferFullResponse.
                var response = new CyWriteBufferFullResponse(data.AttributeHandle.Value, CyWriteBufferFullResponse.ResponseCode.ABORT);
                Callback.OnWriteBufferFull(response);
            }
        }

        /// <summary>
        /// Perform the required action using Execute Write command
        /// </summary>
        /// <param name="response">User responses as USE PREPARED DATA or Cancel</param>
        private void RespondToWriteQueueFull(CyWriteBufferFullResponse response)
        {
            // The Response enum value is cast to a byte and sent as the execute-write flag for
            // this connection.
            Communicator.ExecuteWrite<Object>(
                       this,
                       new BelmeRixCmdExecuteWrite(m_connectionHandle, new BelmeRixByte((byte)response.Response)),
                       delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                       {
                           if (result.IsRequestCompleted)
                           {
                               // With no stored context, either because no queue-full is pending
                               // or because it was already consumed, the completion reports
                               // nothing and leaves the record unchanged.
                               if (Callback != null && ExecuteWriteCallbackData != null)
                               {
                                   CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                   // Dispatches on the request type stored by the write that met
                                   // the full queue. A type other than 1, 2 or 3 reports nothing,
                                   // but the record is still cleared.
                                   switch (ExecuteWriteCallbackData.RequestType)
                                   {
                                       case 1: // Write Long Characteristic Value
                                           Callback.OnCharacteristicWrite(new CyGattWriteResult(ExecuteWriteCallbackData.Handle), status);
                                           break;
                                       case 2:// Write Long Descriptor Value
                                           Callback.OnDescriptorWrite(new CyGattWriteResult(ExecuteWriteCallbackData.Handle), status);
                                           break;
                                       case 3:// Reliable Write
                                           Callback.OnReliableWriteCompleted(status);
                                           break;
                                   }
                                   // Reset value to NULL
                                   ExecuteWriteCallbackData = null;
                               }
                           }

                       }, null, false);
        }

        /// <summary>
        /// Helper method to merge a collection of CyGattReadResult objects into a single
        /// entity. It is expected that all elements in results collection has same handle
        /// value.
        /// If results count is 0, null is returned.
        /// </summary>
        /// <param name="results">Result collection to merge</param>
        /// <returns>CyGattReadResult object</returns>
        private CyGattReadResult MergeGattReadResult(List<CyGattReadResult> results)
        {
            // Worked example: chunks [0x01,0x02] then [0x03], read at offset 0, give one result
            // with the first chunk's handle, offset 0 and value [0x01,0x02,0x03].
            CyGattReadResult retVal = null;
            if (results != null && results.Count > 0)
            {
                List<byte> mergedData = new List<byte>();
                // Handle and offset are taken only from the first element; later elements
                // contribute only their bytes.
                ushort handle = results[0].Handle;
                ushort offset = results[0].Offset;
                foreach (var it in results)
                {
                    // Appended in list order, which is the order the read handler added the
                    // chunks.
                    mergedData.AddRange(it.Value);
                }

                retVal = new CyGattReadResult(handle, offset, mergedData.ToArray());

            }
            return retVal;
        }

        /// <summary>
        /// On a user dispose, clears the callback so events arriving later are dropped, and
        /// releases the peer reference. base.Dispose runs in both cases. The connection handle and
        /// the value registrations are left as they are here.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                Callback = null;
                m_peerDevice = null;
            }

            base.Dispose(wasUser);
        }
    }
}
