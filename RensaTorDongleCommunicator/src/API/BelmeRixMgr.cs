/*
 * Bridges a Bluetooth Low Energy API to the command layer of a dongle communicator. Each public
 * operation wraps its work in BelmeRixApiUtils.SafeCall, sends one command through Communicator
 * with a completion delegate, and reports the outcome to the registered BelmeRixMgrCallback, or to
 * the scan callback for scans. Scan and connect run on the thread pool, because each first applies
 * parameters through a helper and only then sends the main command. A connection ends with a
 * BelmeRixDevice stored by its connection handle. The device leaves that table through an explicit
 * Disconnect or through the controller's disconnect notification, whichever runs first. The
 * callbacks, scan status, device table and event delegates are shared across threads under one
 * lock object.
 */
#region Using Directives

using System;
using System.Threading;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.DongleCommunicator.API;
using RensaTor.Common.Compatibility.Net20;
using System.Collections.Generic;

#endregion

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Carries both the manager interface and the connection interface, so the scan, connection and
    /// device bookkeeping all live in this one object. The communicator passed in is shared with
    /// the device list, security and address managers it creates.
    /// </summary>
    internal class BelmeRixMgr : ZalbeVoBase, IBelmeRixMgr, IBelmeRixConnectionMgr
    {
        #region Private Variable Definition
        /// <summary>
        /// Sentinel reported through OnGetRssi when the RSSI request fails; sbyte.MaxValue is 127,
        /// which cannot be confused with the negative RSSI readings normally returned.
        /// </summary>
        private const sbyte RSSI_NOT_AVAILABLE = sbyte.MaxValue;
        private BelmeRixDeviceList m_deviceList;
        private BelmeRixSecurityMgr m_securityMgr;
        private BelmeRixDeviceAddressMgr m_deviceAddressMgr;
        private BelmeRixMgrCallback m_cb;
        private CyScanCallback m_scanCb;
        private CyScanStatus m_scanStatus;
        /// <summary>
        /// Live devices keyed by connection handle; filled on a completed connection and emptied by
        /// HandleDisconnect or Dispose, always under m_lock except during Dispose.
        /// </summary>
        private Dictionary<ushort, BelmeRixDevice> m_connectedDevices;
        /// <summary>
        /// Single lock for the callbacks, scan status, device table and event delegate fields,
        /// since completion delegates and notifications can arrive on other threads.
        /// </summary>
        private readonly Object m_lock = new Object();
        #endregion

        #region Private properties
        /// <summary>
        /// Reads and writes are done under m_lock so a thread-pool or notification thread sees the
        /// latest registered callback; callers still null-check the value they read.
        /// </summary>
        private BelmeRixMgrCallback Callback
        {
            get
            {
                BelmeRixMgrCallback cb;

                lock (m_lock)
                {
                    cb = this.m_cb;
                }

                return cb;
            }

            set
            {
                lock (m_lock)
                {
                    this.m_cb = value;
                }
            }
        }

        private CyScanCallback ScanCallback
        {
            get
            {
                CyScanCallback cb;

                lock (m_lock)
                {
                    cb = this.m_scanCb;
                }

                return cb;
            }

            set
            {
                lock (m_lock)
                {
                    this.m_scanCb = value;
                }
            }
        }

        /// <summary>
        /// Scan state as last reported by scan commands or the scan-stopped notification; starts
        /// STOPPED in the constructor.
        /// </summary>
        private CyScanStatus ScanStatus
        {
            get
            {
                CyScanStatus retValue;

                lock (m_lock)
                {
                    retValue = this.m_scanStatus;
                }

                return retValue;
            }

            set
            {
                bool updated = false;

                lock (m_lock)
                {
                    if (this.m_scanStatus != value)
                    {
                        this.m_scanStatus = value;
                        updated = true;
                    }
                }

                // The scan callback is invoked after the lock is released, and only when the value
                // actually changed, so setting IN_PROGRESS twice produces a single
                // OnScanStatusChanged.
                if (updated)
                {
                    if (ScanCallback != null)
                    {
                        ScanCallback.OnScanStatusChanged(this.m_scanStatus);
                    }
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the sub-managers on the same communicator and registers for the controller
        /// notifications once, so scan-stopped, parameter and data length events reach this object
        /// for its whole lifetime.
        /// </summary>
        internal BelmeRixMgr(ISolviTra communicator)
            : base(communicator)
        {
            Callback = null;

            m_deviceList = new BelmeRixDeviceList(communicator);
            m_securityMgr = new BelmeRixSecurityMgr(communicator);
            m_deviceAddressMgr = new BelmeRixDeviceAddressMgr(communicator);
            m_connectedDevices = new Dictionary<ushort, BelmeRixDevice>();
            // The backing field is written directly, bypassing the ScanStatus setter, so no
            // status-change callback is raised during construction.
            m_scanStatus = CyScanStatus.STOPPED;

            // Scan-stopped is the only place that moves ScanStatus back to STOPPED; StopScan
            // itself only reports failures.
            RegisterForScanStoppedNotification();
            RegisterForConnectionParametersChangedNotification();
            RegisterForEnhancedConnectionNotification();
            RegisterForConnectionParameterUpdateRequest();
            RegisterForDataLengthChangedNotification();
        }
        #endregion

        #region Public properties
        #region IBelmeRixMgr

        public IBelmeRixDeviceList DeviceList { get { return m_deviceList; } }
        public IBelmeRixSecurityMgr SecurityMgr { get { return m_securityMgr; } }
        public IBelmeRixDeviceAddressMgr DeviceAddressMgr { get { return m_deviceAddressMgr; } }

        /// <summary>
        /// Stores the callback used by every non-scan operation; passing null stops delivery,
        /// because each completion checks for null before reporting.
        /// </summary>
        public ZalbeVoErr RegisterBleMgrCallback(BelmeRixMgrCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Callback = cb;
            });
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Returns as soon as the work is queued, so the returned error covers only what runs
        /// synchronously inside SafeCall; parameter and start failures arrive later through
        /// OnStartScanError.
        /// </summary>
        public ZalbeVoErr StartScan(BelmeRixScanSettings settings, CyScanCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixApiUtils.TouchInstance(settings);

                // The scan callback is replaced before the work is queued, so results and status
                // changes from this scan go to the new callback even if an earlier scan is still
                // reporting.
                ScanCallback = cb;

                ThreadPool.QueueUserWorkItem(delegate
                {
                    // Scan parameters are applied first; the start command is sent only if they
                    // were accepted, otherwise the error is reported and no scan starts.
                    err = SetScanParameters(settings);

                    if (err.IsNotOK)
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(err);

                        if (ScanCallback != null)
                        {
                            ScanCallback.OnStartScanError(status);
                        }
                    }
                    else
                    {
                        // The start-scan delegate can run many times: once with the started state,
                        // then for each batch of advertising reports, until the request completes.
                        Communicator.StartScan<Object>(this, new BelmeRixCmdStartScan(),
                            delegate(BelmeRixCommandIoResult<BelmeRixScanProgressResultRsp, Object> result, CyErr _err)
                            {
                                // On failure the status becomes ERROR before the error is
                                // reported, so a caller reacting to OnStartScanError already sees
                                // the new state.
                                if (_err.IsNotOK)
                                {
                                    CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                    ScanStatus = CyScanStatus.ERROR;

                                    if (ScanCallback != null)
                                    {
                                        ScanCallback.OnStartScanError(status);
                                    }
                                }
                                else if (!result.IsRequestCompleted && (result.RequestState == BelmeRixCommandRequestState.STARTED))
                                {
                                    // The first intermediate response in the STARTED state marks
                                    // the scan as running; later ones leave the status unchanged
                                    // because the setter ignores equal values.
                                    ScanStatus = CyScanStatus.IN_PROGRESS;
                                }

                                // Checked independently of the error branch, so any response
                                // carrying scan records is turned into a CyScanResult and
                                // delivered.
                                if (result.IsValueValid)
                                {
                                    CyScanResult scanResult = BuildScanResult(result.Value);

                                    if (ScanCallback != null)
                                    {
                                        ScanCallback.OnScanResult(scanResult);
                                    }
                                }
                            }, null, false
                        );
                    }
                });
            });
            // Conversion from the internal CyErr to the public error type, used the same way by
            // every public operation here.
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Only the failure path is handled here; a successful stop is seen through the
        /// scan-stopped notification registered in the constructor, which sets STOPPED.
        /// </summary>
        public ZalbeVoErr StopScan()
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.StopScan<Object>(this, new BelmeRixCmdStopScan(),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        // A failed stop marks the scan as ERROR rather than leaving it
                        // IN_PROGRESS.
                        if (_err.IsNotOK)
                        {
                            ScanStatus = CyScanStatus.ERROR;

                            if (ScanCallback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                ScanCallback.OnStopScanError(status);
                            }
                        }
                    }, null, false
                );
            });
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Runs on the thread pool so connection parameters can be applied before the connection
        /// command; every failure after queuing reaches the caller only as OnConnected with a null
        /// result.
        /// </summary>
        public ZalbeVoErr Connect(CyConnectInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixApiUtils.TouchInstance(info);

                ThreadPool.QueueUserWorkItem(delegate
                {
                    // If the parameters are rejected, the connection command is never sent.
                    CyErr _err = SetConnectionParameters(info);

                    if (_err.IsNotOK)
                    {
                        InvokeConnectionCb(null, _err);
                    }
                    else
                    {
                        BelmeRixConnectionCompleteRsp response = null;
                        // The peer address from the request is converted to the command's address
                        // form; for white-list connections it is replaced later by the address the
                        // controller reports.
                        Communicator.EstablishConnection<Object>(this, new BelmeRixCmdEstablishConnection(BelmeRixApiUtils.ConvertFromBdAddress(info.PeerDeviceAddress)),
                            delegate(BelmeRixCommandIoResult<BelmeRixConnectionCompleteRsp, Object> result, CyErr _2err)
                            {
                                // The response is kept from a successful, value-bearing call of
                                // the delegate, so it is still available when a later call marks
                                // the request completed.
                                if ((_2err.IsOK) && (result.IsValueValid))
                                {
                                    response = result.Value;
                                }

                                // Action is taken only on completion: an error reports a failed
                                // connection, while a stored response goes on to finish the
                                // connection; a completed success with no response reports
                                // nothing.
                                if (result.IsRequestCompleted)
                                {
                                    if (_2err.IsNotOK)
                                    {
                                        InvokeConnectionCb(null, _2err);
                                    }
                                    else if (response != null)
                                    {
                                        HandleConnectionEstablishment(info, response);
                                    }
                                }
                            }, null, true);
                    }
                });
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reports OnCancelled with the converted status on completion whether the cancel succeeded
        /// or failed; the device table is not touched here.
        /// </summary>
        public ZalbeVoErr CancelConnection(BelmeRixBdAddress deviceAddress)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.CancelConnection<Object>(this, new BelmeRixCmdCancelConnection(BelmeRixApiUtils.ConvertFromBdAddress(deviceAddress)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        // Only the completing call is reported, so intermediate responses do not
                        // produce extra OnCancelled calls.
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                Callback.OnCancelled(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The device's handle selects the link to terminate; removal from the table and the
        /// OnDisconnected report happen in HandleDisconnect once the request completes.
        /// </summary>
        public ZalbeVoErr Disconnect(IBelmeRixDevice device)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixEvtConnectionTerminatedNotification response = null;
                Communicator.TerminateConnection<Object>(this, new BelmeRixCmdTerminateConnection(new BelmeRixWord(device.Handle)),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Object> result, CyErr _err)
                    {
                        if ((_err.IsOK) && (result.IsValueValid))
                        {
                            response = result.Value;
                        }

                        if (result.IsRequestCompleted)
                        {
                            // The response is assigned only when the error is OK and the value is
                            // valid, so on a completed request that failed it stays null and the
                            // device's own handle is used instead.
                            HandleDisconnect((response != null) ? response.ConnectionHandle.Value : device.Handle, _err);
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The capability value is collected from a value-bearing call and read on completion; a
        /// failed request reports UNKNOWN instead.
        /// </summary>
        public ZalbeVoErr GetDeviceIoCapabilities()
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                // Closure-captured list that carries the converted value from the delegate call
                // that has it to the completing call.
                List<BelmeRixDeviceIoCapabilities> deviceIoCapabilities = new List<BelmeRixDeviceIoCapabilities>();

                Communicator.GetDeviceIoCapabilities<Object>(this, new BelmeRixCmdGetDeviceIoCapabilities(),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Object> result, CyErr _err)
                    {
                        if (result.IsValueValid)
                        {
                            deviceIoCapabilities.Add(
                                MelreLinBaseUtils.ConvertValueToEnum<BelmeRixDeviceIoCapabilities, byte>(result.Value.IoCapabilities.Value)
                            );
                        }

                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                // On success the first collected value is reported, so a
                                // successful completion depends on a valid value having arrived
                                // earlier.
                                if (_err.IsNotOK)
                                {
                                    Callback.OnGetDeviceIoCapabilities(BelmeRixDeviceIoCapabilities.UNKNOWN, status);
                                }
                                else
                                {
                                    Callback.OnGetDeviceIoCapabilities(deviceIoCapabilities[0], status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The enum is sent as its byte value, so its numeric values must match the codes the
        /// controller expects.
        /// </summary>
        public ZalbeVoErr SetDeviceIoCapabilities(BelmeRixDeviceIoCapabilities ioCapability)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.SetDeviceIoCapabilities<Object>(this, new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)ioCapability)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                Callback.OnSetDeviceIoCapabilities(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Registers an L2CAP PSM with its receive low watermark; on success the reported
        /// CyRegisteredPsm is built from the request values, not from the response, which carries
        /// no value.
        /// </summary>
        public ZalbeVoErr RegisterPsm(CyRegisterPsmInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.L2CapRegisterPSM<Object>(this, new BelmeRixCmdRegisterPsm(new BelmeRixWord(info.PSM), new BelmeRixWord(info.ReceiveLowWatermark)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                if (_err.IsNotOK)
                                {
                                    Callback.OnRegisterPsm(null, status);
                                }
                                else
                                {
                                    // The same PSM and watermark given by the caller are returned,
                                    // so the object can later be passed to UnregisterPsm.
                                    Callback.OnRegisterPsm(new CyRegisteredPsm(info.PSM, info.ReceiveLowWatermark), status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        public ZalbeVoErr UnregisterPsm(CyRegisteredPsm psm)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.L2CapUnregisterPSM<Object>(this, new BelmeRixCmdUnregisterPsm(new BelmeRixWord(psm.PSM)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                Callback.OnUnregisterPsm(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Reports the link RSSI as a signed value; on failure RSSI_NOT_AVAILABLE (127) is reported
        /// with the error status.
        /// </summary>
        public ZalbeVoErr GetRSSI()
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<sbyte> rssi = new List<sbyte>();

                Communicator.GetRssi<Object>(this, new BelmeRixCmdGetRssi(),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtGetRssiRsp, Object> result, CyErr _err)
                    {
                        if ((_err.IsOK) && (result.IsValueValid))
                        {
                            // The byte from the controller is reinterpreted as signed: 0xC4 (196)
                            // becomes -60, so readings at or above 128 come out negative.
                            rssi.Add((sbyte)result.Value.Rssi.Value);
                        }

                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                if (_err.IsNotOK)
                                {
                                    Callback.OnGetRssi(RSSI_NOT_AVAILABLE, status);
                                }
                                else
                                {
                                    Callback.OnGetRssi(rssi[0], status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Channel group and power level are each sent as the byte value of their enums; completion
        /// reports only a status.
        /// </summary>
        public ZalbeVoErr SetTxPower(CyTxPowerInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.SetTxPower<Object>(this, new BelmeRixCmdSetTxPower(new BelmeRixByte((byte)info.ChannelGroup), new BelmeRixByte((byte)info.PowerLevel)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                Callback.OnSetTxPower(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The reply carries only a power level, so the reported CyTxPowerInfo pairs it with the
        /// channel group the caller asked for.
        /// </summary>
        public ZalbeVoErr GetTxPower(CyChannelGroup channel)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                List<CyPowerLevel> powerLevel = new List<CyPowerLevel>();

                Communicator.GetTxPower<Object>(this, new BelmeRixCmdGetTxPower(new BelmeRixByte((byte)channel)),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtGetTxPowerRsp, Object> result, CyErr _err)
                    {
                        if ((_err.IsOK) && (result.IsValueValid))
                        {
                            powerLevel.Add(
                                MelreLinBaseUtils.ConvertValueToEnum<CyPowerLevel, byte>(result.Value.PowerLevel.Value)
                            );
                        }

                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                if (_err.IsNotOK)
                                {
                                    Callback.OnGetTxPower(null, status);
                                }
                                else
                                {
                                    // On success the first collected level is reported; on failure
                                    // OnGetTxPower receives null.
                                    Callback.OnGetTxPower(new CyTxPowerInfo(channel, powerLevel[0]), status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Converts the caller's channel flags into the five-byte mask the command takes, then
        /// reports only a status on completion.
        /// </summary>
        public ZalbeVoErr SetHostChannelClassification(CyChannelClassificationInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixData<byte> channelData = GetHostChannelData(info.ChannelClassification);

                Communicator.SetHostChannelClassification<Object>(this, new BelmeRixCmdSetHostChannelClassification(channelData),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                Callback.OnSetHostChannelClassification(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// All six suggested and supported octet and time limits are copied from the reply; a
        /// failed request reports null.
        /// </summary>
        public ZalbeVoErr GetDefaultDataLength()
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                // Stays null unless a successful, valid response arrived before completion, so a
                // completion without a value reports null even on success.
                CyDefaultDataLengthResult dataLength = null;

                Communicator.GetDefaultDataLength<Object>(this, new BelmeRixCmdGetDefaultDataLength(),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtGetDataLengthRsp, Object> result, CyErr _err)
                    {
                        if ((_err.IsOK) && (result.IsValueValid))
                        {
                            dataLength = new CyDefaultDataLengthResult(
                                result.Value.SuggestedMaxTxOctets.Value,
                                result.Value.SuggestedMaxTxTime.Value,
                                result.Value.SupportedMaxTxOctets.Value,
                                result.Value.SupportedMaxTxTime.Value,
                                result.Value.SupportedMaxRxOctets.Value,
                                result.Value.SupportedMaxRxTime.Value
                            );
                        }

                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                if (_err.IsNotOK)
                                {
                                    Callback.OnGetDefaultDataLength(null, status);
                                }
                                else
                                {
                                    Callback.OnGetDefaultDataLength(dataLength, status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Unlike most operations here, the response is stored whenever it is valid, without
        /// checking the error; on success both the octet count and time come from that stored
        /// reply.
        /// </summary>
        public ZalbeVoErr ConvertDataLengthOctetToTime(CyConvertOctetToTimeInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixEvtConvertOctetToTimeRsp rsp = null;

                Communicator.ConvertOctetToTime<Object>(this, new BelmeRixCmdConvertOctetToTime(new BelmeRixByte((byte)info.PhysicalLayerType), new BelmeRixWord(info.Octet)),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtConvertOctetToTimeRsp, Object> result, CyErr _err)
                    {
                        if (result.IsValueValid)
                        {
                            rsp = result.Value;
                        }

                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                if (_err.IsNotOK)
                                {
                                    Callback.OnConvertDataLengthOctetToTime(null, status);
                                }
                                else
                                {
                                    Callback.OnConvertDataLengthOctetToTime(new CyConvertOctetToTimeResult(rsp.Octects.Value, rsp.Time.Value), status);
                                }
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Only the transmit octet count is taken from the caller; the matching transmit time is
        /// derived from it by BelmeRixApiUtils.ConvertOctetToTime before sending.
        /// </summary>
        public ZalbeVoErr SetSuggestedDataLength(CySetSuggestedDataLengthInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.SetDefaultDataLength<Object>(this, new BelmeRixCmdSetDefaultDataLength(new BelmeRixWord(info.SuggestedMaxTxOctets), new BelmeRixWord(BelmeRixApiUtils.ConvertOctetToTime(info.SuggestedMaxTxOctets))),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                Callback.OnSetSuggestedDataLength(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Sends the timeout in seconds as a 16-bit word, so values above 65535 cannot be
        /// represented.
        /// </summary>
        public ZalbeVoErr SetResolvableAddressTimeout(CyResolvableAddressTimeoutInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                Communicator.SetResolvableAddressTimeout<Object>(this, new BelmeRixCmdSetResolvableAddressTimeout(new BelmeRixWord(info.TimeoutInSeconds)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                Callback.OnSetResolvableAddressTimeout(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The boolean is encoded as 0x01 for enabled and 0x00 for disabled.
        /// </summary>
        public ZalbeVoErr SetAddressResolutionControl(CyAddressResolutionControlInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(delegate
            {
                byte enable = (byte)((info.Enable) ? 0x01 : 0x00);
                Communicator.AddressResolutionControl<Object>(this, new BelmeRixCmdAddressResolutionControl(new BelmeRixByte(enable)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            if (Callback != null)
                            {
                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                Callback.OnSetAddressResolutionControl(status);
                            }
                        }
                    }, null, false
                );
            });

            return BelmeRixApiUtils.ConvertToApiError(err);
        }
        #endregion
        #endregion

        #region Events
        #region IBelmeRixMgr

        /// <summary>
        /// Backing delegate for DleSettingsChanged, raised by the data length notification handler.
        /// </summary>
        private event EventHandler<BelmeRixDleSettingsChangedEvtArgs> m_dleSettingsChanged;
        /// <summary>
        /// Custom accessors take m_lock so subscription changes do not race with the raising code
        /// or with Dispose clearing the delegate.
        /// </summary>
        public event EventHandler<BelmeRixDleSettingsChangedEvtArgs> DleSettingsChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_dleSettingsChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_dleSettingsChanged -= value;
                }
            }
        }

        /// <summary>
        /// Raised from two notifications: the current connection parameters notification and the
        /// enhanced connection complete notification.
        /// </summary>
        private event EventHandler<BelmeRixConnectionParamsChangedEvtArgs> m_connectionParamsChanged;
        public event EventHandler<BelmeRixConnectionParamsChangedEvtArgs> ConnectionParamsChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_connectionParamsChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_connectionParamsChanged -= value;
                }
            }
        }

        /// <summary>
        /// Backing delegate raised when the peer requests new connection parameters, carrying the
        /// requested interval range, latency and timeout.
        /// </summary>
        private event EventHandler<BelmeRixConnectionParamUpdtRequestEventArgs> m_connectionParamsUpdtRequest;
        public event EventHandler<BelmeRixConnectionParamUpdtRequestEventArgs> ConnectionParamsUpdtRequest
        {
            add
            {
                lock (m_lock)
                {
                    m_connectionParamsUpdtRequest += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_connectionParamsUpdtRequest -= value;
                }
            }
        }

        #endregion
        #endregion

        #region Notifications
        /// <summary>
        /// Any valid scan-stopped notification sets STOPPED, which raises OnScanStatusChanged only
        /// if the scan was not already stopped; the error is not checked.
        /// </summary>
        private void RegisterForScanStoppedNotification()
        {
            Communicator.RegisterForScanStoppedNotification<Object>(this, new BelmeRixCmdRegisterForScanStoppedNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Object> result, CyErr err)
                {
                    if (result.IsValueValid)
                    {
                        ScanStatus = CyScanStatus.STOPPED;
                    }
                }, null
            );
        }

        /// <summary>
        /// Forwards each successful data length change to DleSettingsChanged with the raw
        /// notification value.
        /// </summary>
        private void RegisterForDataLengthChangedNotification()
        {
            Communicator.RegisterForDataLengthChangedNotification<Object>(this, new BelmeRixCmdRegisterForDataLengthChangedNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDataLengthChangedNotification, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        // The delegate is copied to a local before the null check, so an
                        // unsubscribe between the check and the call cannot leave a null delegate
                        // to invoke.
                        EventHandler<BelmeRixDleSettingsChangedEvtArgs> handler = m_dleSettingsChanged;
                        if (handler != null)
                        {
                            handler(this, new BelmeRixDleSettingsChangedEvtArgs(result.Value));
                        }
                    }
                }, null, false
            );
        }

        /// <summary>
        /// Maps the notification fields into BelmeRixConnectionParamsChangedEvtArgs in the order
        /// handle, interval, latency, supervision timeout.
        /// </summary>
        private void RegisterForConnectionParametersChangedNotification()
        {
            Communicator.RegisterForCurrentConnectionParametersNotification<Object>(this, new BelmeRixCmdRegisterForCurrentConnectionParametersNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        EventHandler<BelmeRixConnectionParamsChangedEvtArgs> handler = m_connectionParamsChanged;
                        if (handler != null)
                        {
                            handler(this, new BelmeRixConnectionParamsChangedEvtArgs(result.Value.ConnectionHandle.Value, result.Value.ConnectionInterval.Value, result.Value.ConnectionLatency.Value, result.Value.SupervisionTimeout.Value));
                        }
                    }
                }, null
            );
        }

        /// <summary>
        /// A completed enhanced connection is reported through ConnectionParamsChanged as well,
        /// with its slave latency in the latency position.
        /// </summary>
        private void RegisterForEnhancedConnectionNotification()
        {
            Communicator.RegisterForEnhancedConnectionNotification<Object>(this, new BelmeRixCmdRegisterForEnhancedNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtEnhancedConnectionComplete, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        EventHandler<BelmeRixConnectionParamsChangedEvtArgs> handler = m_connectionParamsChanged;
                        if (handler != null)
                        {
                            handler(this, new BelmeRixConnectionParamsChangedEvtArgs(result.Value.ConnectionHandle.Value, result.Value.ConnectionInterval.Value, result.Value.SlaveLatency.Value, result.Value.SupervisionTimeout.Value));
                        }
                    }
                }, null
            );
        }

        /// <summary>
        /// Passes the peer's requested minimum and maximum interval, latency and supervision
        /// timeout on to ConnectionParamsUpdtRequest subscribers.
        /// </summary>
        private void RegisterForConnectionParameterUpdateRequest()
        {
            Communicator.RegisterForUpdateConnectionParametersNotification<Object>(this, new BelmeRixCmdRegisterForUpdateConnectionParametersNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        EventHandler<BelmeRixConnectionParamUpdtRequestEventArgs> handler = m_connectionParamsUpdtRequest;
                        if (handler != null)
                        {
                            handler(this, new BelmeRixConnectionParamUpdtRequestEventArgs(result.Value.ConnectionHandle.Value, result.Value.ConnectionIntervalMin.Value, result.Value.ConnectionIntervalMax.Value, result.Value.ConnectionLatency.Value, result.Value.SupervisionTimeout.Value));
                        }
                    }
                }, null
            );
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Sends every scan setting as one command; the completing delegate writes its error into
        /// the same local that the method returns.
        /// </summary>
        private CyErr SetScanParameters(BelmeRixScanSettings settings)
        {
            CyErr err = null;

            err = BelmeRixApiUtils.SafeCall(delegate
            {
                // Enum settings go as their byte values, while interval, window and timeout go as
                // 16-bit words.
                Communicator.SetScanParameters<Object>(this, new BelmeRixCmdSetScanParameters(
                    new BelmeRixByte((byte)settings.ScanProcedureType),
                    new BelmeRixByte((byte)settings.ScanType),
                    new BelmeRixWord(settings.ScanInterval),
                    new BelmeRixWord(settings.ScanWindow),
                    new BelmeRixByte((byte)settings.ScanOwnBdAddrType),
                    new BelmeRixByte((byte)settings.InitiatorFilterPolicy),
                    new BelmeRixWord(settings.ScanTimeout),
                    new BelmeRixByte((byte)settings.DuplicateFilterPolicy)),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _1err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            err = _1err;
                        }
                    }, null, true);
            });

            return err;
        }

        /// <summary>
        /// Turns one advertising report into a CyScanResult with one record per entry; a report
        /// with no records gives an empty result.
        /// </summary>
        private CyScanResult BuildScanResult(BelmeRixScanProgressResultRsp report)
        {
            CyScanResult retValue = new CyScanResult();

            foreach (BelmeRixScanProgressResultRsp.Record record in report.Records)
            {
                retValue.AddScanRecord(new CyScanRecord(BelmeRixBdAddress.Create(record.PeerBdAddr),
                                                                (sbyte)record.RSSI, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAdvEventType, byte>(record.AdvertisementType),
                                                                record.EventData));
            }

            return retValue;
        }

        /// <summary>
        /// Sends the scan and connection timing settings together with the peer address; the
        /// completing delegate writes its error into the returned local.
        /// </summary>
        private CyErr SetConnectionParameters(CyConnectInfo info)
        {
            CyErr err = null;

            err = BelmeRixApiUtils.SafeCall(delegate
            {
                BelmeRixConnectionSettings settings = info.Settings;
                Communicator.SetConnectionParameters<Object>(this, new BelmeRixCmdSetConnectionParameters(
                    new BelmeRixWord(settings.ConnectionScanInterval),
                    new BelmeRixWord(settings.ConnectionScanWindow),
                    new BelmeRixByte((byte)settings.ConnectionInitiatorFilterPolicy),
                    BelmeRixApiUtils.ConvertFromBdAddress(info.PeerDeviceAddress),
                    new BelmeRixByte((byte)settings.ConnectionInitiatorBdAddrType),
                    new BelmeRixWord(settings.MinimumConnectionInterval),
                    new BelmeRixWord(settings.MaximumConnectionInterval),
                    new BelmeRixWord(settings.SlaveLatency),
                    new BelmeRixWord(settings.ConnectionSupervisionTimeout),
                    new BelmeRixWord(settings.MinimumCeLength),
                    new BelmeRixWord(settings.MaximumCeLength)
                ),
                    delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr _err)
                    {
                        if (result.IsRequestCompleted)
                        {
                            err = _err;
                        }
                    }, null, true);
            });

            return err;
        }

        /// <summary>
        /// Single reporting path for connection outcomes; a failure passes a null result with the
        /// error status, a success passes the new device with an OK status.
        /// </summary>
        private void InvokeConnectionCb(CyConnectResult result, CyErr err)
        {
            if (Callback != null)
            {
                CyStatus status = BelmeRixApiUtils.GetStatus(err);
                Callback.OnConnected(result, status);
            }
        }

        /// <summary>
        /// Chooses how to learn the peer's address: from the request normally, or from the
        /// controller when the white-list filter policy is set.
        /// </summary>
        private void HandleConnectionEstablishment(CyConnectInfo info, BelmeRixConnectionCompleteRsp response)
        {
            ushort connectionHandle = response.ConnectionHandle;

            // With the white list in use, the connected peer is read back from the controller by
            // handle rather than taken from the request's address.
            if (CheckConnectToWhitelistDevicesOnlyEnabled(info.Settings))
            {
                GetBdAddressAndCompleteConnection(connectionHandle);
            }
            else
            {
                CompleteConnectionEstablishment(info.PeerDeviceAddress, connectionHandle);
            }
        }

        /// <summary>
        /// Order matters: the device is in the table and watched for disconnects before OnConnected
        /// runs, so a caller can disconnect it from inside the callback.
        /// </summary>
        private void CompleteConnectionEstablishment(BelmeRixBdAddress peerDeviceAddress, ushort connectionHandle)
        {
            BelmeRixDevice device = new BelmeRixDevice(peerDeviceAddress, connectionHandle, this, Communicator);
            // Dictionary.Add throws if the handle is already present, so a handle reused before
            // the previous device was removed raises an exception here.
            AddToActiveConnectionList(device);
            // Each device gets its own disconnect registration, keyed by its handle.
            RegisterForDisconnectNotification(device);

            InvokeConnectionCb(new CyConnectResult(device), CyErr.OK);
        }

        /// <summary>
        /// Asks the controller for the peer address of the new link, then completes the connection
        /// with whatever address was obtained.
        /// </summary>
        private void GetBdAddressAndCompleteConnection(ushort connectionHandle)
        {
            BelmeRixBdAddress address = null;
            // The controller takes a device handle here, so it is derived from the connection
            // handle by MelreLinBaseUtils.
            byte deviceHandle = MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(connectionHandle);
            Communicator.GetPeerBDAddress<Object>(this, new BelmeRixCmdGetPeerBDAddr(new BelmeRixByte(deviceHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        address = BelmeRixBdAddress.Create(result.Value.PeerBDAddr);
                    }

                    if (result.IsRequestCompleted)
                    {
                        // A failed lookup clears any address seen earlier, so the device is
                        // created with a null address.
                        if (_err.IsNotOK)
                        {
                            address = null;
                        }

                        // The connection is completed even when the address lookup fails, so the
                        // connection is still reported as successful.
                        CompleteConnectionEstablishment(address, connectionHandle);
                    }
                }, null, false
            );
        }

        /// <summary>
        /// Looks up a peer address by connection handle without SafeCall; exceptions are turned
        /// into a CyErr and the error from the completing response is returned.
        /// </summary>
        private ZalbeVoErr GetDeviceBdAddressFromHandle(ushort connectionHandle, out BelmeRixBdAddress address)
        {
            CyErr err = CyErr.OK;
            BelmeRixBdAddress _address = null;

            try
            {
                byte deviceHandle = MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(connectionHandle);
                Communicator.GetPeerBDAddress<Object>(this, new BelmeRixCmdGetPeerBDAddr(new BelmeRixByte(deviceHandle)),
                    delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, Object> result, CyErr _err)
                    {
                        if ((_err.IsOK) && (result.IsValueValid))
                        {
                            _address = BelmeRixBdAddress.Create(result.Value.PeerBDAddr);
                        }

                        if (result.IsRequestCompleted)
                        {
                            err = _err;
                        }
                    }, null, true);
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }
            finally
            {
                // Assigned in finally so the out parameter is set on every path, including after
                // an exception, where it stays null unless a value had already arrived.
                address = _address;
            }

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// True only for USE_WHITE_LIST; every other policy uses the address in the connect
        /// request.
        /// </summary>
        private bool CheckConnectToWhitelistDevicesOnlyEnabled(BelmeRixConnectionSettings settings)
        {
            return settings.ConnectionInitiatorFilterPolicy == CyConnectionInitiatorFilterPolicy.USE_WHITE_LIST;
        }

        /// <summary>
        /// Keyed by the device's connection handle, which is the value every disconnect path uses
        /// to find it again.
        /// </summary>
        private void AddToActiveConnectionList(BelmeRixDevice device)
        {
            lock (m_lock)
            {
                m_connectedDevices.Add(device.Handle, device);
            }
        }

        /// <summary>
        /// Returns the removed device, or null when the handle is unknown, for example when
        /// Disconnect and the disconnect notification both report the same link.
        /// </summary>
        private BelmeRixDevice RemoveFromActiveConnectionList(ushort connectionHandle)
        {
            BelmeRixDevice retValue = null;

            lock (m_lock)
            {
                if (m_connectedDevices.TryGetValue(connectionHandle, out retValue))
                {
                    m_connectedDevices.Remove(connectionHandle);
                }
            }

            return retValue;
        }

        /// <summary>
        /// The notification delivers the handle of the terminated link, which is passed on to
        /// HandleDisconnect.
        /// </summary>
        private void RegisterForDisconnectNotification(BelmeRixDevice device)
        {
            Communicator.RegisterForDisconnectNotification<Object>(this, new BelmeRixCmdRegisterForDisconnectNotification(new BelmeRixWord(device.Handle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Object> result, CyErr _err)
                {
                    if ((_err.IsOK) && (result.IsValueValid))
                    {
                        HandleDisconnect(result.Value.ConnectionHandle.Value, _err);
                    }
                }, null
            );
        }

        /// <summary>
        /// Shared by Disconnect and the disconnect notification; because removal happens under the
        /// lock, only the first of them for a given handle gets the device and reports it.
        /// </summary>
        private void HandleDisconnect(ushort connectionHandle, CyErr err)
        {
            BelmeRixDevice device = RemoveFromActiveConnectionList(connectionHandle);

            DisposeDevice(device, err);
        }

        /// <summary>
        /// Does nothing for a null device, so a handle that was already removed produces no second
        /// OnDisconnected.
        /// </summary>
        private void DisposeDevice(BelmeRixDevice device, CyErr err)
        {
            if (device != null)
            {
                BelmeRixBdAddress address = device.Address;

                device.Dispose();

                if (Callback != null)
                {
                    CyStatus status = BelmeRixApiUtils.GetStatus(err);
                    Callback.OnDisconnected(device.Address, status);
                }
            }
        }

        /// <summary>
        /// Packs the channel flags into the five bytes sent to the controller.
        /// </summary>
        private BelmeRixData<byte> GetHostChannelData(CyChannelClassificationInfo.Channels classification)
        {
            // Keeps only the low 37 bits (0x1F in the top byte plus 32 bits below); any higher
            // flag bits are dropped.
            ulong channelBitMask = ((ulong)classification & 0x1FFFFFFFFFUL);
            // BitConverter lays the eight bytes out in the machine's byte order; on a
            // little-endian machine 0x1F00000001 yields 01 00 00 00 1F 00 00 00.
            byte[] channelBitMaskByteArray = BitConverter.GetBytes(channelBitMask);
            List<byte> _classification = new List<byte>();

            // The first five bytes hold bits 0 to 39, enough for all 37 kept bits, so the three
            // upper bytes, always zero after the mask, are dropped.
            for (int i = 0; i < 5; i++)
            {
                _classification.Add(channelBitMaskByteArray[i]);
            }

            return new BelmeRixData<byte>(_classification.ToArray());
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Only an explicit dispose releases the managed state; in every case the base class is
        /// called afterwards.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // The callbacks are cleared first, so the devices disposed below produce no
                // OnDisconnected or scan status calls during shutdown.
                Callback = null;
                ScanCallback = null;

                // Each remaining device is disposed; its handle is not removed one by one because
                // the whole table is cleared next.
                foreach (BelmeRixDevice device in m_connectedDevices.Values)
                {
                    DisposeDevice(device, CyErr.OK);
                }

                m_connectedDevices.Clear();
                m_connectedDevices = null;

                // The event delegates are cleared under the same lock the accessors use, so later
                // notifications find no subscribers.
                lock (m_lock)
                {
                    m_dleSettingsChanged = null;
                    m_connectionParamsUpdtRequest = null;
                    m_connectionParamsChanged = null;
                }

                // The sub-managers built in the constructor are disposed once this manager is done
                // with them.
                m_deviceList.Dispose();
                m_deviceAddressMgr.Dispose();
                m_securityMgr.Dispose();
            }

            // Called whether or not the dispose came from user code, so the base class always runs
            // its own cleanup.
            base.Dispose(wasUser);
        }
        #endregion
    }
}
