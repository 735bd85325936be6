/*
 * Represents an outgoing request frame. It holds a header, an opcode word, a params-length word
 * and a payload. GetBytes writes these fields in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDongleRequestPacket : BelmeRixDonglePacket
    {
        /// <summary>
        /// This fixed two-byte prefix starts every serialized request. The request packet builder
        /// also uses its length to know how many header bytes to consume.
        /// </summary>
        public static readonly byte[] DEFAULT_HEADER = new byte[] {0x43, 0x59};

        public BelmeRixDongleRequestPacket(BelmeRixWord requestOpCode, BelmeRixWord paramsLength, byte[] paramsPayload)
        {
            m_header = BelmeRixDongleRequestPacket.DEFAULT_HEADER;
            m_opCode = requestOpCode;
            m_paramsLength = paramsLength;
            m_paramsPayload = paramsPayload;
        }

        public override void GetBytes(out byte[] data)
        {
            data = new byte[0];
            byte[] dataTmp;
            List<byte> tempData = new List<byte>();
            
            tempData.AddRange(m_header);
            m_opCode.GetBytes(out dataTmp);
            tempData.AddRange(dataTmp);
            m_paramsLength.GetBytes(out dataTmp);
            tempData.AddRange(dataTmp);
            // The payload is appended only when the length word is above zero, so a zero length
            // drops any payload that was passed. The length word is written as given and is never
            // compared with the payload's actual size.
            if (m_paramsLength.Value > 0)
            {
                tempData.AddRange(m_paramsPayload);
            }
           
            data = tempData.ToArray();
        }
    }
}
