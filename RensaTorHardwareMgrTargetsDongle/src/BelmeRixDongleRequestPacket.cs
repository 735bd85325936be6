/*
 * Holds an outgoing dongle packet and serializes it in this order: the two header bytes, the
 * opcode word, the parameter length word, then the payload. The payload is written only when the
 * length value is above zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDongleRequestPacket : BelmeRixDonglePacket
    {
        public BelmeRixDongleRequestPacket(BelmeRixWord requestOpCode, BelmeRixWord paramsLength, byte[] paramsPayload)
        {
            m_header = DEFAULT_HEADER;
            m_opCode = requestOpCode;
            m_paramsLength = paramsLength;
            m_paramsPayload = paramsPayload;
        }
        public static readonly byte[] DEFAULT_HEADER = { 0x43, 0x59 };
        public override void GetBytes(out byte[] data)
        {
            data = new byte[] { };
            List<byte> lstData = new List<byte>();

            lstData.AddRange(m_header);

            byte[] _data;
            m_opCode.GetBytes(out _data);
            lstData.AddRange(_data);

            m_paramsLength.GetBytes(out _data);
            lstData.AddRange(_data);

            // The length word, not the array, decides whether the payload is written. A zero
            // length drops even a non-empty array.
            if (m_paramsLength.Value > 0)
            {
                lstData.AddRange(m_paramsPayload);
            }

            data = lstData.ToArray();
        }
    }
}
