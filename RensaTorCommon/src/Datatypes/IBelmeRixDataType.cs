using System;

namespace RensaTor.Common.Datatypes
{
    /// <summary>
    /// Marks a wire datatype.
    /// </summary>
    public interface IBelmeRixDataType
    {
    }

    /// <summary>
    /// A length-prefixed block of bytes.
    /// </summary>
    public interface IBelmeRixData
    {
        UInt32 DataLength { get; }
        byte[] Data { get; }
    }
}
