/*
 * Reads the firmware file, peer address, optional dongle port and optional passkey from the
 * command line, opens a dongle communicator and runs one firmware update session on it. Main
 * passes an UpdateCallback to the session, which reports each status to it. When the session
 * connects to a target, the callback registers a PairingCallback on that target so pairing
 * requests are answered with the passkey. Main then waits on the callback's two events: Changed
 * restarts the timeout, and Completed ends the wait. The exit code is 2 for too few arguments, 0
 * only when the update started and its final status had no error, and 1 otherwise.
 */
using System;
using System.Threading;
using GalnoZaHostApi;
using RensaTor.Bootloader;
using RensaTor.DongleCommunicator;
using RensaTor.DongleCommunicator.API;
using RensaTor.Stubs.Dongle;

namespace GalnoZaUpdate
{
    /// <summary>
    /// Updates the firmware of a BLE peer over the air through GalnoZaHost and prints every status
    /// change. A dongle port named like a stand-in dongle (STANDIN1, STANDIN2) uses that stand-in.
    /// It gives up when the status does not change for TIMEOUT_SECONDS (a peer that is not there
    /// never gets past ESTABLISHING_CONNECTION).
    /// </summary>
    class Program
    {
        private const string USAGE = "Usage: GalnoZaUpdate <firmware .cyacd/.cyacd2> <peer address, e.g. 00A050000001> [dongle port] [passkey]";
        private const int TIMEOUT_SECONDS = 30;

        static int Main(string[] args)
        {
            // With fewer than two arguments there is no firmware file or no peer, so the process
            // exits with 2, not the 1 used for update failures.
            if (args.Length < 2)
            {
                Console.Error.WriteLine(USAGE);
                return 2;
            }
            string firmwareFile = args[0];
            // Colons are removed and the rest is parsed as hex, so "00:A0:50:00:00:01" and
            // "00A050000001" give the same address. Non-hex text, or more than 16 hex digits,
            // makes Convert throw, and nothing here catches it.
            BelmeRixBdAddress peer = new BelmeRixBdAddress(Convert.ToUInt64(args[1].Replace(":", ""), 16), BelmeRixBdAddressType.PUBLIC_ADDRESS);
            // Without a port argument, the channel name of BLE_4_2_DEVICE_ID is used, and the
            // channel factory below maps that name back to that device's channel.
            string port = (args.Length > 2) ? args[2] : BelmeRixStandInDongleFactory.GetChannelName(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID);
            // The passkey is 0 when none is given. UInt32.Parse throws on text that is not a
            // non-negative number.
            uint passkey = (args.Length > 3) ? UInt32.Parse(args[3]) : 0;

            RensaTorDongleMgr dongleMgr = RensaTorDongleMgr.GetInstance();
            // This is set before TryGetRensaTorDongleCommunicator so that the lookup creates its
            // channel through this factory. A port name equal to one of the factory's device
            // channel names gets that device's channel; any other name is opened as a serial port
            // with the given settings.
            dongleMgr.ChannelImplFactory = (info, settings) =>
            {
                foreach (uint deviceId in BelmeRixStandInDongleFactory.DeviceIds)
                {
                    if (info.COMPortName == BelmeRixStandInDongleFactory.GetChannelName(deviceId))
                        return BelmeRixStandInDongleFactory.CreateChannelImpl(deviceId);
                }
                return new BelmeRixSerialDongleChannelImpl(info.COMPortName, settings);
            };

            IRensaTorDongleCommunicator dongle;
            ZalbeVoErr err = dongleMgr.TryGetRensaTorDongleCommunicator(new CyDongleInfo(port), out dongle);
            if (err.IsNotOK)
            {
                Console.Error.WriteLine("Dongle {0}: {1}", port, err.Message);
                return 1;
            }

            UpdateCallback cb = new UpdateCallback(passkey);
            using (GalnoZaHostSession session = GalnoZaHost.CreateBootloaderSession(dongle.BleMgr, cb))
            {
                err = session.UpdateFirmware(new CyUpdateFirmwareInfo(peer, firmwareFile));
                if (err.IsOK)
                {
                    // Completed is set once the session is done with the callback (its TearDown),
                    // so the session is not disposed while it still calls it.
                    int signal;
                    // WaitAny returns 0 for Completed, 1 for Changed, or WaitTimeout. Each Changed
                    // signal starts a new wait of 30 * 1000 = 30000 ms, so the loop ends only on
                    // completion or after 30 s with no status report.
                    while ((signal = WaitHandle.WaitAny(new WaitHandle[] { cb.Completed, cb.Changed }, TIMEOUT_SECONDS * 1000)) == 1)
                    {
                    }
                    if (signal == WaitHandle.WaitTimeout)
                    {
                        Console.Error.WriteLine("No status change in {0} s: giving up", TIMEOUT_SECONDS);
                    }
                }
                else
                {
                    Console.Error.WriteLine(err.Message);
                }
            }
            // The communicator is closed only after the using block has disposed the session,
            // which was created on its BleMgr.
            dongleMgr.CloseCommunicator(dongle);
            // err.IsOK only says the update was started. Succeeded stays false unless a completed
            // status arrived without an error, so a timeout also returns 1.
            return (err.IsOK && cb.Succeeded) ? 0 : 1;
        }
    }

    /// <summary>
    /// Prints the status changes of the update and answers pairing requests with the given passkey.
    /// </summary>
    class UpdateCallback : GalnoZaCallback
    {
        private readonly uint m_passkey;

        /// <summary>
        /// This is a manual reset event, so once TearDown sets it, it stays set and every later
        /// WaitAny sees it.
        /// </summary>
        public readonly ManualResetEvent Completed = new ManualResetEvent(false);

        /// <summary>
        /// This is an auto reset event, so each Set wakes one WaitAny in Main and then clears, and
        /// each report is counted once.
        /// </summary>
        public readonly AutoResetEvent Changed = new AutoResetEvent(false);

        /// <summary>
        /// Only a completed status sets this; it is false until then.
        /// </summary>
        public bool Succeeded { get; private set; }

        public UpdateCallback(uint passkey)
        {
            m_passkey = passkey;
        }

        public override void OnConnectedToBootloaderTarget(IGalnoZaTarget target)
        {
            // Each target the session connects to gets its own PairingCallback, carrying this
            // callback's passkey.
            target.RegisterCallback(new PairingCallback(target, m_passkey));
        }

        public override void OnStatusChanged(CyBootloaderStatusChangedEventArgs status)
        {
            // While the status is ACTION_IN_PROGRESS only the percentage is printed; any other
            // report prints the change from the previous status.
            if (status.NewStatus == CyBootloaderStatus.ACTION_IN_PROGRESS)
            {
                Console.WriteLine("{0} {1}%", status.NewStatus, status.ProgressPercentage);
            }
            else
            {
                Console.WriteLine("{0} -> {1}", status.PreviousStatus, status.NewStatus);
            }
            if (status.IsCompleted)
            {
                Succeeded = status.Error.IsOK;
                Console.WriteLine(Succeeded
                    ? String.Format("Firmware updated in {0} ms", status.OtaUpdateDurationInMilliSeconds)
                    : status.Error.Message);
            }
            // This is signalled on every report, including a completed one, so it only restarts
            // Main's timeout; ending the wait is left to Completed from TearDown.
            Changed.Set();
        }

        public override void TearDown()
        {
            Completed.Set();
        }
    }

    /// <summary>
    /// Answers the peer's pairing requests.
    /// </summary>
    class PairingCallback : GalnoZaTargetCallback
    {
        private readonly IGalnoZaTarget m_target;
        private readonly uint m_passkey;

        public PairingCallback(IGalnoZaTarget target, uint passkey)
        {
            m_target = target;
            m_passkey = passkey;
        }

        public override void OnPasskeyEntryRequest()
        {
            // D6 pads to six digits, so passkey 0 prints as 000000.
            Console.WriteLine("Passkey entry: {0:D6}", m_passkey);
            // Replies with the command-line passkey, which is 0 when none was given.
            m_target.SetPasskey(m_passkey);
        }

        public override void OnPasskeyDisplayRequest(uint passkey)
        {
            Console.WriteLine("Passkey: {0:D6}", passkey);
        }

        public override void OnNumericComparisonRequest(uint passkey)
        {
            Console.WriteLine("Numeric comparison: {0:D6}", passkey);
            // Every numeric comparison is accepted without looking at the shown value.
            m_target.SetNumericComparisonResponse(CyPairingResponseCode.ACCEPT);
        }
    }
}
