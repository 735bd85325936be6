/*
 * Top-level handle on one dongle that exposes its CyDongleID, three Version values and the
 * IBelmeRixMgr root, and derives from IDisposable.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    public interface IRensaTorDongleCommunicator : IDisposable
    {
        CyDongleID DeviceID { get; }
        Version BleStackVersion { get; }
        Version FirmwareVersion { get; }
        Version HardwareVersion { get; }
        IBelmeRixMgr BleMgr { get; }
    }
}
