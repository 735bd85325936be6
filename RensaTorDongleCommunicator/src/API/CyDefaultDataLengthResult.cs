/*
 * Holds suggested and supported maximum transmit and receive sizes, each given as an octet count
 * and a time. Instances are built only inside this assembly; the constructor takes suggested
 * transmit first, then supported transmit, then supported receive, with octets before time in each
 * pair.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyDefaultDataLengthResult
    {
        public ushort SuggestedMaxTxOctets { get; private set; }
        public ushort SuggestedMaxTxTime { get; private set; }
        public ushort SupportedMaxTxOctets { get; private set; }
        public ushort SupportedMaxTxTime { get; private set; }
        public ushort SupportedMaxRxOctets { get; set; }
        public ushort SupportedMaxRxTime { get; private set; }

        internal CyDefaultDataLengthResult(
            ushort suggestedMaxTxOctets,
            ushort suggestedMaxTxTime, 
            ushort supportedMaxTxOctets, 
            ushort supportedMaxTxTime, 
            ushort supportedMaxRxOctets, 
            ushort supportedMaxRxTime)
        {
            SuggestedMaxTxOctets = suggestedMaxTxOctets;
            SuggestedMaxTxTime = suggestedMaxTxTime;
            SupportedMaxTxOctets = supportedMaxTxOctets;
            SupportedMaxTxTime = supportedMaxTxTime;
            SupportedMaxRxOctets = supportedMaxRxOctets;
            SupportedMaxRxTime = supportedMaxRxTime;
        }
    }
}
