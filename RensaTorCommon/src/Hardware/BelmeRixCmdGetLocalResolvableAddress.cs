/*
 * Builds and parses the command asking for the local resolvable private address tied to a peer's
 * identity address, which is its sole payload. GetBytes emits the stored address, and Create reads
 * one address from raw data at the caller's index into an instance made by the private
 * constructor.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the local resolvable private address used with a peer identity.
    /// Answered by EvtGetResolvableAddrRsp (0x069F).
    /// </summary>
    [BelmeRixDongleCmd("FEAE")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetLocalResolvableAddress : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_peerIdAddr;

        public BelmeRixCmdGetLocalResolvableAddress(BelmeRixBdAddr peerIdAddr)
            : base("CMD_GET_LOCAL_RESOLVABLE_ADDRESS", "GAP")
        {
            m_peerIdAddr = peerIdAddr;
        }

        /// <summary>
        /// Used by Create, which fills m_peerIdAddr afterwards through an out argument.
        /// </summary>
        private BelmeRixCmdGetLocalResolvableAddress()
            : base("CMD_GET_LOCAL_RESOLVABLE_ADDRESS", "GAP")
        {
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get { return m_peerIdAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetLocalResolvableAddress obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetLocalResolvableAddress();
                // The index is passed by ref, so the caller sees it moved by whatever the address
                // parser consumed; this method does not reset it when the parse fails.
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
                    // Runs for both the early return on a failed parse and the catch path, so obj
                    // is null whenever false is returned.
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
            m_peerIdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
