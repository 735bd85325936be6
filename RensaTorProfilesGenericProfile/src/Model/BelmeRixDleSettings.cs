using System;

using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Data length extension settings
    /// </summary>
    [Serializable]
    public class BelmeRixDleSettings : MarshalByRefObject, IBelmeRixAutoDleSettings
    {
        /// <summary>
        /// Suggested maximum transmit octets
        /// </summary>
        public ushort SuggestedMaxTxOctet { get; internal set; }

        /// <summary>
        /// Suggested maximum transmit time
        /// </summary>
        public ushort SuggestedMaxTxTime { get; internal set; }

        /// <summary>
        /// Supported maximum transmit octets
        /// </summary>
        public ushort SupportedMaxTxOctet { get; internal set; }

        /// <summary>
        /// Supported maximum transmit time
        /// </summary>
        public ushort SupportedMaxTxTime { get; internal set; }

        /// <summary>
        /// Supported maximum receive octets
        /// </summary>
        public ushort SupportedMaxRxOctet { get; internal set; }

        /// <summary>
        /// Supported maximum receive time
        /// </summary>
        public ushort SupportedMaxRxTime { get; internal set; }

        /// <summary>
        /// Initializes all values to the maximum data length
        /// </summary>
        public BelmeRixDleSettings()
        {
            // 251 octets is used as the default for both transmit and receive data lengths.
            SuggestedMaxTxOctet = CyneRenUtils.DLE_OCTET_MAX;
            SupportedMaxRxOctet = CyneRenUtils.DLE_OCTET_MAX;
            SupportedMaxTxOctet = CyneRenUtils.DLE_OCTET_MAX;
            // The time limits are derived from the same 251-octet length through
            // ConvertOctetToTime, so octet and time limits stay consistent with each other.
            ushort maxTime = MelreLinBaseUtils.ConvertOctetToTime(CyneRenUtils.DLE_OCTET_MAX);
            SuggestedMaxTxTime = maxTime;
            SupportedMaxRxTime = maxTime;
            SupportedMaxTxTime = maxTime;
        }
    }
}
