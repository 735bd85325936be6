using RensaTor.Automation;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Interface through which the L2CAP channel's properties can be accessed
    /// </summary>
    public interface IBelmeRixL2CapChannel
    {
        /// <summary>
        /// Channel information
        /// </summary>
        IBelmeRixL2CapChannelInfo ChannelInfo { get; }

        /// <summary>
        /// Channel status
        /// </summary>
        BelmeRixL2CapChannelStatus ChannelStatus { get; }

        /// <summary>
        /// Enable/disable auto support of sending credits, a required operation after an L2CAP connection is established in L2CAP CBFC mode
        /// </summary>
        bool AutoSendCreditsWhenLow { get; set; }

        /// <summary>
        /// Credit value to be sent if auto support of sending credits is enabled
        /// </summary>
        ushort AutoSendCreditValue { get; set; }

        /// <summary>
        /// Data received over the channel
        /// </summary>
        byte[] ReceivedData { get; }

        /// <summary>
        /// Data to be transmitted over the channel
        /// </summary>
        byte[] TransmitData { get; }

        /// <summary>
        /// Transmit data to the connected peer device
        /// </summary>
        /// <param name="info"> L2CAP CBFC data to be transmitted </param>
        /// <param name="sync">Sets whether the API should be blocking or nonblocking</param>
        void TransmitDataToPeerDevice(BelmeRixCmdCbfcSendData info, bool sync);

        /// <summary>
        /// Automation API to the L2CAP channel.
        /// </summary>
        IBelmeRixAutoConnectedPeerL2CapCbfc CreateAutomationProxy();
    }
}
