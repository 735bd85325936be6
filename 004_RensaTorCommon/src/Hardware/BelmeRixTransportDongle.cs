using System.IO.Ports;

using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Provides properties of a dongle target.
    /// </summary>
    public interface IBelmeRixDongleTargetInfo : IBelmeRixUsbTargetInfo
    {
        /// <summary>
        /// Gets dongle firmware version, or null if not supported.
        /// </summary>
        BelmeRixVersionInfo FirmwareVersion { get; }

        /// <summary>
        /// Gets dongle hardware version, or null if not supported.
        /// </summary>
        BelmeRixVersionInfo HardwareVersion { get; }

        /// <summary>
        /// Gets minimum RensaTor version, or null if not supported.
        /// </summary>
        BelmeRixVersionInfo MinimumRensaTorVersion { get; }

        /// <summary>
        /// Gets recommended RensaTor version, or null if not supported.
        /// </summary>
        BelmeRixVersionInfo RecommendedRensaTorVersion { get; }
    }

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
