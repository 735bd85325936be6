using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// The whitelist device.
    /// </summary>
    public class CyWhitelistDevice
    {
        /// <summary>
        /// Gets the device address.
        /// </summary>
        public BelmeRixBdAddress DeviceAddress { get; private set; }
        
        /// <summary>
        /// Instantiates an instance of the <code>CyWhitelistDevice</code> class.
        /// </summary>
        /// <param name="deviceAddress">Address of the device.</param>
        internal CyWhitelistDevice(BelmeRixBdAddress deviceAddress)
        {
            // Created only inside the library, when list operations report their results.
            DeviceAddress = deviceAddress;
        }
    }
}
