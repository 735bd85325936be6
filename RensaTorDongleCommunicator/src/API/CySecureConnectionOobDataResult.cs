/*
 * Holds the key and the data produced when secure connection out-of-band data is generated; both
 * arrays are kept as given.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    public class CySecureConnectionOobDataResult
    {
        public Byte[] OobKey { get; private set; }

        public Byte[] OobData { get; private set; }

        public CySecureConnectionOobDataResult(Byte[] oobKey, Byte[] oobData)
        {
            OobKey = oobKey;
            OobData = oobData;
        }
    }
}
