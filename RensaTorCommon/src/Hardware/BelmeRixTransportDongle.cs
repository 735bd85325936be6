using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Defines dongle target.
    /// </summary>
    public interface IBelmeRixDongleTarget : IBelmeRixTransportBleTarget
    {
    }
}
