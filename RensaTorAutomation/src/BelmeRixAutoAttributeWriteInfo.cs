/*
 * Pairs an attribute with the bytes to write to it, given either as raw bytes or as a string that
 * is converted to UTF-8.
 */
using System;
using System.Text;


namespace RensaTor.Automation
{
    #region BelmeRix Write Commands
    [Serializable]
    public class BelmeRixAutoAttributeWriteInfo : MarshalByRefObject
    {
        public IBelmeRixAutoBleAttr Attribute { get; private set; }
        public byte[] Value { get; private set; }

        /// <summary>
        /// Because of params, a call that passes no bytes yields an empty array, while an explicit
        /// null array is stored as null.
        /// </summary>
        public BelmeRixAutoAttributeWriteInfo(IBelmeRixAutoBleAttr attribute, params byte[] value)
        {
            this.Attribute = attribute;
            this.Value = value;
        }

        /// <summary>
        /// Converting the string's UTF-16 bytes to UTF-8 gives its plain UTF-8 bytes with no
        /// terminator or length prefix, e.g. "Hi" becomes 0x48 0x69; a null or empty string leaves
        /// Value null rather than an empty array.
        /// </summary>
        public BelmeRixAutoAttributeWriteInfo(IBelmeRixAutoBleAttr attribute, string strValue)
        {
            this.Attribute = attribute;
            if (!string.IsNullOrEmpty(strValue))
                this.Value = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes(strValue));
        }
    }
    #endregion
}
