/*
 * Holds the IRK, LTK and CSRK byte arrays, the key flags and an identity address.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoSecurityKeyInfo
    {
        Byte[] IRK { get; }                       
        Byte[] LTK { get; }                       
        Byte[] CSRK { get; }
        BelmeRixAutoAuthenticationKeyFlag KeyFlags { get; }
        IBelmeRixAutoBDAddr IdentityAddress { get; }
    }

}
