using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides results for Find Included Services operation.
    /// </summary>
    public class CyFindIncludedServicesResult
    {
        /// <summary>
        /// List containing discovered included services.
        /// </summary>
        public List<CyGattIncludedService> IncludedServices { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyFindIncludedServicesResult</code> class.
        /// </summary>
        /// <param name="includedServices">List containing included services.</param>
        internal CyFindIncludedServicesResult(List<CyGattIncludedService> includedServices)
        {
            // The list is stored as given, not copied.
            IncludedServices = includedServices;
        }
    } // class CyFindIncludedServicesResult
}
