/*
 * Gives one whitelist entry: the peer's address and whether it is bonded.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoMasterWhitelistInfo
    {
        IBelmeRixAutoBDAddr PeerDeviceBdAddr { get; }
        bool IsBonded { get; }
    }
}
