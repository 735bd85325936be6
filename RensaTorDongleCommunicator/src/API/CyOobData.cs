using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Holds the key and data for out-of-band pairing; the arrays are stored by reference, so later
    /// changes by the caller are visible.
    /// </summary>
    public class CyOobData
    {
        /// <summary>
        /// Size of the default data block built by the single-argument constructor.
        /// </summary>
        private const Int32 OOB_DATA_SIZE = 16;

        /// <summary>
        /// Gets the OOB private key used for authentication during pairing.
        /// </summary>
        public Byte[] OobKey { get; private set; }

        /// <summary>
        /// Gets the OOB data.
        /// </summary>
        public Byte[] OobData { get; private set; }

        /// <summary>
        /// Instantiates a new instance of the <code>CyOobData</code> class.
        /// </summary>
        /// <param name="oobKey">OOB private key.</param>
        public CyOobData(Byte[] oobKey)
            : this(oobKey, new Byte[OOB_DATA_SIZE]) { }

        /// <summary>
        /// Instantiates a new instance of the <code>CyOobData</code> class.
        /// </summary>
        /// <param name="oobKey">OOB private key.</param>
        /// <param name="oobData">OOB data.</param>
        public CyOobData(Byte[] oobKey, Byte[] oobData)
        {
            // Neither array's length is checked.
            OobKey = oobKey;
            OobData = oobData;
        }
    } // class CyOobData
}
