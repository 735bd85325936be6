using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents a bonded device.
    /// </summary>
    public class CyBondListDevice
    {
        /// <summary>
        /// Gets the device address.
        /// </summary>
        public BelmeRixBdAddress DeviceAddress { get; private set; }

        /// <summary>
        /// Gets the bond index which can be used for <code>RestoreBond(...)</code> and
        /// <code>DeleteBond(...)</code> methods.
        /// </summary>
        public Byte DeviceHandle { get; private set; }

        /// <summary>
        /// Instantiates an instance of the <code>CyBondListDevice</code> class.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceHandle">Device hancle.</param>
        internal CyBondListDevice(BelmeRixBdAddress deviceAddress, Byte deviceHandle)
        {
            // The handle is a bond index, not an attribute handle; it is the value to pass back to
            // bond restore or delete calls.
            DeviceAddress = deviceAddress;
            DeviceHandle = deviceHandle;
        }
    }
}
