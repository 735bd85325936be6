using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides results for Discover All Primary Services operation.
    /// </summary>
    public class CyDiscoverAllServicesResult
    {
        /// <summary>
        /// Service discovery result.
        /// </summary>
        public List<CyGattService> Services { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyDiscoverAllServicesResult</code> class.
        /// </summary>
        /// <param name="services">List containing discovered services.</param>
        internal CyDiscoverAllServicesResult(List<CyGattService> services)
        {
            // The list is stored as given, not copied.
            Services = services;
        }
    } // class CyDiscoverAllServicesResult
}
