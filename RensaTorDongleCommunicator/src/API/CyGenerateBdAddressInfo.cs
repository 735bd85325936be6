/*
 * Requests generation of a device address of a given type. The type-only constructor supplies a
 * fresh IRK_KEY_SIZE (16) byte array. The IRK-only constructor fixes the type to
 * RESOLVABLE_RANDOM_BD_ADDR. Both feed the private constructor, which stores the array reference.
 */
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    public class CyGenerateBdAddressInfo
    {
        /// <summary>
        /// IRK size in bytes
        /// </summary>
        private const int IRK_KEY_SIZE = 16;

        public CyExpandedBdAddrType AddressType { get; private set; }

        public byte[] IRK { get; private set; }
        
        public CyGenerateBdAddressInfo(CyExpandedBdAddrType type) :
            this(type, new byte[IRK_KEY_SIZE])
        { }

        public CyGenerateBdAddressInfo(byte[] irk) :
            this(CyExpandedBdAddrType.RESOLVABLE_RANDOM_BD_ADDR, irk)
        { }

        private CyGenerateBdAddressInfo(CyExpandedBdAddrType type, byte[] irk)
        {
           AddressType = type;
           IRK = irk;
        }
    }
}
