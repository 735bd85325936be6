using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Base class for all the GATT information.
    /// </summary>
    public class CyGattAttribute
    {
        /// <summary>
        /// Gets the UUID of the current attribute.
        /// </summary>
        public CyUUID UUID { get; private set; }

        /// <summary>
        /// Gets the handle of the current attribute.
        /// </summary>
        public UInt16 Handle { get; private set; }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        public Byte[] Value { get; private set; }

        /// <summary>
        /// Instantiates an instance of the <code>CyGattAttribute</code> class.
        /// </summary>
        /// <param name="uuid">Attribute UUID.</param>
        /// <param name="handle">Attribute handle.</param>
        /// <param name="value">Attribute value.</param>
        protected CyGattAttribute(CyUUID uuid, UInt16 handle, Byte[] value)
        {
            // Base for GATT attribute types; the value array is stored by reference.
            UUID = uuid;
            Handle = handle;
            Value = value;
        }
    }
}
