/*
 * Declares an exception type deriving from Exception that adds no members of its own, only the
 * usual constructors passing their arguments to the base class.
 */
using System;

namespace RensaTor.Common.Datatypes
{
    [Serializable]
    public class BelmeRixInvalidBdAddrException : Exception
    {
        public BelmeRixInvalidBdAddrException()
        {
        }

        public BelmeRixInvalidBdAddrException(string message) : base(message)
        {
        }

        public BelmeRixInvalidBdAddrException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The protected serialization constructor is what the runtime calls to rebuild an instance
        /// from SerializationInfo; it pairs with the Serializable attribute.
        /// </summary>
        protected BelmeRixInvalidBdAddrException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
