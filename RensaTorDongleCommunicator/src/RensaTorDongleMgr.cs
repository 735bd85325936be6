using RensaTor.Common.Base;
using RensaTor.DongleCommunicator.API;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// RensaTorDongleMgr class used to create or close Bluetooth Low Energy (BLE) dongle communicator.
    /// </summary>
    public class RensaTorDongleMgr
    {
        /// <summary>
        /// This single instance is created on the first call to GetInstance.
        /// </summary>
        private static RensaTorDongleMgr m_instance;

        /// <summary>
        /// Creates the channel implementation for a dongle from its info and channel settings. While
        /// it is null, the dongle is opened on the serial port the info names.
        /// </summary>
        public System.Func<CyDongleInfo, BelmeRixDongleChannelSettings, IBelmeRixDongleChannelImpl> ChannelImplFactory { get; set; }

        /// <summary>
        /// Creates a BLE dongle communicator for the given dongle, trying the baud rates that suit its type.
        /// </summary>
        /// <param name="info"> BLE dongle com port details.</param> 
        /// <param name="communicator"> BLE dongle communicator created.</param> 
        public ZalbeVoErr TryGetRensaTorDongleCommunicator(CyDongleInfo info, out IRensaTorDongleCommunicator communicator)
        {
            // OK is only a starting value. Both branches overwrite it.
            CyErr err = CyErr.OK;
            CyDongleInfo.RensaTorDongleType deviceType = info.DongleType;

            // Only CY5670 tries 115200 baud first. CY5672, CY5677 and any other value take the
            // CY5677 path, which tries 921600 first.
            if (deviceType == CyDongleInfo.RensaTorDongleType.CY5670)
                err = TryGetCY5670DongleCommunicator(info, out communicator);
            else
            {
                err = TryGetCY5677DongleCommunicator(info, out communicator);
            }
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Closes BLE dongle communicator.
        /// </summary>
        /// <param name="communicator"> BLE dongle communicator.</param> 
        public ZalbeVoErr CloseCommunicator(IRensaTorDongleCommunicator communicator)
        {
            // Exceptions from Dispose come back as an error instead of being thrown. A null
            // communicator ends up here too, as a NullReferenceException.
            CyErr err = CyErr.OK;
            try
            {
                communicator.Dispose();
            }
            catch (System.Exception e)
            {
                err = new CyErr(e);
            }
            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Gets the RensaTorDongleMgr instance.
        /// </summary>
        /// <returns> RensaTor Dongle Mgr instance </returns> 
        public static RensaTorDongleMgr GetInstance()
        {
            // The instance is created lazily on the first call.
            if (m_instance == null)
                m_instance = new RensaTorDongleMgr();
            return m_instance;
        }

        /// <summary>
        /// Creates the BLE dongle communicator for CY5670.
        /// Tries the baud rate of 115200 first, then the default settings.
        /// </summary>
        private CyErr TryGetCY5670DongleCommunicator(CyDongleInfo info, out IRensaTorDongleCommunicator communicator)
        {
            // Each attempt builds a new channel. A failed attempt disposes its own communicator
            // before the next attempt starts.
            CyErr err = TryGetCommunicatorWithBaudRate115200(info, out communicator);
            if (err.IsNotOK)
                err = TryGetCommunicatorWithDefaultSettings(info, out communicator);
            return err;
        }

        /// <summary>
        /// Creates the BLE dongle communicator for CY5677.
        /// Supports both 115200 and 921600 baud of dongles.
        /// </summary>
        private CyErr TryGetCY5677DongleCommunicator(CyDongleInfo info, out IRensaTorDongleCommunicator communicator)
        {
            // The default settings use 921600 baud, so that rate is tried before 115200.
            CyErr err = TryGetCommunicatorWithDefaultSettings(info, out communicator);
            if (err.IsNotOK)
                err = TryGetCommunicatorWithBaudRate115200(info, out communicator);
            return err;
        }

        /// <summary>
        /// Creates the BLE dongle communicator with default settings.
        /// </summary>
        private CyErr TryGetCommunicatorWithDefaultSettings(CyDongleInfo info, out IRensaTorDongleCommunicator communicator)
        {
            BelmeRixDongleChannelSettings channelSettings = new BelmeRixDongleChannelSettings();
            return TryGetCommunicatorHelper(info, channelSettings, out communicator);
        }

        /// <summary>
        /// Creates the BLE dongle communicator with the baud rate of 115200.
        /// </summary>
        private CyErr TryGetCommunicatorWithBaudRate115200(CyDongleInfo info, out IRensaTorDongleCommunicator communicator)
        {
            // Only the baud rate changes here. Parity, stop bits, data bits and handshake keep the
            // defaults.
            BelmeRixDongleChannelSettings channelSettings = new BelmeRixDongleChannelSettings {SelectedBaudRate = 115200};
            return TryGetCommunicatorHelper(info, channelSettings, out communicator);
        }

        /// <summary>
        /// Helper method for creating the BLE dongle communicator. 
        /// </summary>
        private CyErr TryGetCommunicatorHelper(CyDongleInfo info, BelmeRixDongleChannelSettings channelSettings, out IRensaTorDongleCommunicator communicator)
        {
            CyErr err = CyErr.OK;

            // The protocol version depends on the dongle type only, not on the baud rate being
            // tried.
            ISolviTra dongleCommunicator = GetDongleCommunicator(info.DongleType);
            // The channel constructor opens nothing. The port is configured and opened only in
            // AcquireChannel.
            IBelmeRixDongleChannelImpl channelImpl = (ChannelImplFactory != null) ? ChannelImplFactory(info, channelSettings) : new BelmeRixSerialDongleChannelImpl(info.COMPortName, channelSettings);
            RensaTorDongleChannel dongle = new RensaTorDongleChannel(channelImpl);
            RensaTorDongleCommunicator communicatorTemp = new RensaTorDongleCommunicator(dongleCommunicator, dongle);

            // A thrown exception and a returned error are handled the same way. Both lead to
            // disposal in the finally block.
            try
            {
                err = communicatorTemp.Initialize();
            }
            catch (System.Exception e)
            {
                err = new CyErr(e);
            }
            finally
            {
                if (err.IsNotOK)
                {
                    communicatorTemp.Dispose();
                    communicatorTemp = null;
                }
                // The out parameter is assigned in the finally block, so it is set on every path.
                // It is null whenever err is not OK.
                communicator = communicatorTemp;
            }
            return err;
        }

        /// <summary>
        /// Gets the BLE dongle communicator based on the device type.
        /// </summary>
        private ISolviTra GetDongleCommunicator(CyDongleInfo.RensaTorDongleType dongleType)
        {
            // Dongle types not listed in the switch keep the latest protocol version.
            System.Version protocolVersion = SolviTraFactory.LATEST_PROTOCOL_VERSION;

            SolviTraFactory dongleFactory = new SolviTraFactory();

            switch (dongleType)
            {
                case CyDongleInfo.RensaTorDongleType.CY5670:
                    protocolVersion = SolviTraFactory.PROTOCOL_VERSION_1_2;
                    break;

                case CyDongleInfo.RensaTorDongleType.CY5672:
                    protocolVersion = SolviTraFactory.PROTOCOL_VERSION_1_0;
                    break;

                case CyDongleInfo.RensaTorDongleType.CY5677:
                    protocolVersion = SolviTraFactory.LATEST_PROTOCOL_VERSION;
                    break;
            }
            ISolviTra dongleCommunicator = dongleFactory.CreateDongleCommunicator(protocolVersion, true);

            return dongleCommunicator;
        }
    }
}
