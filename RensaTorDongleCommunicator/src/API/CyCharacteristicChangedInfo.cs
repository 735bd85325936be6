using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides information about the characteristic changes.
    /// </summary>
    public class CyCharacteristicChangedInfo
    {
        /// <summary>
        /// Gets the handle of the attribute.
        /// </summary>
        public UInt16 Handle { get; private set; }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        public Byte[] Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyCharacteristicChangedInfo</code> class.
        /// </summary>
        /// <param name="handle">Attribute handle.</param>
        /// <param name="value">Attribute value.</param>
        internal CyCharacteristicChangedInfo(UInt16 handle, Byte[] value)
        {
            // Matching the handle to a characteristic is left to the callback; the value array is
            // held as passed.
            Handle = handle;
            Value = value;
        }
    } // class CyCharacteristicChangedInfo
}
