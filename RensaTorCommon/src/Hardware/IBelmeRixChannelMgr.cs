using System;
using System.Collections.Generic;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Finds the channels of one kind of hardware and tells when one comes or goes.
    /// </summary>
    public interface IBelmeRixChannelMgr : IDisposable
    {
        IEnumerable<IBelmeRixTransportChannel> Channels { get; }
        event EventHandler<EventArgs> ChannelAddedEvent;
        event EventHandler<EventArgs> ChannelRemovedEvent;
        void EnumerateChannels();
    }

    /// <summary>
    /// A BLE target that holds resources of its own and is disposed with its channel.
    /// </summary>
    public interface IBelmeRixTransportBleTarget : IBelmeRixTransportTarget, IDisposable
    {
    }
}
