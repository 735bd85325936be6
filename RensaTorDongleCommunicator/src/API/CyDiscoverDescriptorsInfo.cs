using System;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for Discover Characteristic Descriptors operation.
    /// </summary>
    public class CyDiscoverDescriptorsInfo
    {
        /// <summary>
        /// Gets the start handle of the Characteristic to be discovered.
        /// </summary>
        public UInt16 StartHandle { get; private set; }
        
        /// <summary>
        /// Gets the end handle of the Characteristic to be discovered.
        /// </summary>
        public UInt16 EndHandle { get; private set; }

        /// <summary>
        /// Initializes an instance of the <code>CyDiscoverDescriptorsInfo</code> class.
        /// </summary>
        /// <param name="startHandle"></param>
        /// <param name="endHandle"></param>
        public CyDiscoverDescriptorsInfo(UInt16 startHandle, UInt16 endHandle)
        {
            // No check that the start handle is less than or equal to the end handle.
            StartHandle = startHandle;
            EndHandle = endHandle;
        }
    }
}
