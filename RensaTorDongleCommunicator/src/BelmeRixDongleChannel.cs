/*
 * Event argument types that pair the transport channel an event came from with its payload. One
 * carries raw received bytes and the other a dongle packet; both are set only in their
 * constructors.
 */
using System;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDongleChannelDataReceivedEventArgs : EventArgs
    {
        public IBelmeRixTransportChannel Channel { get; private set; }
        public byte[] Data { get; private set; }

        public BelmeRixDongleChannelDataReceivedEventArgs(IBelmeRixTransportChannel channel, byte[] data)
        {
            Channel = channel;
            // The array reference is stored, not copied, so later writes to it by the sender
            // remain visible here.
            Data = data;
        }
    }

    public class BelmeRixDongleChannelResponseReceivedEventArgs : EventArgs
    {
        public IBelmeRixTransportChannel Channel { get; private set; }
        public BelmeRixDonglePacket Response { get; private set; }

        public BelmeRixDongleChannelResponseReceivedEventArgs(IBelmeRixTransportChannel channel, 
            BelmeRixDonglePacket response)
        {
            Channel = channel;
            Response = response;
        }
    }
}
