using System.IO.Ports;

using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Defines dongle target.
    /// </summary>
    public interface IBelmeRixDongleTarget : IBelmeRixTransportBleTarget
    {
        /// <summary>
        /// Gets serial port associated with this target.
        /// </summary>
        SerialPort Port { get; }
    }
}
