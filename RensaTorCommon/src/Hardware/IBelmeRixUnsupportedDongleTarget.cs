using System;
using System.IO.Ports;

using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Defines unsupported dongle target.
    /// </summary>
    public interface IBelmeRixUnsupportedDongleTarget : IBelmeRixTransportBleTarget
    {
        /// <summary>
        /// Gets serial port name associated with this target.
        /// </summary>
        String PortName { get; }
    }
}
