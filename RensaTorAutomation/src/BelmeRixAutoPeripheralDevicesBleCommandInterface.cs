/*
 * Describes a peer seen by scanning through its name, connectable flag, address and a one-byte
 * Rssi. The connected form adds a Display through which per-connection tools are reached.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoConnectedBleDevice : IBelmeRixAutoPeerBleDevice
    {
        /// <summary>
        /// Reached only through IBelmeRixAutoConnectedBleDevice.
        /// </summary>
        IBelmeRixAutoConnectedPeerDeviceDisplay Display { get; }
    }

    public interface IBelmeRixAutoPeerBleDevice
    {
        String DeviceName { get; }
        Boolean IsConnectable { get; }
        IBelmeRixAutoBDAddr BluetoothDeviceAddress { get; }
        Byte Rssi { get; }
    }
}
