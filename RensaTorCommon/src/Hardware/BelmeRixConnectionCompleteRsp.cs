/*
 * Wraps a parsed establish-connection response as the result of the establish-connection request.
 * All parsing and serializing is handed to BelmeRixEvtEstablishConnectionRsp, and this class only
 * adds a shortcut to the connection handle.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// The result of the establish-connection request: the establish connection response it was
    /// read from and the handle of the new connection.
    /// </summary>
    public class BelmeRixConnectionCompleteRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixEvtEstablishConnectionRsp m_responsePacket;

        /// <summary>
        /// Private, so every instance comes from Create, which sets m_responsePacket only after the
        /// inner parse succeeded.
        /// </summary>
        private BelmeRixConnectionCompleteRsp()
            : base("EVT_ESTABLISH_CONNECTION_RESPONSE", "GAP")
        {
        }

        public BelmeRixProtocolCmdBase ResponsePacket
        {
            get { return m_responsePacket; }
        }

        /// <summary>
        /// Reads the handle from the wrapped response, as a plain ushort rather than a word type.
        /// </summary>
        public ushort ConnectionHandle
        {
            get { return m_responsePacket.ConnectionHandle.Value; }
        }

        /// <summary>
        /// On a failed inner parse, obj stays null and false is returned. This method adds no
        /// try/catch of its own.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixConnectionCompleteRsp obj)
        {
            obj = null;
            BelmeRixEvtEstablishConnectionRsp rsp;
            if (!BelmeRixEvtEstablishConnectionRsp.Create(data, ref index, out rsp))
            {
                return false;
            }
            obj = new BelmeRixConnectionCompleteRsp();
            obj.m_responsePacket = rsp;
            return true;
        }

        public override void GetBytes(out byte[] bytes)
        {
            // Writes the wrapped response's bytes unchanged, with nothing added.
            m_responsePacket.GetBytes(out bytes);
        }
    }
}
