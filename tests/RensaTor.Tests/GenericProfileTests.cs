using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NorleNo.Common.Base;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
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
        const int WAIT = 5000;

        class Target : IBelmeRixTransportTarget
        {
            public Target(IBelmeRixTransportChannel channel) { Channel = channel; }
            public string DisplayName { get { return "stand-in"; } }
            public string Description { get { return "stand-in"; } }
            public IBelmeRixTransportChannel Channel { get; private set; }
            public IBelmeRixTargetInfo TargetInfo { get { return null; } }
            public IBelmeRixAutoBleDevice CreateAutomationProxy() { return null; }
        }

        // The tests drive the profile without its screen: without an application window the
        // screen would be updated from the dongle's threads.
        class Factory4Dot1 : CyneRen4Dot1Factory
        {
            public override ISolviTra GetCommunicator() { return new SolviTraFactory().CreateDongleCommunicator(ProtocolVersion, true); }
            public override RensaTor.ProfileMgr.IBelmeRixProfileView CreateView(CyneRen profile) { return null; }
        }

        class Factory4Dot2 : CyneRen4Dot2Factory
        {
            public override ISolviTra GetCommunicator() { return new SolviTraFactory().CreateDongleCommunicator(ProtocolVersion, true); }
            public override RensaTor.ProfileMgr.IBelmeRixProfileView CreateView(CyneRen profile) { return null; }
        }

        /// <summary>Records the messages the message manager shows.</summary>
        class Messages : ICyStsMsgDisp
        {
            public readonly List<string> Shown = new List<string>();
            public CyStsMsgDisp.CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                lock (Shown) Shown.Add(module + " " + msgSummary);
                return msg.DefaultResult;
            }
            public void Write(string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs) { }
            public IEnumerable<ICyStsMsgDisp> Displays { get { return new ICyStsMsgDisp[] { this }; } }
            public void FocusDisplay() { }
            public void StartAutoScroll() { }
        }

        /// <summary>A profile started on a fresh stand-in dongle, as the host emulator starts it.</summary>
        class Session : IDisposable
        {
            public readonly CyApp App;
            public readonly BelmeRixStandInDongle StandIn;
            public readonly CyneRen Profile;
            public readonly Messages Messages = new Messages();
            private readonly IBelmeRixDongleChannel m_channel;
            private readonly SynchronizationContext m_testContext = SynchronizationContext.Current;

            public Session(uint deviceId)
            {
                // The profile runs as on a worker thread of the program: its background workers and
                // controls must not take xunit's context, which waits for their operations to end.
                SynchronizationContext.SetSynchronizationContext(null);
                string dir = Path.Combine(Path.GetTempPath(), "RensaTorGenericProfileTests");
                Directory.CreateDirectory(dir);
                App = CyApp.CreateUnitTestApp(new[] { CyApp.CYCM_APP_DATA_PATH, dir });
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { Messages });
                StandIn = (BelmeRixStandInDongle)BelmeRixStandInDongleFactory.CreateChannelImpl(deviceId);
                // 005's channel over a channel implementation (the serial one or the stand-in).
                m_channel = (IBelmeRixDongleChannel)Activator.CreateInstance(
                    typeof(ISolviTra).Assembly.GetType("RensaTor.DongleCommunicator.API.RensaTorDongleChannel"), StandIn);
                Assert.True(m_channel.AcquireChannel().IsOK);
                var target = new Target(m_channel);
                CyneRenUtils.Init();
                Profile = deviceId == BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID
                    ? (CyneRen)new CyneRen4Dot2(new Factory4Dot2(), target)
                    : new CyneRen4Dot1(new Factory4Dot1(), target);
                Profile.Init(null);
            }

            public IBelmeRixDiscoveredDevice Scan()
            {
                var stopped = new ManualResetEvent(false);
                Profile.ScanStatusChanged += (s, e) => { if (!Profile.IsScanInProgress) stopped.Set(); };
                Profile.StartScan(false);
                Assert.True(Wait(() => Profile.DiscoveredDevicesCount >= 2));
                Profile.StopScan(false);
                Assert.True(stopped.WaitOne(WAIT));
                return Profile.DiscoveredDevices.First(d => d.DeviceBdAddr.Equals(PeripheralA.Address));
            }

            public BelmeRixStandInPeripheral PeripheralA
            {
                get { return StandIn.Peripherals.First(p => p.Name == "Stand-in Peripheral A"); }
            }

            public void Dispose()
            {
                // The target is released first, as the hardware manager releases it: the channel's
                // closing ends the session and frees the requests still waiting for an answer.
                m_channel.UnAcquireChannel();
                Profile.Closed();
                App.Dispose();
                SynchronizationContext.SetSynchronizationContext(m_testContext);
            }
        }

        /// <summary>The texts of a formatted advertising data item, depth first.</summary>
        static IEnumerable<string> Lines(CyTree<BelmeRixAutoFormattedAdvDataItem> node)
        {
            yield return node.Data.Description + " " + node.Data.Value;
            for (int i = 0; i < node.ChildCount; i++)
            {
                foreach (string line in Lines(node.getChild(i)))
                {
                    yield return line;
                }
            }
        }

        static bool Wait(Func<bool> condition)
        {
            for (int i = 0; i < WAIT / 50 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void ScanFillsTheDiscoveredDevicesWithTheirParsedAdvertisingData(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                IBelmeRixDiscoveredDevice device = session.Scan();

                Assert.False(session.Profile.IsScanInProgress);
                List<string> shown = device.AdvertisementData.AdvertisementDataItems.Concat(device.ScanResponseData.AdvertisementDataItems)
                    .SelectMany(i => Lines(i.FormattedData.Head)).ToList();
                Assert.Contains("LE General Discoverable Mode ON", shown);
                Assert.Contains(shown, l => l.StartsWith("Battery Service"));
                Assert.Contains(shown, l => l.StartsWith("Data Type = Complete Local Name"));
                Assert.Equal(session.PeripheralA.Name, CyneRenUtils.GetDiscoveredDeviceDisplayName(device));
            }
        }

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

                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(device.DeviceBdAddr), true);
                Assert.True(established.WaitOne(WAIT), "established");
                Assert.True(profile.IsDeviceConnected(device), "connected");
                BelmeRixConnectedPeerDevice peer = profile.GetConnectedPeerDevice(device);

                profile.TerminateConnection(new BelmeRixCmdTerminateConnection(new BelmeRixWord(peer.PeerDeviceInfo.ConnectionHandle)), false);
                Assert.True(terminated.WaitOne(WAIT), "terminated");
                Assert.Equal(0, profile.ActiveConnectionCount);
            }
        }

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
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(away), false);
                Assert.True(profile.IsConnectionInProgress);
                // The user cancels an attempt the dongle has taken: requests go out by priority,
                // so a cancel issued while the profile's start-up requests still hold the connect
                // request in the host's queue would reach the dongle first, with nothing to cancel.
                Assert.True(Wait(() => session.StandIn.IsConnecting));
                profile.CancelConnection(new BelmeRixCmdCancelConnection(away), false);
                Assert.True(cancelled.WaitOne(WAIT));
                Assert.False(profile.IsConnectionInProgress);
                Assert.Equal(0, profile.ActiveConnectionCount);
            }
        }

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
                Func<BelmeRixBdAddr, bool> listed = addr => profile.MasterWhitelistItems.Any(i => i.PeerDeviceBdAddr.Equals(addr)
                    && (i.DeviceList & BelmeRixAutoDeviceListType.WHITELIST) != 0);

                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(a), false);
                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(other), false);
                Assert.True(Wait(() => listed(a) && listed(other)));

                profile.RemoveFromMasterWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(other), false);
                Assert.True(Wait(() => !listed(other)));
                Assert.True(listed(a));

                profile.ClearMasterWhitelist(false);
                Assert.True(Wait(() => !listed(a)));
            }
        }

        [Fact]
        public void ResolvingListAddAndClearOnTheBle42Dongle()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                var profile = (CyneRen4Dot2)session.Profile;
                profile.AddDeviceToResolvingList(new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(new byte[16]),
                    new BelmeRixData<byte>(new byte[16]), session.PeripheralA.Address), false);
                Assert.True(Wait(() => !profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));

                profile.ClearResolvingList(false);
                Assert.True(Wait(() => profile.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.RESOLVING_LIST)));
            }
        }

        [Theory]
        [InlineData(1u)]
        [InlineData(2u)]
        public void MasterSettingsApplyToTheDongleAndRestoreToTheirDefaults(uint deviceId)
        {
            using (var session = new Session(deviceId))
            {
                CyneRen profile = session.Profile;
                List<BelmeRixConfigPage> pages = profile.ConfigProviderGroups.SelectMany(g => g)
                    .SelectMany(p => ((CyneRenConfigProvider)p.Value).ConfigPages).Select(p => p.Value).ToList();
                Assert.All(pages, p => Assert.NotEmpty(p.Page.Properties));
                BelmeRixConfigPage scan = pages.Single(p => p.Page.InsensitiveName == "Scan");
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x10));

                Assert.True(scan.Page.SetPropertyValue("Scan Interval", (ushort)0x40));
                profile.ApplyProfileConfigSettings(false);
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x40));

                profile.RestoreProfileConfigDefaults("Scan");
                profile.ApplyProfileConfigSettings(false);
                Assert.True(Wait(() => profile.MasterGapSettings.ScanInterval == 0x10));
            }
        }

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
                BelmeRixPairingStatus status = BelmeRixPairingStatus.NONE;
                profile.BondingStatusChanged += (s, e) => { status = e.BondingStatus; bonded.Set(); };
                // Without input or output on this side the pairing needs no passkey.
                profile.SetDeviceIoCapabilities(new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)BelmeRixAutoDeviceIoCapabilities.NO_INPUT_AND_NO_OUTPUT)), false);
                var established = new ManualResetEvent(false);
                profile.ConnectionEstablished += (s, e) => established.Set();
                profile.EstablishConnection(new BelmeRixCmdEstablishConnection(device.DeviceBdAddr), true);
                Assert.True(established.WaitOne(WAIT), "established");
                BelmeRixConnectedPeerDevice peer = profile.GetConnectedPeerDevice(device);

                profile.InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(peer.PeerDeviceInfo.ConnectionHandle)), false);
                Assert.True(bonded.WaitOne(WAIT));
                Assert.Equal(BelmeRixPairingStatus.SUCCESS, status);
                Assert.Equal(BelmeRixPairingStatus.SUCCESS, peer.PairingStatus);
            }
        }

        [Fact]
        public void ADongleErrorReachesTheUserAsAGpmMessage()
        {
            using (var session = new Session(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID))
            {
                // No connection has this handle.
                session.Profile.TerminateConnection(new BelmeRixCmdTerminateConnection(new BelmeRixWord(0x0042)), false);
                Assert.True(Wait(() => { lock (session.Messages.Shown) return session.Messages.Shown.Any(m => m.StartsWith("gpm ")); }));
            }
        }
    }
}
