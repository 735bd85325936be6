using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the results for Discover Characteristics operation.
    /// </summary>
    public class CyDiscoverCharacteristicsResult
    {
        /// <summary>
        /// List containing discovered characteristics.
        /// </summary>
        public List<CyGattCharacteristic> Characteristics { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <code>CyDiscoverCharacteristicsResult</code> class.
        /// </summary>
        /// <param name="characteristics"></param>
        internal CyDiscoverCharacteristicsResult(List<CyGattCharacteristic> characteristics)
        {
            // The list is stored as given, not copied.
            Characteristics = characteristics;
        }
    } // class CyDiscoverCharacteristicsResult
}
