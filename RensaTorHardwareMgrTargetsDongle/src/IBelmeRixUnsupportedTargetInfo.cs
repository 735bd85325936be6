using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Target info of a port whose reply was missing or did not come from a recognised dongle. The
    /// dongle target provider turns it into an unsupported dongle target.
    /// </summary>
    public interface IBelmeRixUnsupportedTargetInfo : IBelmeRixTargetInfo
    {
    }
}
