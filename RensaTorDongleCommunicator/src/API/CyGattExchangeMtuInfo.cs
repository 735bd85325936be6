using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the parameters for Exchange MTU
    /// </summary>
    public class CyGattExchangeMtuInfo
    {
        /// <summary>
        /// GATT Mtu requested by either the peer device (if applicable) or the
        /// local device.
        /// </summary>
        public UInt16 GattMtu { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyGattExchangeMtuInfo</code> class.
        /// </summary>
        /// <param name="gattMtu">MTU.</param>
        public CyGattExchangeMtuInfo(UInt16 gattMtu)
        {
            // Stored unchecked.
            GattMtu = gattMtu;
        }
    } // class CyGattExchangeMtuInfo
}
