using System;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Implemented by the party that owns a communicator, so it can react when the dongle goes away
    /// mid-session.
    /// </summary>
    public interface ISolviTraClient
    {
        /// <summary>
        /// This callback is received when a dongle is disconnected during the communicator was communicating with
        /// </summary>
        /// <param name="channel">The channel that calls this function</param>
        void ChannelClosingCb(IBelmeRixDongleChannel channel);
    }

    /// <summary>
    /// Represents handling of the asynchronous requests.
    /// </summary>
    public interface IBelmeRixDongleRequestManager
    {
        /// <summary>
        /// Specifies if the user timeout for the commands is enabled.
        /// </summary>
        bool GlobalHostRequestTimeoutEnabled { get; }

        /// <summary>
        /// Holds mapping between request opcodes and their parsing/packing information.
        /// </summary>
        BelmeRixRequestInfoMapper RequestInfoMapper { get; }

        /// <summary>
        /// Drops every queued request on the channel, whatever its kind.
        /// </summary>
        void ClearAllPendingRequests(IBelmeRixDongleChannel channel);
        /// <summary>
        /// Drops only the queued requests that match the given cancel filter and leaves the rest
        /// queued.
        /// </summary>
        void ClearPendingRequestsAfterFilter(IBelmeRixDongleChannel channel, BelmeRixCancelRequestInfo info);
        void QueueRequest(IBelmeRixCommandRequest request);
        /// <summary>
        /// Feeds responses produced on the host side into the same queue as dongle responses,
        /// ordered by the given priority.
        /// </summary>
        void QueueInternalResponses(IBelmeRixTransportChannel channel, BelmeRixResponsePriority urgency, BelmeRixDongleResponsePacket response);
    }

    /// <summary>
    /// Represents handling of the responses.
    /// </summary>
    public interface IBelmeRixDongleResponseManager
    {
        event EventHandler<BelmeRixDongleChannelResponseReceivedEventArgs> OnResponseReceived;
        /// <summary>
        /// Decides which queue priority a received packet gets before it is handed to listeners.
        /// </summary>
        BelmeRixResponsePriority GetResponsePriority(BelmeRixDonglePacket responseData);
    }

    /// <summary>
    /// Adds the dongle's firmware and hardware versions, plus the tool versions that firmware asks
    /// for.
    /// </summary>
    public interface IBelmeRixDongleTargetInfo : IBelmeRixUsbTargetInfo, IBelmeRixTargetInfo
    {
        BelmeRixVersionInfo FirmwareVersion { get; }
        BelmeRixVersionInfo HardwareVersion { get; }
        BelmeRixVersionInfo MinimumRensaTorVersion { get; }
        BelmeRixVersionInfo RecommendedRensaTorVersion { get; }
    }

    /// <summary>
    /// Returns through the out parameter the bytes read; the bool reports whether the read
    /// succeeded.
    /// </summary>
    internal delegate bool ReadNBytesSyncDelegate(int bytesToRead, out byte[] readData);
}
