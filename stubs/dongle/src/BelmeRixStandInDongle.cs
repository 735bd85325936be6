// Stands in for the BLE USB dongle (a serial device) and its firmware: in place of the serial
// channel implementation (BelmeRixSerialDongleChannelImpl) it takes the request frames the host
// sends (43 59 | opcode | length | payload), parses them with the project's own BelmeRixCmd*
// classes and opcode map, and answers with event frames (BD A7 | length | opcode | params) built
// with the BelmeRixEvt* classes, computed from the request and from its simulated state: its
// identity and versions, the local settings, white, bond and resolving lists, the scan, the links
// to its simulated peripherals (BelmeRixStandInPeripheral) and their GATT databases.
using System;
using System.Collections.Generic;
using System.Threading;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;

namespace RensaTor.Stubs.Dongle
{
    /// <summary>
    /// One stand-in dongle. Requests are answered on its own thread, in the order they came in.
    /// </summary>
    public partial class BelmeRixStandInDongle : IBelmeRixDongleChannelImpl
    {
        private delegate bool CreateCmd<T>(byte[] data, ref int index, out T cmd);

        /// <summary>A link to a simulated peripheral.</summary>
        private class Connection
        {
            public ushort Handle;
            public BelmeRixStandInPeripheral Peer;
            public ushort Mtu = 23;
            public byte SecurityLevel = 1;
            public byte Bonding;
            public byte KeySize;
            public byte AuthResponse;
            public bool PairingPending;
            public BelmeRixDword Passkey;
            public List<KeyValuePair<ushort, byte[]>> PreparedWrites = new List<KeyValuePair<ushort, byte[]>>();
            public ushort MaxTxOctets = 27;
            public ushort MaxTxTime = 328;
        }

        /// <summary>An L2CAP credit-based channel.</summary>
        private class L2CapChannel
        {
            public ushort LocalCid;
            public ushort ConnectionHandle;
            public ushort LocalPsm;
            public ushort PeerMtu;
            public ushort PeerMps;
            public int TxCredits;
            public int RxCredits;
        }

        private const ushort OK = 0;

        // ATT request opcodes and error codes, as the GATT error notification carries them.
        private const byte ATT_FIND_INFORMATION_REQ = 0x04;
        private const byte ATT_FIND_BY_TYPE_VALUE_REQ = 0x06;
        private const byte ATT_READ_BY_TYPE_REQ = 0x08;
        private const byte ATT_READ_REQ = 0x0A;
        private const byte ATT_READ_BLOB_REQ = 0x0C;
        private const byte ATT_READ_MULTIPLE_REQ = 0x0E;
        private const byte ATT_READ_BY_GROUP_TYPE_REQ = 0x10;
        private const byte ATT_WRITE_REQ = 0x12;
        private const byte ATT_PREPARE_WRITE_REQ = 0x16;
        private const byte ATT_WRITE_CMD = 0x52;
        private const byte ATT_SIGNED_WRITE_CMD = 0xD2;
        private const byte ATT_ERR_INVALID_HANDLE = (byte)BelmeRixGattErrorCode.INVALID_HANDLE;
        private const byte ATT_ERR_READ_NOT_PERMITTED = (byte)BelmeRixGattErrorCode.READ_NOT_PERMITTED;
        private const byte ATT_ERR_WRITE_NOT_PERMITTED = (byte)BelmeRixGattErrorCode.WRITE_NOT_PERMITTED;
        private const byte ATT_ERR_INSUFFICIENT_AUTHENTICATION = (byte)BelmeRixGattErrorCode.INSUFFICIENT_AUTHENTICATION;
        private const byte ATT_ERR_INVALID_OFFSET = (byte)BelmeRixGattErrorCode.INVALID_OFFSET;
        private const byte ATT_ERR_ATTRIBUTE_NOT_FOUND = (byte)BelmeRixGattErrorCode.ATTRIBUTE_NOT_FOUND;
        private const byte ATT_ERR_INVALID_ATTRIBUTE_LENGTH = (byte)BelmeRixGattErrorCode.INVALID_ATTRIBUTE_LEN;
        private const byte ATT_ERR_CCCD_IMPROPERLY_CONFIGURED = (byte)BelmeRixGattErrorCode.CCD_IMPROPERLY_CONFIGURED;

        // SMP pairing failure reasons, as the authentication error notification carries them.
        private const byte SMP_PASSKEY_ENTRY_FAILED = (byte)BelmeRixGapAuthenticationErrorCode.PASSKEY_ENTRY_FAILED;
        private const byte SMP_CONFIRM_VALUE_FAILED = (byte)BelmeRixGapAuthenticationErrorCode.CONFIRM_VALUE_NOT_MATCH;

        // L2CAP LE credit based connection results.
        private const ushort L2CAP_CONNECTION_SUCCESSFUL = 0x0000;
        private const ushort L2CAP_LE_PSM_NOT_SUPPORTED = 0x0002;

        // HCI reasons a link ends with.
        private const byte HCI_LOCAL_HOST_TERMINATED = 0x16;

        // The keys a peripheral distributes when it pairs: encryption, identity and signing.
        private const byte PEER_KEY_FLAGS = 0x07;

        private const int WHITE_LIST_SIZE = 8;
        private const int RESOLVING_LIST_SIZE = 8;
        private const int SCAN_REPORT_INTERVAL_MS = 50;

        // The time a request takes over the USB serial link and through the firmware before its
        // answer starts coming back (USB serial adapters hold received bytes for up to 16 ms).
        private const int ANSWER_LATENCY_MS = 20;

        private readonly object m_lock = new object();
        private readonly uint m_deviceId;
        private readonly bool m_protocol10;
        private readonly string m_name;
        private readonly BelmeRixRequestInfoMapper m_mapper;
        private readonly Dictionary<Type, Action<BelmeRixWord, byte[]>> m_handlers = new Dictionary<Type, Action<BelmeRixWord, byte[]>>();
        private readonly Queue<KeyValuePair<DateTime, byte[]>> m_outQueue = new Queue<KeyValuePair<DateTime, byte[]>>();
        private DateTime m_answerDue;
        private readonly Random m_random;
        private Thread m_emitThread;
        private bool m_acquired;
        private bool m_disposed;

        // Identity.
        private readonly string m_manufacturer;
        private readonly string m_product;
        private readonly ushort[] m_firmwareVersion;
        private readonly ushort[] m_hardwareVersion;
        private readonly byte[] m_stackVersion;
        private readonly ushort[] m_toolVersion;

        // Local settings.
        private bool m_stackInitialized;
        private BelmeRixBdAddr m_publicAddr;
        private BelmeRixBdAddr m_randomAddr;
        private byte m_ioCapabilities = 0x03;
        private byte m_securityLevel = 1;
        private byte m_bonding = 1;
        private byte m_encryptionKeySize = 16;
        private byte m_authResponse;
        private byte m_pairingProperties;
        private BelmeRixCmdSetScanParameters m_scanParameters;
        private BelmeRixCmdSetConnectionParameters m_connectionParameters;
        private readonly Dictionary<byte, byte> m_txPower = new Dictionary<byte, byte>();
        private byte[] m_hostChannelMap = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x1F };
        private byte[][] m_localKeys;

        // Lists.
        private readonly List<BelmeRixBdAddr> m_whiteList = new List<BelmeRixBdAddr>();
        private readonly List<BelmeRixBdAddr> m_bondList = new List<BelmeRixBdAddr>();

        // Radio activity.
        private readonly List<BelmeRixStandInPeripheral> m_peripherals;
        private Timer m_scanTimer;
        private DateTime m_scanEnd;
        private readonly List<BelmeRixStandInPeripheral> m_reported = new List<BelmeRixStandInPeripheral>();
        private BelmeRixBdAddr m_connectingTo;
        private readonly Dictionary<ushort, Connection> m_connections = new Dictionary<ushort, Connection>();
        private ushort m_nextConnectionHandle = 0x0004;
        private readonly Dictionary<ushort, ushort> m_registeredPsms = new Dictionary<ushort, ushort>();
        private readonly Dictionary<ushort, L2CapChannel> m_l2capChannels = new Dictionary<ushort, L2CapChannel>();
        private ushort m_nextCid = 0x0040;
        private Timer m_notifyTimer;

        /// <summary>
        /// Creates the stand-in dongle with the given number (1: BLE 4.1, 2: BLE 4.2, 3: BLE 4.1 of
        /// protocol 1.0) and name.
        /// </summary>
        public BelmeRixStandInDongle(uint deviceId, string name)
        {
            m_protocol10 = deviceId == BelmeRixStandInDongleFactory.BLE_4_1_PROTOCOL_1_0;
            m_deviceId = m_protocol10 ? BelmeRixStandInDongleFactory.BLE_4_1_DEVICE_ID : deviceId;
            m_name = name;
            m_random = new Random((int)deviceId);
            m_mapper = m_protocol10 ? BelmeRixRequestInfoMapper.GetRequestInfoMapperForVersion(SolviTraFactory.PROTOCOL_VERSION_1_0)
                : BelmeRixRequestInfoMapper.GetRequestInfoMapperForLatestVersion();

            m_manufacturer = "RensaTor stand-in";
            m_product = IsBle42 ? "BLE 4.2 stand-in dongle" : "BLE 4.1 stand-in dongle";
            // The firmware's major and minor numbers are the protocol it speaks.
            m_firmwareVersion = m_protocol10 ? new ushort[] { 1, 0, 0, (ushort)(100 + deviceId) }
                : new ushort[] { 3, (ushort)(IsBle42 ? 3 : 2), 0, (ushort)(100 + deviceId) };
            m_hardwareVersion = new ushort[] { (ushort)m_deviceId, 0, 0, 0 };
            m_stackVersion = new byte[] { 4, (byte)(IsBle42 ? 2 : 1), 0, 0 };
            m_toolVersion = new ushort[] { 1, 0, 1, 0 };

            m_publicAddr = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x00A0500000C0UL + deviceId);
            m_randomAddr = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0xC0A0500000C0UL + deviceId);
            m_scanParameters = new BelmeRixCmdSetScanParameters(new BelmeRixByte(0), new BelmeRixByte(1), new BelmeRixWord(0x0030), new BelmeRixWord(0x0030),
                new BelmeRixByte(0), new BelmeRixByte(0), new BelmeRixWord(0), new BelmeRixByte(0));
            m_connectionParameters = new BelmeRixCmdSetConnectionParameters(new BelmeRixWord(0x0060), new BelmeRixWord(0x0030), new BelmeRixByte(0),
                new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0), new BelmeRixByte(0), new BelmeRixWord(0x0006), new BelmeRixWord(0x0028),
                new BelmeRixWord(0), new BelmeRixWord(0x01F4), new BelmeRixWord(0), new BelmeRixWord(0));

            m_peripherals = BelmeRixStandInPeripheral.CreatePeripherals(deviceId);

            RegisterHandlers();
        }

        /// <summary>Whether this is the BLE 4.2 dongle.</summary>
        private bool IsBle42
        {
            get { return m_deviceId == BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID; }
        }

        /// <summary>The simulated peripherals in radio range of this dongle.</summary>
        public IEnumerable<BelmeRixStandInPeripheral> Peripherals
        {
            get { return m_peripherals; }
        }

        /// <summary>True while a connection request taken by this dongle waits for its peer.</summary>
        public bool IsConnecting
        {
            get { lock (m_lock) { return m_connectingTo != null; } }
        }

        #region IBelmeRixDongleChannelImpl

        public string Name
        {
            get { return m_name; }
        }

        public bool IsAcquired
        {
            get { lock (m_lock) { return m_acquired; } }
        }

        public event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived;

        public CyErr AcquireChannel()
        {
            lock (m_lock)
            {
                if (m_disposed)
                {
                    return new CyErr("The stand-in dongle " + m_name + " is disposed.");
                }

                if (!m_acquired)
                {
                    m_acquired = true;
                    m_emitThread = new Thread(EmitLoop);
                    m_emitThread.Name = "Stand-in dongle " + m_name;
                    m_emitThread.IsBackground = true;
                    m_emitThread.Start();
                }
            }

            return CyErr.OK;
        }

        public CyErr UnAcquireChannel()
        {
            Thread emitThread;
            lock (m_lock)
            {
                if (!m_acquired)
                {
                    return CyErr.OK;
                }

                ResetLinkLayer(false);
                m_acquired = false;
                m_outQueue.Clear();
                Monitor.PulseAll(m_lock);
                emitThread = m_emitThread;
                m_emitThread = null;
            }

            if (emitThread != null && emitThread != Thread.CurrentThread)
            {
                emitThread.Join(1000);
            }

            return CyErr.OK;
        }

        public CyErr SendData(BelmeRixDonglePacket packet)
        {
            byte[] frame;
            packet.GetBytes(out frame);

            lock (m_lock)
            {
                if (!m_acquired)
                {
                    return new CyErr("The stand-in dongle " + m_name + " is not acquired.");
                }

                if (frame.Length < 6 || frame[0] != BelmeRixDongleRequestPacket.DEFAULT_HEADER[0] || frame[1] != BelmeRixDongleRequestPacket.DEFAULT_HEADER[1])
                {
                    // A frame without the request header is dropped, as the firmware would.
                    return CyErr.OK;
                }

                m_answerDue = DateTime.UtcNow.AddMilliseconds(ANSWER_LATENCY_MS);
                int index = 2;
                BelmeRixWord opCode;
                BelmeRixWord length;
                BelmeRixWord.Create(frame, ref index, out opCode);
                BelmeRixWord.Create(frame, ref index, out length);
                byte[] payload = new byte[Math.Min((int)length.Value, frame.Length - index)];
                Array.Copy(frame, index, payload, 0, payload.Length);

                Type commandType;
                Action<BelmeRixWord, byte[]> handler;
                if (!m_mapper.TryGetTypeFromOpCode(opCode, out commandType) || !m_handlers.TryGetValue(commandType, out handler))
                {
                    Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                }
                else
                {
                    handler(opCode, payload);
                }
            }

            return CyErr.OK;
        }

        public void Dispose()
        {
            UnAcquireChannel();
            lock (m_lock)
            {
                m_disposed = true;
            }
        }

        #endregion

        #region Framing

        private void EmitLoop()
        {
            while (true)
            {
                KeyValuePair<DateTime, byte[]> frame;
                lock (m_lock)
                {
                    while (m_acquired && m_outQueue.Count == 0)
                    {
                        Monitor.Wait(m_lock);
                    }

                    if (!m_acquired)
                    {
                        return;
                    }

                    frame = m_outQueue.Dequeue();
                }

                TimeSpan wait = frame.Key - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }

                var handler = OnDataReceived;
                if (handler != null)
                {
                    handler(this, new BelmeRixDongleChannelDataReceivedEventArgs(null, frame.Value));
                }
            }
        }

        /// <summary>
        /// Queues an event frame for the host; the opcode comes from the event's own attribute.
        /// </summary>
        private void Send(BelmeRixProtocolCmdBase evt)
        {
            BelmeRixWord opCode;
            if (!m_acquired || !m_mapper.TryGetOpCode(evt.GetType(), out opCode))
            {
                return;
            }

            byte[] parameters;
            evt.GetBytes(out parameters);
            byte[] frame;
            new BelmeRixDongleResponsePacket(opCode, parameters).GetBytes(out frame);
            m_outQueue.Enqueue(new KeyValuePair<DateTime, byte[]>(m_answerDue, frame));
            Monitor.PulseAll(m_lock);
        }

        private void Status(BelmeRixWord opCode, ushort status)
        {
            Send(new BelmeRixEvtCmdStatus(opCode, new BelmeRixWord(status)));
        }

        private void Complete(BelmeRixWord opCode, ushort status)
        {
            Send(new BelmeRixEvtCmdComplete(opCode, new BelmeRixWord(status)));
        }

        private void Ok(BelmeRixWord opCode)
        {
            Status(opCode, OK);
            Complete(opCode, OK);
        }

        /// <summary>
        /// Answers a request with a data response: status, the response, then completion.
        /// </summary>
        private void Respond(BelmeRixWord opCode, BelmeRixProtocolCmdBase response)
        {
            Status(opCode, OK);
            Send(response);
            Complete(opCode, OK);
        }

        /// <summary>
        /// Runs an action later on a pool thread, under the dongle's lock, as long as it is acquired.
        /// </summary>
        private void Later(int milliseconds, Action action)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (m_lock)
                {
                    if (m_acquired)
                    {
                        action();
                    }
                }
                timer.Dispose();
            }, null, milliseconds, Timeout.Infinite);
        }

        private BelmeRixWord OpCodeOf<T>()
        {
            BelmeRixWord opCode;
            m_mapper.TryGetOpCode(typeof(T), out opCode);
            return opCode;
        }

        /// <summary>
        /// Registers the handler of one command type: the payload is parsed with the command's own
        /// Create; a payload that does not parse is refused with an invalid-parameter status.
        /// </summary>
        private void On<T>(CreateCmd<T> create, Action<BelmeRixWord, T> handler)
        {
            On(create, handler, false);
        }

        /// <summary>
        /// As On, for a command that only the BLE 4.2 dongle knows.
        /// </summary>
        private void On42<T>(CreateCmd<T> create, Action<BelmeRixWord, T> handler)
        {
            On(create, handler, true);
        }

        private void On<T>(CreateCmd<T> create, Action<BelmeRixWord, T> handler, bool ble42Only)
        {
            m_handlers[typeof(T)] = (opCode, payload) =>
            {
                int index = 0;
                T cmd;
                if (ble42Only && !IsBle42)
                {
                    Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                }
                else if (!create(payload, ref index, out cmd))
                {
                    Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                }
                else
                {
                    handler(opCode, cmd);
                }
            };
        }

        #endregion

        #region Handlers

        private void RegisterHandlers()
        {
            RegisterGeneralHandlers();
            RegisterGapHandlers();
            RegisterSecurityHandlers();
            RegisterGattHandlers();
            RegisterL2CapHandlers();
            RegisterListHandlers();
            if (m_protocol10)
            {
                RegisterProtocol10Handlers();
            }
        }

        private void RegisterGeneralHandlers()
        {
            On<BelmeRixCmdGetDeviceId>(BelmeRixCmdGetDeviceId.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetDeviceIdRsp(op, new BelmeRixDword(m_deviceId))));
            On<BelmeRixCmdGetDeviceDescription>(BelmeRixCmdGetDeviceDescription.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetDeviceDescriptionRsp(op, new BelmeRixData<byte>(System.Text.Encoding.UTF8.GetBytes(m_manufacturer)),
                    new BelmeRixData<byte>(System.Text.Encoding.UTF8.GetBytes(m_product)))));
            On<BelmeRixCmdGetFirmwareVersion>(BelmeRixCmdGetFirmwareVersion.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetFirmwareVersionRsp(op, new BelmeRixWord(m_firmwareVersion[0]), new BelmeRixWord(m_firmwareVersion[1]),
                    new BelmeRixWord(m_firmwareVersion[2]), new BelmeRixWord(m_firmwareVersion[3]))));
            On<BelmeRixCmdGetHardwareVersion>(BelmeRixCmdGetHardwareVersion.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetHardwareVersionRsp(op, new BelmeRixWord(m_hardwareVersion[0]), new BelmeRixWord(m_hardwareVersion[1]),
                    new BelmeRixWord(m_hardwareVersion[2]), new BelmeRixWord(m_hardwareVersion[3]))));
            On<BelmeRixCmdGetSupportedToolVersion>(BelmeRixCmdGetSupportedToolVersion.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetSupportedToolVersionRsp(op, new BelmeRixWord(m_toolVersion[0]), new BelmeRixWord(m_toolVersion[1]),
                    new BelmeRixWord(m_toolVersion[2]), new BelmeRixWord(m_toolVersion[3]))));
            On<BelmeRixCmdGetBleStackVersion>(BelmeRixCmdGetBleStackVersion.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetBleStackVersionRsp(op, new BelmeRixByte(m_stackVersion[0]), new BelmeRixByte(m_stackVersion[1]),
                    new BelmeRixByte(m_stackVersion[2]), new BelmeRixByte(m_stackVersion[3]))));
            On<BelmeRixCmdInitBleStack>(BelmeRixCmdInitBleStack.Create, (op, c) =>
            {
                ResetLinkLayer(false);
                m_stackInitialized = true;
                Ok(op);
            });
            // Central and peripheral, observer and broadcaster; the dongle acts as central.
            On<BelmeRixCmdGetSupportedGapRoles>(BelmeRixCmdGetSupportedGapRoles.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetSupportedGapRolesRsp(op, new BelmeRixByte(0x0F))));
            On<BelmeRixCmdGetCurrentGapRole>(BelmeRixCmdGetCurrentGapRole.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetCurrentGapRoleRsp(op, new BelmeRixByte(0x01))));
            // GATT client and server; the dongle acts as client.
            On<BelmeRixCmdGetSupportedGattRoles>(BelmeRixCmdGetSupportedGattRoles.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetSupportedGattRolesRsp(op, new BelmeRixByte(0x03))));
            On<BelmeRixCmdGetCurrentGattRole>(BelmeRixCmdGetCurrentGattRole.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetCurrentGattRoleRsp(op, new BelmeRixByte(0x01))));
            On<BelmeRixCmdGetTxPower>(BelmeRixCmdGetTxPower.Create, (op, c) =>
            {
                byte power;
                if (!m_txPower.TryGetValue(c.ChannelGroupId.Value, out power))
                {
                    power = 0;
                }
                Respond(op, new BelmeRixEvtGetTxPowerRsp(op, c.ChannelGroupId, new BelmeRixByte(power)));
            });
            On<BelmeRixCmdSetTxPower>(BelmeRixCmdSetTxPower.Create, (op, c) =>
            {
                m_txPower[c.ChannelGroupId.Value] = c.PowerLevel.Value;
                Ok(op);
            });
            On<BelmeRixCmdSetHostChannelClassification>(BelmeRixCmdSetHostChannelClassification.Create, (op, c) =>
            {
                m_hostChannelMap = c.ChannelMap.Data;
                Ok(op);
            });
            // The host tells the dongle that a request timed out or that it goes away; neither
            // gets an answer.
            On<BelmeRixCmdHostTimedoutNotification>(BelmeRixCmdHostTimedoutNotification.Create, (op, c) =>
            {
                if (m_connectingTo != null && c.CommandOpCode.Value == OpCodeOf<BelmeRixCmdEstablishConnection>().Value)
                {
                    m_connectingTo = null;
                }
            });
            On<BelmeRixCmdHostDisconnectNotification>(BelmeRixCmdHostDisconnectNotification.Create, (op, c) => ResetLinkLayer(false));
        }

        /// <summary>
        /// Ends the scan and every link, as a stack reset does. With notify, the host is told of
        /// each link that ends.
        /// </summary>
        private void ResetLinkLayer(bool notify)
        {
            StopScanTimer();
            m_connectingTo = null;
            foreach (var connection in new List<Connection>(m_connections.Values))
            {
                DropConnection(connection, notify, HCI_LOCAL_HOST_TERMINATED);
            }
        }

        #endregion
    }
}
