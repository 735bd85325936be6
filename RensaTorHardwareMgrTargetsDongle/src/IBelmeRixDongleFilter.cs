using System;
using RensaTor.Common;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// This interface provides access to the dongle filter in the
    /// channel manager. This is used by the enumerators to stop the
    /// top design dongle (attached to CYBL12xx7 EZ_BLE IDAC). If communication
    /// with this dongle is attempted then the top design can be damaged.
    /// </summary>
    public interface IBelmeRixDongleFilter
    {
        /// <summary>
        /// Implemented by BelmeRixDongleChannelMgr. By the out pattern, device is only meaningful when
        /// the method returns true.
        /// </summary>
        bool TryGetMatchingDeviceInfoForPort(String port, out RensaTorSupportedDevice device);
    }
}
