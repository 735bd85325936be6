/*
 * Commands for the local device's addresses: registering a callback, reading an address of a given
 * BelmeRixBdAddressType, generating an address, setting the address and the identity address, and
 * requesting peer or local resolvable addresses. Each command returns only a ZalbeVoErr.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface IBelmeRixDeviceAddressMgr
    {
        ZalbeVoErr RegisterDeviceAddressMgrCallback(CyDeviceAddressMgrCallback cb);
        ZalbeVoErr GetBdAddress(BelmeRixBdAddressType addressType);
        ZalbeVoErr GenerateBdAddressOfType(CyGenerateBdAddressInfo info);
        ZalbeVoErr SetBdAddress(BelmeRixBdAddress address);
        ZalbeVoErr SetIdAddress(BelmeRixBdAddress address);
        ZalbeVoErr GetPeerResolvableAddress(BelmeRixBdAddress peerIdAddr);
        ZalbeVoErr GetLocalResolvableAddress(BelmeRixBdAddress peerIdAddr);
    }
}
