/*
 * Names, by its one-byte device handle, the peer device whose authentication keys are requested.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGetPeerDeviceAuthenticationKeyInfo
    {
        public byte DeviceHandle { get; private set; }

        public CyGetPeerDeviceAuthenticationKeyInfo(byte deviceHandle)
        {
            DeviceHandle = deviceHandle;
        }
    }
}
