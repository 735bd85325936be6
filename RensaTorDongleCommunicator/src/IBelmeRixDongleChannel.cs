/*
 * Defines the contracts for a serial dongle link. A channel sends packets, raises data events and
 * lets clients register closing callbacks under a client object. A lower-level implementation is
 * acquired and released around its use. Settings and enums describe the serial line parameters,
 * with enum members holding their literal numeric values.
 */
using System;
using System.IO.Ports;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public interface IBelmeRixDongleChannel : IBelmeRixTransportChannel, IDisposable
    {
        CyErr SendData(BelmeRixDonglePacket packet);
        event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived;
        /// <summary>
        /// The client object is the key that UnRegisterForChannelClosingEvent later takes to remove
        /// this callback.
        /// </summary>
        void RegisterForChannelClosingEvent(Object client, Action<IBelmeRixDongleChannel> cb);
        void UnRegisterForChannelClosingEvent(Object client);
    }

    public enum BaudRate
    {
        BAUD_RATE_9600 = 9600,
        BAUD_RATE_14400 = 14400,
        BAUD_RATE_19200 = 19200,
        BAUD_RATE_38400 = 38400,
        BAUD_RATE_56000 = 56000,
        BAUD_RATE_57600 = 57600,
        BAUD_RATE_115200 = 115200,
        BAUD_RATE_128000 = 128000,
        BAUD_RATE_460800 = 460800,
        BAUD_RATE_921600 = 921600
    }

    public enum DataBits
    {
        DATA_BITS_5 = 5,
        DATA_BITS_6 = 6,
        DATA_BITS_7 = 7,
        DATA_BITS_8 = 8,
        DATA_BITS_16 = 16
    }

    public interface IBelmeRixDongleChannelSettings
    {
        /// <summary>
        /// This is typed as int rather than BaudRate, so a rate outside the enum can still be
        /// stored.
        /// </summary>
        int SelectedBaudRate { get; set; }
        DataBits SelectedDataBits { get; set; }
        /// <summary>
        /// StopBits, Handshake and Parity are the System.IO.Ports enums.
        /// </summary>
        StopBits SelectedStopBits { get; set; }
        Handshake SelectedHandshake { get; set; }
        Parity SelectedParity { get; set; }
    }

    /// <summary>
    /// All implementations of IBelmeRixDongleChannelImpl must be disposable;
    /// Once disposed, the channel should be considered UNUSABLE!
    /// </summary>
    public interface IBelmeRixDongleChannelImpl : IDisposable
    {
        string Name { get; }

        Boolean IsAcquired { get; }

        /// <summary>
        /// Acquiring and releasing pair with IsAcquired, and both report their outcome as a CyErr.
        /// </summary>
        CyErr AcquireChannel();
        CyErr UnAcquireChannel();

        CyErr SendData(BelmeRixDonglePacket packet);
        event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived;
    }
}
