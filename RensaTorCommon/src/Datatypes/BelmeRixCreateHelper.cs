using System.Reflection;

namespace RensaTor.Common.Datatypes
{
    /// <summary>
    /// Runs a type's own Create(byte[], ref int, out T) for callers that hand the result over by
    /// ref.
    /// </summary>
    internal static class BelmeRixCreateHelper
    {
        internal static bool CreateByRef<TObj>(byte[] data, ref int index, ref TObj obj)
        {
            MethodInfo create = typeof(TObj).GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null,
                new[] { typeof(byte[]), typeof(int).MakeByRefType(), typeof(TObj).MakeByRefType() }, null);
            object[] args = new object[] { data, index, null };
            bool success = (bool)create.Invoke(null, args);
            index = (int)args[1];
            obj = (TObj)args[2];
            return success;
        }
    }
}
