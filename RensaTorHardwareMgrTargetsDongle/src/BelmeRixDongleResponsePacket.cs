/*
 * Holds one dongle response frame made of a header, a two-byte total length, an opcode and a
 * params payload, either parsed from raw bytes or assembled from an opcode and payload. The
 * total-length field counts the opcode word plus the params, so both constructors keep params
 * length equal to total length minus two. GetBytes writes the fields in the same order the parsing
 * constructor reads them.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    /// <summary>
    /// Represents the response packet received from Cy dongle device.
    /// </summary>
    public class BelmeRixDongleResponsePacket : BelmeRixDonglePacket
    {
        #region Constants

        public static readonly byte[] DEFAULT_HEADER = { 0xBD, 0xA7 };
        public static readonly int HEADER_LENGTH = DEFAULT_HEADER.Length;

        #endregion

        #region Private data members

        /// <summary>
        /// Value as it appears in the frame: the opcode's two bytes plus the params, so a 3-byte
        /// payload gives 5.
        /// </summary>
        private BelmeRixWord m_paramsTotalLength;
        #endregion
        #region Public properties

        public BelmeRixWord RequestOpCode
        {
            // Decoded again on every read from the first two bytes of the params payload at offset
            // 0; the result is not cached.
            get
            {
                BelmeRixWord requestOpCode;
                int offset = 0;
                BelmeRixWord.Create(m_paramsPayload, ref offset, out requestOpCode);

                return requestOpCode;
            }
        }

        public BelmeRixWord ParamsTotalLength
        {
            get { return m_paramsTotalLength; }
            private set { m_paramsTotalLength = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Expects bytes in the order header, total length, opcode, params, as
        /// BelmeRixDongleResponsePacketBuilder assembles them; after the header loop index is 2,
        /// and each BelmeRixWord.Create call continues from it.
        /// </summary>
        public BelmeRixDongleResponsePacket(byte[] rawResponsePacket)
        {
            int index = 0;
            System.Collections.Generic.List<byte> tmpBytes = new System.Collections.Generic.List<byte>();

            // Headers
            for (index = 0; index < DEFAULT_HEADER.Length; ++index)
            {
                tmpBytes.Add(rawResponsePacket[index]);
            }
            m_header = tmpBytes.ToArray();

            // Params Total Length
            BelmeRixWord.Create(rawResponsePacket, ref index, out m_paramsTotalLength);

            // OpCode
            BelmeRixWord.Create(rawResponsePacket, ref index, out m_opCode);

            // Params Length
            m_paramsLength = new BelmeRixWord((ushort)(m_paramsTotalLength.Value - 2));

            // Params Payload
            m_paramsPayload = new byte[0]; // Set default size as zero;
            // A total length of exactly 2 means no params, so the payload stays empty; a total of
            // 5 copies the 3 bytes that follow the opcode.
            if (m_paramsLength.Value > 0)
            {
                // Resize the params payload to accomodate some params.
                int tmpIndex = 0;
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(rawResponsePacket, index, ref m_paramsPayload, ref tmpIndex, m_paramsLength.Value);
            }
        }

        public BelmeRixDongleResponsePacket(BelmeRixWord responseOpCode, byte[] paramsPayload)
        {
            m_header = DEFAULT_HEADER;
            m_opCode = responseOpCode;
            m_paramsLength = new BelmeRixWord((ushort)paramsPayload.Length);
            // Adds 2 for the opcode word so the value matches what the parsing constructor
            // subtracts.
            m_paramsTotalLength = new BelmeRixWord((ushort)(paramsPayload.Length + 2));
            m_paramsPayload = paramsPayload;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// No separate params-length field is written; a reader recovers it from the total length.
        /// </summary>
        public override void GetBytes(out byte[] data)
        {
            byte[] rawBytes = null;
            data = new byte[0];
            System.Collections.Generic.List<byte> tmpBytes = new System.Collections.Generic.List<byte>();

            // Header
            tmpBytes.AddRange(m_header);

            // Params Total Length
            m_paramsTotalLength.GetBytes(out rawBytes);
            tmpBytes.AddRange(rawBytes);

            // OpCode
            m_opCode.GetBytes(out rawBytes);
            tmpBytes.AddRange(rawBytes);

            // Params 
            tmpBytes.AddRange(m_paramsPayload);

            data = tmpBytes.ToArray();
        }
        #endregion
    }
}
