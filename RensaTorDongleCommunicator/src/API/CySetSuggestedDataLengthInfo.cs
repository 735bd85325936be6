/*
 * Carries the suggested maximum transmit size, as an octet count and a time; the values are stored
 * without range checks.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CySetSuggestedDataLengthInfo
    {
        public ushort SuggestedMaxTxOctets { get; private set; }
        public ushort SuggestedMaxTxTime { get; private set; }

        public CySetSuggestedDataLengthInfo(ushort suggestedMaxTxOctets, ushort suggestedMaxTxTime)
        {
            SuggestedMaxTxOctets = suggestedMaxTxOctets;
            SuggestedMaxTxTime = suggestedMaxTxTime;
        }
    }
}
