/*
 * Launches the app through the automation API and runs one central session on it: Main passes an
 * ExampleScript as the init helper, then Run selects a target and the generic profile, scans for a
 * named peer, connects, discovers and prints every attribute, writes and reads back one
 * characteristic, waits for a battery notification and saves the log. Each step's BelmeRixAutoErr
 * goes through Check, which prints it and returns IsOK, and Run returns false at the first failed
 * required step, which Main turns into exit code 1. ExampleScript answers the app's target and
 * status prompts, and its Notified callback sets the event that Run waits on. Once an app object
 * exists, Main closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RensaTor.Automation;

namespace RensaTor.Examples.Automation
{
    /// <summary>
    /// Drives rensator.exe as a test script does: launches it through the automation API, picks a
    /// target and the generic profile, scans, connects to a peer, discovers its attributes, reads,
    /// writes and receives a notification, saves the log and closes the app. Must run from the
    /// folder of rensator.exe (out/bin).
    /// </summary>
    class Program
    {
        /// <summary>
        /// Peers are matched by exact, case-sensitive equality with their advertised device name.
        /// </summary>
        const string PEER_NAME = "Stand-in Peripheral A";
        const ushort CUSTOM_CHARACTERISTIC = 0xFFF1;
        /// <summary>
        /// 0x2A19 is the Bluetooth Battery Level characteristic and 0x2902 the Client
        /// Characteristic Configuration descriptor (CCCD), both 16-bit assigned numbers.
        /// </summary>
        const ushort BATTERY_LEVEL = 0x2A19;
        const ushort CCCD = 0x2902;

        static int Main(string[] args)
        {
            string logFile = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "rensator-automation-example.log");
            ExampleScript script = new ExampleScript();

            IBelmeRixAutoSmartApp app;
            // The app can come back non-null with an error, so the null check and the IsOK check
            // below are separate.
            BelmeRixAutoErr err = BelmeRixAutoLauncher.CreateAutomationApp(script, out app);
            Console.WriteLine("Launch: {0}", Text(err));
            if (app == null)
            {
                // With no app object there is nothing to close, so it returns before the try
                // block.
                return 1;
            }

            int result = 1;
            try
            {
                // A launch error short-circuits the expression, so Run is skipped but Close still
                // runs.
                result = err.IsOK && Run(app, script, logFile) ? 0 : 1;
            }
            finally
            {
                // Runs even when Run throws; the exception still propagates after Close.
                Console.WriteLine("Close: {0}", Text(app.Close()));
            }
            return result;
        }

        static bool Run(IBelmeRixAutoSmartApp app, ExampleScript script, string logFile)
        {
            IBelmeRixAutoHostEmulator hostEmulator = app.HostEmulator;
            if (hostEmulator == null)
            {
                Console.WriteLine("Host emulator: not loaded");
                return false;
            }

            // Target: the one the select-target handler chose, else the first one offered.
            IBelmeRixAutoSelectTargetMgr targetMgr = hostEmulator.TargetMgr;
            // SelectedTarget is already set when the select-target handler chose one during
            // launch.
            IBelmeRixAutoTarget target = targetMgr.SelectedTarget;
            if (target == null)
            {
                target = targetMgr.Targets.FirstOrDefault();
                if (!Check("Select target", target == null ? new BelmeRixAutoErr("No target") : targetMgr.SelectTarget(target)))
                {
                    return false;
                }
            }
            Console.WriteLine("Target: {0}", string.Join(", ", target.DeviceInfo.Select(kv => kv.Key + "=" + kv.Value)));

            // Profile: the generic GAP central / GATT client profile.
            IBelmeRixAutoProfileMgr profileMgr = hostEmulator.ProfileMgr;
            IEnumerable<IBelmeRixAutoProfileInfo> profiles;
            if (!Check("Supported profiles", profileMgr.GetSupportedProfiles(target, out profiles)))
            {
                return false;
            }
            foreach (IBelmeRixAutoProfileInfo info in profiles)
            {
                Console.WriteLine("Profile: {0} ({1})", info.Name, info.Description);
            }
            // The host emulator selects the profile along with the target; otherwise the script
            // selects the first one that is the generic profile.
            IBelmeRixAutoProfile profile = profileMgr.SelectedProfile;
            foreach (IBelmeRixAutoProfileInfo info in profiles)
            {
                IBelmeRixAutoProfile candidate;
                // Once profile is generic, the condition short-circuits and later infos are not
                // selected; before that, each non-generic info is selected in turn and then
                // skipped.
                if ((profile == null || !profile.IsGenericGapCentralGattClientProfile) &&
                    profileMgr.SelectProfile(info, out candidate).IsOK && candidate.IsGenericGapCentralGattClientProfile)
                {
                    profile = candidate;
                }
            }
            if (profile == null || !profile.IsGenericGapCentralGattClientProfile)
            {
                Console.WriteLine("Generic profile: not found");
                return false;
            }
            IBelmeRixAutoGenericGapCentralGattClientProfile generic = profile.AsGenericGapCentralGattClientProfile;

            // Scan until the peer shows up.
            if (!Check("Start scan", generic.StartScan()))
            {
                return false;
            }
            IBelmeRixAutoPeerBleDevice peer = null;
            // Polls at most 50 times at 100 ms, so the scan lasts about five seconds when the peer
            // never appears.
            for (int i = 0; i < 50 && peer == null; i++)
            {
                Thread.Sleep(100);
                peer = generic.PeerBleDevices.FirstOrDefault(d => d.DeviceName == PEER_NAME);
            }
            // A failed stop is printed but does not end the run.
            Check("Stop scan", generic.StopScan());
            foreach (IBelmeRixAutoPeerBleDevice device in generic.PeerBleDevices)
            {
                // X12 prints the 48-bit device address as 12 hex digits.
                Console.WriteLine("Found: {0} {1:X12} ({2}) RSSI {3} connectable {4}", device.DeviceName,
                    device.BluetoothDeviceAddress.BluetoothDeviceAddress, device.BluetoothDeviceAddress.BluetoothDeviceAddressType,
                    device.Rssi, device.IsConnectable);
            }
            if (peer == null)
            {
                Console.WriteLine("Peer: {0} not found", PEER_NAME);
                return false;
            }

            // Connect and discover the attributes.
            IBelmeRixAutoConnectedBleDevice connected;
            if (!Check("Connect", generic.EstablishConnectionWithPeerBleDevice(new BelmeRixEstablishConnectionInfo(peer), out connected)))
            {
                return false;
            }
            // Every later read, write and notification goes through this viewer of the connected
            // peer's generic display.
            IBelmeRixAutoPeerBleDeviceAttrViewer viewer = connected.Display.AsIBelmeRixAutoConnectedPeerDeviceGenericDisplay.AttributeViewer;
            IEnumerable<IBelmeRixAutoBlePrimaryService> services;
            if (!Check("Discover all attributes", viewer.DiscoverAllAttributes(out services)))
            {
                return false;
            }
            Console.WriteLine("Discovered attributes: {0}", viewer.DiscoveredAttributes.Count());
            foreach (IBelmeRixAutoBlePrimaryService service in services)
            {
                Print("Service", viewer, service);
                foreach (IBelmeRixAutoBleCharacteristic characteristic in service.Characteristics)
                {
                    // Values of readable characteristics and all descriptors are read from the peer.
                    if ((characteristic.CharacteristicValue.Property & BelmeRixAutoBleAttrProperty.READ) != 0)
                    {
                        viewer.ReadAttributeValue(characteristic.CharacteristicValue);
                    }
                    Print("  Characteristic", viewer, characteristic.CharacteristicValue);
                    foreach (IBelmeRixAutoBleCharacteristicDescriptor descriptor in characteristic.Descriptors)
                    {
                        viewer.ReadAttributeValue(descriptor);
                        Print("    Descriptor", viewer, descriptor);
                    }
                }
            }

            // Read, write and read back the custom characteristic's value.
            IBelmeRixAutoBleCharacteristic custom = Characteristic(services, CUSTOM_CHARACTERISTIC);
            // Characteristic returns the first match across all services.
            if (custom == null)
            {
                Console.WriteLine("Characteristic 0x{0:X4}: not found", CUSTOM_CHARACTERISTIC);
                return false;
            }
            IBelmeRixAutoBleCharacteristicValue value = custom.CharacteristicValue;
            if (!Check("Read", viewer.ReadAttributeValue(value)))
            {
                return false;
            }
            Console.WriteLine("Read 0x{0:X4}: {1}", value.Handle, Hex(value.Value));
            // Writes the two bytes CA FE; the read-back runs only when the write succeeds.
            if (!Check("Write", viewer.WriteAttributeValue(new BelmeRixAutoAttributeWriteInfo(value, 0xCA, 0xFE))) ||
                !Check("Read", viewer.ReadAttributeValue(value)))
            {
                return false;
            }
            Console.WriteLine("Read 0x{0:X4} after write: {1}", value.Handle, Hex(value.Value));

            // Turn on the battery level's notifications and wait for one.
            IBelmeRixAutoBleCharacteristic battery = Characteristic(services, BATTERY_LEVEL);
            // A missing battery characteristic yields a null CCCD, so both cases share one failure
            // message.
            IBelmeRixAutoBleCharacteristicDescriptor cccd = battery == null ? null
                : battery.Descriptors.FirstOrDefault(d => d.UUID.IsUUID16Valid && d.UUID.UUID16 == CCCD);
            if (cccd == null)
            {
                Console.WriteLine("Notifications: no CCCD");
                return false;
            }
            // The callback is registered before notifications are enabled, so one sent right after
            // the CCCD write is not missed.
            if (!Check("Notification callback", viewer.RegisterCharacteristicValueNotificationCallback(script.Notified)) ||
                !Check("Enable notifications", viewer.WriteAttributeValue(new BelmeRixAutoAttributeWriteInfo(cccd, 0x01, 0x00))))
            {
                return false;
            }
            // Waits up to 10 seconds; the event is never reset, so a notification that arrived
            // before this call still counts.
            if (!script.NotificationReceived.WaitOne(10000))
            {
                Console.WriteLine("Notification: none received");
                return false;
            }
            // Writing 00 00 turns notifications off; the result is not checked.
            viewer.WriteAttributeValue(new BelmeRixAutoAttributeWriteInfo(cccd, 0x00, 0x00));

            // Save the log.
            if (!Check("Save log", hostEmulator.LogViewer.SaveLog(logFile)))
            {
                return false;
            }
            // FileInfo.Length throws if the file does not exist at this point.
            Console.WriteLine("Log: {0} ({1} bytes)", logFile, new FileInfo(logFile).Length);
            // A failed disconnect is printed but Run still reports success.
            Check("Disconnect", generic.TerminateConnection(connected));
            return true;
        }

        static void Print(string kind, IBelmeRixAutoPeerBleDeviceAttrViewer viewer, IBelmeRixAutoBleAttr attribute)
        {
            string description;
            // The returned error is ignored, so a failed lookup still prints whatever description
            // holds.
            viewer.GetAttributeDescription(attribute, out description);
            Console.WriteLine("{0} 0x{1:X4} {2} {3} [{4}]: {5}", kind, attribute.Handle, Uuid(attribute.UUID), description,
                attribute.Property, Hex(attribute.Value));
        }

        static IBelmeRixAutoBleCharacteristic Characteristic(IEnumerable<IBelmeRixAutoBlePrimaryService> services, ushort uuid16)
        {
            // Characteristics without a value attribute, or whose UUID has no 16-bit form, never
            // match.
            return services.SelectMany(s => s.Characteristics)
                .FirstOrDefault(c => c.CharacteristicValue != null && c.CharacteristicValue.UUID.IsUUID16Valid && c.CharacteristicValue.UUID.UUID16 == uuid16);
        }

        /// <summary>
        /// Prints every step's outcome, so the console shows the whole sequence including
        /// non-gating steps.
        /// </summary>
        static bool Check(string step, BelmeRixAutoErr err)
        {
            Console.WriteLine("{0}: {1}", step, Text(err));
            return err.IsOK;
        }

        static string Text(BelmeRixAutoErr err)
        {
            // A failed error contributes its Message, as in "failed: No target".
            return err.IsOK ? "OK" : "failed: " + err.Message;
        }

        /// <summary>
        /// Uses the shortest valid form, 16-bit then 32-bit, and falls back to the 128-bit bytes.
        /// </summary>
        static string Uuid(IBelmeRixAutoUUID uuid)
        {
            if (uuid == null) return "-";
            if (uuid.IsUUID16Valid) return string.Format("0x{0:X4}", uuid.UUID16);
            if (uuid.IsUUID32Valid) return string.Format("0x{0:X8}", uuid.UUID32);
            return Hex(uuid.UUID128);
        }

        static string Hex(byte[] bytes)
        {
            // BitConverter.ToString joins bytes with dashes, so { 0xCA, 0xFE } prints as "CA-FE".
            return bytes == null ? "-" : BitConverter.ToString(bytes);
        }
    }

    /// <summary>
    /// The script's side of the session: the init helper whose handlers answer the app instead of
    /// its dialogs, and the notification callback. The app calls these from its own domain, so the
    /// object is passed by reference.
    /// </summary>
    class ExampleScript : MarshalByRefObject, IBelmeRixAutoSmartAppInit
    {
        /// <summary>
        /// A ManualResetEvent stays signaled after Set, so one notification releases every later
        /// wait.
        /// </summary>
        public readonly ManualResetEvent NotificationReceived = new ManualResetEvent(false);

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoted object alive for the whole session instead of letting
            // its remoting lease expire while the app still calls it.
            return null;
        }

        public BelmeRixAutoSelectTargetHandler SelectTargetHandler
        {
            // The handler properties hand the app delegates to this object's methods.
            get { return SelectTarget; }
        }

        public BelmeRixAutoStsMsgHandler StatusMsgHandler
        {
            get { return StatusMessage; }
        }

        /// <summary>
        /// Picks the first target that the target manager offers.
        /// </summary>
        public IBelmeRixAutoTarget SelectTarget(IBelmeRixAutoSelectTargetMgr targetMgr)
        {
            // Returns null when no target is offered, which the app receives as the handler's
            // answer.
            IBelmeRixAutoTarget target = targetMgr.Targets.FirstOrDefault();
            Console.WriteLine("Select target handler: {0}", target == null ? "no target" : "first target");
            return target;
        }

        /// <summary>
        /// Answers every status message with its first choice (OK or Yes).
        /// </summary>
        public BelmeRixAutoStsMsgResponse StatusMessage(BelmeRixAutoStsMsgInfo info)
        {
            // Yes/No prompts get YES; every other response type gets OK.
            BelmeRixAutoStsMsgResponse response =
                (info.ResponseType == BelmeRixAutoStsMsgResponseType.YES_NO || info.ResponseType == BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL)
                ? BelmeRixAutoStsMsgResponse.YES : BelmeRixAutoStsMsgResponse.OK;
            Console.WriteLine("Status message {0}.{1} ({2}, {3}): {4} -> {5}", info.MessageModule, info.MessageID, info.MessageType,
                info.ResponseType, info.Description, response);
            return response;
        }

        public void Notified(BelmeRixAutoCharacteristicValueNotificationInfo info)
        {
            Console.WriteLine("Notification 0x{0:X4}: {1}", info.CharacteristicValue.Handle,
                info.CharacteristicValue.Value == null ? "-" : BitConverter.ToString(info.CharacteristicValue.Value));
            // Signals the wait in Run; it is set on each notification, not only the first.
            NotificationReceived.Set();
        }
    }
}
