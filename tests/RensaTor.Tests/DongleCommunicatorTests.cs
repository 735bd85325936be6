using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.DongleCommunicator.API;
using RensaTor.Stubs.Dongle;
using Xunit;

namespace RensaTor.Tests
{
    public class DongleCommunicatorTests
    {
        /// <summary>
        /// Upper bound in milliseconds for each WaitOne on an event; WaitOne returns false on
        /// timeout, so the surrounding Assert.True fails instead of the test hanging.
        /// </summary>
        private const int WAIT_MS = 10000;

        /// <summary>
        /// Minimal session client; StartSession needs one, and these tests ignore channel-closing
        /// notices.
        /// </summary>
        private class Client : ISolviTraClient
        {
            public void ChannelClosingCb(IBelmeRixDongleChannel channel)
            {
            }
        }

        /// <summary>
        /// Runs a request in sync mode and returns the last value it called back with, and the first
        /// error.
        /// </summary>
        private static T Sync<T>(Action<BelmeRixCommandRequestCallback<T, object>> request, out CyErr error) where T : class
        {
            // Stays null unless some callback reports an OK status with a valid value, so callers
            // that expect data dereference null and throw if the request never succeeded.
            T value = null;
            CyErr firstError = CyErr.OK;
            // The callback may fire several times. Value and error are read straight after this
            // call returns, so only callbacks made before the request returns count.
            request((result, err) =>
            {
                // Only the first failing status is kept; later failures do not overwrite it, and
                // callbacks with a null status are ignored.
                if (err != null && err.IsNotOK && firstError.IsOK)
                {
                    firstError = err;
                }
                else if (err != null && err.IsOK && result.IsValueValid)
                {
                    // Each later OK result replaces the earlier one, so for paged progress results
                    // only the final page survives here.
                    value = result.Value;
                }
            });
            error = firstError;
            return value;
        }

        /// <summary>
        /// Strict variant: fails the test with the error's text when any callback reported a
        /// failure, otherwise returns the last value.
        /// </summary>
        private static T Sync<T>(Action<BelmeRixCommandRequestCallback<T, object>> request) where T : class
        {
            CyErr error;
            T value = Sync(request, out error);
            Assert.True(error.IsOK, error.ToString());
            return value;
        }

        [Fact]
        public void SolviTraRunsASessionOnTheStandInDongle()
        {
            var channel = new RensaTorDongleChannel(BelmeRixStandInDongleFactory.CreateChannelImpl(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID));
            ISolviTra dongle = new SolviTraFactory().CreateDongleCommunicator(SolviTraFactory.LATEST_PROTOCOL_VERSION, true);
            try
            {
                // The channel has to be acquired before the session can be started on it.
                Assert.True(channel.AcquireChannel().IsOK);
                dongle.StartSession(new Client(), channel);

                // Handshake.
                var id = Sync<BelmeRixEvtGetDeviceIdRsp>(cb => dongle.GetDeviceID(this, new BelmeRixCmdGetDeviceId(), cb, null, true));
                Assert.Equal(2u, id.DeviceId.Value);
                Sync<object>(cb => dongle.InitializeBleStack(this, new BelmeRixCmdInitBleStack(), cb, null, true));
                var stack = Sync<BelmeRixEvtGetBleStackVersionRsp>(cb => dongle.GetBleStackVersion(this, new BelmeRixCmdGetBleStackVersion(), cb, null, true));
                Assert.Equal(4, stack.MajorVersion.Value);
                Assert.Equal(2, stack.MinorVersion.Value);

                // A scan finds both simulated peripherals, with their advertising data and scan responses.
                var reports = new List<BelmeRixScanProgressResultRsp.Record>();
                var found = new ManualResetEvent(false);
                // Issued with a final false, unlike the Sync calls, so results keep arriving on
                // the callback after StartScan returns; the list is shared with the test thread
                // and always touched under its lock.
                dongle.StartScan<object>(this, new BelmeRixCmdStartScan(), (result, err) =>
                {
                    if (err.IsOK && result.IsValueValid)
                    {
                        lock (reports)
                        {
                            reports.AddRange(result.Value.Records);
                            // Sets the event only once both peripheral names have appeared in some
                            // record's event data and at least one record has advertisement type
                            // 0x04, the type the test counts as a scan response.
                            if (new[] { "Stand-in Peripheral A", "Stand-in Peripheral B" }.All(n => reports.Any(r => System.Text.Encoding.UTF8.GetString(r.EventData).Contains(n))) && reports.Any(r => r.AdvertisementType == 0x04))
                            {
                                found.Set();
                            }
                        }
                    }
                }, null, false);
                Assert.True(found.WaitOne(WAIT_MS));
                // Stopping the scan is a separate synchronous request; the lock below still guards
                // the list in case a late result is being added.
                Sync<object>(cb => dongle.StopScan(this, new BelmeRixCmdStopScan(), cb, null, true));
                BelmeRixBdAddr peerA;
                lock (reports)
                {
                    Assert.Contains(reports, r => System.Text.Encoding.UTF8.GetString(r.EventData).Contains("Stand-in Peripheral B"));
                    // First throws if Peripheral A's name was never seen, so a missing peer fails
                    // here rather than at connect time.
                    peerA = reports.First(r => System.Text.Encoding.UTF8.GetString(r.EventData).Contains("Stand-in Peripheral A")).PeerBdAddr;
                }

                // Connect.
                var connection = Sync<BelmeRixConnectionCompleteRsp>(cb => dongle.EstablishConnection(this, new BelmeRixCmdEstablishConnection(peerA), cb, null, true));
                // The connection handle is wrapped once and passed to every later GATT, security
                // and disconnect command on this link.
                var handle = new BelmeRixWord(connection.ConnectionHandle);

                // Discover the services, the characteristics of the 0xFFF0 service and their descriptors.
                var services = new List<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.BelmeRixPrimaryServicesInfo>();
                // Discovery reports its services in progress callbacks. Because Sync keeps only
                // the last page, each page is appended here before being forwarded to Sync's
                // callback, which still collects the status.
                Sync<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress>(cb => dongle.DiscoverAllPrimaryServices<object>(this, new BelmeRixCmdDiscoverAllPrimaryServices(handle), (r, e) =>
                {
                    if (e.IsOK && r.IsValueValid) services.AddRange(r.Value.PrimaryServices);
                    cb(r, e);
                }, null, true));
                // Single throws unless exactly one primary service has the 16-bit UUID 0xFFF0.
                var custom = services.Single(s => s.ServiceUUID.Equals(new BelmeRixUUID((ushort)0xFFF0)));
                // The characteristic search is limited to the handle range of that service; the
                // list is whatever the final progress result carried.
                var characteristics = Sync<BelmeRixEvtDiscoverAllCharacteristicsResultProgress>(cb => dongle.DiscoverAllCharacteristics(this,
                    new BelmeRixCmdDiscoverAllCharacteristics(handle, custom.StartHandle, custom.EndHandle), cb, null, true)).Characteristics.ToList();
                var value = characteristics.Single(c => c.CharacteristicUUID.Equals(new BelmeRixUUID((ushort)0xFFF1)));
                // Descriptors are searched from the handle right after the characteristic value up
                // to the end of the service; for example, with value handle 0x0012 the range
                // starts at 0x0013.
                var descriptors = Sync<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress>(cb => dongle.DiscoverAllCharacteristicDescriptors(this,
                    new BelmeRixCmdDiscoverAllCharacteristicDescriptors(handle, new BelmeRixWord((ushort)(value.ValueHandle.Value + 1)), custom.EndHandle), cb, null, true)).Descriptors.ToList();
                // 0x2902 is the standard Client Characteristic Configuration Descriptor, which
                // turns notifications on and off.
                var cccd = descriptors.First(d => d.DescriptorUUID.Equals(new BelmeRixUUID((ushort)0x2902)));

                // Read, write, read back.
                var read = Sync<BelmeRixEvtReadCharacteristicValueRsp>(cb => dongle.ReadCharacteristicValue(this, new BelmeRixCmdReadCharacteristicValue(handle, value.ValueHandle), cb, null, true));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, read.Value.Data);
                Sync<object>(cb => dongle.WriteCharacteristicValue(this, new BelmeRixCmdWriteCharacteristicValue(handle, value.ValueHandle, new BelmeRixData<ushort>(9, 8, 7)), cb, null, true));
                read = Sync<BelmeRixEvtReadCharacteristicValueRsp>(cb => dongle.ReadCharacteristicValue(this, new BelmeRixCmdReadCharacteristicValue(handle, value.ValueHandle), cb, null, true));
                // The read returns three bytes rather than four, so the write replaced the whole
                // value instead of overlaying its first bytes.
                Assert.Equal(new byte[] { 9, 8, 7 }, read.Value.Data);

                // Turning the CCCD on starts notifications of the value.
                var notified = new ManualResetEvent(false);
                byte[] notification = null;
                // Registered before the CCCD is written, so the first notification cannot be
                // missed. The handler ignores notifications for any other characteristic handle.
                dongle.RegisterCharacteristicValueNotification<object>(this, new BelmeRixCmdRegisterCharacteristicValueNotification(handle), (result, err) =>
                {
                    if (err.IsOK && result.IsValueValid && result.Value.CharacteristicValueHandle.Value == value.ValueHandle.Value)
                    {
                        notification = result.Value.NotifiedValue.Data;
                        notified.Set();
                    }
                }, null);
                // Bytes 1,0 form the little-endian value 0x0001, which enables notifications in
                // the CCCD.
                Sync<object>(cb => dongle.WriteCharacteristicDescriptor(this, new BelmeRixCmdWriteCharacteristicDescriptor(handle, cccd.DeclarationHandle, new BelmeRixData<ushort>(1, 0)), cb, null, true));
                Assert.True(notified.WaitOne(WAIT_MS));
                // The notified value is the one last written, not the initial 1,2,3,4.
                Assert.Equal(new byte[] { 9, 8, 7 }, notification);

                // A read of a handle the peripheral does not have is refused, and the refusal
                // reaches the callback.
                CyErr refused;
                // The non-asserting overload is used here because failure is the expected outcome;
                // 0x0F00 is a handle the test expects the peripheral not to have.
                Sync<BelmeRixEvtReadCharacteristicValueRsp>(cb => dongle.ReadCharacteristicValue(this, new BelmeRixCmdReadCharacteristicValue(handle, new BelmeRixWord(0x0F00)), cb, null, true), out refused);
                Assert.True(refused.IsNotOK);
                // The dongle's error text must name the invalid-handle status, which shows the
                // peripheral's own refusal reached the callback.
                Assert.Contains("INVALID_HANDLE", refused.ToString());

                // Disconnect; the link is gone afterwards.
                Sync<BelmeRixEvtConnectionTerminatedNotification>(cb => dongle.TerminateConnection(this, new BelmeRixCmdTerminateConnection(handle), cb, null, true));
                // Reuses the old connection handle after termination; the read must now fail.
                Sync<BelmeRixEvtReadCharacteristicValueRsp>(cb => dongle.ReadCharacteristicValue(this, new BelmeRixCmdReadCharacteristicValue(handle, value.ValueHandle), cb, null, true), out refused);
                Assert.True(refused.IsNotOK);
            }
            finally
            {
                // Order matters: the session is stopped and the communicator disposed before the
                // channel it used is released.
                dongle.StopSession();
                dongle.Dispose();
                channel.Dispose();
            }
        }
            [Fact]
        public void PairingWithPasskeyEntryBondsOnlyWithTheRightPasskeyAndTheBondKeepsTheKeys()
        {
            var standIn = (BelmeRixStandInDongle)BelmeRixStandInDongleFactory.CreateChannelImpl(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID);
            var channel = new RensaTorDongleChannel(standIn);
            ISolviTra dongle = new SolviTraFactory().CreateDongleCommunicator(SolviTraFactory.LATEST_PROTOCOL_VERSION, true);
            try
            {
                Assert.True(channel.AcquireChannel().IsOK);
                dongle.StartSession(new Client(), channel);
                // Peripheral A shows its passkey; the host has a keyboard.
                BelmeRixStandInPeripheral peer = standIn.Peripherals.First(p => p.Bootloader != null);
                // IO capability 2 is the value this test uses for the keyboard-equipped host
                // described above.
                Sync<object>(cb => dongle.SetDeviceIoCapabilities(this, new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte(2)), cb, null, true));
                var handle = new BelmeRixWord(Sync<BelmeRixConnectionCompleteRsp>(cb => dongle.EstablishConnection(this, new BelmeRixCmdEstablishConnection(peer.Address), cb, null, true)).ConnectionHandle);
                // The pairing request waits 1 s here; the user answers each prompt after 1.5 s,
                // within the passkey timeout a prompt gives.
                object record = ((System.Collections.IDictionary)typeof(BelmeRixRequestInfoMapper).GetField("m_typeToCommandMap", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(((IBelmeRixDongleRequestManager)dongle).RequestInfoMapper))[typeof(BelmeRixCmdInitiatePairingRequest)];
                // Shortens the pairing request's timeout to 1000 ms, so it elapses before the 1.5
                // s delayed passkey answers below arrive.
                record.GetType().GetMethod("SetTimeout", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(record, new object[] { 1000 });

                // Two attempts on the same link, wrong passkey first and the right one second; for
                // example, a passkey of 123456 is first tried as 123457.
                foreach (uint passkey in new uint[] { peer.Passkey + 1, peer.Passkey })
                {
                    var requests = new List<BelmeRixPairingRequestType>();
                    CyErr pairing;
                    // The lambda passed after Sync's callback receives the pairing prompts. Each
                    // prompt is recorded and answered from a pool thread after 1.5 s, so the
                    // prompt callback returns at once.
                    Sync<BelmeRixEvtNegotiatedPairingParameters>(cb => dongle.InitiatePairingRequest<object>(this, new BelmeRixCmdInitiatePairingRequest(handle), cb, (result, err) =>
                    {
                        if (err.IsOK && result.IsValueValid)
                        {
                            requests.Add(result.Value.PairingRequestType);
                            ThreadPool.QueueUserWorkItem(_ =>
                            {
                                Thread.Sleep(1500);
                                // Sent with a final false and an empty callback; the outcome shows
                                // only through the pairing status that Sync collects.
                                dongle.PairingPasskeyResponse<object>(this, new BelmeRixCmdPairingPasskeyResponse(handle, new BelmeRixDword(passkey), new BelmeRixByte((byte)BelmeRixAutoPasskeyRequestResponseStatus.ACCEPT)), (r, e) => { }, null, false);
                            });
                        }
                    }, null, true), out pairing);

                    // Each attempt must produce exactly one prompt, and it must be passkey entry.
                    Assert.Equal(new[] { BelmeRixPairingRequestType.BelmeRixPasskeyEntry }, requests.ToArray());
                    // Pairing succeeds only on the attempt with the peripheral's real passkey.
                    Assert.Equal(passkey == peer.Passkey, pairing.IsOK);
                    var bonded = Sync<BelmeRixEvtGetBondedDevicesListRsp>(cb => dongle.GetBondedDevicesList(this, new BelmeRixCmdGetBondedDevicesList(), cb, null, true));
                    // The peer is in the bonded list after the correct passkey and absent after
                    // the wrong one, so a failed pairing leaves no bond behind.
                    Assert.Equal(passkey == peer.Passkey, bonded.BondedDevicesList.Any(d => d.PeerBDAddr.Equals(peer.Address)));
                }

                // The dongle keeps a bonded peer's keys after the link ends.
                Sync<BelmeRixEvtConnectionTerminatedNotification>(cb => dongle.TerminateConnection(this, new BelmeRixCmdTerminateConnection(handle), cb, null, true));
                // First throws if the bond was dropped when the link ended.
                var device = Sync<BelmeRixEvtGetBondedDevicesListRsp>(cb => dongle.GetBondedDevicesList(this, new BelmeRixCmdGetBondedDevicesList(), cb, null, true))
                    .BondedDevicesList.First(d => d.PeerBDAddr.Equals(peer.Address));
                // Keys are looked up by the bonded-device handle, not the connection handle, which
                // no longer exists.
                var keys = Sync<BelmeRixEvtGetPeerDeviceSecurityKeysRsp>(cb => dongle.GetPeerDeviceSecurityKeys(this, new BelmeRixCmdGetPeerDeviceSecurityKeys(device.DeviceHandle), cb, null, true));
                // The stored identity address must equal the peer's own address.
                Assert.True(keys.IdAddr.Equals(peer.Address));
            }
            finally
            {
                dongle.StopSession();
                dongle.Dispose();
                channel.Dispose();
            }
        }

        [Fact]
        public void L2CapChannelCarriesDataOnlyToAPsmThePeerListensOn()
        {
            var standIn = (BelmeRixStandInDongle)BelmeRixStandInDongleFactory.CreateChannelImpl(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID);
            var channel = new RensaTorDongleChannel(standIn);
            ISolviTra dongle = new SolviTraFactory().CreateDongleCommunicator(SolviTraFactory.LATEST_PROTOCOL_VERSION, true);
            try
            {
                Assert.True(channel.AcquireChannel().IsOK);
                dongle.StartSession(new Client(), channel);
                // Chooses a simulated peripheral that listens on at least one PSM.
                BelmeRixStandInPeripheral peer = standIn.Peripherals.First(p => p.Psms.Count > 0);
                var handle = new BelmeRixWord(Sync<BelmeRixConnectionCompleteRsp>(cb => dongle.EstablishConnection(this, new BelmeRixCmdEstablishConnection(peer.Address), cb, null, true)).ConnectionHandle);
                var psm = new BelmeRixWord(peer.Psms[0]);
                // The same PSM is registered on the dongle side before any channel is opened.
                Sync<object>(cb => dongle.L2CapRegisterPSM(this, new BelmeRixCmdRegisterPsm(psm, new BelmeRixWord(1)), cb, null, true));

                // A PSM the peer does not listen on is refused; its own opens a channel.
                var refused = Sync<BelmeRixEvtCbfcConnectionConfirmation>(cb => dongle.L2CapCbfcEstablishConnection(this,
                    new BelmeRixCmdCbfcEstablishConnection(handle, new BelmeRixWord((ushort)(psm.Value + 0x10)), psm, new BelmeRixWord(512), new BelmeRixWord(247), new BelmeRixWord(5)), cb, null, true));
                // The refusal arrives as a response code in an otherwise successful confirmation,
                // so the strict Sync does not fail here.
                Assert.Equal((ushort)CyL2CapConnectionResponseCode.CONNECTION_REFUSED_PSM_NOT_SUPPORTED, refused.ResponseCode.Value);
                var opened = Sync<BelmeRixEvtCbfcConnectionConfirmation>(cb => dongle.L2CapCbfcEstablishConnection(this,
                    new BelmeRixCmdCbfcEstablishConnection(handle, psm, psm, new BelmeRixWord(512), new BelmeRixWord(247), new BelmeRixWord(5)), cb, null, true));
                Assert.Equal((ushort)CyL2CapConnectionResponseCode.CONNECTION_SUCCESSFUL, opened.ResponseCode.Value);

                // The peer echoes what it receives.
                var received = new ManualResetEvent(false);
                byte[] echo = null;
                // Registered on the channel's local CID before sending, so the echo cannot arrive
                // before a handler exists.
                dongle.L2CapCbfcRegisterForDataReceivedNotifcation<object>(this, new BelmeRixCmdRegisterForCbfcDataReceivedNotification(handle, opened.LocalCID), (result, err) =>
                {
                    if (err.IsOK && result.IsValueValid)
                    {
                        echo = result.Value.Data.Data;
                        received.Set();
                    }
                }, null);
                Sync<BelmeRixEvtCbfcDataWriteIndication>(cb => dongle.L2CapCbfcSendData(this, new BelmeRixCmdCbfcSendData(handle, opened.LocalCID, new BelmeRixData<ushort>(7, 8, 9)), cb, null, true));
                Assert.True(received.WaitOne(WAIT_MS));
                // The echo must be byte for byte what was sent.
                Assert.Equal(new byte[] { 7, 8, 9 }, echo);

                // Disconnect is addressed by local CID alone, without the connection handle.
                Sync<BelmeRixEvtCbfcDisconnectConfirmation>(cb => dongle.L2CapCbfcSendDisconnect(this, new BelmeRixCmdCbfcSendDisconnect(opened.LocalCID), cb, null, true));
                CyErr closed;
                // Sending on the closed CID must report a failure.
                Sync<BelmeRixEvtCbfcDataWriteIndication>(cb => dongle.L2CapCbfcSendData(this, new BelmeRixCmdCbfcSendData(handle, opened.LocalCID, new BelmeRixData<ushort>(1)), cb, null, true), out closed);
                Assert.True(closed.IsNotOK);
            }
            finally
            {
                dongle.StopSession();
                dongle.Dispose();
                channel.Dispose();
            }
        }

        /// <summary>
        /// Records manager connection events. Handlers run off the test thread, so lists are
        /// changed under their own lock and read under the same lock.
        /// </summary>
        private class MgrCallback : BelmeRixMgrCallback
        {
            public readonly List<CyConnectResult> Connected = new List<CyConnectResult>();
            public readonly List<BelmeRixBdAddress> Disconnected = new List<BelmeRixBdAddress>();
            /// <summary>
            /// AutoResetEvent: each connect or disconnect signals once and each WaitOne consumes
            /// one signal, so the test waits once per event it expects.
            /// </summary>
            public readonly AutoResetEvent Changed = new AutoResetEvent(false);

            public override void OnConnected(CyConnectResult result, CyStatus status)
            {
                // Only successful connections are recorded, but the event is signalled either way,
                // so a failed connect wakes the test and then fails at Single.
                lock (Connected) { if (status == CyStatus.BLE_STATUS_OK) Connected.Add(result); }
                Changed.Set();
            }

            public override void OnDisconnected(BelmeRixBdAddress deviceAddress, CyStatus status)
            {
                lock (Disconnected) { Disconnected.Add(deviceAddress); }
                Changed.Set();
            }
        }

        /// <summary>
        /// Collects scan records until at least two distinct peer addresses have been seen.
        /// </summary>
        private class ScanCallback : CyScanCallback
        {
            public readonly List<CyScanRecord> Records = new List<CyScanRecord>();
            /// <summary>
            /// ManualResetEvent, so once set it stays set while more results keep arriving.
            /// </summary>
            public readonly ManualResetEvent Found = new ManualResetEvent(false);

            public override void OnScanResult(CyScanResult result)
            {
                lock (Records)
                {
                    Records.AddRange(result.ScanRecords);
                    if (Records.Select(r => r.PeerDeviceAddress.Address).Distinct().Count() >= 2)
                    {
                        Found.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Captures GATT client results. Discovery, reads, characteristic writes and descriptor
        /// writes all signal the same Done event, so the test has to wait once after each
        /// operation, in the order they were issued.
        /// </summary>
        private class GattCallback : CyGattClientCallback
        {
            /// <summary>
            /// Written on the callback thread without a lock; the test reads it only after Done has
            /// been signalled.
            /// </summary>
            public CyDiscoverAllServicesResult Services;
            /// <summary>
            /// Each read keeps its status alongside the result, so a refused read can be checked by
            /// status.
            /// </summary>
            public readonly List<KeyValuePair<CyGattReadResult, CyStatus>> Reads = new List<KeyValuePair<CyGattReadResult, CyStatus>>();
            /// <summary>
            /// Characteristic and descriptor writes share this list; Last gives whichever write
            /// finished most recently.
            /// </summary>
            public readonly List<CyStatus> Writes = new List<CyStatus>();
            public readonly List<CyCharacteristicChangedInfo> Changes = new List<CyCharacteristicChangedInfo>();
            public readonly AutoResetEvent Done = new AutoResetEvent(false);
            /// <summary>
            /// Separate from Done, so a notification cannot be consumed as the completion of a read
            /// or write.
            /// </summary>
            public readonly AutoResetEvent ChangedEvent = new AutoResetEvent(false);

            public override void OnServiceDiscovered(CyDiscoverAllServicesResult result, CyStatus status)
            {
                Services = result;
                Done.Set();
            }

            public override void OnCharacteristicRead(CyGattReadResult result, CyStatus status)
            {
                lock (Reads) { Reads.Add(new KeyValuePair<CyGattReadResult, CyStatus>(result, status)); }
                Done.Set();
            }

            public override void OnCharacteristicWrite(CyGattWriteResult result, CyStatus status)
            {
                lock (Writes) { Writes.Add(status); }
                Done.Set();
            }

            public override void OnDescriptorWrite(CyGattWriteResult result, CyStatus status)
            {
                lock (Writes) { Writes.Add(status); }
                Done.Set();
            }

            public override void OnCharacteristicChanged(CyCharacteristicChangedInfo info)
            {
                lock (Changes) { Changes.Add(info); }
                ChangedEvent.Set();
            }
        }

        /// <summary>
        /// Holds the pairing outcome. The status is stored before Paired is set, so it is complete
        /// once WaitOne returns.
        /// </summary>
        private class DeviceCallback : BelmeRixDeviceCallback
        {
            public CyStatus PairingStatus;
            public readonly ManualResetEvent Paired = new ManualResetEvent(false);

            public override void OnPairingCompleted(CyStatus status)
            {
                PairingStatus = status;
                Paired.Set();
            }
        }

        [Fact]
        public void ApiRunsASessionOnTheStandInDongle()
        {
            // The communicator is built as RensaTorDongleMgr builds it, on a stand-in channel
            // (the manager's channel factory is process-wide state other tests also set).
            var communicator = new RensaTorDongleCommunicator(new SolviTraFactory().CreateDongleCommunicator(SolviTraFactory.LATEST_PROTOCOL_VERSION, true),
                new RensaTorDongleChannel(BelmeRixStandInDongleFactory.CreateChannelImpl(BelmeRixStandInDongleFactory.BLE_4_1_DEVICE_ID)));
            try
            {
                // The handshake runs in Initialize.
                Assert.True(communicator.Initialize().IsOK);
                Assert.Equal(CyDongleID.DONGLE_BLE_VERSION_4_1, communicator.DeviceID);
                Assert.Equal(new Version(4, 1, 0, 0), communicator.BleStackVersion);
                IBelmeRixMgr bleMgr = communicator.BleMgr;
                var mgrCallback = new MgrCallback();
                // Registered before connecting, so the connect callback has somewhere to go.
                Assert.True(bleMgr.RegisterBleMgrCallback(mgrCallback).IsOK);

                // Scan.
                var scan = new ScanCallback();
                Assert.True(bleMgr.StartScan(new BelmeRixScanSettings(), scan).IsOK);
                Assert.True(scan.Found.WaitOne(WAIT_MS));
                Assert.True(bleMgr.StopScan().IsOK);
                BelmeRixBdAddress peerA;
                lock (scan.Records)
                {
                    // First throws if Peripheral A's name is not in any raw advertising payload.
                    peerA = scan.Records.First(r => System.Text.Encoding.UTF8.GetString(r.AdvertisementData.RawData).Contains("Stand-in Peripheral A")).PeerDeviceAddress;
                }

                // Connect.
                Assert.True(bleMgr.Connect(new CyConnectInfo(peerA, new BelmeRixConnectionSettings())).IsOK);
                // One Changed signal is expected for the connect; Single then asserts that it was
                // a successful connection.
                Assert.True(mgrCallback.Changed.WaitOne(WAIT_MS));
                IBelmeRixDevice device;
                lock (mgrCallback.Connected)
                {
                    device = mgrCallback.Connected.Single().Device;
                }

                // Pairing with a key size the dongle refuses ends with the dongle's error.
                var deviceCallback = new DeviceCallback();
                Assert.True(device.RegisterCallback(deviceCallback).IsOK);
                // Pair returning OK only means the request was accepted. A six-byte key is below
                // the 7 to 16 byte range the Bluetooth specification allows, and the refusal
                // arrives later on the device callback.
                Assert.True(device.Pair(new CyPairSettings(CySecurityLevel.UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION, false, 6, CyPairingProperties.NONE)).IsOK);
                Assert.True(deviceCallback.Paired.WaitOne(WAIT_MS));
                Assert.Equal(CyStatus.BLE_ERROR_INVALID_PARAMETER, deviceCallback.PairingStatus);

                // Discover every service with its characteristics and descriptors.
                ICyGattClient gatt = device.GattClient;
                var gattCallback = new GattCallback();
                Assert.True(gatt.RegisterCallback(gattCallback).IsOK);
                // Discovery walks services, characteristics and descriptors; one Done signal marks
                // the whole result.
                Assert.True(gatt.DiscoverAllServices().IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                // Single across all services asserts that the whole device has exactly one
                // characteristic with 16-bit UUID 0xFFF1.
                CyGattCharacteristic value = gattCallback.Services.Services.SelectMany(x => x.Characteristics).Single(c => c.UUID.IsUUID16Valid && c.UUID.UUID16 == 0xFFF1);
                CyGattDescriptor cccd = value.Descriptors.Single(d => d.UUID.IsUUID16Valid && d.UUID.UUID16 == 0x2902);

                // A discovery cancelled while it runs still calls back, with the cancel as its
                // status.
                CyStatus discovered = CyStatus.BLE_STATUS_OK;
                var discoveryDone = new AutoResetEvent(false);
                RensaTor.Common.Compatibility.Net20.Action<CyDiscoverAllServicesResult, CyStatus> discoveryCb = (r, s) => { discovered = s; discoveryDone.Set(); };
                // A helper separate from the registered GattCallback, so its completion does not
                // signal the shared Done event.
                var discovery = new CyDiscoverAllServicesHelper((BelmeRixGattClient)gatt);
                Assert.True(discovery.StartDiscoverAllServices(discoveryCb).IsOK);
                // Cancelled straight after starting, while discovery is still in progress.
                discovery.Cancel();
                Assert.True(discoveryDone.WaitOne(WAIT_MS));
                // The callback must still run exactly once, reporting the cancellation as its
                // status rather than staying silent.
                Assert.Equal(CyStatus.BLE_ERROR_OPERATION_CANCELLED, discovered);

                // Read, write, read back.
                Assert.True(gatt.ReadCharacteristic(new CyGattReadInfo(value)).IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, gattCallback.Reads.Last().Key.Value);
                // Writes two bytes, 5 and 6; the read that follows shows they replaced the initial
                // four-byte value.
                Assert.True(gatt.WriteCharacteristic(new CyGattWriteInfo(value, 5, 6)).IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                Assert.Equal(CyStatus.BLE_STATUS_OK, gattCallback.Writes.Last());
                Assert.True(gatt.ReadCharacteristic(new CyGattReadInfo(value)).IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                Assert.Equal(new byte[] { 5, 6 }, gattCallback.Reads.Last().Key.Value);

                // Turning the CCCD on brings notifications of the value.
                Assert.True(gatt.WriteDescriptor(new CyGattWriteInfo(cccd, 1, 0)).IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                Assert.Equal(CyStatus.BLE_STATUS_OK, gattCallback.Writes.Last());
                Assert.True(gattCallback.ChangedEvent.WaitOne(WAIT_MS));
                lock (gattCallback.Changes)
                {
                    // The notification carries the characteristic's handle and its current value,
                    // 5 and 6.
                    Assert.Equal(value.Handle, gattCallback.Changes.Last().Handle);
                    Assert.Equal(new byte[] { 5, 6 }, gattCallback.Changes.Last().Value);
                }

                // A read the peripheral refuses reports its error status.
                Assert.True(gatt.ReadCharacteristic(new CyGattReadInfo(0x0F00)).IsOK);
                Assert.True(gattCallback.Done.WaitOne(WAIT_MS));
                Assert.Equal(CyStatus.BLE_ERROR_GATT_INVALID_HANDLE, gattCallback.Reads.Last().Value);

                // Disconnect.
                Assert.True(bleMgr.Disconnect(device).IsOK);
                // One Changed signal for the disconnect; the recorded address must be Peripheral
                // A's.
                Assert.True(mgrCallback.Changed.WaitOne(WAIT_MS));
                lock (mgrCallback.Disconnected)
                {
                    Assert.Equal(peerA, mgrCallback.Disconnected.Single());
                }
            }
            finally
            {
                // Runs even after a failed assertion. The channel given to the communicator is not
                // disposed separately here.
                communicator.Dispose();
            }
        }
    }
}
