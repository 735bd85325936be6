/*
 * Carries the inputs for adding one peer to a resolving list: the peer's identity address and its
 * type, plus a peer key and a local key as byte arrays, all fixed at construction.
 */
using System;


namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoAddToResolvingListInfo : MarshalByRefObject
    {
        public BelmeRixAutoBdAddrType PeerIdAddressType { get; private set; }
        public ulong PeerIdAddress { get; private set; }
        public byte[] PeerIRK { get; private set; }
        public byte[] LocalIRK { get; private set; }
        /// <summary>
        /// Takes the address before its type, the reverse of the property order; both arrays are
        /// stored as the same references, so later changes made by the caller show here.
        /// </summary>
        public BelmeRixAutoAddToResolvingListInfo(ulong peerIdAddr, BelmeRixAutoBdAddrType peerIdAddrType, byte[] peerIRK, byte[] localIRK)
        {
            this.PeerIdAddress = peerIdAddr;
            this.PeerIdAddressType = peerIdAddrType;
            this.PeerIRK = peerIRK;
            this.LocalIRK = localIRK;
        }
    }
}
