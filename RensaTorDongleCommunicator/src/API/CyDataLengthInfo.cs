using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information regarding data length.
    /// </summary>
    public class CyDataLengthInfo
    {
        /// <summary>
        /// Gets the transmission payload octets that the local device will transmit on the connection.
        /// </summary>
        /// <value>
        /// Minimum Value is 27, Maximum Value is 251.
        /// </value>
        public UInt16 MaxTxOctets { get; private set; }

        /// <summary>
        /// Gets the transmission packet time that the local device will transmit on the connection.
        /// </summary>
        /// <value>
        /// Minimum Value is 328, Maximum Value is 2120.
        /// </value>
        public UInt16 MaxTxTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyDataLengthInfo</code> class.
        /// </summary>
        /// <param name="maxTxOctets">Transmission payload octets.</param>
        /// <param name="maxTxTime">Transmission packet time.</param>
        public CyDataLengthInfo(UInt16 maxTxOctets, UInt16 maxTxTime)
        {
            // Stored as given; the documented ranges of 27 to 251 octets and 328 to 2120 are not
            // enforced.
            MaxTxOctets = maxTxOctets;
            MaxTxTime = maxTxTime;
        }
    } // class CyDataLengthInfo
}
