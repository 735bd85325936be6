/*
 * Describes a device by key/value info pairs, with a flag and a typed view for each kind of
 * target.
 */
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoBleDevice
    {
        IEnumerable<KeyValuePair<string, string>> DeviceInfo { get; }
        bool IsAutoTarget { get; }
        IBelmeRixAutoTarget AsAutoTarget { get; }
        bool IsAutoUnsupportedTarget { get; }
        IBelmeRixAutoUnsupportedTarget AsAutoUnsupportedTarget { get; }
    }

    /// <summary>
    /// Both target interfaces add no members, so they only mark a device's kind.
    /// </summary>
    public interface IBelmeRixAutoTarget : IBelmeRixAutoBleDevice
    {
    }

    public interface IBelmeRixAutoUnsupportedTarget : IBelmeRixAutoBleDevice
    {
    }
}
