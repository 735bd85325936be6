/*
 * Receives the results of security operations, one virtual method per operation, each given a
 * status and, where the operation yields data, a result object. Every method has an empty default
 * body, so a subclass overrides only the replies it needs and the others are dropped.
 */
namespace RensaTor.DongleCommunicator.API
{
    public abstract class CySecurityMgrCallback
    {
        public virtual void OnGetAuthenticationKeys(CyAuthenticationKeys result, CyStatus status)
        {
        }

        public virtual void OnGenerateAuthenticationKeys(CyAuthenticationKeys result, CyStatus status)
        {
        }

        public virtual void OnSetAuthenticationKeys(CyStatus status)
        {
        }

        public virtual void OnGetPeerDeviceAuthenticationKeys(CyGetPeerDeviceAuthenticationKeyResult result, CyStatus status)
        {
        }

        public virtual void OnResolvePeerDeviceAddress(CyResolveAddressResult result, CyStatus status)
        {
        }

        public virtual void OnGenerateSecureConnectionOobData(CySecureConnectionOobDataResult result, CyStatus status)
        {
        }

        public virtual void OnGenerateLocalECDHKey(CyStatus status)
        {
        }
    }
}
