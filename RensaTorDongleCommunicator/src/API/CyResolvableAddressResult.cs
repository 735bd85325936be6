/*
 * Pairs a peer identity address with a resolvable address. Only this assembly constructs it, and
 * either value may be null as passed.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyResolvableAddressResult
    {
        public BelmeRixBdAddress PeerIdAddress { get; private set; }

        public BelmeRixBdAddress ResolvableAddress { get; private set; }

        internal CyResolvableAddressResult(BelmeRixBdAddress peerIdAddress, BelmeRixBdAddress resolvableAddress)
        {
            PeerIdAddress = peerIdAddress;
            ResolvableAddress = resolvableAddress;
        }
    }
}
