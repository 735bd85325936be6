using System.IO.Ports;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// The settings to connect BLE device using BLE Dongle.
    /// </summary>
    public class BelmeRixDongleChannelSettings : IBelmeRixDongleChannelSettings
    {
        /// <summary>
        /// Initial settings.
        /// </summary>
        public BelmeRixDongleChannelSettings()
        {
            // 8N1 framing puts 10 bits on the line for each byte. At 921600 baud that is about
            // 92160 bytes per second, and at 115200 about 11520.
            SelectedBaudRate = 921600;
            // ApplyChannelSettings casts this to int and uses the result as the data bit count, so
            // each enum value must equal its number of bits.
            SelectedDataBits = DataBits.DATA_BITS_8;
            SelectedHandshake = Handshake.None;
            SelectedParity = Parity.None;
            SelectedStopBits = StopBits.One;
        }

        /// <summary>
        /// Gets/Sets the BLE dongle channel's baud rate.
        /// </summary>
        public int SelectedBaudRate { get; set; }
        /// <summary>
        /// Gets/Sets the number of data bits used.
        /// </summary>
        public DataBits SelectedDataBits { get; set; }
        /// <summary>
        /// Gets/Sets the Stop bits used.
        /// </summary>
        public StopBits SelectedStopBits { get; set; }
        /// <summary>
        /// Gets/Sets the flow control used in the communication with BLE device.
        /// </summary>
        public Handshake SelectedHandshake { get; set; }
        /// <summary>
        /// Gets/Sets the Parity used.
        /// </summary>
        public Parity SelectedParity { get; set; }
    }
}
