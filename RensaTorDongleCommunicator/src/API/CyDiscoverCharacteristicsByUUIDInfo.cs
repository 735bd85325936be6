using System;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information for Discover Characteristics By UUID operation.
    /// </summary>
    public class CyDiscoverCharacteristicsByUUIDInfo
    {
        /// <summary>
        /// Gets the UUID of the characteristics to be discovered.
        /// </summary>
        public CyUUID UUID { get; private set; }
        
        /// <summary>
        /// Gets the start handle of the Characteristic to be discovered.
        /// </summary>
        public UInt16 StartHandle { get; private set; }
        
        /// <summary>
        /// Gets the end handle of the Characteristic to be discovered.
        /// </summary>
        public UInt16 EndHandle { get; private set; }

        /// <summary>
        /// Initializes an instance of the <code>CyDiscoverCharacteristicsByUUIDInfo</code> class.
        /// </summary>
        /// <param name="uuid">UUID of the specific services to be discovered.</param>
        /// <param name="startHandle">Start handle of the service Group.</param>
        /// <param name="endHandle">End handle of the service group.</param>
        public CyDiscoverCharacteristicsByUUIDInfo(CyUUID uuid, UInt16 startHandle, UInt16 endHandle)
        {
            // No check that the start handle is less than or equal to the end handle.
            UUID = uuid;
            StartHandle = startHandle;
            EndHandle = endHandle;
        }
    }
}
