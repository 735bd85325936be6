/*
 * Pairs a channel group with a power level. Callers can construct it, and both values are stored
 * as given.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyTxPowerInfo
    {
        public CyChannelGroup ChannelGroup { get; private set; }

        public CyPowerLevel PowerLevel { get; private set; }

        public CyTxPowerInfo(CyChannelGroup channelGroup, CyPowerLevel powerLevel)
        {
            ChannelGroup = channelGroup;
            PowerLevel = powerLevel;
        }
    }
}
