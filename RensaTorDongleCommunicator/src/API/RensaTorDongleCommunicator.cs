/*
 * Brings a dongle up over a channel and a session on the shared communicator, in a fixed order:
 * acquire the channel, start the session, wait, read and check the device ID, read the version
 * info, initialize the BLE stack with retries, then create the BLE manager. Each query helper
 * sends one command and passes a delegate that writes the error and the value into locals captured
 * by closure. The helper reads those locals right after the call, so it depends on the callback
 * having run by the time the call returns. A failed Initialize releases the channel and stops the
 * session. Dispose shuts down the BLE manager before the channel and the communicator.
 */
using RensaTor.Common.Base;
namespace RensaTor.DongleCommunicator.API
{
    internal class RensaTorDongleCommunicator : ZalbeVoBase, IRensaTorDongleCommunicator, ISolviTraClient
    {
        #region Member Variables

        /// <summary>
        /// The low level Bluetooth channel.
        /// </summary>
        private IBelmeRixDongleChannel m_channel;

        /// <summary>
        /// BLE Core Manager.
        /// </summary>
        private BelmeRixMgr m_bleMgr;

        #endregion


        #region Constructor
        /// <summary>
        /// Instantiates an instance of the <code>RensaTorDongleCommunicator</code> class.
        /// </summary>
        /// <param name="communicator">BLE dongle communicatior.</param>
        /// <param name="channel">BLE dongle communication channel.</param>
        public RensaTorDongleCommunicator(ISolviTra communicator, IBelmeRixDongleChannel channel)
            : base(communicator)
        {
            m_channel   = channel;
            // m_bleMgr stays null until the stack initializes successfully, so BleMgr returns null
            // before Initialize and after a failed Initialize.
            m_bleMgr    = null;
            // Stays UNKNOWN until GetDeviceID runs, so IsRensaTorDongle is false before Initialize.
            DeviceID    = CyDongleID.UNKNOWN;
        }

        /// <summary>
        /// Initializes the RensaTor dongle.
        /// </summary>
        internal CyErr Initialize()
        {
            // The finally block checks only this value, so a failure at any step, including
            // AcquireChannel itself, unacquires the channel and stops the session.
            CyErr err = CyErr.OK;

            try
            {
                err = m_channel.AcquireChannel();
                if (err.IsOK)
                {
                    // NOTE: Start session must be called before any commands are sent to the hardware!
                    Communicator.StartSession(this, m_channel);

                    // NOTE: Give the firmware about 100ms to recover from the unclean disconnect.
                    System.Threading.Thread.Sleep(100);

                    // Ensure we are communicating with the RensaTor dongle.
                    if (GetDeviceID() && IsRensaTorDongle())
                    {
                        // Its bool result is not checked here, so a failed version query leaves
                        // the version properties unassigned without stopping initialization.
                        GetDongleInfo();

                        // Initialize the dongle.
                        err = InitializeDongle();
                        if (err.IsOK)
                        {
                            // Create BLE Manager.
                            m_bleMgr = new BelmeRixMgr(Communicator);
                        }
                    }
                    else
                    {
                        err = new CyErr("Not a valid RensaTor dongle!");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception from any step becomes the returned error, which in turn triggers
                // the cleanup in the finally block.
                err = new CyErr(ex);
            }
            finally
            {
                if (err.IsNotOK)
                {
                    // The channel is released before the session is stopped.
                    m_channel.UnAcquireChannel();

                    Communicator.StopSession();
                }
            }

            return err;
        }
        #endregion

        #region IRensaTorDongleCommunicator interface mplementation

        /// <summary>
        /// Returns the device ID of the currently target RensaTor dongle.
        /// </summary>
        public CyDongleID DeviceID { get; private set; }

        /// <summary>
        /// Returns the dongle's BLE stack version.
        /// </summary>
        public System.Version BleStackVersion { get; private set; }

        /// <summary>
        /// Returns the dongle's firmware version.
        /// </summary>
        public System.Version FirmwareVersion { get; private set; }

        /// <summary>
        /// Returns the dongle's hardware version.
        /// </summary>
        public System.Version HardwareVersion { get; private set; }

        /// <summary>
        /// Returns a reference to the <code>BelmeRixMgr</code> object.
        /// </summary>
        public IBelmeRixMgr BleMgr { get { return m_bleMgr; } }

        /// <summary>
        /// Takes no action, so a closing channel does not reset DeviceID, the versions or m_bleMgr.
        /// </summary>
        public void ChannelClosingCb(IBelmeRixDongleChannel channel)
        {

        }
        #endregion

        #region Helper Functions
        private bool GetDeviceID()
        {
            bool valid    = true;
            // The loop runs at most twice with no delay between tries. Trace: the first try fails,
            // 1 > 0 holds and attempts drops to 0; the second try fails and 0 > 0 ends the loop.
            int  attempts = 1;
            CyDongleID deviceID = CyDongleID.UNKNOWN;

                do
                {
                    valid = TryGetDeviceID(out deviceID);
                    if (valid)
                        break;
                } while ((attempts--) > 0);

                // Assigned even when both tries fail, which leaves DeviceID as UNKNOWN, or as
                // whatever the last callback produced.
                DeviceID = deviceID;

            return valid;
        }

        private bool GetDongleInfo()
        {
            System.Version firmwareVersion = null;
            // The queries run in the order firmware, hardware, stack. The first failure returns
            // before any property is set, so all three properties are set together or not at all.
            // A query that succeeds without a valid value still yields null here, and that null is
            // assigned.
            if (!TryGetFirmwareVersion(out firmwareVersion))
            {
                return false;
            }

            System.Version hardwareVersion = null;
            if (!TryGetHardwareVersion(out hardwareVersion))
            {
                return false;
            }

            System.Version bleStackVersion = null;
            if (!TryGetBleStackVersion(out bleStackVersion))
            {
                return false;
            }

            FirmwareVersion = firmwareVersion;
            HardwareVersion = hardwareVersion;
            BleStackVersion = bleStackVersion;

            return true;
        }

        private bool TryGetDeviceID(out CyDongleID deviceID)
        {
            bool valid = true;
            CyDongleID _deviceID = CyDongleID.UNKNOWN;
            // The delegate writes valid and _deviceID, and both are copied out once this call
            // returns.
            Communicator.GetDeviceID<object>(this, new Common.Hardware.BelmeRixCmdGetDeviceId(),
                delegate(Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixEvtGetDeviceIdRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                    }
                    else
                    {
                        // An OK error with no valid value still returns true but leaves the ID as
                        // UNKNOWN, which IsRensaTorDongle then rejects.
                        if (result.IsValueValid)
                            _deviceID = MelreLinBaseUtils.ConvertValueToEnum<CyDongleID, uint>(result.Value.DeviceId.Value);
                    }
                },
                null,
                true
            );
            deviceID = _deviceID;
            return valid;
        }

        private bool IsRensaTorDongle()
        {
            // Only the two listed BLE versions pass; UNKNOWN and every other ID fail, which makes
            // Initialize return its "Not a valid RensaTor dongle!" error.
            return (DeviceID == CyDongleID.DONGLE_BLE_VERSION_4_1 || DeviceID == CyDongleID.DONGLE_BLE_VERSION_4_2);
        }

        private bool TryGetFirmwareVersion(out System.Version version)
        {
            bool valid = true;
            System.Version _version = null;

            Communicator.GetFirmwareVersion<object>(this, new Common.Hardware.BelmeRixCmdGetFirmwareVersion(),
                delegate(Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixEvtGetFirmwareVersionRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                    }
                    else
                    {
                        // An OK response without a valid value leaves _version null, but the
                        // method still returns true. The four response fields are cast to int to
                        // become the major, minor, patch and build numbers.
                        if (result.IsValueValid)
                            _version = new System.Version((int)result.Value.MajorVersion.Value, (int)result.Value.MinorVersion.Value, (int)result.Value.PatchVersion.Value, (int)result.Value.BuildNumber.Value);
                    }
                },
                null,
                true
            );
            version = _version;
            return valid;
        }

        private bool TryGetHardwareVersion(out System.Version version)
        {
            bool valid = true;
            System.Version _version = null;

            Communicator.GetHardwareVersion<object>(this, new Common.Hardware.BelmeRixCmdGetHardwareVersion(),
                delegate(Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixEvtGetHardwareVersionRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                    }
                    else
                    {
                        // Same pattern as the firmware query, for the hardware version response.
                        if (result.IsValueValid)
                            _version = new System.Version((int)result.Value.MajorVersion.Value, (int)result.Value.MinorVersion.Value, (int)result.Value.PatchVersion.Value, (int)result.Value.BuildNumber.Value);
                    }
                },
                null,
                true
            );
            version = _version;
            return valid;
        }

        private bool TryGetBleStackVersion(out System.Version version)
        {
            bool valid = true;
            System.Version _version = null;

            Communicator.GetBleStackVersion<object>(this, new Common.Hardware.BelmeRixCmdGetBleStackVersion(),
                delegate(Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixEvtGetBleStackVersionRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        valid = false;
                    }
                    else
                    {
                        // Same pattern again, for the BLE stack version response.
                        if (result.IsValueValid)
                            _version = new System.Version((int)result.Value.MajorVersion.Value, (int)result.Value.MinorVersion.Value, (int)result.Value.PatchVersion.Value, (int)result.Value.BuildNumber.Value);
                    }
                },
                null,
                true
            );
            version = _version;
            return valid;
        }

        /// <summary>
        /// Initializes the dongle.
        /// </summary>
        private CyErr InitializeDongle()
        {
            // Up to five tries, sleeping 100 ms before each retry. Because err starts as OK, there
            // is no sleep before the first try. Trace: five failures give four sleeps, about 400
            // ms in total; after the fifth try, --attempts reaches 0 and the loop stops.
            int attempts = 5;
            int sleepMilliSec = 100;
            CyErr err = CyErr.OK;
            do
            {
                if (err.IsNotOK)
                {
                    System.Threading.Thread.Sleep(sleepMilliSec);
                }
                // Each try sends a fresh init command; the first OK result ends the loop.
                err = InitializeDongleHelper();
            } while (err.IsNotOK && --attempts > 0);

            return err;
        }

        private CyErr InitializeDongleHelper()
        {
            CyErr err = CyErr.OK;

            Communicator.InitializeBleStack<object>(this, new Common.Hardware.BelmeRixCmdInitBleStack(),
                delegate(Common.Hardware.BelmeRixCommandIoResult<object, object> result, CyErr _err)
                {
                    // err changes only when the request reports completion. An incomplete request
                    // leaves err as OK, which the retry loop then treats as success.
                    if (result.IsRequestCompleted)
                        err = _err;
                },
                null,
                true);

            return err;
        }

        protected override void Dispose(bool wasUser)
        {
            // The base class is disposed before the objects this class holds.
            base.Dispose(wasUser);

            if (wasUser)
            {
                // Ensure we dispose any object that may require proper dongle shutdown first.
                if (null != m_bleMgr)
                {
                    m_bleMgr.Dispose();
                }

                // The channel and communicator are disposed only on an explicit dispose. The
                // communicator passed to the constructor ends here too, so this instance acts as
                // its owner.
                m_channel.Dispose();
                Communicator.Dispose();
            }
        }
        #endregion
    }
}
