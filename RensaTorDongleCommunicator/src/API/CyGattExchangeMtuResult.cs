using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the results for Exchange MTU.
    /// </summary>
    public class CyGattExchangeMtuResult
    {
        /// <summary>
        /// GATT Mtu requested by either the peer device (if applicable) or the
        /// local device.
        /// </summary>
        public UInt16 GattMtuRequested { get; private set; }

        /// <summary>
        /// The negotiated GATT Mtu size.
        /// </summary>
        public UInt16 NegotiatedGattMtu { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyGattExchangeMtuResult</code> class.
        /// </summary>
        /// <param name="gattMtuRequested">MTU requested.</param>
        /// <param name="gattMtuNegotiated">Negotiated MTU.</param>
        internal CyGattExchangeMtuResult(UInt16 gattMtuRequested, UInt16 gattMtuNegotiated)
        {
            // The negotiated value may differ from the requested one; use the negotiated size when
            // sizing writes.
            GattMtuRequested = gattMtuRequested;
            NegotiatedGattMtu = gattMtuNegotiated;
        }
    } // class CyGattExchangeMtuResult
}
