using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Interface through which the L2CAP channel's properties can be accessed
    /// </summary>
    public interface IBelmeRixL2CapChannelInfo
    {
        /// <summary>
        /// Channel ID of an L2CAP channel
        /// </summary>
        ushort ChannelID { get; }

        /// <summary>
        /// Indicates whether the channel is initiated by peer device or not
        /// </summary>
        bool IsChannelInitiatedByPeerDevice { get; }

        /// <summary>
        /// Local PSM value
        /// </summary>
        ushort LocalPSM { get; }

        /// <summary>
        /// Remote PSM value
        /// </summary>
        ushort RemotePSM { get; }

        /// <summary>
        /// Local max transmission unit
        /// </summary>
        ushort LocalMtu { get; }

        /// <summary>
        /// Remote max transmission unit
        /// </summary>
        ushort RemoteMtu { get; }

        /// <summary>
        /// Local max payload size
        /// </summary>
        ushort LocalMps { get; }

        /// <summary>
        /// Remote max payload size
        /// </summary>
        ushort RemoteMps { get; }

        /// <summary>
        /// Low threshold below which the automatic send credits should be executed
        /// </summary>
        ushort ReceiveCreditLowWatermark { get; }

        /// <summary>
        /// Local initial credits to be transmitted during the establishment of an L2CAP connection
        /// </summary>
        ushort LocalInitialCredits { get; }

        /// <summary>
        /// Remote initial credits which has to be used during the transmission of data over an L2CAP connection
        /// </summary>
        ushort RemoteInitialCredits { get; }
    }
}
