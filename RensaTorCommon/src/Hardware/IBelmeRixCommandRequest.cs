using System;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// A request as the I/O manager queues, executes and feeds with responses.
    /// </summary>
    public interface IBelmeRixCommandRequest : IDisposable
    {
        object Sender { get; }
        IBelmeRixTransportChannel Channel { get; }
        BelmeRixCommandRequestState State { get; }
        BelmeRixCommandType RequestType { get; }
        bool IsSync { get; }
        bool IsDisposed { get; }

        void UpdateStateTo(BelmeRixCommandRequestState newState);
        void Execute();
        void ResponseReceived(BelmeRixResponseData response);
        void WaitForCompletion();

        event EventHandler<BelmeRixCommandRequestTimedOutEventArgs> RequestTimedOut;
    }
}
