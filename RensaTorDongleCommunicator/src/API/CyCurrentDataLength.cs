using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information regarding data length.
    /// </summary>
    public class CyCurrentDataLength
    {
        /// <summary>
        /// Gets the maximum transmission payload octets that the local device can transmit
        /// in a single connection event, based on arbitrated local device and peer device values.
        /// </summary>
        /// <value>
        /// Minimum Value is 27, Maximum Value is 251.
        /// </value>
        public UInt16 ConnectionMaximumTxOctets { get; private set; }

        /// <summary>
        /// Gets the maximum packet time that the local device can transmit in a single
        /// connection event, based on arbitrated local device and peer device values.
        /// </summary>
        /// <value>
        /// Minimum Value is 328, Maximum Value is 2120.
        /// </value>
        public UInt16 ConnectionMaximumTxTime { get; private set; }

        /// <summary>
        /// Gets the maximum transmission payload octets that the local device can receive
        /// in a single connection event, based on arbitrated local device and peer device values.
        /// </summary>
        /// <value>
        /// Minimum Value is 27, Maximum Value is 251.
        /// </value>
        public UInt16 ConnectionMaximumRxOctets { get; private set; }

        /// <summary>
        /// Gets the maximum packet time that the local device can receive in a single
        /// connection event, based on arbitrated local device and peer device values.
        /// </summary>
        /// <value>
        /// Minimum Value is 328, Maximum Value is 2120.
        /// </value>
        public UInt16 ConnectionMaximumRxTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyCurrentDataLength</code> class.
        /// </summary>
        /// <param name="connectionMaxTxOctets">Maximum transmission payload octets.</param>
        /// <param name="connectionMaxTxTime">Maximum transmission packet time.</param>
        /// <param name="connectionMaxRxOctets">Maximum reception payload octets.</param>
        /// <param name="connectionMaxRxTime">Maximum reception packet time.</param>
        internal CyCurrentDataLength(UInt16 connectionMaxTxOctets, UInt16 connectionMaxTxTime,
                                        UInt16 connectionMaxRxOctets, UInt16 connectionMaxRxTime)
        {
            // Values are the arbitrated results supplied by the library and are stored unchecked.
            ConnectionMaximumTxOctets = connectionMaxTxOctets;
            ConnectionMaximumTxTime = connectionMaxTxTime;
            // The receive pair mirrors the transmit pair with the same documented ranges.
            ConnectionMaximumRxOctets = connectionMaxRxOctets;
            ConnectionMaximumRxTime = connectionMaxRxTime;
        }
    } // class CyCurrentDataLength
}
