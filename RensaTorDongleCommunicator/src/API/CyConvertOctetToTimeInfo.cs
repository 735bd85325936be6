/*
 * Carries an octet count to convert into a time, with the physical layer fixed to the 1 Mbps
 * value.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyConvertOctetToTimeInfo
    {
        public CyPhyType PhysicalLayerType { get; private set; }
        public ushort Octet { get; private set; }

        public CyConvertOctetToTimeInfo(ushort octet)
        {
            PhysicalLayerType = CyPhyType.PHY_1MBPS;
            Octet = octet;
        }
    }
}
