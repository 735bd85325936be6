/*
 * Carries the transport channel and the command request that timed out to handlers of a
 * request-timeout event; both are fixed at construction.
 */
using System;

namespace RensaTor.Common.Hardware
{
    public class BelmeRixCommandRequestTimedOutEventArgs : EventArgs
    {
        public IBelmeRixTransportChannel Channel { get; private set; }
        public IBelmeRixCommandRequest TimedoutRequest { get; private set; }

        public BelmeRixCommandRequestTimedOutEventArgs(IBelmeRixTransportChannel channel, IBelmeRixCommandRequest timedoutRequest)
        {
            Channel = channel;
            TimedoutRequest = timedoutRequest;
        }
    }
}
