using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for Discover Primary Services By UUID operation.
    /// </summary>
    public class CyDiscoverPrimaryServicesByUUIDInfo
    {
        /// <summary>
        /// Gets the UUID.
        /// </summary>
        public CyUUID UUID { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyDiscoverPrimaryServicesByUUIDInfo</code> class.
        /// </summary>
        /// <param name="uuid">UUID.</param>
        public CyDiscoverPrimaryServicesByUUIDInfo(CyUUID uuid)
        {
            // The UUID is held by reference.
            UUID = uuid;
        }
    } // class CyDiscoverPrimaryServicesByUUIDInfo
}
