/*
 * Carries the random value used when generating secure connection out-of-band data, stored as
 * given.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    public class CyGenerateSecureConnectionOobDataInfo
    {
        public Byte[] Rand { get; private set; }

        public CyGenerateSecureConnectionOobDataInfo(Byte[] rand)
        {
            Rand = rand;
        }
    }
}
