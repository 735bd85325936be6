/*
 * Holds the dongle's reply to the resolve-and-set-peer-address command, read from a byte buffer
 * and written back to one. Create fills a blank instance field by field from index onward.
 * GetBytes emits the same two fields in the same order, so its bytes parse back through Create
 * into an equal reply.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Resolve And Set Peer BD Addr command.
    /// 
    /// Value : 0x06A3
    /// </summary>
    [BelmeRixDongleCmd("06A3")]
    public class BelmeRixEvtResolveAndSetPeerBdAddrRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixByte m_status;

        public BelmeRixEvtResolveAndSetPeerBdAddrRsp(BelmeRixWord commandOpCode, BelmeRixByte status)
            : base("EVT_RESOLVE_AND_SET_PEER_BD_ADDR_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_status = status;
        }

        /// <summary>
        /// Used only by Create, which then writes the fields directly through out parameters.
        /// </summary>
        private BelmeRixEvtResolveAndSetPeerBdAddrRsp()
            : base("EVT_RESOLVE_AND_SET_PEER_BD_ADDR_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixByte Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtResolveAndSetPeerBdAddrRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtResolveAndSetPeerBdAddrRsp();
                // Each read moves index past what it consumed. Create never rewinds index on
                // failure, so a caller that wants to retry from the same place must restore index
                // itself.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_status);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // A throwing read counts as a failure too, so the finally block also sets obj to
                // null.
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
            // The buffer starts empty, and each field's bytes are appended at index through
            // ArrayResizeAndCopy.
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_status.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
