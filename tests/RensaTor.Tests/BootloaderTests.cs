using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GalnoZaHostApi;
using RensaTor.Bootloader;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.DongleCommunicator;
using RensaTor.DongleCommunicator.API;
using RensaTor.Stubs.Dongle;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Firmware update through 002 (BelmeRixOtaBootloader, its handler, GalnoZa) and the native
    /// stand-in libgalnozautils.so, against an in-test bootloader server that answers the packets
    /// of stubs/galnozautils/PROTOCOL.md.
    /// </summary>
    public class BootloaderTests
    {
        /// <summary>
        /// Imported from the C library's dynamic loader so the static constructor can preload the
        /// native library by its full path.
        /// </summary>
        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string file, int mode);

        static BootloaderTests()
        {
            // The test assemblies run from a shadow copy, where Mono does not look for the native
            // library; loaded here from the output folder, it is found by its name.
            dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libgalnozautils.so"), 0x102);
        }

        static string DataFile(string name)
        {
            // Resolves to data/ota one folder above the output folder, whether or not the file
            // exists.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", "ota", name));
        }

        /// <summary>Rows of a firmware file by packet address, read the way PROTOCOL.md gives them.</summary>
        static Dictionary<uint, byte[]> FileRows(string path)
        {
            var rows = new Dictionary<uint, byte[]>();
            // The header line is skipped. Each remaining line is ':' followed by hex pairs, so a
            // line of length L gives (L - 1) / 2 bytes, and a later line with the same address
            // replaces the earlier row.
            bool v2 = path.EndsWith(".cyacd2");
            foreach (string line in File.ReadAllLines(path).Skip(1))
            {
                byte[] b = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + 2 * i, 2), 16)).ToArray();
                // A .cyacd2 key is the first four bytes, big-endian, and its data drops them and
                // the last byte. A .cyacd key is the first three bytes and its data drops five
                // header bytes and the last byte; for example, 00 00 01 00 04 AA BB CC DD 5E gives
                // key 1 and data AA BB CC DD.
                if (v2)
                    rows[(uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3])] = b.Skip(4).Take(b.Length - 5).ToArray();
                else
                    rows[(uint)(b[0] << 16 | b[1] << 8 | b[2])] = b.Skip(5).Take(b.Length - 6).ToArray();
            }
            return rows;
        }

        /// <summary>
        /// Collects every status change in order. Adding under a lock means calls from several
        /// threads cannot corrupt the list.
        /// </summary>
        class Callback : IBelmeRixOtaBootloaderCallback
        {
            public readonly List<CyBootloaderStatusChangedEventArgs> Events = new List<CyBootloaderStatusChangedEventArgs>();

            public void OnStatusChanged(CyBootloaderStatusChangedEventArgs status)
            {
                lock (Events) Events.Add(status);
            }
        }

        /// <summary>Peer with the bootloader service: answers each whole command frame by a notification.</summary>
        class Peer : IBelmeRixOtaBootloaderServer
        {
            /// <summary>
            /// With 23, a write longer than 20 bytes (MTU - 3) is refused unless it uses the long
            /// write procedure.
            /// </summary>
            public ushort Mtu = 23;
            public bool WriteWithoutResponse;
            public bool HasService = true;
            /// <summary>
            /// Returned in the answer to command 0x01. A different value makes the update fail with
            /// Invalid Device.
            /// </summary>
            public uint SiliconId = 0x0A1B2C3D;
            /// <summary>
            /// Row data by address, stored by command 0x02 and compared by command 0x03.
            /// </summary>
            public readonly Dictionary<uint, byte[]> Rows = new Dictionary<uint, byte[]>();
            /// <summary>
            /// Every write's procedure type, refused writes included.
            /// </summary>
            public readonly List<int> Procedures = new List<int>();
            public readonly List<byte> Commands = new List<byte>();
            /// <summary>
            /// Runs for each whole frame, before its command takes effect, so a hook on a program
            /// command fires before that row is stored.
            /// </summary>
            public Action<byte> OnCommand;
            /// <summary>
            /// Bytes received so far of the current frame.
            /// </summary>
            readonly List<byte> m_rx = new List<byte>();
            /// <summary>
            /// Data from 0x06 commands, put before the data of the next 0x02 or 0x03 command and
            /// then cleared.
            /// </summary>
            readonly List<byte> m_pending = new List<byte>();
            Action<byte[]> m_notify;

            public bool IsConnected { get { return true; } }
            public bool IsConnectionCancelInitiated { get { return false; } }
            public ushort NegotiatedGattMtuSize { get { return Mtu; } }
            public void Setup() { }
            public void TearDown() { }
            public CyErr EstablishConnection(BelmeRixBdAddr peerDeviceAddress) { return CyErr.OK; }
            public CyErr CancelConnection() { return CyErr.OK; }
            public bool WaitForConnectionCancellation() { return true; }
            public CyErr RegisterConnectionLostNotificationReceiver(RensaTor.Common.Compatibility.Net20.Action receiver) { return CyErr.OK; }
            public CyErr TerminateConnection(bool sync) { return CyErr.OK; }
            public CyErr ExchangeGattMtu(ushort gattMtuToBeNegotiated) { return CyErr.OK; }
            public CyErr Pair() { return CyErr.OK; }
            public bool IsBootloaderServiceAvailable(BelmeRixUUID bootloaderServiceUUID) { return HasService; }
            public CyErr DiscoverBootloaderCharacteristicAndDescriptors(BelmeRixUUID bootloaderCharacteristicUUID) { return CyErr.OK; }
            public bool IsWriteWithoutResponseSupported() { return WriteWithoutResponse; }
            public CyErr EnableBootloaderCharacteristicNotification() { return CyErr.OK; }
            public CyErr RegisterBootloaderCharacteristicNotificationReceiver(Action<byte[]> notificationReceiver) { m_notify = notificationReceiver; return CyErr.OK; }

            public CyErr WriteBootloaderCharacteristic(CyWriteBootloaderCharacteristicInfo info)
            {
                Procedures.Add((int)info.WriteProcedureType);
                if (info.Data.Length > Mtu - 3 && info.WriteProcedureType != BelmeRixOtaBootloader.BelmeRixWriteProcedure.WriteLong)
                    return new CyErr("longer than the MTU");
                m_rx.AddRange(info.Data);
                // A frame is start byte, command, two-byte little-endian length, data, two-byte
                // checksum and end byte, so it is whole at 7 + length bytes. For example, length 4
                // needs 11 bytes. The answer is delivered before the write returns.
                if (m_rx.Count >= 4 && m_rx.Count >= 7 + (m_rx[2] | m_rx[3] << 8))
                {
                    byte[] frame = m_rx.ToArray();
                    m_rx.Clear();
                    m_notify(Answer(frame));
                }
                return CyErr.OK;
            }

            /// <summary>
            /// The 16-bit two's complement of the byte sum. For example, 01 01 00 00 sums to 2 and
            /// gives 0xFFFE.
            /// </summary>
            static ushort Sum(IEnumerable<byte> bytes) { return (ushort)(-bytes.Sum(b => b)); }

            byte[] Answer(byte[] frame)
            {
                int len = frame[2] | frame[3] << 8;
                byte[] data = frame.Skip(4).Take(len).ToArray();
                byte status = 0;
                var rsp = new List<byte>();
                Commands.Add(frame[1]);
                if (OnCommand != null) OnCommand(frame[1]);
                // A wrong start byte, end byte or checksum gives status 0x04 and skips the
                // command. The checksum covers the first 4 + length bytes and is read
                // little-endian.
                if (frame[0] != 0x01 || frame[6 + len] != 0x04 || Sum(frame.Take(4 + len)) != (frame[4 + len] | frame[5 + len] << 8))
                    status = 0x04;
                else if (frame[1] == 0x01)
                    rsp.AddRange(BitConverter.GetBytes(SiliconId).Concat(new byte[] { 0x01 }));
                else if (frame[1] == 0x06)
                    m_pending.AddRange(data);
                else if (frame[1] == 0x02 || frame[1] == 0x03)
                {
                    // The first four data bytes are the little-endian row address. The rest, after
                    // any buffered 0x06 data, is the row.
                    uint address = BitConverter.ToUInt32(data, 0);
                    byte[] row = m_pending.Concat(data.Skip(4)).ToArray();
                    m_pending.Clear();
                    if (frame[1] == 0x02)
                        Rows[address] = row;
                    else if (!Rows.ContainsKey(address) || !Rows[address].SequenceEqual(row))
                        status = 0x02;
                }
                // The answer uses the same framing. For example, an empty success is 01 00 00 00
                // FF FF 04, since -(1) is 0xFFFF.
                var answer = new List<byte> { 0x01, status, (byte)rsp.Count, (byte)(rsp.Count >> 8) };
                answer.AddRange(rsp);
                ushort sum = Sum(answer);
                answer.AddRange(new byte[] { (byte)sum, (byte)(sum >> 8), 0x04 });
                return answer.ToArray();
            }
        }

        /// <summary>
        /// Runs one update from a data file to completion, with the same handler passed in both
        /// handler positions. The call itself returns OK even when the update fails; the outcome is
        /// the callback's last status.
        /// </summary>
        static Callback Program(Peer peer, string file, Action<BelmeRixOtaBootloader> onProgramCommand = null)
        {
            var cb = new Callback();
            var ota = new BelmeRixOtaBootloader(new GalnoZa());
            var handler = new BelmeRixOtaBootloaderHandler(new BelmeRixOtaBootloaderInfo(null, 512, peer, cb));
            int programs = 0;
            if (onProgramCommand != null)
                peer.OnCommand = cmd => { if (cmd == 0x02 && ++programs == 2) onProgramCommand(ota); };
            CyErr err = ota.Program(DataFile(file), null, handler, handler, true);
            Assert.True(err.IsOK);
            Assert.False(ota.IsActionInProgress);
            return cb;
        }

        [Theory]
        [InlineData("tiny.cyacd", false)]
        [InlineData("tiny.cyacd2", true)]
        public void ProgramWritesEveryRowOfTheFileToThePeer(string file, bool writeWithoutResponse)
        {
            var peer = new Peer { WriteWithoutResponse = writeWithoutResponse };
            Callback cb = Program(peer, file);

            CyBootloaderStatusChangedEventArgs last = cb.Events.Last();
            Assert.Equal(CyBootloaderStatus.ACTION_COMPLETED, last.NewStatus);
            Assert.True(last.IsCompleted && last.Error.IsOK);
            Assert.Equal(new[] { 33, 66, 100 }, cb.Events.Where(e => e.NewStatus == CyBootloaderStatus.Programming).Select(e => e.ProgressPercentage));
            Assert.Equal(CyBootloaderStatus.Idle, cb.Events[0].PreviousStatus);
            Assert.Equal(CyBootloaderStatus.Started, cb.Events[0].NewStatus);

            Dictionary<uint, byte[]> expected = FileRows(DataFile(file));
            Assert.Equal(expected.Keys.OrderBy(k => k), peer.Rows.Keys.OrderBy(k => k));
            foreach (var row in expected)
                Assert.Equal(row.Value, peer.Rows[row.Key]);

            // Write request for packets that fit MTU - 3, long write beyond; chunks without response on a fast peer.
            Assert.Equal(writeWithoutResponse ? new[] { 1 } : new[] { 2, 3 }, peer.Procedures.Distinct().OrderBy(p => p));
            // Command 0x05 does not appear in a completed update, unlike the aborted run where it
            // comes last.
            Assert.DoesNotContain((byte)0x05, peer.Commands);
        }

        [Fact]
        public void FailuresAreReportedWithTheStepAndTheDecodedCode()
        {
            // Without the bootloader service, the update ends on that status rather than
            // ACTION_FAILED.
            Callback noService = Program(new Peer { HasService = false }, "tiny.cyacd");
            Assert.Equal(CyBootloaderStatus.BOOTLOADER_SERVICE_NOT_FOUND, noService.Events.Last().NewStatus);

            Callback otherDevice = Program(new Peer { SiliconId = 0x11223344 }, "tiny.cyacd");
            Assert.Equal(CyBootloaderStatus.ACTION_FAILED, otherDevice.Events.Last().NewStatus);
            Assert.Equal("Invalid Device", otherDevice.Events.Last().Error.Message);

            // Native error codes decode to fixed texts.
            Assert.Equal("Communications Read Error", GalnoZaUtils.GetErrorMessage(0x2003));
            Assert.Equal("Bootloader Verify error", GalnoZaUtils.GetErrorMessage(0x4002));
        }

        [Fact]
        public void AbortDuringTransferStopsBeforeTheNextRow()
        {
            var peer = new Peer();
            CyErr abort = null;
            Callback cb = Program(peer, "tiny.cyacd", ota => abort = ota.Abort());

            Assert.True(abort.IsOK);
            Assert.Equal(CyBootloaderStatus.ACTION_ABORTED, cb.Events.Last().NewStatus);
            // The abort is requested while the second row's command is being answered. That row is
            // still stored after the hook returns, and no further row follows.
            Assert.Equal(2, peer.Rows.Count);
            Assert.Equal(0x05, peer.Commands.Last());
        }

        /// <summary>
        /// Keeps only the latest status and signals completion from TearDown.
        /// </summary>
        class HostCallback : GalnoZaCallback
        {
            public readonly ManualResetEvent Completed = new ManualResetEvent(false);
            public CyBootloaderStatusChangedEventArgs Last;

            public override void OnConnectedToBootloaderTarget(IGalnoZaTarget target) { }

            public override void OnStatusChanged(CyBootloaderStatusChangedEventArgs status)
            {
                Last = status;
            }

            // The session calls it after the completed status; it is disposed only then.
            public override void TearDown()
            {
                Completed.Set();
            }
        }

        [Fact]
        public void HostApiUpdatesTheFirmwareOfAStandInPeer()
        {
            BelmeRixStandInDongle standIn = null;
            RensaTorDongleMgr dongleMgr = RensaTorDongleMgr.GetInstance();
            dongleMgr.ChannelImplFactory = (info, settings) =>
                standIn = (BelmeRixStandInDongle)BelmeRixStandInDongleFactory.CreateChannelImpl(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID);
            IRensaTorDongleCommunicator dongle;
            Assert.True(dongleMgr.TryGetRensaTorDongleCommunicator(new CyDongleInfo("STANDIN2"), out dongle).IsOK);
            var peer = new BelmeRixBdAddress(0x00A050AA0002UL, BelmeRixBdAddressType.PUBLIC_ADDRESS);
            var cb = new HostCallback();
            try
            {
                using (GalnoZaHostSession session = GalnoZaHost.CreateBootloaderSession(dongle.BleMgr, cb))
                {
                    // A file that cannot be read fails the call and leaves the session free for the next update.
                    Assert.False(session.UpdateFirmware(new CyUpdateFirmwareInfo(peer, DataFile("missing.cyacd"))).IsOK);
                    Assert.False(session.IsFirmwareUpdateInProgress);

                    Assert.True(session.UpdateFirmware(new CyUpdateFirmwareInfo(peer, DataFile("tiny.cyacd"))).IsOK);
                    // Waits up to 30 seconds for TearDown, which comes after the completed status.
                    Assert.True(cb.Completed.WaitOne(30000));
                }
            }
            finally
            {
                dongleMgr.CloseCommunicator(dongle);
                dongleMgr.ChannelImplFactory = null;
            }

            Assert.Equal(CyBootloaderStatus.ACTION_COMPLETED, cb.Last.NewStatus);
            Dictionary<uint, byte[]> rows = standIn.Peripherals.Single(p => p.Bootloader != null && p.Address.BluetoothDeviceAddress == peer.Address).Bootloader.Rows;
            foreach (var row in FileRows(DataFile("tiny.cyacd")))
                Assert.Equal(row.Value, rows[row.Key]);
        }
    }
}
