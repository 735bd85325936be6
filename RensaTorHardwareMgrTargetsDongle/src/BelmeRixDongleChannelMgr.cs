/*
 * Keeps one transport channel for each COM-style port that a dongle is attached to, and tells
 * listeners when channels appear or go away. A WMI notification provider watches port-class device
 * arrival and removal. Either event runs UpdateChannels, which EnumerateChannels and
 * PostLoadChannelUpdate also call. UpdateChannels lists port devices from WMI and from the channel
 * impl providers, checks each against the device filter XML loaded at construction, and maps each
 * device name to a COMx path. It then reuses or builds channels, disposes stale ones and raises
 * events after the update lock is released. m_supportedDevices, guarded by m_lock, keeps the
 * matched filter entry for each path so that TryGetMatchingDeviceInfoForPort can look it up.
 */
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDongleChannelMgr : IBelmeRixChannelMgr, IDisposable, IBelmeRixDongleFilter
    {
        private const string WIN32_PNPENTITY = "Win32_PnPEntity";
        private const string PORT_CLASS_GUID = "{4d36e978-e325-11ce-bfc1-08002be10318}";
        /// <summary>
        /// WQL event query that polls every second (WITHIN 1) for new Win32_PnPEntity instances of
        /// the port class. The class name and GUID are written into the literal rather than taken
        /// from WIN32_PNPENTITY and PORT_CLASS_GUID, so editing those constants does not change
        /// this query or the two below.
        /// </summary>
        private readonly string COM_PORT_ARRIVAL_QUERY = "SELECT * FROM __InstanceCreationEvent WITHIN 1 WHERE TargetInstance Isa \"Win32_PnPEntity\" AND TargetInstance.ClassGuid = \"{4d36e978-e325-11ce-bfc1-08002be10318}\"";
        private readonly string COM_PORT_REMOVAL_QUERY = "SELECT * FROM __InstanceDeletionEvent WITHIN 1 WHERE TargetInstance Isa \"Win32_PnPEntity\" AND TargetInstance.ClassGuid = \"{4d36e978-e325-11ce-bfc1-08002be10318}\"";
        /// <summary>
        /// ConfigManagerErrorCode = 0 keeps only devices that WMI reports as working, so ports with
        /// a driver error are never turned into channels.
        /// </summary>
        private readonly string GET_COM_PORT_DEVICE_OBJ_QUERY = "SELECT * FROM Win32_PnPEntity WHERE ClassGuid = \"{4d36e978-e325-11ce-bfc1-08002be10318}\" AND ConfigManagerErrorCode = 0";
        /// <summary>
        /// Backing delegates for ChannelAddedEvent and ChannelRemovedEvent. Subscription goes
        /// through accessors that lock m_lock.
        /// </summary>
        private event EventHandler<EventArgs> m_addedEvent;
        private event EventHandler<EventArgs> m_removedEvent;

        private BelmeRixWmiPnpNotificationProvider m_notificationProvider;
        private const string REGEX_VID_PID_EXTRACT_EXPR = ".*VID_([0-9a-fA-F]+).*PID_([0-9a-fA-F]+).*";
        /// <summary>
        /// GetChannelSettings reads settings only from the first filter channel entry whose Type
        /// equals this string exactly, with a case-sensitive comparison.
        /// </summary>
        private const string CHANNEL_TYPE = "UART";

        /// <summary>
        /// Setting keys from the filter XML are compared case-sensitively against these names. Keys
        /// that match none of them are ignored.
        /// </summary>
        private const string DONGLE_CHANNEL_SETTING_PARITY = "Parity";
        private const string DONGLE_CHANNEL_SETTING_BAUD_RATE = "BaudRate";
        private const string DONGLE_CHANNEL_SETTING_DATA_BITS = "DataBits";
        private const string DONGLE_CHANNEL_SETTING_HANDSHAKE = "Handshake";
        private const string DONGLE_CHANNEL_SETTING_STOP_BITS = "StopBits";

        /// <summary>
        /// Field initializers run before the constructor body, so the current app and its install
        /// location must already be available when the manager is created.
        /// </summary>
        private readonly string DEVICE_FILTER_XSD_LOCATION = Path.Combine(CyApp.GetCurrentApp().InstallLocation,Path.Combine("dtd", "rensatordevicefilter.xsd"));
        private readonly string DEVICE_FILTER_XML_LOCATION = Path.Combine(CyApp.GetCurrentApp().InstallLocation,Path.Combine("conf", "rensator_device_filter.xml"));


        /// <summary>
        /// True only after ParseDeviceFilterXml has deserialized a collection. It stays false if
        /// filtering is off, if the XML is missing or fails schema validation, or if
        /// deserialization threw.
        /// </summary>
        private bool LocalDongleFilterEnabled
        {
            get
            {
                return m_deviceFilterCollection != null;
            }
        }

        /// <summary>
        /// Target provider for communication with targets
        /// </summary>
        private RensaTor.Common.Compatibility.Net20.Func<ISolviTra> m_communicatorProvider;
        /// <summary>
        /// Both this flag and LocalDongleFilterEnabled must be true before TryGetSupportedDevice
        /// rejects any device.
        /// </summary>
        private bool m_dongleFilteringEnabled;
        private BelmeRixTransportMgr m_transportMgr;
        private IEnumerable<IBelmeRixDongleChannelImplProvider> m_channelImplProviders;
        private bool m_disposed;

        /// <summary>
        /// m_lock guards m_supportedDevices, the event delegates and m_disposed. m_updateLock
        /// serializes whole UpdateChannels runs, so WMI callbacks and explicit enumerations cannot
        /// interleave their edits of m_channels.
        /// </summary>
        private Object m_lock = new Object();
        private readonly Object m_updateLock = new Object();

        /// <summary>
        /// Keyed by COM path as returned by ExtractLegacyPath, for example "COM3". Each update
        /// replaces the whole dictionary with a newly built one.
        /// </summary>
        private CyDictionary<string, IBelmeRixDongleChannel> m_channels;



        private RensaTorSupportedDeviceCollection m_deviceFilterCollection;
        /// <summary>
        /// Maps a COM path to the filter entry that matched it. The value is null when filtering is
        /// off, because TryGetSupportedDevice then reports success with no entry.
        /// </summary>
        private CyDictionary<string, RensaTorSupportedDevice> m_supportedDevices;

        /// <summary>
        /// Creates an instance of dongle object
        /// </summary>
        /// <param name="transportMgr">Transport Manager </param>
        /// <param name="communicatorProvider">Dongle communicator provider</param>
        /// <param name="dongleFilterEnabled">Dongle filtering enabled flag</param>
        /// <param name="channelImplProviders">Suppliers of the channels that are not serial ports</param>
        public BelmeRixDongleChannelMgr(BelmeRixTransportMgr transportMgr,
            RensaTor.Common.Compatibility.Net20.Func<ISolviTra> communicatorProvider, bool dongleFilterEnabled,
            IEnumerable<IBelmeRixDongleChannelImplProvider> channelImplProviders)
        {
            m_transportMgr = transportMgr;
            m_channelImplProviders = channelImplProviders;
            m_communicatorProvider = communicatorProvider;
            m_dongleFilteringEnabled = dongleFilterEnabled;
            m_channels = new CyDictionary<string, IBelmeRixDongleChannel>();

            // The constructor does not enumerate any channels. The first channel list comes from a
            // device notification, EnumerateChannels or PostLoadChannelUpdate.
            InitPnpNotificationProvider();

            m_disposed = false;
            m_deviceFilterCollection = null;

            // Initialize device type container
            m_supportedDevices = new CyDictionary<string, RensaTorSupportedDevice>();

            // The XML is first validated against the XSD and then read a second time by
            // XmlSerializer. If validation fails, m_deviceFilterCollection stays null and every
            // device is accepted.
            if (m_dongleFilteringEnabled && IsDeviceFilterXmlValid())
            {
                ParseDeviceFilterXml();
            }
        }

        private void InitPnpNotificationProvider()
        {
            try
            {
                // Attach and remove both go to UpdateChannels, which rescans all ports instead of
                // acting on the single device that was reported.
                if (m_notificationProvider == null)
                {
                    // Set dongle channel listener based on current target protocol
                    m_notificationProvider = new BelmeRixWmiPnpNotificationProvider(
                        COM_PORT_ARRIVAL_QUERY, COM_PORT_REMOVAL_QUERY);

                    m_notificationProvider.OnDeviceAttached += (sender, e) => UpdateChannels();
                    m_notificationProvider.OnDeviceRemoved += (sender, e) => UpdateChannels();
                }
            }
            catch (Exception)
            {
                // If the provider cannot be created, it stays null and a privilege message is
                // posted to the UI. Channels can then only be refreshed through EnumerateChannels
                // or PostLoadChannelUpdate.
                MelreLinUtils.SafeUpdateUI(() =>
                {
                    cmn.AccessDeniedInsufficientPrivilege(
                        CyApp.GetCurrentApp().MessageManager);
                });

                // WMI not enabled for the Remote Machine could cause this Exception..
            }
        }

        /// <summary>
        /// A channel counts as supported if at least one of its targets is an IBelmeRixDongleTarget. A
        /// null channel counts as unsupported.
        /// </summary>
        private bool IsChannelSupported(IBelmeRixDongleChannel channel)
        {
            bool suppoted = false;
            if (channel != null)
            {
                foreach (var target in channel.Targets)
                {
                    // Only the runtime type of the targets is checked. A channel whose targets are
                    // all of another kind is rebuilt on the next update.
                    if (target is IBelmeRixDongleTarget)
                    {
                        suppoted = true;
                        break;
                    }
                }
            }
            return suppoted;
        }

        /// <summary>
        /// Rebuilds the channel set from a fresh scan. Example: m_channels holds COM3 and COM5, and
        /// the scan finds COM3, which is supported, and a new COM7 that has targets. COM3 moves
        /// into newChannels, COM7 is built and updated becomes true. COM5 is left behind, disposed
        /// if it is a transport channel, and removeChannel becomes true. Both events then fire,
        /// added first.
        /// </summary>
        private void UpdateChannels()
        {
            bool updated = false;
            bool removeChannel = false;
            CyDictionary<string, IBelmeRixDongleChannel> newChannels = new CyDictionary<string, IBelmeRixDongleChannel>();

            lock (m_updateLock)
            {
            // Collect all supported devices
            lock (m_lock)
            {
                // The map is rebuilt from scratch so that vanished ports stop resolving. Until the
                // loop refills it, lookups from other threads can miss ports that are still
                // present.
                m_supportedDevices.Clear();
            }

            // Get current com port list
            using (var communicator = m_communicatorProvider())
            {
                foreach (BelmeRixWinDevice.Win32PnpEntityInfo supportedDeviceObj in GetComPortDevices(GET_COM_PORT_DEVICE_OBJ_QUERY))
                {
                    RensaTorSupportedDevice supportedDevice = null;
                    if (TryGetSupportedDevice(supportedDeviceObj, out supportedDevice))
                    {
                        string preattyName = supportedDeviceObj["Name"].ToString();
                        string legacyPath = string.Empty;
                        if (ExtractLegacyPath(preattyName, out legacyPath))
                        {
                            lock (m_lock)
                            {
                                // This acts as an upsert. If two devices map to the same path, the
                                // later device's filter entry replaces the earlier one.
                                if (!m_supportedDevices.ContainsKey(legacyPath))
                                {
                                    m_supportedDevices.Add(legacyPath, null);
                                }
                                m_supportedDevices[legacyPath] = supportedDevice;
                            }

                            if (m_channels.ContainsKey(legacyPath) &&
                                IsChannelSupported(m_channels[legacyPath]))
                            {
                                newChannels.Add(legacyPath, m_channels[legacyPath]);
                                // Taking the reused channel out of m_channels is what keeps the
                                // leftover sweep below from disposing it.
                                m_channels.Remove(legacyPath);
                            }
                            else
                            {
                                var channelSettings = GetChannelSettings(supportedDevice);
                                var channel = CreateChannel(legacyPath, preattyName, channelSettings, communicator, supportedDevice);

                                // A new channel with no targets is dropped. Any old channel at
                                // that path stays in m_channels, so the sweep disposes it and the
                                // removed event is raised.
                                if (channel.TargetsCount > 0)
                                {
                                    // Dispose old port
                                    if (m_channels.ContainsKey(legacyPath))
                                    {
                                        var discardingChannel = m_channels[legacyPath];
                                        m_channels.Remove(legacyPath);
                                        discardingChannel.Dispose();
                                    }
                                    // Add now
                                    newChannels.Add(legacyPath, channel);
                                    updated = true;
                                }
                                else
                                {
                                    channel.Dispose();
                                }
                            }
                        }
                    }
                }
            }

            // Every entry still here was not found by the current query. Only
            // BelmeRixDongleTransportChannel instances are disposed, but the removed event is raised
            // whenever any entry remained.
            if (m_channels.Count > 0)
            {
                foreach (var channel in m_channels.Values)
                {
                    var disposingChannel = channel as BelmeRixDongleTransportChannel;
                    if (disposingChannel != null)
                    {
                        disposingChannel.Dispose();
                    }
                }
                removeChannel = true;
            }

            // Swapped while m_updateLock is still held, so the next update starts from this set.
            m_channels = newChannels;
            }

            // Events are raised after m_updateLock is released, so handlers run without the update
            // lock held and see the new m_channels.
            if (updated)
            {
                // raise added event
                CyBasic.RaiseEvent(m_addedEvent, this, EventArgs.Empty);
            }

            if (removeChannel)
            {
                // raise removed event
                CyBasic.RaiseEvent(m_removedEvent, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns a PnP display name into an uppercase COM path. Example: "USB Serial Device (com4)"
        /// matches the regex and yields "COM4". The Bluetooth check is case-sensitive and happens
        /// before any matching.
        /// </summary>
        private bool ExtractLegacyPath(string pretty, out string path)
        {
            path = string.Empty;

            // We dont want to enumerate bluetooth ports
            if (pretty.Contains("Bluetooth"))
            {
                return false;
            }
            // Win32 PnP entity added or removed event is triggered
            // when port is added/removed to any device with ClassGUID = {4d36e978-e325-11ce-bfc1-08002be10318}
            // Two PnP device instances can be found for one named USB port (virtual VCOM ports), 
            // however we are only interested to get only one unique virtual port out.
            // TIt is one which is attached to Disk Drive (e.g. LibUsb) registry, however this cannot be read from PnP device 
            // and the only way is to query for all com ports through SerialPort class
            //
            // the instance we are interested has Win32_PnPEntity in format: COMx

            // Native virtual com port is in format: Some Identification (COMx)
            // thus try to get the 'COMx' part
            Match match = Regex.Match(pretty, @".?\((COM\d+)\)$", RegexOptions.IgnoreCase);
            // The pattern is anchored at the end, so a name with text after the closing
            // parenthesis falls through to the port-name search below.
            if (match.Success)
            {
                path = match.Groups[1].Value.ToUpper();
            }

            // if not match, guess first port of the same name
            if (string.IsNullOrEmpty(path))
            {
                // Serial port names are tried before provider names, and the first one found wins.
                // Because the parentheses are part of the search, "(COM1)" is not found inside
                // "(COM12)". A path found here keeps the case in which the port is listed.
                foreach (string port in GetPortNames())
                {
                    if (pretty.Contains("(" + port + ")"))
                    {
                        path = port;
                        break;
                    }
                }
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// The port-class devices that WMI reports (where WMI is implemented), followed by the
        /// devices of the channel impl providers.
        /// </summary>
        private List<BelmeRixWinDevice.Win32PnpEntityInfo> GetComPortDevices(string query)
        {
            var devices = new List<BelmeRixWinDevice.Win32PnpEntityInfo>();

            // When WMI is unavailable, only the provider devices are returned.
            if (BelmeRixWinDevice.IsWmiImplemented)
            {
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    foreach (ManagementObject deviceObj in searcher.Get())
                    {
                        devices.Add(new BelmeRixWinDevice.Win32PnpEntityInfo(deviceObj));
                    }
                }
            }

            // Provider devices do not go through the WQL filter, but they still go through
            // TryGetSupportedDevice and ExtractLegacyPath in UpdateChannels.
            foreach (var provider in m_channelImplProviders)
            {
                foreach (string port in provider.PortNames)
                {
                    devices.Add(provider.GetDeviceInfo(port));
                }
            }

            return devices;
        }

        /// <summary>
        /// The serial port names, followed by the ports of the channel impl providers.
        /// </summary>
        private List<string> GetPortNames()
        {
            var ports = new List<string>(SerialPort.GetPortNames());
            foreach (var provider in m_channelImplProviders)
            {
                ports.AddRange(provider.PortNames);
            }
            return ports;
        }

        /// <summary>
        /// A new channel implementation for the port: from the provider that lists the port, else
        /// a serial one.
        /// </summary>
        internal IBelmeRixDongleChannelImpl CreateChannelImpl(string port, IBelmeRixDongleChannelSettings settings)
        {
            foreach (var provider in m_channelImplProviders)
            {
                // The first provider that lists the port is used. PortNames is copied into a new
                // list for each provider on every call.
                if (new List<string>(provider.PortNames).Contains(port))
                {
                    return provider.CreateChannelImpl(port, settings);
                }
            }
            return new BelmeRixSerialDongleChannelImpl(port, settings);
        }

        private BelmeRixDongleTransportChannel CreateChannel(string path, string pretty, 
            IBelmeRixDongleChannelSettings settings, ISolviTra communicator,
            RensaTorSupportedDevice device)
        {
            // Tag carries the matched filter entry, which is null when filtering is off. Settings
            // may be null when GetChannelSettings failed to parse a value.
            return new BelmeRixDongleTransportChannel.Builder
            {
                ChannelMgr = this,
                ChannelSettings = settings,
                DongleCommunicator = communicator,
                PortNumber = path,
                PrettyName = pretty,
                Tag = device,
                TransportMgr = m_transportMgr
            }.Build();
        }

        private bool IsDeviceFilterXmlValid()
        {
            bool ret = false;

            XmlDocument xmlDoc = null;

            // If the XML file is missing, this returns false, and construction goes on without a
            // filter.
            if (File.Exists(DEVICE_FILTER_XML_LOCATION))
            {
                xmlDoc = new XmlDocument();

            }
            else
            {
                return false;
            }

            try
            {
                // Open the file
                FileStream fs = null;
                string strError = string.Empty;

                // Retry for up to 2 sec, since several applications may try to open the xml file at once
                for (int i = 0; i < 200; i++)
                {
                    try
                    {
                        fs = File.Open(DEVICE_FILTER_XML_LOCATION, FileMode.Open, FileAccess.Read, FileShare.Read);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(10);
                        string strException = ex.Message;
                    }
                }
                // Every attempt failed, so the filter is treated as invalid.
                if (fs == null)
                    return false;

                // Create the schema set
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                // Add the schema to the collection.
                schemaSet.Add(string.Empty, DEVICE_FILTER_XSD_LOCATION);

                // Set the validation settings.
                XmlReaderSettings settings = new XmlReaderSettings();
                // With schema validation on, any XSD violation makes Load throw. The inner catch
                // turns that into a false result.
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemaSet;

                // Create the XmlReader object.
                try
                {
                    using (XmlReader reader = XmlReader.Create(fs, settings))
                    {
                        xmlDoc.Load(reader);
                    }

                    // Set only when Load finished without error. The loaded document itself is
                    // thrown away, because only the outcome matters here.
                    ret = true;

                }
                catch (Exception)
                {
                    fs.Close();
                    xmlDoc = null;
                }
                finally
                {
                    // The stream is closed on both the success path and the failure path.
                    fs.Close();
                    // Cleanup
                    xmlDoc = null;
                }

            }
            catch (ApplicationException)
            {
                xmlDoc = null;
            }

            return ret;
        }

        private void ParseDeviceFilterXml()
        {
            // The file is opened again here, without the retry loop used during validation.
            using (StreamReader reader = new StreamReader(DEVICE_FILTER_XML_LOCATION))
            {
                try
                {
                    var devFilterCollectionSerializer = new XmlSerializer(
                        typeof(RensaTorSupportedDeviceCollection));

                    // Deserialize data into local collection
                    m_deviceFilterCollection = (RensaTorSupportedDeviceCollection)devFilterCollectionSerializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private bool TryGetSupportedDevice(BelmeRixWinDevice.Win32PnpEntityInfo device, out RensaTorSupportedDevice supportedDevice)
        {
            bool matched = true;
            supportedDevice = null;

            // When filtering is off, every device is accepted with a null entry.
            if ((!m_dongleFilteringEnabled) || (!LocalDongleFilterEnabled))
            {
                return true;
            }

            CyErr err = CyErr.OK;

            try
            {
                if (m_deviceFilterCollection.Items != null)
                {
                    // Loop on supported device list to get matching device
                    foreach (var deviceInfo in m_deviceFilterCollection.Items)
                    {
                        matched = true;

                        // Go through all provided filters
                        if (deviceInfo.Filters != null)
                        {
                            foreach (var filter in deviceInfo.Filters)
                            {
                                if (!BelmeRixWinDevice.Win32PnpEntityInfo.IsMatch(
                                    device, filter.Key, filter.Value, out err))
                                {
                                    matched = false;
                                    break;
                                }
                            }
                        }

                        // match suceeded
                        if (matched)
                        {
                            // Use matching item settings
                            supportedDevice = deviceInfo;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                matched = false;
            }

            // If no item matches, the result is false, taken from the last item. If Items is null
            // or empty, the result is true with a null entry. An exception during matching also
            // gives false.
            return matched;
        }

        private IBelmeRixDongleChannelSettings GetChannelSettings(RensaTorSupportedDevice supportedDevice)
        {
            // Starts from the defaults of BelmeRixDongleChannelSettings. A null device, or one
            // with no UART channel, gets those defaults.
            IBelmeRixDongleChannelSettings channelSettings = new BelmeRixDongleChannelSettings();

            if (supportedDevice != null)
            {
                foreach (var channel in supportedDevice.Channels)
                {
                    if (channel.Type.Equals(CHANNEL_TYPE))
                    {
                        try
                        {
                            // Parse compatible channel settings
                            foreach (var setting in channel.Setting)
                            {
                                if (setting.Key.Equals(DONGLE_CHANNEL_SETTING_BAUD_RATE))
                                {
                                    // Example: "115200" gives 115200. For DataBits, "8" is parsed
                                    // to the int 8 and then converted to the enum.
                                    channelSettings.SelectedBaudRate = int.Parse(setting.Value);
                                }
                                else if (setting.Key.Equals(DONGLE_CHANNEL_SETTING_DATA_BITS))
                                {
                                    channelSettings.SelectedDataBits =
                                        MelreLinBaseUtils.ConvertValueToEnum<DataBits, int>(int.Parse(setting.Value));
                                }
                                else if (setting.Key.Equals(DONGLE_CHANNEL_SETTING_HANDSHAKE))
                                {
                                    channelSettings.SelectedHandshake =
                                        MelreLinBaseUtils.ConvertStringToEnum<Handshake>(setting.Value);
                                }
                                else if (setting.Key.Equals(DONGLE_CHANNEL_SETTING_PARITY))
                                {
                                    channelSettings.SelectedParity =
                                        MelreLinBaseUtils.ConvertStringToEnum<Parity>(setting.Value);
                                }
                                else if (setting.Key.Equals(DONGLE_CHANNEL_SETTING_STOP_BITS))
                                {
                                    channelSettings.SelectedStopBits =
                                        MelreLinBaseUtils.ConvertStringToEnum<StopBits>(setting.Value);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A value that fails to parse makes the whole result null rather than
                            // a partial set of settings, and CreateChannel receives that null.
                            channelSettings = null;
                        }

                        // Only the first UART channel entry is read.
                        break;
                    }
                }
            }
            return channelSettings;
        }
        #region IBelmeRixChannelMgr Members

        internal void PostLoadChannelUpdate()
        {
            // Same as EnumerateChannels, but internal.
            UpdateChannels();
        }
        public IEnumerable<IBelmeRixTransportChannel> Channels
        {
            get 
            {
                // This iterator is lazy, so it reads whichever dictionary m_channels holds when
                // enumeration begins.
                foreach (var channel in m_channels.Values)
                {
                    yield return channel;
                }
            }
        }

        public event EventHandler<EventArgs> ChannelAddedEvent
        {
            add
            {
                // The lock keeps concurrent subscribe and unsubscribe calls from losing delegates.
                lock (m_lock)
                {
                    m_addedEvent += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_addedEvent -= value;
                }
            }
        }

        public event EventHandler<EventArgs> ChannelRemovedEvent
        {
            add
            {
                lock (m_lock)
                {
                    m_removedEvent += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_removedEvent -= value;
                }
            }
        }

        public void EnumerateChannels()
        {
            UpdateChannels();
        }

        #endregion

        #region IDisposable Members

        protected void Dispose(bool wasUser)
        {
            // Acquire lock to prevent racing over finalizer
            bool isDisposed = false;
            // The flag is read under m_lock and the rest runs outside it. A finalizer call, with
            // wasUser false, does nothing further.
            lock (m_lock)
            {
                isDisposed = m_disposed;
            }

            if (wasUser && !isDisposed)
            {
                foreach (IBelmeRixDongleChannel channel in m_channels.Values)
                {
                    // Acquired channels are released before anything is disposed.
                    if (channel.IsAcquired)
                    {
                        channel.UnAcquireChannel();
                    }
                }

                {
                    // Acquire lock
                    lock (m_lock)
                    {
                        m_disposed = true;
                    }

                    // Destroy notification provider
                    if (m_notificationProvider != null)
                    {
                        // The provider is disposed before the channels, so that new notifications
                        // stop triggering UpdateChannels.
                        m_notificationProvider.Dispose();
                        m_notificationProvider = null;
                    }

                    // Clear device channels
                    foreach (var channel in m_channels.Values)
                    {
                        // Each dispose is wrapped on its own, so one failing channel does not stop
                        // the rest from being disposed.
                        MelreLinUtils.ExceptionSafeCall(() =>
                        {
                            (channel as BelmeRixDongleTransportChannel).Dispose();
                        });
                    }

                    m_channels.Clear();
                    // After this, m_channels is null. A second Dispose call returns early because
                    // m_disposed is set.
                    m_channels = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer would do nothing after a user dispose, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        ~BelmeRixDongleChannelMgr()
        {
            Dispose(false);
        }
        #endregion

        #region IBelmeRixDongleFilter Members

        public bool TryGetMatchingDeviceInfoForPort(string port, out RensaTorSupportedDevice device)
        {
            device = null;
            bool retVal = false;

            lock (m_lock)
            {
                // The port must be in the uppercase form produced by ExtractLegacyPath. A true
                // result can still return a null device when filtering is off.
                retVal = m_supportedDevices.TryGetValue(port, out device);
            }
            
            return retVal;
        }
        #endregion

    }
}
