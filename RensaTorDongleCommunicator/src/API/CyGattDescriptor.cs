using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents a GATT Descriptor.
    /// </summary>
    public class CyGattDescriptor
    {
        #region Properties
        /// <summary>
        /// Gets the UUID of the current descriptor.
        /// </summary>
        public CyUUID UUID { get; private set; }

        /// <summary>
        /// Gets the handle of the current descriptor.
        /// </summary>
        public UInt16 Handle { get; private set; }

        /// <summary>
        /// Gets the characteristic of which this descriptor is a part.
        /// </summary>
        public CyGattCharacteristic Characteristic { get; internal set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Characteristic is left null until set by the library.
        /// </summary>
        internal CyGattDescriptor(CyUUID uuid, UInt16 handle)
        {
            UUID = uuid;
            Handle = handle;
        }
        #endregion
    }
}
