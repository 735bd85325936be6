using System;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for the Passkey display method.
    /// </summary>
    public class CyPasskeyDisplayInfo
    {
        /// <summary>
        /// Gets the passkey.
        /// </summary>
        public UInt32 Passkey { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyPasskeyDisplayInfo</code> class.
        /// </summary>
        /// <param name="passkey">Passkey.</param>
        internal CyPasskeyDisplayInfo(UInt32 passkey)
        {
            // Read-only, as the passkey comes from the peer and is only shown to the user.
            Passkey = passkey;
        }
    } // class CyPasskeyDisplayInfo
}
