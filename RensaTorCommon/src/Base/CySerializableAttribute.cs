using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Marks a class that the archiver stores, with the version of its stored form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class CySerializableAttribute : Attribute
    {
        public int Version { get; set; }
    }

    /// <summary>
    /// The archive a CySerializable class is restored from; it is handed to the class's
    /// archive constructor.
    /// </summary>
    public class CyArchiver
    {
    }
}
