using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for the numeric comparison method.
    /// </summary>
    /// <remarks>
    /// The Response property is present in response for error codes raised in 4.2
    /// specification. For older specifications, it has to be set to 'Succeeded'
    /// for correct operation.
    /// </remarks>
    public class CyNumericComparisonResponse
    {
        /// <summary>
        /// Gets the 6-digit passkey.
        /// </summary>
        public UInt32 Passkey { get; private set; }

        /// <summary>
        /// Gets or sets the pairing response code.
        /// </summary>
        public CyPairingResponseCode Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyNumericComparisonResponse</code> class.
        /// </summary>
        /// <param name="passkey">6-digit passkey.</param>
        internal CyNumericComparisonResponse(UInt32 passkey) 
            : this(passkey, CyPairingResponseCode.SUCCEEDED) { }

        /// <summary>
        /// Initializes a new instance of the <code>CyNumericComparisonResponse</code> class.
        /// </summary>
        /// <param name="passkey">6-digit passkey.</param>
        /// <param name="response">Response.</param>
        internal CyNumericComparisonResponse(UInt32 passkey, CyPairingResponseCode response)
        {
            // The passkey is fixed; only Response is meant to be changed by the callback to accept
            // or reject.
            Passkey = passkey;
            Response = response;
        }
    } // class CyNumericComparisonResponse
}
