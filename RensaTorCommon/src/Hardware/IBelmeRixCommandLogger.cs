using System;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Writes the commands sent to and the events received from the dongle to a log.
    /// </summary>
    public interface IBelmeRixCommandLogger : IDisposable
    {
        void Log<T>(T cmd) where T : BelmeRixProtocolCmdBase;
        void LogRawBytes(BelmeRixDonglePacket packet);
    }
}
