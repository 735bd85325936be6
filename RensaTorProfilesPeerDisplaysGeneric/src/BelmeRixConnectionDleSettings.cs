/*
 * Holds four 16-bit limits: transmit and receive octet counts, and transmit and receive times.
 * They are fixed by the constructor, and the private setters keep an instance unchanged
 * afterwards, so new values need a new object.
 */
using System;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    internal class BelmeRixConnectionDleSettings
    {
        #region Properties
        public UInt16 MaxTxOctet
        {
            get;
            private set;
        }

        public UInt16 MaxTxTime
        {
            get;
            private set;
        }

        public UInt16 MaxRxOctet
        {
            get;
            private set;
        }

        public UInt16 MaxRxTime
        {
            get;
            private set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Stores each argument exactly as given, with no range check, so any UInt16 from 0 to
        /// 65535 is accepted.
        /// </summary>
        public BelmeRixConnectionDleSettings(UInt16 maxTxOctet, UInt16 maxTxTime, UInt16 maxRxOctet, UInt16 maxRxTime)
        {
            MaxTxOctet = maxTxOctet;
            MaxTxTime = maxTxTime;
            MaxRxOctet = maxRxOctet;
            MaxRxTime = maxRxTime;
        }
        #endregion
    }
}
