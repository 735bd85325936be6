// Stands in for the BLE USB dongles that are plugged into a real machine: it hands out one
// in-process dongle channel implementation (BelmeRixStandInDongle) per device id, in place of a
// serial port with a dongle behind it. Device id 1 is a BLE 4.1 dongle, device id 2 a BLE 4.2 dongle;
// stand-in 3 is a BLE 4.1 dongle (device id 1) of firmware 1.0, which speaks dongle protocol 1.0.
using System;
using System.Collections.Generic;
using RensaTor.DongleCommunicator;

namespace RensaTor.Stubs.Dongle
{
    /// <summary>
    /// Gives the stand-in dongles: their device ids and a channel implementation for each.
    /// </summary>
    public static class BelmeRixStandInDongleFactory
    {
        /// <summary>BLE 4.1 dongle.</summary>
        public const uint BLE_4_1_DEVICE_ID = 1;

        /// <summary>BLE 4.2 dongle.</summary>
        public const uint BLE_4_2_DEVICE_ID = 2;

        /// <summary>Stand-in 3: a BLE 4.1 dongle (device id 1) that speaks protocol 1.0.</summary>
        public const uint BLE_4_1_PROTOCOL_1_0 = 3;

        /// <summary>
        /// The numbers of the stand-in dongles, one per dongle: the device id of dongles 1 and 2.
        /// </summary>
        public static IEnumerable<uint> DeviceIds
        {
            get { return new uint[] { BLE_4_1_DEVICE_ID, BLE_4_2_DEVICE_ID, BLE_4_1_PROTOCOL_1_0 }; }
        }

        /// <summary>
        /// The channel name (in place of a port name) of the stand-in dongle with the given id.
        /// </summary>
        public static string GetChannelName(uint deviceId)
        {
            return "STANDIN" + deviceId;
        }

        /// <summary>
        /// Creates a fresh stand-in dongle, with its simulated peripherals, for the given device id.
        /// </summary>
        public static IBelmeRixDongleChannelImpl CreateChannelImpl(uint deviceId)
        {
            if (deviceId != BLE_4_1_DEVICE_ID && deviceId != BLE_4_2_DEVICE_ID && deviceId != BLE_4_1_PROTOCOL_1_0)
            {
                throw new ArgumentOutOfRangeException("deviceId");
            }

            return new BelmeRixStandInDongle(deviceId, GetChannelName(deviceId));
        }
    }
}
