using System;
using System.IO.Ports;
using System.Management;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Provides properties of USB target.
    /// </summary>
    public interface IBelmeRixUsbTargetInfo : IBelmeRixTargetInfo
    {
        /// <summary>
        /// Gets manufacturer string of target, or null if not available.
        /// </summary>
        String ManufacturerString { get; }

        /// <summary>
        /// Gets product string of target, or null if not available.
        /// </summary>
        String ProductString { get; }
    }
}
