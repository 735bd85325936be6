/*
 * Gives a UUID in three widths, and only the 16- and 32-bit forms have validity flags.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoUUID
    {
        bool IsUUID16Valid { get; }
        UInt16 UUID16 { get; }
        bool IsUUID32Valid { get; }
        UInt32 UUID32 { get; }
        byte[] UUID128 { get; }
    }
}
