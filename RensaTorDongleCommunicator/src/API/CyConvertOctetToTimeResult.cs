/*
 * Pairs an octet count with the time it converted to; only code in this assembly can create it.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyConvertOctetToTimeResult
    {
        public ushort Octet { get; private set; }
        public ushort Time { get; private set; }

        internal CyConvertOctetToTimeResult(ushort octet, ushort time)
        {
            Octet = octet;
            Time = time;
        }
    }
}
