/*
 * Holds serial line parameters for a dongle channel, starting at 115200 baud, eight data bits, no
 * parity, no handshake and one stop bit.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using System.IO.Ports;

    using RensaTor.Common.Hardware;

    internal class BelmeRixDongleTransportChannelSettings : IBelmeRixDongleChannelSettings
    {
        public BelmeRixDongleTransportChannelSettings()
        {
            this.SelectedBaudRate = 115200;
            this.SelectedDataBits = DataBits.Bits8;
            this.SelectedHandshake = Handshake.None;
            this.SelectedParity = Parity.None;
            this.SelectedStopBits = StopBits.One;
        }

        /// <summary>
        /// No range check is made, so zero or negative rates are stored as given.
        /// </summary>
        public int SelectedBaudRate { get; set; }
        public DataBits SelectedDataBits { get; set; }
        public StopBits SelectedStopBits { get; set; }
        public Handshake SelectedHandshake { get; set; }
        public Parity SelectedParity { get; set; }
    }
}
