/*
 * Represents a response frame laid out as a header, a total-length word, an opcode word and a
 * payload. The total length counts the payload plus the two opcode bytes. One constructor parses a
 * raw frame as assembled by the response builder, and the other builds a frame from an opcode and
 * a payload. GetBytes writes the fields back in the same order as the raw frame. RequestOpCode
 * reads the first word of the payload, not the frame's own opcode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDongleResponsePacket : BelmeRixDonglePacket
    {
        /// <summary>
        /// This two-byte prefix marks the start of a response frame. HEADER_LENGTH is derived from
        /// its length.
        /// </summary>
        public static readonly byte[] DEFAULT_HEADER = new byte[] { 0xBD, 0xA7 };
        public static readonly int HEADER_LENGTH = DEFAULT_HEADER.Length;

        /// <summary>
        /// Parsed again from the start of the payload on every get, not cached. The bool returned
        /// by Create is ignored.
        /// </summary>
        public BelmeRixWord RequestOpCode
        {
            get
            {
                BelmeRixWord word = null;
                Int32 startIndex = 0;
                BelmeRixWord.Create(m_paramsPayload, ref startIndex, ref word);
                return word;
            }
        }

        /// <summary>
        /// Holds the wire length field, which is the payload length plus two.
        /// </summary>
        private BelmeRixWord m_paramsTotalLength;

        public BelmeRixWord ParamsTotalLength
        {
            get
            {
                return m_paramsTotalLength;
            }

            private set
            {
                m_paramsTotalLength = value;
            }
        }

        /// <summary>
        /// Expects rawResponsePacket to start with the header bytes. They are copied from the input
        /// as they are, not compared with DEFAULT_HEADER.
        /// </summary>
        public BelmeRixDongleResponsePacket(byte[] rawResponsePacket)
        {
            Int32 startIndex = 0;

            List<byte> tempData = new List<byte>();

            // When the loop ends, startIndex equals the header length, which is where the
            // total-length word begins.
            for (startIndex = 0; startIndex < BelmeRixDongleResponsePacket.DEFAULT_HEADER.Length; ++startIndex)
            {
                tempData.Add(rawResponsePacket[startIndex]);
            }

            m_header = tempData.ToArray();
            
            // Create advances startIndex past each word, so the total length is read before the
            // opcode, matching the order GetBytes writes them.
            BelmeRixWord.Create(rawResponsePacket, ref startIndex, ref m_paramsTotalLength);
            BelmeRixWord.Create(rawResponsePacket, ref startIndex, ref m_opCode);
            
            // Total params length field = params payload length + Add'l Rsp param (2 bytes).
            m_paramsLength = new BelmeRixWord((UInt16)(m_paramsTotalLength.Value - 2));
            m_paramsPayload = new byte[] { };
            // Example: a total length of 6 gives a payload length of 4, copied from just after the
            // opcode. A total length of exactly 2 gives 0 and leaves the payload empty.
            if (m_paramsLength.Value > 0)
            {
                Int32 paramsStartIndex = 0;
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(rawResponsePacket, startIndex, ref m_paramsPayload, ref paramsStartIndex, m_paramsLength.Value);
            }
        }

        /// <summary>
        /// Builds an outgoing frame from an opcode and a payload. For example, a 3-byte payload
        /// gives a params length of 3 and a total-length word of 5.
        /// </summary>
        public BelmeRixDongleResponsePacket(BelmeRixWord responseOpCode, byte[] paramsPayload)
        {
            m_header = BelmeRixDongleResponsePacket.DEFAULT_HEADER;
            m_opCode = responseOpCode;
            m_paramsLength = new BelmeRixWord((UInt16)(paramsPayload.Length));

            // Add'l 2 bytes here is for the opcode, which is already populated above.
            m_paramsTotalLength = new BelmeRixWord((UInt16)(paramsPayload.Length + 2));
            m_paramsPayload = paramsPayload;
        }

        /// <summary>
        /// Writes the header, total length, opcode and payload. Unlike the request packet, the
        /// payload is appended without checking its length, which is harmless when it is empty.
        /// </summary>
        public override void GetBytes(out byte[] data)
        {
            Byte[] tempByteData;
            data = new byte[] { };
            List<byte> tempData = new List<byte>();
            tempData.AddRange(m_header);
            m_paramsTotalLength.GetBytes(out tempByteData);
            tempData.AddRange(tempByteData);
            m_opCode.GetBytes(out tempByteData);
            tempData.AddRange(tempByteData);
          
            tempData.AddRange(m_paramsPayload);
            data = tempData.ToArray();
        }
    }
}
