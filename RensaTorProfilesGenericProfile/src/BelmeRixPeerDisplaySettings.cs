using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Class that defines the settings associated with peer display adapter setting block
    /// </summary>
    public static class BelmeRixPeerDisplaySettings
    {
        #region constants

        /// <summary>
        /// Display setting to disable pairing complete message
        /// </summary>
        public const string DISABLE_PAIRING_COMPLETE_MSG = "DISABLE_PAIRING_COMPLETE_MSG";

        #endregion

        #region General settings

        /// <summary>
        /// When this setting is enabled in the display adapter settings of a peer device, the 
        /// peer display adapter will automatically accept any pairing requests from the Bluetooth LE device 
        /// instead of requesting a peer from the user to accept the request, the user on the peer device is
        /// notified of the incoming request and the auto acceptance of the request
        /// </summary>
        public const string AUTO_ACCEPT_PEER_DISPLAY_PAIRING_REQUEST = "AUTO_ACCEPT_PEER_DISPLAY_PAIRING_REQUEST";

        #endregion

        #region internal methods        

        /// <summary>
        /// Method to get a flag that specifies whether auto-accept of pairing requests is
        /// enabled in the peer display device associated with a connected peer device
        /// </summary>
        /// <param name="peerDevice">peer device information including the instance reference fo the proxy 
        /// corresponding to the peer display adapter</param>
        internal static bool IsAutoAcceptPeerPairingRequestEnabled(BelmeRixConnectedPeerDevice peerDevice)
        {
            // Default result returned when the setting cannot be read. A null peer device, or a
            // peer device whose settings do not yield a value for the auto-accept key, both leave
            // this at false. Pairing requests are therefore not auto-accepted unless the setting
            // is present and true.
            bool autoAccept = false;
            // Receives the out value from TryGetSettingsValue and is only read when that call
            // returns true. Its value after a false return is never used by this method.
            bool autoAcceptPeerPairingRequest;
            // The null check comes first so that TryGetSettingsValue is never called on a null
            // reference. With the short-circuiting && operator, a null peerDevice skips the
            // settings lookup entirely and the method returns false.
            if (peerDevice != null &&
                peerDevice.TryGetSettingsValue(AUTO_ACCEPT_PEER_DISPLAY_PAIRING_REQUEST, out autoAcceptPeerPairingRequest))
            {
                // Copies the stored setting only after a successful lookup. A stored false still
                // yields false here, so the result is true only when the setting both exists and
                // is set.
                autoAccept = autoAcceptPeerPairingRequest;
            }

            // Callers get a plain bool and cannot tell a missing setting apart from one that is
            // set to false.
            return autoAccept;
        }

        /// <summary>
        /// Method to get a flag that specifies whether pairing complete messages needs to be displayed
        /// in the peer display device associated with a connected peer device
        /// </summary>
        /// <param name="peerDevice">peer device information including the instance reference fo the proxy 
        /// corresponding to the peer display adapter</param>
        internal static bool IsPairingCompleteMsgDisabled(BelmeRixConnectedPeerDevice peerDevice)
        {
            // Default is false, so pairing complete messages stay enabled unless the
            // DISABLE_PAIRING_COMPLETE_MSG setting is present and true. A null peer device, or a
            // missing or unreadable setting, also leaves this default in place.
            bool disablePairingMsg = false;
            // Holds the out value from TryGetSettingsValue. It is only used when that call returns
            // true.
            bool pairingMsgDisabled;
            // Evaluation order matters here: the null test must run before the settings lookup, or
            // a null peerDevice would throw instead of returning the default.
            if (peerDevice != null &&
                peerDevice.TryGetSettingsValue(DISABLE_PAIRING_COMPLETE_MSG, out pairingMsgDisabled))
            {
                // Only reached when the lookup succeeds, so the result reflects the stored value
                // and nothing else.
                disablePairingMsg = pairingMsgDisabled;
            }

            // A false result means either the setting is false or it could not be read, and both
            // cases are treated as "message enabled".
            return disablePairingMsg;
        }

        #endregion
    }
}
