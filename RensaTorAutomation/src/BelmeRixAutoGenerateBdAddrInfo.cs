/*
 * Pairs the local address type to generate with the callback object passed alongside it, both
 * fixed at construction.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoGenerateBdAddrInfo : MarshalByRefObject
    {
        public BelmeRixAutoLocalBdAddrType BdAddrType { get; private set; }
        public BelmeRixAutoBdAddrGeneratedCallback Cb { get; private set; }
        public BelmeRixAutoGenerateBdAddrInfo(BelmeRixAutoLocalBdAddrType bdAddrType, BelmeRixAutoBdAddrGeneratedCallback cb)
        {
            this.BdAddrType = bdAddrType;
            this.Cb = cb;
        }
    }
}
