/*
 * Carries a resolvable address timeout as a count of seconds, from 0 to 65535.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyResolvableAddressTimeoutInfo
    {
        public ushort TimeoutInSeconds { get; private set; }

        public CyResolvableAddressTimeoutInfo(ushort timeoutInSeconds)
        {
            TimeoutInSeconds = timeoutInSeconds;
        }
    }
}
