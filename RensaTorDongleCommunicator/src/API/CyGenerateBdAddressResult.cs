/*
 * Pairs an address produced by address generation with its expanded address type. Only this
 * assembly constructs it, and both values are stored as given.
 */
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    public class CyGenerateBdAddressResult
    {
        public BelmeRixBdAddress GeneratedAddress { get; private set; }

        public CyExpandedBdAddrType AddressType { get; private set; }

        internal CyGenerateBdAddressResult(BelmeRixBdAddress generatedAddress, CyExpandedBdAddrType addressType)
        {
            GeneratedAddress = generatedAddress;
            AddressType = addressType;
        }
    }
}
