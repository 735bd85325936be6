using System;
using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Conversions between the dongle's raw values and the transport types.
    /// </summary>
    internal static class BelmeRixTransportUtils
    {
        /// <summary>
        /// Maps the device id a dongle reports to BelmeRixDeviceId. An id with no name gives
        /// NotSpecified.
        /// </summary>
        public static BelmeRixDeviceId GetDeviceIdFromValue(uint value)
        {
            return Enum.IsDefined(typeof(BelmeRixDeviceId), value) ? (BelmeRixDeviceId)value : BelmeRixDeviceId.NotSpecified;
        }

        /// <summary>
        /// The version with its first fieldCount fields (major.minor[.revision[.build]]), as
        /// Version.ToString(int) gives them.
        /// </summary>
        public static string ToString(this BelmeRixVersionInfo version, int fieldCount)
        {
            return new Version(version.ToString()).ToString(fieldCount);
        }
    }
}
