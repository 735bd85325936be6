using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the results for Discover Characteristic Descriptors operation
    /// </summary>
    public class CyDiscoverDescriptorsResult
    {
        /// <summary>
        /// Discovered descriptors.
        /// </summary>
        public List<CyGattDescriptor> Descriptors { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyDiscoverDescriptorsResult</code> class.
        /// </summary>
        /// <param name="descriptors">Discovered descriptors.</param>
        internal CyDiscoverDescriptorsResult(List<CyGattDescriptor> descriptors)
        {
            // The list is stored as given, not copied.
            Descriptors = descriptors;
        }
    } // class CyDiscoverDescriptorsResult
}
