/*
 * Reads one request frame synchronously through the supplied delegate, in this order: header
 * bytes, a two-byte opcode, a two-byte params length, then exactly that many payload bytes. It
 * wraps the result in a BelmeRixDongleRequestPacket. Any failed read or word parse returns a CyErr
 * with an empty message and leaves packet null, and a thrown exception becomes a CyErr built from
 * it.
 */
using RensaTor.Common.Datatypes;
using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    internal class BelmeRixDongleRequestPacketBuilder
    {
        private const Int32 PACKET_OPCODE_LENGTH_IN_BYTES = 2;
        private const Int32 PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES = 2;

        /// <summary>
        /// This synchronous reader is supplied by the caller. Each call asks for an exact byte
        /// count, returns success as a bool and puts the bytes in its out argument.
        /// </summary>
        private ReadNBytesSyncDelegate m_readNBytesDelegate;

        public BelmeRixDongleRequestPacketBuilder(ReadNBytesSyncDelegate readnBytesDelegate) 
        {
            m_readNBytesDelegate = readnBytesDelegate;
        }

        /// <summary>
        /// Returns CyErr.OK with packet set only when every step succeeded. On any early return
        /// packet stays null, so callers must check the result before using it.
        /// </summary>
        public CyErr TryBuildDongleResponsePacket(out BelmeRixDongleRequestPacket packet)
        {
            packet = null;
            Boolean result = false;
            Int32 offset = 0;
            BelmeRixWord opCode = null;
            BelmeRixWord paramsFieldLength = null;
            Byte[] paramsPayload = new Byte[] { };

            try
            {
                // Try to read the header first. 
                Byte[] bytesRead;
                // Consumes as many bytes as DEFAULT_HEADER is long, before the opcode is read.
                result = m_readNBytesDelegate(BelmeRixDongleRequestPacket.DEFAULT_HEADER.Length, out bytesRead);
                if (result == false)
                {
                    return new CyErr("");
                }

                // Read 2 byte opcode.
                result = m_readNBytesDelegate(2, out bytesRead);
                if (result == false)
                {
                    return new CyErr("");
                }

                // Create parses the word starting at offset and advances offset past it.
                result = BelmeRixWord.Create(bytesRead, ref offset, ref opCode);
                if (result == false)
                {
                    return new CyErr("");
                }

                // Offset is reset because the next read delivers a new array, which must be parsed
                // from its start.
                offset = 0;

                // Read 2 byte params field len.
                result = m_readNBytesDelegate(2, out bytesRead);
                if (result == false)
                {
                    return new CyErr("");
                }

                result = BelmeRixWord.Create(bytesRead, ref offset, ref paramsFieldLength);
                if (result == false)
                {
                    return new CyErr("");
                }

                offset = 0;

                // Example: a length word with value 5 makes the next read ask for exactly 5
                // payload bytes. A value of 0 skips the read and keeps the empty payload array,
                // which the packet then never serializes.
                Int32 paramsLength = paramsFieldLength.Value;
                // Now read the params payload if it is not zero.
                if (paramsLength > 0)
                {
                    result = m_readNBytesDelegate(paramsLength, out paramsPayload);
                    if (result == false)
                    {
                        return new CyErr("");
                    }
                }

                // Build the Packet.
                packet = new BelmeRixDongleRequestPacket(opCode, paramsFieldLength, paramsPayload);
                return CyErr.OK;
            }
            catch (Exception e)
            {
                // An exception from the delegate or from parsing is returned inside the CyErr
                // rather than propagated.
                return new CyErr(e);
            }

        }
    }
}
