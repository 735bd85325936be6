/*
 * Builds and parses the command that asks for a peer's current resolvable private address, with
 * the peer's identity address as its only payload. Callers wanting bytes construct it with the
 * address and call GetBytes; received data goes through Create, which reads one address at the
 * given index.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the current resolvable private address of a peer identity.
    /// Answered by EvtGetResolvableAddrRsp (0x069F).
    /// </summary>
    [BelmeRixDongleCmd("FEAD")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetPeerResolvableAddress : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_peerIdAddr;

        public BelmeRixCmdGetPeerResolvableAddress(BelmeRixBdAddr peerIdAddr)
            : base("CMD_GET_PEER_RESOLVABLE_ADDRESS", "GAP")
        {
            m_peerIdAddr = peerIdAddr;
        }

        /// <summary>
        /// Private, so an instance without an address can only be made inside the class; here only
        /// Create uses it, assigning m_peerIdAddr right after.
        /// </summary>
        private BelmeRixCmdGetPeerResolvableAddress()
            : base("CMD_GET_PEER_RESOLVABLE_ADDRESS", "GAP")
        {
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get { return m_peerIdAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerResolvableAddress obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetPeerResolvableAddress();
                // A false result leaves through the return below, but finally still runs and
                // clears obj, so the bool and the object always agree.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerIdAddr);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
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
            // The payload is exactly the address's serialized bytes, with nothing before or after
            // them.
            m_peerIdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
