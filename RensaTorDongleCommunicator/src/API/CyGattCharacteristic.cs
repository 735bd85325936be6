using System;
using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents a GATT Characteristic.
    /// </summary>
    public class CyGattCharacteristic
    {
        #region Properties
        /// <summary>
        /// Gets the UUID for the current characteristic.
        /// </summary>
        public CyUUID UUID { get; private set; }

        /// <summary>
        /// Gets the handle for the characteristic declaration.
        /// </summary>
        public UInt16 DeclarationHandle { get; private set; }

        /// <summary>
        /// Gets the handle for the value attribute.
        /// </summary>
        public UInt16 Handle { get; private set; }

        /// <summary>
        /// Gets the End Handle that contains all of the descriptors.
        /// </summary>
        internal UInt16 EndHandle { get; set; }

        /// <summary>
        /// Gets the properties of the characteristic.
        /// </summary>
        public CyGattCharacteristicProperty Properties { get; private set; }

        /// <summary>
        /// Gets the service of which this characteristic is a part.
        /// </summary>
        public CyGattService Service { get; internal set; }

        /// <summary>
        /// Gets the list of descriptors associated with this characteristic.
        /// </summary>
        public List<CyGattDescriptor> Descriptors { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The declaration handle and the value handle are different attributes; Handle is the one
        /// used for value reads and writes.
        /// </summary>
        internal CyGattCharacteristic(UInt16 declarationHandle, CyUUID uuid, UInt16 valueHandle,
                                        CyGattCharacteristicProperty properties)
        {
            UUID = uuid;
            DeclarationHandle = declarationHandle;
            Handle = valueHandle;
            Properties = properties;

            Descriptors = new List<CyGattDescriptor>();
        }

        /// <summary>
        /// Null is skipped, and the descriptor's Characteristic back reference is not set here.
        /// </summary>
        internal void AddDescriptor(CyGattDescriptor descriptor)
        {
            if (null != descriptor)
            {
                Descriptors.Add(descriptor);
            }
        }
        #endregion
    }
}
