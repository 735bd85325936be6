namespace RensaTor.Common.Hardware
{
    using System;

    /// <summary>
    /// This class represents the arguments that will be passed to the 
    /// registered event handlers when the DataReceived event occurs
    /// on the BelmeRixTransportChannel instance.
    /// </summary>
    public class BelmeRixDongleChannelDataReceivedEventArgs : EventArgs
    {        
        /// <summary>
        /// This is a mandatory param passed to the event receiver to notify which channel did generate the event.
        /// </summary>
        public IBelmeRixTransportChannel Channel { get; private set; }

        /// <summary>
        /// This is a mandatory param passed to the event receiver to notify the packet that is received in the event.
        /// </summary>
        public BelmeRixDonglePacket ReceivedPacket { get; private set; }

        /// <summary>
        /// This is the constructor for creating an instance of this object.
        /// </summary>
        /// <param name="channel">The channel instance that did generate the event.</param>
        /// <param name="packet">The packet instance that was received in the event.</param>
        public BelmeRixDongleChannelDataReceivedEventArgs(IBelmeRixTransportChannel channel, BelmeRixDonglePacket packet)
        {
            this.Channel = channel;
            this.ReceivedPacket = packet;
        }
    }
}
