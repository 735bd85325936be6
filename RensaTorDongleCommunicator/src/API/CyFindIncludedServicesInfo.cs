using System;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for Find Included Services operation.
    /// </summary>
    public class CyFindIncludedServicesInfo
    {
        /// <summary>
        /// Gets the start handle of the service to be discovered.
        /// </summary>
        public UInt16 StartHandle { get; private set; }
        
        /// <summary>
        /// Gets the end handle of the service to be discovered.
        /// </summary>
        public UInt16 EndHandle { get; private set; }

        /// <summary>
        /// Initializes an instance of the <code>CyFindIncludedServicesInfo</code> class.
        /// </summary>
        /// <param name="startHandle"></param>
        /// <param name="endHandle"></param>
        public CyFindIncludedServicesInfo(UInt16 startHandle, UInt16 endHandle)
        {
            // No check that the start handle is less than or equal to the end handle.
            StartHandle = startHandle;
            EndHandle = endHandle;
        }
    }
}
