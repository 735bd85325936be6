using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information regarding passkey entry.
    /// </summary>
    /// <remarks>
    /// The Passkey property is output parameter to be specified by the application.
    /// 
    /// The Response property is present in response for error codes raised in 4.2
    /// specification. For older specifications, this value has to be set to
    /// 'Succeeded' for correct behavior.
    /// </remarks>
    public class CyPasskeyEntryResponse
    {
        /// <summary>
        /// Gets or sets the user entered passkey.
        /// </summary>
        public UInt32 Passkey { get; set; }

        /// <summary>
        /// Gets a value indicating whether the keypress notification is required to be sent to peer
        /// device.
        /// </summary>
        public bool IsKeyPressNotificationRequired { get; private set; }

        /// <summary>
        /// Gets or sets the pairing response code.
        /// </summary>
        public CyPairingResponseCode Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyPasskeyEntryResponse</code> class.
        /// </summary>
        /// <param name="keyPressNotificationRequired">A value indicating whether keypress notification
        /// is required.</param>
        internal CyPasskeyEntryResponse(bool keyPressNotificationRequired)
            : this(keyPressNotificationRequired, CyPairingResponseCode.SUCCEEDED) { }

        /// <summary>
        /// Initializes a new instance of the <code>CyPasskeyEntryResponse</code> class.
        /// </summary>
        /// <param name="keypressNotificationRequired">A value indicating whether keypress notification
        /// is required.</param>
        /// <param name="response">Response code.</param>
        internal CyPasskeyEntryResponse(bool keypressNotificationRequired, CyPairingResponseCode response)
        {
            // Starts at 0; the callback sets the real passkey before the response is sent back.
            Passkey = 0;
            IsKeyPressNotificationRequired = keypressNotificationRequired;
            // Defaults to SUCCEEDED through the shorter constructor, which is what older
            // specifications need.
            Response = response;
        }
    } // class CyPasskeyEntryResponse
}
