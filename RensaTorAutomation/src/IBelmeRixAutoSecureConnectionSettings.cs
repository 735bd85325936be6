/*
 * Exposes the random number, OOB key and OOB data for secure connections as byte arrays.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoSecureConnectionSettings
    {
        Byte[] RandomNumber { get; }
        Byte[] OOBKey { get; }
        Byte[] OOBData { get; }
    }
}
