using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// A frame on the dongle line: a two-byte header, the opcode, the parameter length and the
    /// parameter payload. Request and response frames derive from it and write their own layout.
    /// </summary>
    public abstract class BelmeRixDonglePacket
    {
        protected byte[] m_header;
        protected BelmeRixWord m_opCode;
        protected BelmeRixWord m_paramsLength;
        protected byte[] m_paramsPayload;

        public byte[] Header
        {
            get { return m_header; }
        }

        public BelmeRixWord OpCode
        {
            get { return m_opCode; }
        }

        public BelmeRixWord ParamsLength
        {
            get { return m_paramsLength; }
        }

        public byte[] ParamsPayload
        {
            get { return m_paramsPayload; }
        }

        /// <summary>
        /// Serializes the whole frame, header included.
        /// </summary>
        public abstract void GetBytes(out byte[] data);
    }
}
