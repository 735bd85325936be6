/*
 * Wraps a peer address in the command that asks the dongle to resolve it against the resolving
 * list, and parses the same command from bytes. An instance built by a caller gets its address
 * from the public constructor. A parsed instance comes from Create, which reads one address at
 * index into a blank instance. GetBytes then yields the address bytes alone, with no header added
 * here.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Resolves a peer resolvable private address with the keys of the resolving list.
    /// Answered by EvtResolveAndSetPeerBdAddrRsp (0x06A3).
    /// </summary>
    [BelmeRixDongleCmd("FEA2")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdResolveAndSetPeerBdAddr : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_peerBDAddr;

        public BelmeRixCmdResolveAndSetPeerBdAddr(BelmeRixBdAddr peerBDAddr)
            : base("CMD_RESOLVE_AND_SET_PEER_BD_ADDR", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }

        private BelmeRixCmdResolveAndSetPeerBdAddr()
            : base("CMD_RESOLVE_AND_SET_PEER_BD_ADDR", "GAP")
        {
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdResolveAndSetPeerBdAddr obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdResolveAndSetPeerBdAddr();
                // The reader takes index by ref, so after a successful read index points just past
                // the address, ready for whatever the caller parses next.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Covers both the early return and a caught exception.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_peerBDAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
