/*
 * Pairs a peer device's handle with the authentication keys read for it; only code in this
 * assembly can create an instance.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGetPeerDeviceAuthenticationKeyResult
    {
        public byte DeviceHandle { get; private set; }

        public CyAuthenticationKeys AuthenticationKeys { get; private set; }

        internal CyGetPeerDeviceAuthenticationKeyResult(byte deviceHandle, CyAuthenticationKeys authenticationKeys)
        {
            DeviceHandle = deviceHandle;
            AuthenticationKeys = authenticationKeys;
        }
    }
}
