/*
 * Per-device L2CAP channel commands, reached through IBelmeRixDevice.L2CapMgr. PSM registration is
 * done on IBelmeRixMgr instead, and DisconnectChannel takes an existing ICyL2CapChannel.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface ICyL2CapMgr
    {
        ZalbeVoErr RegisterL2CapCallback(CyL2CapMgrCallback cb);
        ZalbeVoErr EstablishChannel(CyEstablishL2CapChannelInfo info);
        ZalbeVoErr DisconnectChannel(ICyL2CapChannel channel);
        ZalbeVoErr RespondToChannelRequest(CyL2CapConnectionResponseInfo response);
        ZalbeVoErr SendData(CyL2CapSendDataInfo info);
        ZalbeVoErr SendCredits(CyL2CapSendCreditsInfo info);
    }
}
