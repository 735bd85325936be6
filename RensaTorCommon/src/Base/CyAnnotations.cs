using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Marks a parameter, return value or field that is never null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a parameter, return value or field that may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
