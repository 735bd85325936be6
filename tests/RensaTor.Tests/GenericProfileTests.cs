/*
 * Tests the generic profile against an in-process dongle in two ways. Each Session builds a
 * unit-test application bound to one shared window thread, wraps the dongle's channel
 * implementation in a Recorder, and constructs the 4.1 or 4.2 profile on top of that channel. The
 * tests then call the profile's API and poll its state with Wait until the dongle's answers have
 * arrived. The Recorder pairs every request opcode the host sends with the status the dongle
 * returns, which lets the command test check that each registered command produced answered,
 * successful requests. The run classes at the end instead start the whole program once, with a
 * driver plugin that works its screen or automation interface and Records named values, and their
 * fixture tests compare those values with Expect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NorleNo.Common.Base;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using RensaTor.Profiles.GenericProfile.Model;
using RensaTor.Stubs.Dongle;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// The generic profile (008) on the stand-in dongles: the 4.1 variant on device 1, the 4.2
    /// variant on device 2. The profile's communicator comes from 005's factory for the variant's
    /// protocol, as the dongle transport registers it with the transport manager, and talks over
    /// 005's dongle channel to the in-process stand-in.
    /// </summary>
    [Collection("CyApp")]
    public class GenericProfileTests
    {
        /// <summary>
        /// Milliseconds. This is the default bound for Wait and for the event waits. Wait polls
        /// every 50 ms, so 5000 allows up to 100 polls.
        /// </summary>
        const int WAIT = 5000;
        // A command and the requests it starts are answered within this.
        const int STEP_WAIT = WAIT;

        /// <summary>
        /// Hands the wrapped channel to the profile's constructor. Only Channel carries anything:
        /// the names are fixed text, and TargetInfo and the automation proxy are null.
        /// </summary>
        class Target : IBelmeRixTransportTarget
        {
            /// <summary>
            /// The channel given here is the one the Session has already acquired, so the profile
            /// receives a working link.
            /// </summary>
            public Target(IBelmeRixTransportChannel channel) { Channel = channel; }
            public string DisplayName { get { return "stand-in"; } }
            public string Description { get { return "stand-in"; } }
            public IBelmeRixTransportChannel Channel { get; private set; }
            /// <summary>
            /// No target information is offered, so nothing the profile reads from it can come from
            /// real hardware.
            /// </summary>
            public IBelmeRixTargetInfo TargetInfo { get { return null; } }
            /// <summary>
            /// The direct tests use no automation proxy; the whole-program runs below reach
            /// automation through the program instead.
            /// </summary>
            public IBelmeRixAutoBleDevice CreateAutomationProxy() { return null; }
        }

        // The tests drive the profile without its screen: without an application window the
        // screen would be updated from the dongle's threads.
        class Factory4Dot1 : CyneRen4Dot1Factory
        {
            /// <summary>
            /// Builds a new dongle communicator for the ProtocolVersion of the 4.1 variant on each
            /// call.
            /// </summary>
            public override ISolviTra GetCommunicator() { return new SolviTraFactory().CreateDongleCommunicator(ProtocolVersion, true); }
            /// <summary>
            /// Returning no view means the profile builds no screen of its own.
            /// </summary>
            public override RensaTor.ProfileMgr.IBelmeRixProfileView CreateView(CyneRen profile) { return null; }
        }

        /// <summary>
        /// The 4.2 counterpart of Factory4Dot1, with the same communicator choice and the same lack
        /// of a view.
        /// </summary>
        class Factory4Dot2 : CyneRen4Dot2Factory
        {
            /// <summary>
            /// Uses the protocol version of the 4.2 variant, so the 4.2 profile speaks its own
            /// protocol to the 4.2 dongle.
            /// </summary>
            public override ISolviTra GetCommunicator() { return new SolviTraFactory().CreateDongleCommunicator(ProtocolVersion, true); }
            /// <summary>
            /// The profile gets no view here either, so all checks go through the profile's model
            /// and events.
            /// </summary>
            public override RensaTor.ProfileMgr.IBelmeRixProfileView CreateView(CyneRen profile) { return null; }
        }

        /// <summary>Records the messages the message manager shows.</summary>
        class Messages : ICyStsMsgDisp
        {
            /// <summary>
            /// Each entry is "module summary", for example a summary shown by module gpm is stored
            /// as "gpm " followed by the summary. Entries are added from whatever thread shows the
            /// message, so both writers and readers lock the list.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            /// <summary>
            /// Called for each message the unattended message manager displays; nothing is drawn.
            /// </summary>
            public CyStsMsgDisp.CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                lock (Shown) Shown.Add(module + " " + msgSummary);
                // Returns the message's own default answer, so no caller is left waiting for a
                // user's choice.
                return msg.DefaultResult;
            }
            /// <summary>
            /// Plain written messages are dropped: only messages that go through DisplayMsg count
            /// as shown.
            /// </summary>
            public void Write(string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs) { }
            /// <summary>
            /// Lists only itself as a display, so the manager has exactly one place to send
            /// messages.
            /// </summary>
            public IEnumerable<ICyStsMsgDisp> Displays { get { return new ICyStsMsgDisp[] { this }; } }
            public void FocusDisplay() { }
            public void StartAutoScroll() { }
        }

        /// <summary>
        /// Passes the frames between the host and the stand-in, and keeps the opcode of each
        /// request with the status the dongle answered it with.
        /// </summary>
        public class Recorder : IBelmeRixDongleChannelImpl
        {
            /// <summary>
            /// One frame the host sent. Status stays null until a status event naming the same
            /// opcode comes back.
            /// </summary>
            public class Request
            {
                public ushort OpCode;
                public ushort? Status;
                public override string ToString()
                {
                    Type type;
                    // Looks the opcode up in the latest-version mapper. An unknown opcode prints
                    // as four hex digits, for example 0x12 becomes "0012", and an unanswered
                    // request prints with an empty status.
                    BelmeRixRequestInfoMapper.GetRequestInfoMapperForLatestVersion().TryGetTypeFromOpCode(new BelmeRixWord(OpCode), out type);
                    return (type != null ? type.Name : OpCode.ToString("X4")) + " status " + Status;
                }
            }

            /// <summary>
            /// The real channel implementation, the in-process dongle in the Session, to which
            /// every call is forwarded.
            /// </summary>
            private readonly IBelmeRixDongleChannelImpl m_impl;
            /// <summary>
            /// The event opcode of a command-status answer, resolved once in the constructor and
            /// then compared with every incoming frame.
            /// </summary>
            private readonly ushort m_statusOpCode;
            /// <summary>
            /// Requests in the order they were sent. It is shared between the sending thread and
            /// the dongle's receive thread, so all access locks on the list itself.
            /// </summary>
            public readonly List<Request> Requests = new List<Request>();

            public Recorder(IBelmeRixDongleChannelImpl impl)
            {
                m_impl = impl;
                BelmeRixWord opCode;
                var mapper = BelmeRixRequestInfoMapper.GetRequestInfoMapperForLatestVersion();
                // The status event type is mapped to its opcode with the same latest-version
                // mapper that ToString uses for requests.
                mapper.TryGetOpCode(typeof(BelmeRixEvtCmdStatus), out opCode);
                m_statusOpCode = opCode.Value;
                // Subscribes once, in the constructor. Every frame the dongle delivers passes
                // through here before it is raised again, so a request already carries its status
                // by the time the host reacts to the answer.
                impl.OnDataReceived += (s, e) =>
                {
                    // BD A7 | length | event opcode | request opcode | status
                    byte[] d = e.Data;
                    // Little-endian: with d[4] = 0x34 and d[5] = 0x12 the event opcode is 0x1234.
                    // The request opcode and the status that follow are read the same way.
                    ushort evt = (ushort)(d[4] | d[5] << 8);
                    if (evt == m_statusOpCode)
                    {
                        ushort op = (ushort)(d[6] | d[7] << 8);
                        lock (Requests)
                        {
                            // Matches the oldest request with this opcode that has no status yet.
                            // Two outstanding requests with the same opcode therefore take their
                            // statuses in the order they were sent, and a status event with no
                            // open request changes nothing.
                            Request r = Requests.FirstOrDefault(x => x.OpCode == op && x.Status == null);
                            if (r != null) r.Status = (ushort)(d[8] | d[9] << 8);
                        }
                    }
                    // Every frame, status or not, is forwarded with the Recorder as sender.
                    // Copying the handler to a local first means an unsubscribe made between the
                    // null check and the call cannot leave a null to invoke.
                    var handler = OnDataReceived;
                    if (handler != null) handler(this, e);
                };
            }

            /// <summary>
            /// Name, acquisition state, acquire, release and dispose go straight to the wrapped
            /// implementation; only SendData and the receive path add recording.
            /// </summary>
            public string Name { get { return m_impl.Name; } }
            public bool IsAcquired { get { return m_impl.IsAcquired; } }
            /// <summary>
            /// Raised by the constructor's handler for each frame the wrapped implementation
            /// delivers.
            /// </summary>
            public event EventHandler<RensaTor.DongleCommunicator.BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived;
            public CyErr AcquireChannel() { return m_impl.AcquireChannel(); }
            public CyErr UnAcquireChannel() { return m_impl.UnAcquireChannel(); }
            public void Dispose() { m_impl.Dispose(); }

            /// <summary>
            /// Records the request, then sends it. Because the entry exists before the frame
            /// leaves, the answer's status always finds a request to attach to.
            /// </summary>
            public CyErr SendData(BelmeRixDonglePacket packet)
            {
                byte[] frame;
                // The packet is turned into its bytes only to read the opcode; the packet itself
                // is what goes on to the wrapped channel.
                packet.GetBytes(out frame);
                lock (Requests)
                {
                    // The opcode sits little-endian in the frame's third and fourth bytes:
                    // frame[2] = 0x01 and frame[3] = 0x02 give 0x0201.
                    Requests.Add(new Request { OpCode = (ushort)(frame[2] | frame[3] << 8) });
                }
                return m_impl.SendData(packet);
            }

            /// <summary>
            /// Returns a copy of the requests from index mark on, taken under the lock so that
            /// callers can enumerate it while dongle threads keep adding. A mark at or beyond the
            /// count gives an empty list.
            /// </summary>
            public List<Request> Since(int mark)
            {
                lock (Requests) return Requests.Skip(mark).ToList();
            }
        }

        /// <summary>
        /// The application window, with its message loop on one thread for all sessions (Mono's
        /// forms keep to one thread), as in the program.
        /// </summary>
        static readonly Lazy<System.Windows.Forms.Form> s_window = new Lazy<System.Windows.Forms.Form>(() =>
        {
            // Created once, on first use of s_window.Value, and shared by every Session in the
            // process.
            System.Windows.Forms.Form window = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                window = new System.Windows.Forms.Form();
                // Reading Handle creates the window's handle on this thread, so Invoke from other
                // threads works as soon as ready is set, even before Run starts the loop.
                IntPtr handle = window.Handle;
                ready.Set();
                // Runs the message loop with no main form, so it ends only with the process. The
                // thread is a background thread, so it does not keep the test process alive.
                System.Windows.Forms.Application.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            // The first window of the process loads the forms library.
            Assert.True(ready.WaitOne(60000));
            // Returned only after the handle exists. If the thread does not signal within 60
            // seconds, the assertion fails instead.
            return window;
        });

        /// <summary>A profile started on a fresh stand-in dongle, as the host emulator starts it.</summary>
        class Session : IDisposable
        {
            /// <summary>
            /// A unit-test application made for this session and disposed in Dispose.
            /// </summary>
            public readonly CyApp App;
            /// <summary>
            /// The dongle created for this session; tests read its peripherals and connection state
            /// directly.
            /// </summary>
            public readonly BelmeRixStandInDongle StandIn;
            public readonly CyneRen Profile;
            public readonly Messages Messages = new Messages();
            /// <summary>
            /// Set while the channel is constructed; it also serves tests that count the requests
            /// and statuses a command caused.
            /// </summary>
            public readonly Recorder Recorder;
            /// <summary>
            /// Null unless the session was created with a framework; Dispose checks for this before
            /// disposing it.
            /// </summary>
            public JalriDex Framework;
            /// <summary>
            /// Acquired in the constructor and released first in Dispose, which ends the profile's
            /// link.
            /// </summary>
            private readonly IBelmeRixDongleChannel m_channel;
            /// <summary>
            /// The test's context, captured at construction before the constructor clears it, and
            /// put back at the end of Dispose.
            /// </summary>
            private readonly SynchronizationContext m_testContext = SynchronizationContext.Current;

            /// <summary>
            /// With a framework the profile registers its command handlers there, as in the program.
            /// </summary>
            public Session(uint deviceId, bool withFramework = false)
            {
                // The profile runs as on a worker thread of the program: its background workers and
                // controls must not take xunit's context, which waits for their operations to end.
                SynchronizationContext.SetSynchronizationContext(null);
                // All sessions share this temporary directory; CreateDirectory does nothing if it
                // already exists.
                string dir = Path.Combine(Path.GetTempPath(), "RensaTorGenericProfileTests");
                Directory.CreateDirectory(dir);
                // The directory is passed to the unit-test application as its application data
                // path.
                App = CyApp.CreateUnitTestApp(new[] { CyApp.CYCM_APP_DATA_PATH, dir });
                // The profile's dialogs (the connection progress) are made, updated and closed on
                // the application window's thread, as in the program.
                typeof(CyApp).GetProperty("AppForm").GetSetMethod(true).Invoke(App, new object[] { s_window.Value });
                // Messages the profile raises go to the Messages recorder instead of a dialog, so
                // tests can assert on them and nothing blocks.
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { Messages });
                // Device id 1 or 2 selects the 4.1 or 4.2 dongle, as the class comment states.
                // Each session gets its own dongle, so tests do not share state through it.
                StandIn = (BelmeRixStandInDongle)BelmeRixStandInDongleFactory.CreateChannelImpl(deviceId);
                // 005's channel over a channel implementation (the serial one or the stand-in).
                m_channel = (IBelmeRixDongleChannel)Activator.CreateInstance(
                    typeof(ISolviTra).Assembly.GetType("RensaTor.DongleCommunicator.API.RensaTorDongleChannel"), Recorder = new Recorder(StandIn));
                // Fails the test at once if the channel cannot be acquired, before any profile
                // exists.
                Assert.True(m_channel.AcquireChannel().IsOK);
                var target = new Target(m_channel);
                // Runs before the profile is constructed.
                CyneRenUtils.Init();
                // Only the 4.2 device id selects the 4.2 variant; any other id, including 1 in the
                // tests, gets the 4.1 variant.
                Profile = deviceId == BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID
                    ? (CyneRen)new CyneRen4Dot2(new Factory4Dot2(), target)
                    : new CyneRen4Dot1(new Factory4Dot1(), target);
                // The native copy below is needed only when a framework, and with it the main
                // window, is created.
                if (withFramework)
                {
                    // The main window calls the user32 stand-in, which Mono looks for beside
                    // RensaTorFramework.dll; the test runner runs a shadow copy of it.
                    string native = Path.Combine(Path.GetDirectoryName(typeof(JalriDex).Assembly.Location), "libuser32.so");
                    // Copied once into the shadow-copy directory; later sessions find the file
                    // already there and skip the copy.
                    if (!File.Exists(native))
                    {
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libuser32.so"), native);
                    }
                }
                // The framework is created and the profile initialised on the window's thread, so
                // that controls made there belong to the thread running the message loop.
                Ui(() =>
                {
                    // Without a framework, Init receives null.
                    Framework = withFramework ? new JalriDex() : null;
                    Profile.Init(Framework);
                });
            }

            /// <summary>Runs an action on the application window's thread and waits for it.</summary>
            public void Ui(Action action)
            {
                // Control.Invoke blocks until the action has run on the window's thread, and an
                // exception thrown there is rethrown to the caller.
                s_window.Value.Invoke(action);
            }

            /// <summary>
            /// Scans until two devices are listed, stops the scan, waits for the stop to be
            /// reported, and returns peripheral A's entry.
            /// </summary>
            public IBelmeRixDiscoveredDevice Scan()
            {
                var stopped = new ManualResetEvent(false);
                // Subscribed before StartScan so the stop cannot be missed. Any status change seen
                // while no scan is in progress sets the event.
                Profile.ScanStatusChanged += (s, e) => { if (!Profile.IsScanInProgress) stopped.Set(); };
                Profile.StartScan(false);
                // Two is the number of peripherals the dongle advertises, as the run driver's
                // comment describes.
                Assert.True(Wait(() => Profile.DiscoveredDevicesCount >= 2));
                // The stop is then confirmed through the event rather than by polling
                // IsScanInProgress.
                Profile.StopScan(false);
                Assert.True(stopped.WaitOne(WAIT));
                // Peripheral A is matched by address, not by name. First throws if peripheral A
                // was not discovered.
                return Profile.DiscoveredDevices.First(d => d.DeviceBdAddr.Equals(PeripheralA.Address));
            }

            public BelmeRixStandInPeripheral PeripheralA
            {
                // Looked up by name on every access; First throws if the dongle has no peripheral
                // of that name.
                get { return StandIn.Peripherals.First(p => p.Name == "Stand-in Peripheral A"); }
            }

            /// <summary>
            /// The profile must stop sending before the channel goes away, and the channel must
            /// close before the profile is told it is closed.
            /// </summary>
            public void Dispose()
            {
                // The profile first finishes what it started (the device lists it reads at start and
                // after each change): a request sent after the target is gone times out later, in
                // the next session. The target is then released, as the hardware manager releases
                // it: the channel's closing ends the session.
                for (int seen = -1, i = 0; i < 10; i++)
                {
                    // A settle loop. With request counts 12, 15 and 15 it stops on the third read
                    // after two 300 ms sleeps. It reads at most ten times, about three seconds in
                    // all, and never stops on the first read because seen starts at -1.
                    int count;
                    lock (Recorder.Requests) count = Recorder.Requests.Count;
                    if (count == seen) break;
                    seen = count;
                    Thread.Sleep(300);
                }
                // Releasing the channel first and then calling Closed follows the order in which
                // the hardware manager gives the target up.
                m_channel.UnAcquireChannel();
                Profile.Closed();
                if (Framework != null)
                {
                    // Disposed on the window's thread, where the constructor created it.
                    Ui(Framework.Dispose);
                }
                // The application is disposed after the profile and the framework.
                App.Dispose();
                // Restored last, after everything that might post to a context has been shut down.
                SynchronizationContext.SetSynchronizationContext(m_testContext);
            }
        }

        /// <summary>The texts of a formatted advertising data item, depth first.</summary>
        static IEnumerable<string> Lines(CyTree<BelmeRixAutoFormattedAdvDataItem> node)
        {
            // Pre-order: a node's text comes before the texts of its children, and each child's
            // subtree is listed in full before the next child.
            yield return node.Data.Description + " " + node.Data.Value;
            for (int i = 0; i < node.ChildCount; i++)
            {
                // The recursion is lazy, so each line is produced only when the caller reads it.
                foreach (string line in Lines(node.getChild(i)))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Polls every 50 ms up to ms / 50 times, then returns one last check of the condition.
        /// With ms = 5000 that is at most 100 sleeps. With ms below 50 it makes a single check and
        /// never sleeps.
        /// </summary>
        static bool Wait(Func<bool> condition, int ms = WAIT)
        {
            // The loop exits as soon as the condition holds, so a fast answer costs no more than
            // one poll.
            for (int i = 0; i < ms / 50 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            // The final call decides the result, so a condition that becomes true during the last
            // sleep still counts.
            return condition();
        }

        /// <summary>
        /// Runs once with the 4.1 dongle and once with the 4.2 dongle.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void ScanFillsTheDiscoveredDevicesWithTheirParsedAdvertisingData(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                // Scan has already asserted the stop event, so the check below also confirms the
                // profile's own flag.
                IBelmeRixDiscoveredDevice device = session.Scan();

                Assert.False(session.Profile.IsScanInProgress);
                // Items from both the advertisement and the scan response are flattened into one
                // list of display lines.
                List<string> shown = device.AdvertisementData.AdvertisementDataItems.Concat(device.ScanResponseData.AdvertisementDataItems)
                    .SelectMany(i => Lines(i.FormattedData.Head)).ToList();
                Assert.Contains("LE General Discoverable Mode ON", shown);
                Assert.Contains(shown, l => l.StartsWith("Battery Service"));
                Assert.Contains(shown, l => l.StartsWith("Data Type = Complete Local Name"));
                // The display name shown for the device must be the peripheral's advertised name.
                Assert.Equal(session.PeripheralA.Name, CyneRenUtils.GetDiscoveredDeviceDisplayName(device));
            }
        }

        /// <summary>
        /// A connection is opened and closed on each variant, each confirmed by the profile's
        /// events.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void ConnectAndTerminateAConnection(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                IBelmeRixDiscoveredDevice device = session.Scan();
                var established = new ManualResetEvent(false);
                var terminated = new ManualResetEvent(false);
                profile.ConnectionEstablished += (s, e) => established.Set();
                profile.ConnectionTerminated += (s, e) => terminated.Set();

                // The command carries peripheral A's address as discovered by the scan.
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(device.DeviceBdAddr), true);
                Assert.True(established.WaitOne(WAIT), "established");
                // Both the event and the profile's own connection state must agree.
                Assert.True(profile.IsDeviceConnected(device), "connected");
                // The peer object supplies the connection handle the terminate command needs.
                BelmeRixConnectedPeerDevice peer = profile.GetConnectedPeerDevice(device);

                // The connection is ended by its handle, as the disconnect command addresses it.
                profile.TerminateConnection(new BelmeRixCmdTerminateConnection(new BelmeRixWord(peer.PeerDeviceInfo.ConnectionHandle)), false);
                Assert.True(terminated.WaitOne(WAIT), "terminated");
                // After termination no connection may remain counted as active.
                Assert.Equal(0, profile.ActiveConnectionCount);
            }
        }

        /// <summary>
        /// Cancelling a connection attempt must raise ConnectionCancelled and leave neither a
        /// pending nor an active connection.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void CancelAPendingConnection(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                var cancelled = new ManualResetEvent(false);
                profile.ConnectionCancelled += (s, e) => cancelled.Set();

                // A device out of range: the connection stays pending until it is cancelled.
                var away = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x001122334455UL);
                // No peripheral of the dongle has this address, so the attempt cannot complete on
                // its own.
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(away), false);
                // Checked right after the call, so the profile must mark the attempt before any
                // answer arrives.
                Assert.True(profile.IsConnectionInProgress);
                // The user cancels an attempt the dongle has taken: requests go out by priority,
                // so a cancel issued while the profile's start-up requests still hold the connect
                // request in the host's queue would reach the dongle first, with nothing to cancel.
                Assert.True(Wait(() => session.StandIn.IsConnecting));
                profile.CancelConnection(new BelmeRixCmdCancelConnection(away), false);
                Assert.True(cancelled.WaitOne(WAIT));
                // Both flags are checked after the cancel event, so the profile must have finished
                // its cleanup when it raises the event.
                Assert.False(profile.IsConnectionInProgress);
                Assert.Equal(0, profile.ActiveConnectionCount);
            }
        }

        /// <summary>
        /// Adds two addresses to the whitelist, removes one, then clears the list, waiting each
        /// time for the profile's device list to reflect the dongle.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void WhitelistAddRemoveAndClear(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                BelmeRixBdAddr a = session.PeripheralA.Address;
                var other = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x001122334455UL);
                // An entry counts only if its DeviceList flags include the whitelist bit; the
                // master device list also holds entries for other lists.
                Func<BelmeRixBdAddr, bool> listed = addr => profile.MasterWhitelistItems.Any(i => i.PeerDeviceBdAddr.Equals(addr)
                    && (i.DeviceList & BelmeRixAutoDeviceListType.WHITELIST) != 0);

                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(a), false);
                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(other), false);
                // Both adds are sent before waiting, so the dongle must handle them back to back.
                Assert.True(Wait(() => listed(a) && listed(other)));

                profile.RemoveFromMasterWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(other), false);
                Assert.True(Wait(() => !listed(other)));
                // Checked once, right after the wait, since a removal of one entry must leave the
                // other in place.
                Assert.True(listed(a));

                profile.ClearMasterWhitelist(false);
                // Clearing takes no address; the remaining entry must disappear.
                Assert.True(Wait(() => !listed(a)));
            }
        }

        /// <summary>
        /// The resolving list exists only on the 4.2 variant, hence the cast and the fixed device
        /// id.
        /// </summary>
        [Fact]
        public void ResolvingListAddAndClearOnTheBle42Dongle()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                var profile = (CyneRen4Dot2)session.Profile;
                // Both keys are 16 zero bytes; the entry is keyed by peripheral A's address.
                profile.AddDeviceToResolvingList(new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(new byte[16]),
                    new BelmeRixData<byte>(new byte[16]), session.PeripheralA.Address), false);
                Assert.True(Wait(() => !profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));

                profile.ClearResolvingList(false);
                Assert.True(Wait(() => profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));
            }
        }

        /// <summary>
        /// The removal is sent right after a refresh request without waiting for the refresh, so
        /// the two requests are in flight together.
        /// </summary>
        [Fact]
        public void ADeviceRemovedFromTheResolvingListAfterARefreshLeavesTheHostView()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                var profile = (CyneRen4Dot2)session.Profile;
                BelmeRixBdAddr a = session.PeripheralA.Address;
                profile.AddDeviceToResolvingList(new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(new byte[16]),
                    new BelmeRixData<byte>(new byte[16]), a), false);
                // The add must reach the list before the refresh, or the removal would find
                // nothing to remove.
                Assert.True(Wait(() => !profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));

                profile.MasterDeviceList.RefreshResolvingList(false);
                profile.RemoveDeviceFromResolvingList(new BelmeRixCmdRemoveDeviceFromResolvingList(a), false);
                // Passes only if the entry ends up gone from the host's view after both answers.
                Assert.True(Wait(() => profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));
            }
        }

        /// <summary>
        /// The scan interval is followed through set, apply and restore on each variant.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void MasterSettingsApplyToTheDongleAndRestoreToTheirDefaults(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                // Gathers every configuration page of every provider in every group into one list.
                List<BelmeRixConfigPage> pages = profile.ConfigProviderGroups.SelectMany(g => g)
                    .SelectMany(p => ((CyneRenConfigProvider)p.Value).ConfigPages).Select(p => p.Value).ToList();
                // A page without properties would show an empty grid, so each page must have at
                // least one.
                Assert.All(pages, p => Assert.NotEmpty(p.Page.Properties));
                // Single requires exactly one page named Scan, compared case-insensitively.
                BelmeRixConfigPage scan = pages.Single(p => p.Page.InsensitiveName == "Scan");
                // 0x10 is the value the profile holds once its start-up settings have been read
                // back.
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x10));

                // SetPropertyValue returns whether the property accepted the value; the assertion
                // checks that it did.
                Assert.True(scan.Page.SetPropertyValue("Scan Interval", (ushort)0x40));
                profile.ApplyProfileConfigSettings(false);
                // The new value is read back from the profile's settings after the apply.
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x40));

                // Restoring changes only the page; a second apply is needed before the dongle gets
                // the default again.
                profile.RestoreProfileConfigDefaults("Scan");
                profile.ApplyProfileConfigSettings(false);
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x10));
            }
        }

        /// <summary>
        /// Checks every property whose converter offers a fixed list of values, as a drop-down in
        /// the property grid would show it.
        /// </summary>
        [Fact]
        public void EachMasterSettingsDropDownOffersEachValueOnceWithItsText()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                // The lists of the settings pages, as the property grid asks for them.
                List<List<string>> lists = session.Profile.ConfigProviderGroups.SelectMany(g => g).SelectMany(p => ((CyneRenConfigProvider)p.Value).ConfigPages)
                    .SelectMany(p => p.Value.Page.Properties.Cast<CyPropDescriptor>()).Select(pd => new { pd.Converter, Context = new CyTypeDescriptorContext(pd) })
                    .Where(x => x.Converter.GetStandardValuesSupported(x.Context))
                    .Select(x => x.Converter.GetStandardValues(x.Context).Cast<object>().Select(v => x.Converter.ConvertToString(x.Context, v)).ToList()).ToList();
                // Guards against a query that finds no drop-downs at all, which would make the
                // next check pass trivially.
                Assert.NotEmpty(lists);
                // Each list must have no repeated text and no empty text. On failure, the message
                // shows the whole list joined with " | ".
                Assert.All(lists, l => Assert.True(l.Distinct().Count() == l.Count && l.All(t => !string.IsNullOrEmpty(t)), string.Join(" | ", l)));
            }
        }

        /// <summary>
        /// A pairing with peripheral A must end with a SUCCESS status both in the event and on the
        /// peer object.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void PairingBondsWithTheConnectedPeer(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                IBelmeRixDiscoveredDevice device = session.Scan();
                var bonded = new ManualResetEvent(false);
                // Overwritten by each status event; the value checked is the one from the event
                // that set bonded.
                BelmeRixPairingStatus status = BelmeRixPairingStatus.NONE;
                profile.BondingStatusChanged += (s, e) => { status = e.BondingStatus; bonded.Set(); };
                // Without input or output on this side the pairing needs no passkey.
                profile.SetDeviceIoCapabilities(new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)BelmeRixAutoDeviceIoCapabilities.NO_INPUT_AND_NO_OUTPUT)), false);
                var established = new ManualResetEvent(false);
                profile.ConnectionEstablished += (s, e) => established.Set();
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(device.DeviceBdAddr), true);
                Assert.True(established.WaitOne(WAIT), "established");
                BelmeRixConnectedPeerDevice peer = profile.GetConnectedPeerDevice(device);

                // The pairing is started by connection handle, taken from the connected peer.
                profile.InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(peer.PeerDeviceInfo.ConnectionHandle)), false);
                Assert.True(bonded.WaitOne(WAIT));
                Assert.Equal(BelmeRixPairingStatus.SUCCESS, status);
                // The peer object must hold the same result as the event, so the profile updates
                // both.
                Assert.Equal(BelmeRixPairingStatus.SUCCESS, peer.PairingStatus);
            }
        }

        /// <summary>The link takes data whenever the channel has credit.</summary>
        class ReadyLink : BelmeRixL2CapChannel.ICommunicatorTransmitStatus
        {
            /// <summary>
            /// Always true, so sending depends only on the channel's credit.
            /// </summary>
            public bool ReadyForTransmit { get { return true; } }
        }

        /// <summary>
        /// A transfer waiting for credit must be stoppable, reported cancelled once, and the same
        /// channel must be able to start another transfer afterwards.
        /// </summary>
        [Fact]
        public void AStoppedL2CapTransferIsReportedCancelledAndTheChannelSendsAgain()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                CyneRen profile = session.Profile;
                IBelmeRixDiscoveredDevice device = session.Scan();
                var established = new ManualResetEvent(false);
                profile.ConnectionEstablished += (s, e) => established.Set();
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(device.DeviceBdAddr), true);
                Assert.True(established.WaitOne(WAIT), "established");
                IBelmeRixConnectedPeerDeviceInfo peer = profile.GetConnectedPeerDevice(device).PeerDeviceInfo;
                // A channel without credit yet: the transfer waits for credit until the user stops it.
                var channel = new BelmeRixL2CapChannel(this, new BelmeRixL2CAPChannelInfo(0x0040, null, 0x0080, 23, 23, 23, 23, 0, 0), null,
                    profile.Communicator, new ReadyLink(), peer);
                // Events can arrive on other threads, so the list is locked when added to and when
                // read.
                var events = new List<BelmeRixL2CapEvent.EventType>();
                channel.L2CapChannelEvent += (s, e) => { lock (events) events.Add(e.Event); };
                // The payload is three bytes, addressed to the connection handle and to the same
                // channel identifier the channel was built with.
                var data = new BelmeRixCmdCbfcSendData(new BelmeRixWord(peer.ConnectionHandle), new BelmeRixWord(0x0040), new BelmeRixData<ushort>(new byte[] { 1, 2, 3 }));

                channel.TransmitDataToPeerDevice(data, false);
                // The transfer must be shown as in progress before it is stopped, so the cancel
                // acts on a running transfer.
                Assert.True(Wait(() => channel.ChannelStatus == BelmeRixL2CapChannelStatus.TRANSMITTING_DATA));
                Assert.True(channel.CancelTxInProgress());
                Assert.True(Wait(() => channel.ChannelStatus == BelmeRixL2CapChannelStatus.DATA_TRANSMISSION_CANCELLED), channel.ChannelStatus.ToString());
                // Exactly one event, and it must be the cancellation.
                lock (events) Assert.Equal(BelmeRixL2CapEvent.EventType.DATA_TRANSMISSION_CANCELLED, Assert.Single(events));

                // The same data is sent again on the same channel, which must start transmitting
                // as before.
                channel.TransmitDataToPeerDevice(data, false);
                Assert.True(Wait(() => channel.ChannelStatus == BelmeRixL2CapChannelStatus.TRANSMITTING_DATA));
                Assert.True(channel.CancelTxInProgress());
                // The second transfer is stopped before the channel is disposed, so no transfer
                // outlives the test.
                channel.Dispose();
            }
        }

        /// <summary>
        /// A command the dongle rejects must reach the message display.
        /// </summary>
        [Fact]
        public void ADongleErrorReachesTheUserAsAGpmMessage()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                // No connection has this handle.
                session.Profile.TerminateConnection(new BelmeRixCmdTerminateConnection(new BelmeRixWord(0x0042)), false);
                // The dongle's error must appear as a message from module gpm.
                Assert.True(Wait(() => { lock (session.Messages.Shown) return session.Messages.Shown.Any(m => m.StartsWith("gpm ")); }));
            }
        }

        /// <summary>
        /// The whole program runs with dongle 3; each expectation compares a value the driver
        /// recorded.
        /// </summary>
        [Fact]
        public void TheRdkVariantIsLoadedForStandIn3AndScansConnectsAndReadsThroughSolviTraV1_0()
        {
            // The run starts the program in its constructor and is disposed at the end of the
            // using block.
            using (var run = new RdkRun())
            {
                run.Expect("profile", "CyneRen4Dot1Rdk");
                run.Expect("communicator", "SolviTra_V1_0");
                run.Expect("connect", "OK");
                run.Expect("read", "OK");
                // The bytes read from characteristic 0xFFF1, formatted by the driver as
                // colon-separated hex.
                run.Expect("value", "01:02:03:04");
            }
        }

        /// <summary>One raise of a command, with the data its menu, button or page gives it.</summary>
        class Step
        {
            /// <summary>
            /// The command raised through the framework, exactly as a menu click would raise it.
            /// </summary>
            public BelmeRixCommandID Command;
            /// <summary>
            /// Evaluated only when the step runs, so values such as the connection handle come from
            /// the steps before it. Defaults to no data.
            /// </summary>
            public Func<object> Data = () => null;
            /// <summary>What the step waits for after the dongle has answered.</summary>
            public Func<bool> Done = () => true;
        }

        /// <summary>
        /// Raises each registered command through the framework and requires every one to send
        /// requests that the dongle answers with status 0, without any message being shown.
        /// </summary>
        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void EveryRegisteredCommandRunsThroughItsHandlerOnTheDongle(uint deviceId)
        {
            // Created with a framework, since the command handlers are registered there.
            using (var session = new Session(deviceId, true))
            {
                CyneRen profile = session.Profile;
                bool ble42 = deviceId == BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID;
                BelmeRixBdAddr a = session.PeripheralA.Address;
                var away = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x001122334455UL);
                // Reads the active connection each time it is called; it is valid only between the
                // connect step and the terminate step.
                Func<BelmeRixWord> connection = () => new BelmeRixWord(profile.ActiveConnection.PeerDeviceInfo.ConnectionHandle);
                // The device handle is derived from the active connection's handle.
                Func<BelmeRixByte> device = () => new BelmeRixByte(MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(profile.ActiveConnection.PeerDeviceInfo.ConnectionHandle));
                // n bytes counting up from 1: bytes(3) gives 01 02 03.
                Func<byte, BelmeRixData<byte>> bytes = n => new BelmeRixData<byte>(Enumerable.Range(1, n).Select(i => (byte)i).ToArray());
                // A shortcut for the Done conditions on the white and resolving lists.
                Func<BelmeRixAutoDeviceListType, bool> listEmpty = list => profile.MasterDeviceList.IsDeviceListEmpty(list);

                // Order matters. PSMs are registered before they are unregistered, the connection
                // to peripheral A comes before the commands that use connection() or device(), and
                // pairing follows the change of IO capabilities.
                var steps = new List<Step>
                {
                    new Step { Command = CyneRenCommands.GetConnectionParameters },
                    new Step { Command = CyneRenCommands.SetConnectionParameters, Data = () => new BelmeRixCmdSetConnectionParameters(new BelmeRixWord(0x0060), new BelmeRixWord(0x0030),
                        new BelmeRixByte(0), new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0), new BelmeRixByte(0), new BelmeRixWord(0x0008), new BelmeRixWord(0x0030),
                        new BelmeRixWord(0), new BelmeRixWord(0x01F4), new BelmeRixWord(0), new BelmeRixWord(0)) },
                    new Step { Command = CyneRenCommands.GetScanParameters },
                    new Step { Command = CyneRenCommands.SetScanParameters, Data = () => new BelmeRixCmdSetScanParameters(new BelmeRixByte(0), new BelmeRixByte(1), new BelmeRixWord(0x0020),
                        new BelmeRixWord(0x0020), new BelmeRixByte(0), new BelmeRixByte(0), new BelmeRixWord(0), new BelmeRixByte(0)) },
                    new Step { Command = CyneRenCommands.GetDeviceIoCapabilities },
                    // Without input or output on this side the pairing below needs no passkey.
                    new Step { Command = CyneRenCommands.SetDeviceIoCapabilities, Data = () => new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)BelmeRixAutoDeviceIoCapabilities.NO_INPUT_AND_NO_OUTPUT)) },
                    new Step { Command = CyneRenCommands.GetLocalDeviceSecurity },
                    new Step { Command = CyneRenCommands.SetLocalDeviceSecurity, Data = () => ble42
                        ? new BelmeRixCmdSetLocalDeviceSecurity(new BelmeRixByte(1), new BelmeRixByte(1), new BelmeRixByte(16), new BelmeRixByte(0), new BelmeRixByte(0), new BelmeRixByte(0))
                        : new BelmeRixCmdSetLocalDeviceSecurity(new BelmeRixByte(1), new BelmeRixByte(1), new BelmeRixByte(16), new BelmeRixByte(0)) },
                    new Step { Command = CyneRenCommands.GetLocalBdAddr, Data = () => new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte(0)) },
                    new Step { Command = CyneRenCommands.SetLocalBdAddr, Data = () => new BelmeRixCmdSetLocalBDAddr(new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x00A050123456UL)) },
                    // As the Device Address settings raise it when the random address type changes.
                    new Step { Command = CyneRenCommands.GenerateBdAddr, Data = () => new BelmeRixCmdGenerateBdAddr(new BelmeRixByte((byte)BelmeRixAutoLocalBdAddrType.RANDOM_RESOLVABLE_PRIVATE),
                        new BelmeRixData<byte>(profile.MasterGapSettings.SecurityKeyInfo.IRK)) },
                    new Step { Command = CyneRenCommands.GenerateSecurityKeys, Data = () => new BelmeRixCmdGenerateKeys(new BelmeRixByte(0x07)) },
                    new Step { Command = CyneRenCommands.SetHostChannelClassification, Data = () => new BelmeRixCmdSetHostChannelClassification(new BelmeRixData<byte>(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x1F })) },
                    new Step { Command = CyneRenCommands.GetTxPower, Data = () => new BelmeRixCmdGetTxPower(new BelmeRixByte(0)) },
                    new Step { Command = CyneRenCommands.SetTxPower, Data = () => new BelmeRixCmdSetTxPower(new BelmeRixByte(0), new BelmeRixByte(2)) },
                    new Step { Command = CyneRenCommands.ManagePSMs, Data = () => new BelmeRixCmdRegisterPsm(new BelmeRixWord(0x0080), new BelmeRixWord(1)) },
                    new Step { Command = CyneRenCommands.RegisterPSM, Data = () => new BelmeRixCmdRegisterPsm(new BelmeRixWord(0x0081), new BelmeRixWord(1)),
                        Done = () => profile.RegisteredPSMs.Count() == 2 },
                    new Step { Command = CyneRenCommands.UnregisterPSM, Data = () => new BelmeRixCmdUnregisterPsm(new BelmeRixWord(0x0081)),
                        Done = () => profile.RegisteredPSMs.Count() == 1 },
                    new Step { Command = CyneRenCommands.UnregisterAllPSMs, Done = () => !profile.RegisteredPSMs.Any() },
                    new Step { Command = CyneRenCommands.GetWhiteList },
                    new Step { Command = CyneRenCommands.AddDeviceToWhiteList, Data = () => new BelmeRixCmdAddDeviceToWhiteList(away),
                        Done = () => !listEmpty(BelmeRixAutoDeviceListType.WHITELIST) },
                    new Step { Command = CyneRenCommands.RemoveDeviceFromWhiteList, Data = () => new BelmeRixCmdRemoveDeviceFromWhiteList(away),
                        Done = () => listEmpty(BelmeRixAutoDeviceListType.WHITELIST) },
                    new Step { Command = CyneRenCommands.ClearWhiteList },
                    new Step { Command = CyneRenCommands.StartScan, Done = () => profile.DiscoveredDevicesCount >= 2 },
                    new Step { Command = CyneRenCommands.StopScan, Done = () => !profile.IsScanInProgress },
                    new Step { Command = CyneRenCommands.EstablishConnection, Data = () => new BelmeRixCmdEstablishConnection(a), Done = () => profile.ActiveConnection != null },
                    new Step { Command = CyneRenCommands.GetRssi, Data = () => new BelmeRixCmdGetRssi() },
                    new Step { Command = CyneRenCommands.ExchangeGattMtu, Data = () => new BelmeRixCmdExchangeGattMtuSize(connection(), new BelmeRixWord(100)) },
                    new Step { Command = CyneRenCommands.InitiatePairingRequest, Data = () => new BelmeRixCmdInitiatePairingRequest(connection()),
                        Done = () => profile.ActiveConnection.PairingStatus == BelmeRixPairingStatus.SUCCESS },
                    new Step { Command = CyneRenCommands.GetPeerDeviceSecurityKeys, Data = () => new BelmeRixCmdGetPeerDeviceSecurityKeys(device()) },
                    new Step { Command = CyneRenCommands.SetOOBData, Data = () => new BelmeRixCmdSetOOBData(connection(), new BelmeRixByte(1), bytes(16), bytes(16)) },
                };
                // Peer queries that exist only on the 4.2 variant, run while the connection is
                // still up.
                if (ble42)
                {
                    steps.AddRange(new[]
                    {
                        new Step { Command = CyneRenCommands.GetPeerDeviceBdAddr, Data = () => new BelmeRixCmdGetPeerBDAddr(device()) },
                        new Step { Command = CyneRenCommands.GetPeerDeviceHandle, Data = () => new BelmeRixCmdGetPeerDeviceHandle(a) },
                        new Step { Command = CyneRenCommands.GetPeerDeviceSecurity, Data = () => new BelmeRixCmdGetPeerDeviceSecurity(device()) },
                    });
                }
                // Ends the connection, then starts an attempt at an address nobody answers so that
                // the cancel has something pending to stop.
                steps.AddRange(new[]
                {
                    new Step { Command = CyneRenCommands.TerminateConnection, Data = () => new BelmeRixCmdTerminateConnection(connection()), Done = () => profile.ActiveConnection == null },
                    new Step { Command = CyneRenCommands.EstablishConnection, Data = () => new BelmeRixCmdEstablishConnection(away), Done = () => session.StandIn.IsConnecting },
                    new Step { Command = CyneRenCommands.CancelConnection, Data = () => new BelmeRixCmdCancelConnection(away), Done = () => !profile.IsConnectionInProgress },
                });
                // List and data-length commands registered only by the 4.2 variant.
                if (ble42)
                {
                    steps.AddRange(new[]
                    {
                        new Step { Command = CyneRenCommands.GetResolvingList },
                        new Step { Command = CyneRenCommands.AddToResolvingList, Data = () => new BelmeRixCmdAddDeviceToResolvingList(bytes(16), bytes(16), a),
                            Done = () => !listEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST) },
                        new Step { Command = CyneRenCommands.RemoveFromResolvingList, Data = () => new BelmeRixCmdRemoveDeviceFromResolvingList(a),
                            Done = () => listEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST) },
                        new Step { Command = CyneRenCommands.ClearResolvingList },
                        new Step { Command = CyneRenCommands.GetDefaultDataLength },
                        new Step { Command = CyneRenCommands.SetDefaultDataLength, Data = () => new BelmeRixCmdSetDefaultDataLength(new BelmeRixWord(200), new BelmeRixWord(1712)) },
                        new Step { Command = CyneRenCommands.AddressResolutionControl, Data = () => new BelmeRixCmdAddressResolutionControl(new BelmeRixByte(1)) },
                        new Step { Command = CyneRenCommands.SetRpaTimeoutInterval, Data = () => new BelmeRixCmdSetResolvableAddressTimeout(new BelmeRixWord(900)) },
                        new Step { Command = CyneRenCommands.GenerateSecureConnectionECDHKeys },
                        new Step { Command = CyneRenCommands.GenerateSecureConnectionOOBData, Data = () => new BelmeRixCmdGenerateSecuredConnectionOobData(bytes(16)) },
                    });
                }

                // Every command the variant registers is run, except those that talk to the user
                // only: the master settings dialog (its Apply is tested above) and the abort of a
                // running firmware update.
                var handler = (IBelmeRixCommandTarget)typeof(CyneRen).GetField("m_commandHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(profile);
                // All static BelmeRixCommandID fields of CyneRenCommands that this variant's
                // handler accepts, except the two that only talk to the user.
                var registered = typeof(CyneRenCommands).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(BelmeRixCommandID)).Select(f => (BelmeRixCommandID)f.GetValue(null)).Where(handler.IsValid)
                    .Except(new[] { CyneRenCommands.ConfigureMasterSettings, CyneRenCommands.PerformBootload });
                // Except is set-based. Any accepted command without a step fails here, and the
                // failure names it.
                Assert.Empty(registered.Except(steps.Select(st => st.Command)).Select(c => c.Name));

                // The start-up requests are answered first.
                Wait(() => session.Recorder.Since(0).All(r => r.Status != null));
                // Collected rather than asserted one by one, so a single run reports every failing
                // command.
                var failures = new List<string>();
                foreach (Step step in steps)
                {
                    // Marks where this step's requests and messages begin, so later checks see
                    // only what this command caused.
                    int mark = session.Recorder.Requests.Count;
                    int shown = session.Messages.Shown.Count;
                    var e = new BelmeRixCommandClickedEventArgs(step.Command, step.Data());
                    // Raised on the window's thread, as a menu click would be, with this test as
                    // sender.
                    session.Ui(() => session.Framework.RaiseCommand(step.Command, this, e));
                    // Succeeds only when at least one new request exists, every new request has a
                    // status, and the step's own condition holds, all within STEP_WAIT.
                    bool answered = Wait(() => session.Recorder.Since(mark).Count > 0 && session.Recorder.Since(mark).All(r => r.Status != null) && step.Done(), STEP_WAIT);
                    List<Recorder.Request> requests = session.Recorder.Since(mark);
                    List<string> messages;
                    lock (session.Messages.Shown) messages = session.Messages.Shown.Skip(shown).ToList();
                    // A step fails if no handler took the command, if it sent nothing, if it did
                    // not finish in time, if any answer's status was nonzero, or if a message was
                    // shown.
                    if (!e.Handled || requests.Count == 0 || !answered || requests.Any(r => r.Status != 0) || messages.Count > 0)
                    {
                        failures.Add(step.Command.Name + ": handled " + e.Handled + ", done " + answered + ", requests [" + string.Join(", ", requests) + "], messages [" + string.Join(", ", messages) + "]");
                    }
                }
                // One assertion at the end, with one line per failed step.
                Assert.True(failures.Count == 0, string.Join("\n", failures));
            }
        }
    }

    /// <summary>
    /// The program on stand-in dongle 3 (BLE 4.1, firmware 1.0): the user picks STANDIN3 at start;
    /// the driver scans, connects to peripheral A and reads its characteristic 0xFFF1 through the
    /// host emulator's automation interface.
    /// </summary>
    public class RdkRun : ProgramRun
    {
        /// <summary>
        /// Runs the program once, in the constructor; each new instance starts a fresh run.
        /// </summary>
        public RdkRun() : base("rdk", typeof(RdkTestDriverPlugin)) { Run(); }
    }

    public class RdkTestDriverPlugin : ProgramDriverPlugin
    {
        /// <summary>
        /// A fixed id, a name and a description identify the plugin to the program.
        /// </summary>
        public RdkTestDriverPlugin() : base("{3C6E1A52-7B8D-4E2F-9A14-5D0C8B7E6F31}", "RdkDriver", "Rdk variant driver plugin") { }

        /// <summary>
        /// Runs on the driver's own thread; the program stays responsive while it waits.
        /// </summary>
        protected override void Drive()
        {
            // The automation interface is taken before the target is picked, so it is ready when
            // the profile appears.
            IBelmeRixAutoHostEmulator he = HostEmulatorAutomation();
            PickTarget("STANDIN3");
            IBelmeRixAutoProfile profile = null;
            // The profile is loaded only after the target is chosen, so this waits up to 20
            // seconds.
            WaitFor(() => (profile = he.ProfileMgr.SelectedProfile) != null, 20000);
            // The same profile seen from the profile manager, used to record its class name.
            object selected = RensaTor.ProfileMgr.BelmeRixHostProfileMgrPlugin.GetAppPlugin().HostProfileMgr.SelectedProfile;
            Record("profile", selected.GetType().Name);
            // The class of the communicator held inside the profile's Communicator, reached by
            // field name.
            Record("communicator", Get(Get(selected, "Communicator"), "m_communicator").GetType().Name);
            IBelmeRixAutoGenericGapCentralGattClientProfile gp = profile.AsGenericGapCentralGattClientProfile;
            Check(gp.StartScan(), "scan");
            IBelmeRixAutoPeerBleDevice peer = null;
            // The scan is checked by the peripheral's advertised name.
            WaitFor(() => (peer = gp.PeerBleDevices.FirstOrDefault(d => d.DeviceName == "Stand-in Peripheral A")) != null, 10000);
            gp.StopScan();
            IBelmeRixAutoConnectedBleDevice connected;
            // Check records the call's outcome under its key, for example "connect".
            Check(gp.EstablishConnectionWithPeerBleDevice(new BelmeRixEstablishConnectionInfo(peer), out connected), "connect");
            IBelmeRixAutoPeerBleDeviceAttrViewer viewer = connected.Display.AsIBelmeRixAutoConnectedPeerDeviceGenericDisplay.AttributeViewer;
            IEnumerable<IBelmeRixAutoBlePrimaryService> services;
            Check(viewer.DiscoverAllAttributes(out services), "discover");
            // The first characteristic value with a valid 16-bit UUID of 0xFFF1; First throws if
            // no discovered service has one.
            IBelmeRixAutoBleCharacteristicValue value = services.SelectMany(sv => sv.Characteristics).Select(c => c.CharacteristicValue)
                .First(v => v.UUID.IsUUID16Valid && v.UUID.UUID16 == 0xFFF1);
            Check(viewer.ReadAttributeValue(value), "read");
            // Bytes {1, 2, 3, 4} give "01:02:03:04".
            Record("value", string.Join(":", value.Value.Select(b => b.ToString("X2"))));
        }
    }
}

namespace RensaTor.Tests
{
    using System.Collections;
    using System.Windows.Forms;
    using RensaTor.GUI.Controls;
    using RensaTor.Profiles.GenericProfile.GUI;

    /// <summary>
    /// Runs rensator.exe once on the stand-in BLE 4.2 dongle with the driver below, which works the
    /// generic profile's screen as a user does: the master settings dialog, a pairing and the
    /// device list, and the end of a connection while the peer's tab holds the focus.
    /// </summary>
    public class GenericProfileRun : ProgramRun
    {
        /// <summary>
        /// The program runs once, in the constructor; all four tests below read the same recorded
        /// values.
        /// </summary>
        public GenericProfileRun()
            : base("generic", typeof(GenericProfileTestDriverPlugin))
        {
            Run();
        }
    }

    /// <summary>
    /// IClassFixture makes xunit create one GenericProfileRun and share it among all tests of this
    /// class.
    /// </summary>
    public class GenericProfileRunTests : IClassFixture<GenericProfileRun>
    {
        private readonly GenericProfileRun m_run;

        public GenericProfileRunTests(GenericProfileRun run)
        {
            m_run = run;
        }

        [Fact]
        public void MasterSettingsChangedInTheDialogReachTheDongleAfterOk()
        {
            // Scan interval, scan window and scan type as a number; then maximum connection
            // interval and supervision timeout.
            m_run.Expect("settings.scan", "160 80 0");
            m_run.Expect("settings.connection", "40 200");
        }

        [Fact]
        public void AMasterSettingClosedWithCloseIsNotSentNorShownAgain()
        {
            // The dialog reopened after Close shows 160, not the 480 that was discarded, and the
            // dongle keeps 160.
            m_run.Expect("settings.reopenedScanInterval", "160");
            m_run.Expect("settings.scanAfterClose", "160");
        }

        [Fact]
        public void ABondedPeerShowsItsIdentityAndCanBeAddedToTheResolvingList()
        {
            // A public address is its own identity.
            m_run.Expect("devices.peerId", m_run.Value("devices.address"));
            // The menu item for adding the selected device to the resolving list must be enabled
            // for a bonded peer.
            m_run.Expect("devices.addSelectedToResolvingList", "True");
            // Whether the resolving list gained an entry after the dialog's OK.
            m_run.Expect("devices.resolvingList", "True");
        }

        [Fact]
        public void EndingAConnectionWhileThePeersTabHoldsTheFocusClosesTheTab()
        {
            // The focus must be inside the peer's tab before the terminate, or the case would not
            // be tested.
            m_run.Expect("terminate.focused", "True");
            // Only one tab may remain after the peer's tab has closed.
            m_run.Expect("terminate.tabs", "1");
        }
    }

    /// <summary>Drives the running program on its own thread; UI work goes to the GUI thread.</summary>
    public class GenericProfileTestDriverPlugin : ProgramDriverPlugin
    {
        /// <summary>
        /// A fixed id, a name and a description identify this driver plugin to the program.
        /// </summary>
        public GenericProfileTestDriverPlugin()
            : base("{6D0E2B7A-93C4-4F5E-A1B8-2C7F0D9E4A53}", "GenericDriver", "Generic profile driver plugin")
        {
        }

        /// <summary>
        /// Waits up to 20 seconds for a modal form and returns the last one in the open-forms list,
        /// which is null if none appears.
        /// </summary>
        private Form Dialog()
        {
            Form dialog = null;
            // Polls on the window's thread, since the open-forms list belongs to it.
            WaitFor(() => (dialog = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal))) != null, 20000);
            return dialog;
        }

        protected override void Drive()
        {
            // The user picks the BLE 4.2 dongle in the start dialog.
            PickTarget("BLE 4.2");
            Control view = null;
            WaitFor(() => (view = Ui(() => All(m_fmk.Form).FirstOrDefault(c => c.GetType().Name == "CyneRenView"))) != null, 20000);
            // The profile is taken from the view's field, so the driver works with the same object
            // as the screen.
            CyneRen profile = (CyneRen)Get(view, "m_profile");
            // The dialog opens on what the profile holds: the user opens it once the settings the
            // profile sent at start are read back (an encryption key size of 0 is not read yet).
            WaitFor(() => profile.MasterGapSettings.ScanInterval == 0x10 && profile.MasterGapSettings.EncryptionKeySize != 0, 10000);
            // Index 0 is the button that opens Configure Master Settings, as the comment above
            // states.
            List<ToolStripItem> toolbar = ((IEnumerable)Get(profile, "m_toolbarButtons")).Cast<ToolStripItem>().ToList();

            // Configure Master Settings: scan 100 ms / 50 ms passive, connection interval up to
            // 50 ms, supervision timeout 2000 ms; OK. Get Scan/Connection Parameters read them back.
            Func<Form> openSettings = () =>
            {
                // BeginInvoke rather than Invoke: the click shows a modal dialog that does not
                // return until it is closed, which would block the driver thread.
                m_fmk.Form.BeginInvoke(new Action(() => toolbar[0].PerformClick()));
                return Dialog();
            };
            Form dialog = openSettings();
            // Looks up a page by its key across all providers; Single throws if the key is missing
            // or repeated.
            Func<string, CyPropBag> page = name => profile.ConfigProviderGroups.SelectMany(g => g)
                .SelectMany(p => ((CyneRenConfigProvider)p.Value).ConfigPages).Single(p => p.Key == name).Value.Page;
            Ui(() =>
            {
                // Standard BLE units: 160 × 0.625 ms = 100 ms and 80 × 0.625 ms = 50 ms; 40 × 1.25
                // ms = 50 ms; 200 × 10 ms = 2000 ms.
                page("Scan").SetPropertyValue("Scan Interval", (ushort)160);
                page("Scan").SetPropertyValue("Scan Window", (ushort)80);
                page("Scan").SetPropertyValue("Scan Type", BelmeRixAutoScanType.PASSIVE_SCAN);
                page("Connection").SetPropertyValue("Connection Interval Maximum", (ushort)40);
                page("Connection").SetPropertyValue("Connection Supervision Timeout", (ushort)200);
                ((Button)Get(dialog, "m_applyBtn")).PerformClick();
            });
            // Raised with a null sender to read the dongle's current parameters back into
            // MasterGapSettings.
            Ui(() => m_fmk.RaiseCommand(CyneRenCommands.GetScanParameters, null, new BelmeRixCommandClickedEventArgs(CyneRenCommands.GetScanParameters)));
            Ui(() => m_fmk.RaiseCommand(CyneRenCommands.GetConnectionParameters, null, new BelmeRixCommandClickedEventArgs(CyneRenCommands.GetConnectionParameters)));
            var gap = profile.MasterGapSettings;
            // The outcome of the wait is not recorded; the values recorded next show what arrived.
            WaitFor(() => gap.ScanInterval == 160 && gap.ConnectionSupervisionTimeout == 200, 5000);
            // The scan type is recorded as its byte value; the expectation "160 80 0" takes
            // passive as 0.
            Record("settings.scan", gap.ScanInterval + " " + gap.ScanWindow + " " + (byte)gap.ScanType);
            Record("settings.connection", gap.MaximumConnectionInterval + " " + gap.ConnectionSupervisionTimeout);

            // Scan interval 300 ms, then Close: nothing is sent, and the dialog opens again on what
            // the profile holds, so an OK with nothing changed sends no 300 ms either.
            dialog = openSettings();
            Ui(() =>
            {
                // 480 × 0.625 ms = 300 ms.
                page("Scan").SetPropertyValue("Scan Interval", (ushort)480);
                ((Button)Get(dialog, "m_closeBtn")).PerformClick();
            });
            // Waits until no modal form remains, or Dialog() could return the dialog that is still
            // closing.
            WaitFor(() => Ui(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal)), 5000);
            dialog = openSettings();
            object shown = null;
            // Reads the value the reopened page shows; it must be the profile's 160, not the
            // discarded 480.
            Ui(() => page("Scan").GetPropertyObject("Scan Interval", out shown));
            Record("settings.reopenedScanInterval", shown);
            Ui(() => ((Button)Get(dialog, "m_applyBtn")).PerformClick());
            Ui(() => m_fmk.RaiseCommand(CyneRenCommands.GetScanParameters, null, new BelmeRixCommandClickedEventArgs(CyneRenCommands.GetScanParameters)));
            // Expected to run out: it waits the full 2 seconds for a change that must not happen,
            // so a late 480 would still be caught.
            WaitFor(() => gap.ScanInterval != 160, 2000);
            Record("settings.scanAfterClose", gap.ScanInterval);

            // Connect to peripheral A (by its address: a passive scan gets no scan response with
            // its name) and pair with it; without input or output on this side the pairing needs
            // no passkey. The device list then holds the bonded peer.
            IBelmeRixAutoGenericGapCentralGattClientProfile gp = HostEmulatorAutomation().ProfileMgr.SelectedProfile.AsGenericGapCentralGattClientProfile;
            gp.StartScan();
            IBelmeRixAutoPeerBleDevice peer = null;
            // The address the test waits for is the one the comment above gives as peripheral A's.
            WaitFor(() => (peer = gp.PeerBleDevices.FirstOrDefault(d => d.BluetoothDeviceAddress.BluetoothDeviceAddress == 0x00A050AA0002UL)) != null, 10000);
            gp.StopScan();
            IBelmeRixAutoConnectedBleDevice connected;
            gp.EstablishConnectionWithPeerBleDevice(new BelmeRixEstablishConnectionInfo(peer), out connected);
            // Both commands are issued with true; the pairing starts after the IO capabilities are
            // set.
            profile.SetDeviceIoCapabilities(new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)BelmeRixAutoDeviceIoCapabilities.NO_INPUT_AND_NO_OUTPUT)), true);
            profile.InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(profile.ActiveConnection.PeerDeviceInfo.ConnectionHandle)), true);
            object devices = Get(Get(view, "m_deviceListView"), "m_tableView");
            // Finds the device-list row whose entry has the peer's address; the row's Tag holds
            // the entry.
            Func<CyTableViewRow> row = () => Ui(() => ((IEnumerable)Get(devices, "Rows")).Cast<CyTableViewRow>()
                .FirstOrDefault(r => ((IBelmeRixAutoMasterDeviceListItem)r.Tag).PeerDeviceBdAddr.BluetoothDeviceAddress == 0x00A050AA0002UL));
            // The identity cell reads "-" until the bond supplies it, so the wait lasts until it
            // holds text.
            WaitFor(() => row() != null && ((CyTableViewTextCell)row().Cells[1]).Text != "-", 10000);
            Record("devices.address", ((CyTableViewTextCell)row().Cells[0]).Text);
            Record("devices.peerId", ((CyTableViewTextCell)row().Cells[1]).Text);
            // The setter is invoked by its method name, so the row is selected as a click would
            // select it.
            Ui(() => Call(devices, "set_CurrentCell", row().Cells[0]));
            object provider = Get(Get(view, "m_deviceListView"), "m_provider");
            // The menu item's Enabled state is read as the user would see it after selecting the
            // row.
            ToolStripItem add = (ToolStripItem)Get(provider, "m_addToResolvingListSelectedDeviceMenu");
            Record("devices.addSelectedToResolvingList", Ui(() => add.Enabled));
            if (Ui(() => add.Enabled))
            {
                // The click opens a modal dialog, so it is posted with BeginInvoke and the dialog
                // is then found with Dialog().
                m_fmk.Form.BeginInvoke(new Action(() => add.PerformClick()));
                Form resolving = Dialog();
                // Clicking the dialog's accept button confirms it as the user's OK would.
                Ui(() => ((Button)resolving.AcceptButton).PerformClick());
            }
            // Records whether the resolving list held an entry within 5 seconds.
            Record("devices.resolvingList", WaitFor(() => !profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST), 5000));

            // The user clicks the L2CAP Channels page of the peer's tab (the focus goes inside the
            // tab) and then Terminate Connection on the profile's toolbar.
            Control peripheral = Ui(() => All(m_fmk.Form).First(c => c.GetType().Name == "BelmeRixPeripheral"));
            Control l2cap = (Control)Get(peripheral, "m_l2capChannelsView");
            Ui(() =>
            {
                // Walks up from the L2CAP view and selects each TabPage on the way in its parent
                // TabControl, inner and outer, so the view is shown.
                for (Control c = l2cap; c != null; c = c.Parent)
                {
                    if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
                }
            });
            // True if any control inside the peer's control holds the focus.
            Record("terminate.focused", Ui(() => All(peripheral).Any(c => c.Focused)));
            // The toolbar button is found by its text, which matches the command's name.
            Ui(() => toolbar.First(b => b.Text == CyneRenCommands.TerminateConnection.Name).PerformClick());
            TabControl tabs = (TabControl)Get(view, "m_tabGenericProfileContainer");
            // Waits until only one tab is left, then records the count either way.
            WaitFor(() => Ui(() => tabs.TabPages.Count) == 1, 5000);
            Record("terminate.tabs", Ui(() => tabs.TabPages.Count));
        }
    }
}
