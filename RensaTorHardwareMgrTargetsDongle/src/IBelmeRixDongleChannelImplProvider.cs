using System;
using System.Collections.Generic;
using RensaTor.DongleCommunicator;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Supplies dongle channels that are not serial ports. The channel manager lists its ports
    /// beside the serial ports, filters and probes them the same way, and has it create their
    /// channel implementations. Register it with
    /// BelmeRixDongleTransportPlugin.RegisterChannelImplProvider before the plugins' post-load
    /// initialisation.
    /// </summary>
    public interface IBelmeRixDongleChannelImplProvider
    {
        /// <summary>
        /// The names of the ports this provider supplies.
        /// </summary>
        IEnumerable<String> PortNames { get; }

        /// <summary>
        /// The Win32_PnPEntity properties of the device on the port; its Name ends in
        /// "(port name)".
        /// </summary>
        BelmeRixWinDevice.Win32PnpEntityInfo GetDeviceInfo(String portName);

        /// <summary>
        /// A new channel implementation for the port, named after it.
        /// </summary>
        IBelmeRixDongleChannelImpl CreateChannelImpl(String portName, IBelmeRixDongleChannelSettings settings);
    }
}
