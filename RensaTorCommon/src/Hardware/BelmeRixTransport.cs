using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Holds information about target connection.
    /// </summary>
    public interface IBelmeRixTargetInfo
    {
        /// <summary>
        /// Enumerates available properties of target
        /// </summary>
        IEnumerable<KeyValuePair<String, String>> TargetInfo { get; }

        /// <summary>
        /// Tries to get property value.
        /// </summary>
        /// <param name="key">Property to query.</param>
        /// <param name="value">Property value (on success).</param>
        /// <returns>True (on success).</returns>
        bool TryGetPropertyValue(String key, out String value);
    }

    /// <summary>
    /// Describes a protocol command that a target can send. Name identifies the command, while
    /// FullName may be empty because the description is optional. GetBytes returns the encoded
    /// stream through an out parameter, so every implementation must assign the array before it
    /// returns.
    /// </summary>
    public interface IBelmeRixProtocolCmd
    {
        /// <summary>
        /// Command name
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Command description (optional)
        /// </summary>
        String FullName { get; }

        /// <summary>
        /// Command category
        /// </summary>
        String Category { get; }

        /// <summary>
        /// Converts the command to byte stream
        /// </summary>
        /// <param name="bytes">Byte stream array</param>
        void GetBytes(out byte[] bytes);
    }

    /// <summary>
    /// Describes transport layer channel between PC and device.
    /// Examples: COM0, Win32 file, Windows HID device.
    /// </summary>
    public interface IBelmeRixTransportChannel
    {
        /// <summary>
        /// Gets the channel name.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// The flag shows whether the channel is acquired
        /// and valid target(s) are found on the channel.
        /// </summary>
        bool IsAcquired { get; }

        /// <summary>
        /// Gets ChannelMgr object used to manage this channel.
        /// </summary>
        IBelmeRixChannelMgr ChannelMgr { get; }

        /// <summary>
        /// Gets the collection of connected and supported targets.
        /// </summary>
        IEnumerable<IBelmeRixTransportTarget> Targets { get; }

        /// <summary>
        /// Enumerates devices registered on this channel
        /// and tries to create supported targets.
        /// </summary>
        /// <returns>
        /// TRUE (on success) if channel is enumerated.
        /// </returns>
        bool EnumerateDevices();

        /// <summary>
        /// Connects to target(s) found on the channel.
        /// </summary>
        /// <returns>Error code.</returns>
        Common.Base.CyErr AcquireChannel();

        /// <summary>
        /// Disconnects from targets previously acquired on this channel.
        /// </summary>
        /// <returns>Error code.</returns>
        Common.Base.CyErr UnAcquireChannel();
    }

    /// <summary>
    /// Describes target device connected to the system.
    /// </summary>
    public interface IBelmeRixTransportTarget
    {
        /// <summary>
        /// Gets the name of this target to be used by UI.
        /// </summary>
        String DisplayName { get; }

        /// <summary>
        /// Gets the description of this target to be used by UI.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets the channel associated with this target.
        /// </summary>
        IBelmeRixTransportChannel Channel { get; }

        /// <summary>
        /// Gets the info associated with this target.
        /// </summary>
        IBelmeRixTargetInfo TargetInfo { get; }

        /// <summary>
        /// Creates the object through which automation scripts drive this target. Each call may
        /// produce a new proxy, so callers should keep the one they use rather than assume repeated
        /// calls return the same instance.
        /// </summary>
        RensaTor.Automation.IBelmeRixAutoBleDevice CreateAutomationProxy();
    }

    /// <summary>
    /// Factory used to create targets.
    /// </summary>
    public interface IBelmeRixTargetProvider
    {
        /// <summary>
        /// Checks if provided info represents target supported
        /// by CreateTarget() method of this object.
        /// </summary>
        /// <param name="targetInfo">Target info submitted for check.</param>
        /// <returns>True (if supported).</returns>
        bool IsTargetSupported(IBelmeRixTargetInfo targetInfo);

        /// <summary>
        /// Builds a target for the given info on the given channel. Callers are expected to check
        /// IsTargetSupported with the same info first, because this method is only defined for info
        /// that check accepts. The channel passed here becomes the target's Channel.
        /// </summary>
        IBelmeRixTransportTarget CreateTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel);
    }

}
