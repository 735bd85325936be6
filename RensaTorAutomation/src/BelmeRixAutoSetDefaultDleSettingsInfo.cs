/*
 * Carries a suggested maximum transmit octet count, which has no constructor parameter and can be
 * set only inside the class.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoSetDefaultDleSettingsInfo : MarshalByRefObject
    {
        public ushort SuggestedMaxTxOctet { get; private set; }
    }
}
