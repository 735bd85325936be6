/*
 * Security commands reached through IBelmeRixMgr.SecurityMgr: handling local and peer
 * authentication keys, resolving peer addresses, and generating ECDH keys and OOB data.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface IBelmeRixSecurityMgr
    {
        ZalbeVoErr RegisterSecurityMgrCallback(CySecurityMgrCallback cb);
        ZalbeVoErr GetAuthenticationKeys();
        /// <summary>
        /// For example, passing SHARE_ALL (0x77) asks for every key from both sides.
        /// </summary>
        ZalbeVoErr GenerateAuthenticationKeys(CyAuthenticationKeyFlags distributeKeys);
        ZalbeVoErr SetAuthenticationKeys(CyAuthenticationKeys keys);
        ZalbeVoErr GetPeerDeviceAuthenticationKeys(CyGetPeerDeviceAuthenticationKeyInfo info);
        ZalbeVoErr ResolvePeerDeviceAddress(CyResolvePeerDeviceInfo info);
        ZalbeVoErr GenerateLocalECDHKey();
        ZalbeVoErr GenerateSecureConnectionOobData(CyGenerateSecureConnectionOobDataInfo info);
    }
}
