using System;
using System.Runtime.InteropServices;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Told of a device change: the event (DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE) and the
    /// handle of the device it concerns (INVALID_HANDLE where the message names none).
    /// </summary>
    public delegate void PnpCallback(IntPtr deviceEvent, IntPtr deviceHandle);

    /// <summary>
    /// The Windows device-change message values and broadcast structure that BelmeRixPnpForm reads.
    /// </summary>
    public static class BelmeRixWinDevice
    {
        public static class Consts
        {
            public const int WM_DEVICECHANGE = 0x0219;
            public static readonly IntPtr DBT_DEVNODES_CHANGED = new IntPtr(0x0007);
            public static readonly IntPtr DBT_DEVICEARRIVAL = new IntPtr(0x8000);
            public static readonly IntPtr DBT_DEVICEREMOVECOMPLETE = new IntPtr(0x8004);
            public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);
        }

        /// <summary>
        /// The header of a device-change broadcast, with the handle of a handle broadcast after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DevBroadcastHdr
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public IntPtr Handle;
        }
    }
}
