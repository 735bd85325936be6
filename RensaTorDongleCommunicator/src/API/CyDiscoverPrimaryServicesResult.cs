using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides results for Discover Primary Services By UUID operation.
    /// </summary>
    public class CyDiscoverPrimaryServicesResult
    {
        /// <summary>
        /// List containing discovered primary services.
        /// </summary>
        public List<CyGattService> Services { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyDiscoverPrimaryServicesResult</code> class;
        /// </summary>
        /// <param name="services">List containing services.</param>
        internal CyDiscoverPrimaryServicesResult(List<CyGattService> services)
        {
            // The list is stored as given, not copied.
            Services = services;
        }
    } // class CyDiscoverPrimaryServicesResult
}
