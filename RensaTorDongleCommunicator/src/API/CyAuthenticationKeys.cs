/*
 * Holds one set of authentication keys together with their flags, all fixed at construction. The
 * byte arrays are stored as given, without copying or length checks, so a caller that later
 * changes an array changes these keys too.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    public class CyAuthenticationKeys
    {
        public CyAuthenticationKeyFlags KeyFlags { get; private set; }
        public Byte[] LTK { get; private set; }
        public Byte[] MasterIDKeys { get; private set; }
        public Byte[] IRK { get; private set; }
        public Byte[] CSRK { get; private set; }

        public CyAuthenticationKeys(
            CyAuthenticationKeyFlags keyFlags, 
            Byte[] ltk, 
            Byte[] masterIdKeys, 
            Byte[] irk, 
            Byte[] csrk)
        {
            KeyFlags = keyFlags;
            LTK = ltk;
            MasterIDKeys = masterIdKeys;
            IRK = irk;
            CSRK = csrk;
        }
    }
}
