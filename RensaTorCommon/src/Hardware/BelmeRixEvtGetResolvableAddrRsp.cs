/*
 * Holds the response that reports a peer identity address together with its resolvable address,
 * and turns it into bytes and back. Create reads the command op code, the peer identity address
 * and the resolvable address in that order from a shared buffer, starting at the caller's index
 * and moving it forward. GetBytes writes the same three fields in the same order, so a change to
 * one method needs the same change in the other.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Peer or Local Resolvable Address command.
    /// 
    /// Value : 0x069F
    /// </summary>
    [BelmeRixDongleCmd("069F")]
    public class BelmeRixEvtGetResolvableAddrRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixBdAddr m_peerIdAddr;
        private BelmeRixBdAddr m_resolvableAddr;

        public BelmeRixEvtGetResolvableAddrRsp(BelmeRixWord commandOpCode, BelmeRixBdAddr peerIdAddr, BelmeRixBdAddr resolvableAddr)
            : base("EVT_GET_RESOLVABLE_ADDRESS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_peerIdAddr = peerIdAddr;
            m_resolvableAddr = resolvableAddr;
        }

        /// <summary>
        /// Leaves every field unset. Only Create uses it, and Create fills the fields through out
        /// arguments before the object reaches a caller.
        /// </summary>
        private BelmeRixEvtGetResolvableAddrRsp()
            : base("EVT_GET_RESOLVABLE_ADDRESS_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get { return m_peerIdAddr; }
        }

        public BelmeRixBdAddr ResolvableAddr
        {
            get { return m_resolvableAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetResolvableAddrRsp obj)
        {
            bool result = false;
            obj = null;
            // A return inside the try still runs the finally, which sets obj to null whenever
            // result is false. A caller therefore gets either a fully read object or null, never
            // one with only some fields read.
            try
            {
                obj = new BelmeRixEvtGetResolvableAddrRsp();
                // Each read starts where the previous one stopped. Index is never put back, so
                // after a failed read it keeps whatever advance the earlier reads made.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerIdAddr);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_resolvableAddr);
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

        /// <summary>
        /// Starts from an empty array and adds each field's bytes in turn. The growing array and
        /// the running index go to ArrayResizeAndCopy by ref.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_peerIdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_resolvableAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
