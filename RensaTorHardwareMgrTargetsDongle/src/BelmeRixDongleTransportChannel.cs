/*
 * Wraps a lower-level dongle channel implementation so that received data is re-raised with this
 * wrapper as its source, the transport targets created on it are tracked, and registered closing
 * callbacks run before the underlying channel is released. The nested Builder creates a channel
 * for a port and acquires it. It then opens a communicator session and queries the device in a
 * fixed order: device ID, description, firmware version, hardware version and supported tool
 * versions. If the device is not recognised, Build disposes that channel and probes again at
 * 115200 baud with the other serial settings copied. When a probe yields info, the transport
 * manager creates a target, which is added to the returned channel. Two private info classes carry
 * either the collected device details or an empty "unsupported" marker.
 */
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Wraps a dongle channel impl. It forwards its received data, keeps the targets created
    /// on it, and notifies registered clients once when the channel is released.
    /// </summary>
    internal class BelmeRixDongleTransportChannel : IBelmeRixDongleChannel, IDisposable
    {
        #region local state

        private readonly String m_portFriendlyName;
        private readonly BelmeRixDongleChannelMgr m_channelMgr;
        /// <summary>
        /// Maps each client object to its closing callback. A client holds at most one entry. The
        /// map is emptied each time the callbacks fire and is set to null by Dispose.
        /// </summary>
        private Dictionary<Object, Action<IBelmeRixDongleChannel>> m_channelClosingRegistry;
        /// <summary>
        /// Targets created on this channel by Builder.Build. Dispose only disposes those that are
        /// BLE targets.
        /// </summary>
        private readonly List<IBelmeRixTransportTarget> m_targets;
        private readonly Object m_tag;
        /// <summary>
        /// Does the actual acquire, release and send work; its data events are forwarded through
        /// m_dataReceived.
        /// </summary>
        private IBelmeRixDongleChannelImpl m_channelImpl;
        #endregion

        #region local events
        /// <summary>
        /// Backing delegate for OnDataReceived; the public add and remove accessors change it under
        /// m_lock.
        /// </summary>
        private event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> m_dataReceived;
        #endregion

        #region properties
        public Int32 TargetsCount { get { return m_targets.Count; } }
        public Object Tag { get { return m_tag; } }
        #endregion

        #region csor/dsor
        /// <summary>
        /// Both constructors are private, so instances come only from the nested Builder; this one
        /// passes a null tag.
        /// </summary>
        private BelmeRixDongleTransportChannel(BelmeRixDongleChannelMgr channelMgr,
                                            IBelmeRixDongleChannelImpl channelImpl,
                                            String portFriendlyName) : this(channelMgr, channelImpl, portFriendlyName, null) { }

        /// <summary>
        /// Guards the targets list, the closing registry and the event subscriptions. Dispose also
        /// pulses it to wake any thread blocked in Monitor.Wait on it.
        /// </summary>
        private readonly Object m_lock = new Object();
        private BelmeRixDongleTransportChannel(BelmeRixDongleChannelMgr channelMgr,
                                            IBelmeRixDongleChannelImpl channelImpl,
                                            String portFriendlyName, Object tag)
        {
            m_channelMgr = channelMgr;
            m_channelImpl = channelImpl;
            m_portFriendlyName = portFriendlyName;
            m_tag = tag;
            m_channelClosingRegistry = new Dictionary<object, Action<IBelmeRixDongleChannel>>();
            m_targets = new List<IBelmeRixTransportTarget>();
            // Subscribes at construction, so impl data is forwarded for the whole life of the
            // wrapper.
            m_channelImpl.OnDataReceived += new EventHandler<BelmeRixDongleChannelDataReceivedEventArgs>(m_channelImpl_OnDataReceived);
            return;
        }

        /// <summary>
        /// Null targets are ignored. Only Build calls this, after the transport manager has created
        /// a target.
        /// </summary>
        private void AddTarget(IBelmeRixTransportTarget target)
        {
            if (target == null)
            {
                return;
            }

            lock (m_lock)
            {
                m_targets.Add(target);
            }

            return;
        }

        /// <summary>
        /// Takes a snapshot of the callbacks and clears the registry under the lock, then invokes
        /// them outside it, so other threads are not blocked while callbacks run. Because the
        /// registry is cleared, each registration fires at most once, and a client must register
        /// again to hear about a later release. Null callbacks are skipped.
        /// </summary>
        private void NotifyChannelClosingToRegisteredClients()
        {
            List<Action<IBelmeRixDongleChannel>> closingCallbackList = null;
            lock (m_lock)
            {
                closingCallbackList = new List<Action<IBelmeRixDongleChannel>>(m_channelClosingRegistry.Values);
                m_channelClosingRegistry.Clear();
            }

            foreach (var closingCallback in closingCallbackList)
            {
                if (closingCallback != null)
                {
                    closingCallback(this);
                }
            }

            return;
        }
        #endregion

        #region channel implementation specifics
        private void m_channelImpl_OnDataReceived(Object sender, BelmeRixDongleChannelDataReceivedEventArgs e)
        {
            // Builds new args carrying this wrapper and the same data, so subscribers see the
            // wrapper rather than the impl as the channel.
            var args = new BelmeRixDongleChannelDataReceivedEventArgs(this, e.Data);
            CyBasic.RaiseEvent<BelmeRixDongleChannelDataReceivedEventArgs>(m_dataReceived, this, args);
        }

        public CyErr SendData(BelmeRixDonglePacket packet)
        {
            // Passed straight to the impl; this wrapper does not check whether the channel is
            // acquired.
            return m_channelImpl.SendData(packet);
        }
        #endregion

        #region IBelmeRixDongleChannel implementation
        public event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived
        {
            add { lock (m_lock) { m_dataReceived += value; } }
            remove { lock (m_lock) { m_dataReceived -= value; } }
        }

        /// <summary>
        /// A second registration for the same client is ignored and the first callback is kept. A
        /// null client makes Dictionary.ContainsKey throw ArgumentNullException, whereas UnRegister
        /// returns early on null.
        /// </summary>
        public void RegisterForChannelClosingEvent(Object client, Action<IBelmeRixDongleChannel> cb)
        {
            lock (m_lock)
            {
                if (m_channelClosingRegistry.ContainsKey(client) == false)
                {
                    m_channelClosingRegistry.Add(client, cb);
                }
            }
        }

        /// <summary>
        /// Null or unknown clients are a no-op.
        /// </summary>
        public void UnRegisterForChannelClosingEvent(Object client)
        {
            if (client == null)
            {
                return;
            }

            lock (m_lock)
            {
                if (m_channelClosingRegistry.ContainsKey(client))
                {
                    m_channelClosingRegistry.Remove(client);
                }
            }
        }

        public String Name { get { return m_channelImpl.Name; } }
        public Boolean IsAcquired { get { return m_channelImpl.IsAcquired; } }
        public IBelmeRixChannelMgr ChannelMgr { get { return m_channelMgr; } }
        /// <summary>
        /// Returns the live list itself, not a copy.
        /// </summary>
        public IEnumerable<IBelmeRixTransportTarget> Targets { get { return m_targets; } }

        public Boolean EnumerateDevices()
        {
            return true;
        }

        public CyErr AcquireChannel()
        {
            return m_channelImpl.AcquireChannel();
        }

        /// <summary>
        /// Does nothing and returns OK when the channel is not acquired, and in that case no
        /// callbacks run. Callbacks run before the impl is released, so clients still see an
        /// acquired channel while they are notified. Any exception, including one thrown by a
        /// callback, is turned into a CyErr; if a callback throws, the impl release is skipped.
        /// </summary>
        public CyErr UnAcquireChannel()
        {
            var err = CyErr.OK;
            try
            {
                if (IsAcquired)
                {
                    NotifyChannelClosingToRegisteredClients();
                    err = m_channelImpl.UnAcquireChannel();
                }
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }

            return err;
        }

        /// <summary>
        /// All work happens only on the explicit path; the finalizer path (wasUser false) does
        /// nothing. Order: release the channel and notify clients, dispose the impl, drop the
        /// registry, then dispose the BLE targets.
        /// </summary>
        protected void Dispose(Boolean wasUser)
        {
            if (wasUser)
            {
                UnAcquireChannel();
                m_channelImpl.Dispose();
                m_channelClosingRegistry.Clear();
                m_channelClosingRegistry = null;

                foreach (var target in m_targets)
                {
                    RensaTor.Common.Compatibility.Net20.Action disposeAction = () =>
                    {
                        // Targets that are not IBelmeRixTransportBleTarget are left undisposed.
                        var transportBleTarget = target as IBelmeRixTransportBleTarget;
                        if (transportBleTarget != null)
                        {
                            transportBleTarget.Dispose();
                        }

                        return;
                    };

                    // Each target's disposal goes through MelreLinUtils.ExceptionSafeCall on its
                    // own.
                    MelreLinUtils.ExceptionSafeCall(disposeAction);
                }

                // Monitor.PulseAll may only be called while the lock is held, which is why it sits
                // inside the lock block.
                lock (m_lock)
                {
                    Monitor.PulseAll(m_lock);
                }
            }

            return;
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running after explicit disposal.
            GC.SuppressFinalize(this);
            return;
        }

        ~BelmeRixDongleTransportChannel()
        {
            // Dispose(false) performs no cleanup, so a finalized channel that was never disposed
            // does not release its impl.
            Dispose(false);
            return;
        }
        #endregion

        #region Channel Builder implementation
        /// <summary>
        /// Set ChannelMgr, PortNumber, DongleCommunicator, TransportMgr and ChannelSettings before
        /// calling Build. The builder passes itself as the ISolviTraClient to the communicator's
        /// session and commands.
        /// </summary>
        public class Builder : ISolviTraClient
        {
            /// <summary>
            /// Trailing NUL characters are trimmed from decoded device strings.
            /// </summary>
            private const Char END_OF_STR_CHAR = '\0';

            #region Properties
            public BelmeRixDongleChannelMgr ChannelMgr { get; set; }
            public String PortNumber { get; set; }
            public String PrettyName { get; set; }
            public Object Tag { get; set; }
            public ISolviTra DongleCommunicator { get; set; }
            public BelmeRixTransportMgr TransportMgr { get; set; }
            public IBelmeRixDongleChannelSettings ChannelSettings { get; set; }
            #endregion

            #region CSOR
            public Builder()
            {
                return;
            }
            #endregion

            #region Builder implementation
            /// <summary>
            /// Returns either null (after any exception) or a channel. The channel has a target
            /// only if a probe produced info and the transport manager created a non-null target.
            /// </summary>
            public BelmeRixDongleTransportChannel Build()
            {
                BelmeRixDongleTransportChannel channel = null;
                try
                {
                    // If acquiring fails, the first probe returns null rather than unsupported
                    // info. In that case no retry is made and the channel is returned without a
                    // target.
                    IBelmeRixTargetInfo targetInfo = GetTargetInfoWithCurrentSettings(out channel);

                    // if the target is not recognized with the current settings, retry with BaudRate set to 115200
                    if (targetInfo is BelmeRixUnsupportedTargetInfo)
                    {
                        if (channel != null)
                        {
                            // Disposes the first probe's channel before the retry creates a new
                            // impl on the same port.
                            channel.Dispose();
                            channel = null;
                        }

                        targetInfo = GetTargetInfoWithBaudRate115200(out channel);
                    }

                    // After a retry, targetInfo is never null here, so an unsupported info still
                    // reaches CreateTarget.
                    if (targetInfo != null && channel != null)
                    {
                        var created = TransportMgr.CreateTarget(targetInfo, channel);
                        if (created != null)
                        {
                            channel.AddTarget(created);
                        }
                    }
                }
                catch (Exception)
                {
                    // Disposes any half-built channel so that the caller never receives a channel
                    // from a failed build.
                    if (channel != null)
                    {
                        RensaTor.Common.Compatibility.Net20.Action disposeAction = channel.Dispose;
                        MelreLinUtils.ExceptionSafeCall(disposeAction);
                    }

                    channel = null;
                }

                return channel;
            }

            private IBelmeRixTargetInfo GetTargetInfoWithCurrentSettings(out BelmeRixDongleTransportChannel channel)
            {
                return GetTargetInfoForSettings(ChannelSettings, out channel);
            }

            /// <summary>
            /// The retry runs even if ChannelSettings already uses 115200. ChannelSettings must be
            /// non-null because its other fields are copied.
            /// </summary>
            private IBelmeRixTargetInfo GetTargetInfoWithBaudRate115200(out BelmeRixDongleTransportChannel channel)
            {
                // same settings and 115200 baudrate
                IBelmeRixDongleChannelSettings settings = new BelmeRixDongleChannelSettings
                {
                    SelectedBaudRate = 115200,
                    SelectedDataBits = this.ChannelSettings.SelectedDataBits,
                    SelectedHandshake = this.ChannelSettings.SelectedHandshake,
                    SelectedParity = this.ChannelSettings.SelectedParity,
                    SelectedStopBits = this.ChannelSettings.SelectedStopBits
                };

                return GetTargetInfoForSettings(settings, out channel);
            }

            /// <summary>
            /// The out channel is assigned before acquiring, so the caller can dispose it even when
            /// acquiring fails, in which case null info is returned. The nested finally blocks stop
            /// the session and then release the channel, even if a query or StopSession throws. The
            /// release result is not used.
            /// </summary>
            private IBelmeRixTargetInfo GetTargetInfoForSettings(IBelmeRixDongleChannelSettings settings, out BelmeRixDongleTransportChannel channel)
            {
                IBelmeRixTargetInfo targetInfo = null;
                // Each probe builds a fresh impl on PortNumber with the given settings.
                channel = new BelmeRixDongleTransportChannel(this.ChannelMgr, this.ChannelMgr.CreateChannelImpl(this.PortNumber, settings), this.PrettyName, this.Tag);
                var err = channel.AcquireChannel();
                if (err.IsOK)
                {
                    // The session ties this builder and channel to the communicator for the
                    // queries that follow.
                    DongleCommunicator.StartSession(this, channel);
                    try
                    {
                        targetInfo = GetTargetInfoHelper();
                    }
                    finally
                    {
                        try
                        {
                            DongleCommunicator.StopSession();
                        }
                        finally
                        {
                            err = channel.UnAcquireChannel();
                        }
                    }
                }

                return targetInfo;
            }

            /// <summary>
            /// Turns any query failure into an unsupported info. As a result, a probe returns null
            /// only when the channel could not be acquired.
            /// </summary>
            private IBelmeRixTargetInfo GetTargetInfoHelper()
            {
                IBelmeRixDongleTargetInfo targetInfo = null;
                if (TryGetDongleTargetInfo(out targetInfo))
                {
                    return targetInfo;
                }
                else
                {
                    return new BelmeRixUnsupportedTargetInfo();
                }
            }

            /// <summary>
            /// Queries stop at the first failure, so later commands are never sent. For example, a
            /// device ID outside the two accepted values returns false before the description is
            /// requested.
            /// </summary>
            private Boolean TryGetDongleTargetInfo(out IBelmeRixDongleTargetInfo targetInfo)
            {
                targetInfo = null;

                BelmeRixDeviceId deviceID;
                if (TryGetDeviceID(out deviceID) == false)
                {
                    return false;
                }

                if(IsRensaTorDongleDeviceID(deviceID) == false)
                {
                    return false;
                }

                String mfgString, productString;
                if(TryGetDeviceDescription(out mfgString, out productString) == false)
                {
                    return false;
                }

                BelmeRixVersionInfo fwVersion;
                // A response whose value is invalid reports no error but leaves the version null,
                // so null is also treated as failure.
                if(TryGetFirmwareVersion(out fwVersion) == false || fwVersion == null)
                {
                    return false;
                }

                BelmeRixVersionInfo hwVersion;
                if(TryGetHardwarewVersion(out hwVersion) == false || hwVersion == null)
                {
                    return false;
                }

                BelmeRixVersionInfo minimumToolVersion, recommendedToolVersion;

                if(TryGetSupportedToolVersion(out minimumToolVersion, out recommendedToolVersion) == false || minimumToolVersion == null || recommendedToolVersion == null)
                {
                    return false;
                }

                // form the targetInfo object
                targetInfo = new BelmeRixDongleTargetInfo(deviceID, mfgString, productString, fwVersion, hwVersion, minimumToolVersion, recommendedToolVersion);

                return true;
            }

            /// <summary>
            /// The callback writes into locals that are read right after GetDeviceID returns, so
            /// its result counts only if it has run by then. Otherwise the method returns true with
            /// NotSpecified, which IsRensaTorDongleDeviceID then rejects.
            /// </summary>
            private Boolean TryGetDeviceID(out BelmeRixDeviceId deviceID)
            {
                Boolean valid = true;
                BelmeRixDeviceId _deviceID = BelmeRixDeviceId.NotSpecified;

                var cmd = new BelmeRixCmdGetDeviceId();
                var cmdCB = new BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIdRsp, object>(
                (result, err) =>
                {
                    // A reported error makes the query fail. A valid error with an invalid value
                    // leaves the ID at NotSpecified.
                    if (err.IsNotOK)
                    {
                        valid = false;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        _deviceID = BelmeRixTransportUtils.GetDeviceIdFromValue(result.Value.DeviceId.Value);
                    }

                    return;
                });

                DongleCommunicator.GetDeviceID(this, cmd, cmdCB, null, true);
                deviceID = _deviceID;

                return valid;
            }

            private Boolean IsRensaTorDongleDeviceID(BelmeRixDeviceId deviceID)
            {
                // Only these two device IDs are accepted as dongles.
                return (deviceID == BelmeRixDeviceId.BelmeRixB5xxF64Spi || deviceID == BelmeRixDeviceId.BelmeRixB5xxF64I2c);
            }

            /// <summary>
            /// An invalid value leaves both strings empty but still returns true, so empty strings
            /// are accepted.
            /// </summary>
            private Boolean TryGetDeviceDescription(out String mfgString, out String productString)
            {
                Boolean valid = true;
                String _mfgString = String.Empty;
                String _productString = String.Empty;

                var cmd = new BelmeRixCmdGetDeviceDescription();
                var cmdCB = new BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceDescriptionRsp, object>(
                (result, err) =>
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        // Decodes the bytes as UTF-8 and drops trailing NULs; for example, "ABC"
                        // followed by two NUL bytes becomes "ABC". A null field gives an empty
                        // string.
                        _mfgString = (result.Value.ManufacturerString == null) ? String.Empty :  Encoding.UTF8.GetString(result.Value.ManufacturerString.Data).TrimEnd(END_OF_STR_CHAR);
                        _productString = (result.Value.ProductString == null) ? String.Empty : Encoding.UTF8.GetString(result.Value.ProductString.Data).TrimEnd(END_OF_STR_CHAR);
                    }

                    return;
                });

                DongleCommunicator.GetDeviceDescription(this, cmd, cmdCB, null, true);
                mfgString = _mfgString;
                productString = _productString;

                return valid;
            }

            /// <summary>
            /// Builds a four-part version (major, minor, patch, build); an invalid value yields
            /// null, which the caller rejects.
            /// </summary>
            private Boolean TryGetFirmwareVersion(out BelmeRixVersionInfo fwVersion)
            {
                Boolean valid = true;
                BelmeRixVersionInfo _fwVersion = null;

                var cmd = new BelmeRixCmdGetFirmwareVersion();
                var cmdCB = new BelmeRixCommandRequestCallback<BelmeRixEvtGetFirmwareVersionRsp, object>(
                (result, err) =>
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        _fwVersion = new BelmeRixVersionInfo(result.Value.MajorVersion.Value, result.Value.MinorVersion.Value, result.Value.PatchVersion.Value, result.Value.BuildNumber.Value);
                    }

                    return;
                });

                DongleCommunicator.GetFirmwareVersion(this, cmd, cmdCB, null, true);
                fwVersion = _fwVersion;
                return valid;
            }

            /// <summary>
            /// Same pattern as the firmware query, for the hardware version.
            /// </summary>
            private Boolean TryGetHardwarewVersion(out BelmeRixVersionInfo hwVersion)
            {
                Boolean valid = true;
                BelmeRixVersionInfo _hwVersion = null;

                var cmd = new BelmeRixCmdGetHardwareVersion();
                var cmdCB = new BelmeRixCommandRequestCallback<BelmeRixEvtGetHardwareVersionRsp, object>(
                (result, err) =>
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        _hwVersion = new BelmeRixVersionInfo(result.Value.MajorVersion.Value, result.Value.MinorVersion.Value, result.Value.PatchVersion.Value, result.Value.BuildNumber.Value);
                    }

                    return;
                });

                DongleCommunicator.GetHardwareVersion(this, cmd, cmdCB, null, true);
                hwVersion = _hwVersion;
                return valid;
            }

            /// <summary>
            /// Both tool versions are two-part (major and minor). An invalid value leaves both
            /// null, which the caller rejects.
            /// </summary>
            private Boolean TryGetSupportedToolVersion(out BelmeRixVersionInfo minToolVersion, out BelmeRixVersionInfo recommendedToolVersion)
            {
                Boolean valid = true;
                BelmeRixVersionInfo _minToolVersion = null;
                BelmeRixVersionInfo _recommendedToolVersion = null;

                var cmd = new BelmeRixCmdGetSupportedToolVersion();
                var cmdCB = new BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedToolVersionRsp, object>(
                (result, err) =>
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        _minToolVersion = new BelmeRixVersionInfo(result.Value.MinimumMajorVersion.Value, result.Value.MinimumMinorVersion.Value);
                        _recommendedToolVersion = new BelmeRixVersionInfo(result.Value.RecommendedMajorVersion.Value, result.Value.RecommendedMinorVersion.Value);
                    }
                    return;
                });

                DongleCommunicator.GetSupportedToolVersions(this, cmd, cmdCB, null, true);
                minToolVersion = _minToolVersion;
                recommendedToolVersion = _recommendedToolVersion;
                return valid;
            }
            #endregion

            #region ISolviTraClient implementation
            /// <summary>
            /// Closing notices are ignored; the builder releases the channel itself at the end of
            /// each probe.
            /// </summary>
            public void ChannelClosingCb(IBelmeRixDongleChannel channel)
            {
                // noop
                return;
            }
            #endregion
        }
        #endregion

        #region Target Info implementation
        /// <summary>
        /// Read-only snapshot of the queried device details, plus a string map of them built once
        /// in the constructor.
        /// </summary>
        private class BelmeRixDongleTargetInfo : IBelmeRixDongleTargetInfo
        {
            Dictionary<String, String> m_info;
            BelmeRixDeviceId m_deviceID;
            String m_manufacturerString;
            String m_productString;
            BelmeRixVersionInfo m_fwVersion;
            BelmeRixVersionInfo m_hwVersion;
            BelmeRixVersionInfo m_minToolVersion;
            BelmeRixVersionInfo m_recommendedToolVersion;

            public BelmeRixDongleTargetInfo(BelmeRixDeviceId deviceID, String mfgString, String productString, BelmeRixVersionInfo fwVersion, BelmeRixVersionInfo hwVersion, BelmeRixVersionInfo minToolVersion, BelmeRixVersionInfo recommendedToolVersion)
            {
                m_deviceID = deviceID;
                m_manufacturerString = mfgString;
                m_productString = productString;
                m_fwVersion = fwVersion;
                m_hwVersion = hwVersion;
                m_minToolVersion = minToolVersion;
                m_recommendedToolVersion = recommendedToolVersion;

                m_info = new Dictionary<string, string>();
                PopulateInfo();
            }

            /// <summary>
            /// Calls ToString on each version, which relies on TryGetDongleTargetInfo having
            /// rejected null versions. The string values may be empty. Dictionary.Add would throw
            /// on a repeated key, so the seven keys must stay distinct.
            /// </summary>
            private void PopulateInfo()
            {
                m_info.Add("DeviceIdKey", m_deviceID.ToString());
                m_info.Add("ManufacturerStringKey", m_manufacturerString);
                m_info.Add("ProductStringKey", m_productString);
                m_info.Add("FirmwareVersion", m_fwVersion.ToString());
                m_info.Add("HardwareVersion", m_hwVersion.ToString());
                m_info.Add("MinimumRensaTorVersion", m_minToolVersion.ToString());
                m_info.Add("RecommendedRensaTorVersion", m_recommendedToolVersion.ToString());

                return;
            }

            #region IBelmeRixDongleTargetInfo implementation
            public BelmeRixVersionInfo FirmwareVersion
            {
                get
                {
                    return m_fwVersion;
                }
            }

            public BelmeRixVersionInfo HardwareVersion
            {
                get
                {
                    return m_hwVersion;
                }
            }

            public BelmeRixVersionInfo MinimumRensaTorVersion
            {
                get
                {
                    return m_minToolVersion;
                }
            }

            public BelmeRixVersionInfo RecommendedRensaTorVersion
            {
                get
                {
                    return m_recommendedToolVersion;
                }
            }

            public String ManufacturerString
            {
                get
                {
                    return m_manufacturerString;
                }
            }

            public String ProductString
            {
                get
                {
                    return m_productString;
                }
            }

            /// <summary>
            /// Looks up one of the seven keys above, using the dictionary's default case-sensitive
            /// comparison.
            /// </summary>
            public bool TryGetPropertyValue(String key, out String value)
            {
                return m_info.TryGetValue(key, out value);
            }

            public IEnumerable<KeyValuePair<String, String>> TargetInfo
            {
                get
                {
                    // Exposes the dictionary itself as its key/value pairs.
                    return m_info;
                }
            }
            #endregion
        }
        #endregion

        #region Target info implementation - dummy target
        /// <summary>
        /// Marker returned when probing fails after the channel was acquired. Build tests for this
        /// type to decide on the 115200 retry. It carries no data: TargetInfo is null and every
        /// lookup fails.
        /// </summary>
        private class BelmeRixUnsupportedTargetInfo : IBelmeRixUnsupportedTargetInfo
        {
            public BelmeRixUnsupportedTargetInfo()
            {
                return;
            }

            public IEnumerable<KeyValuePair<String, String>> TargetInfo
            {
                get
                {
                    return null;
                }
            }

            public Boolean TryGetPropertyValue(String key, out String value)
            {
                value = null;
                return false;
            }

        }
        #endregion
    }
}
