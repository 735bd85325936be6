using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Turns the values of one enum type into strings and back; registered with the CyTypeMapper.
    /// </summary>
    public interface ICyEnumArchiver
    {
        /// <summary>The enum type handled.</summary>
        Type ForType { get; }

        /// <summary>The version of the string form.</summary>
        ushort Version { get; }

        string Serialize(Object obj);

        Object DeSerialize(string str, ushort version);
    }

    /// <summary>
    /// A value could not be stored or restored.
    /// </summary>
    public class CySerializationException : Exception
    {
        public CySerializationException(string message)
            : base(message)
        {
        }
    }
}
