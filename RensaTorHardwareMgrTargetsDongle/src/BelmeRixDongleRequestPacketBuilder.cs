/*
 * Reads one packet from a byte source through a delegate that returns an exact number of bytes.
 * Fields are read in wire order: header, opcode word, parameter length word, then that many
 * payload bytes. Any failed read or word parse returns an error and leaves the packet null.
 * Otherwise the method returns CyErr.OK and the packet.
 */
using System;

using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.HardwareMgr.Targets.Dongle.Services;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // Delegate declaration.
    delegate bool ReadNBytesSyncDelegate(int bytesToRead, out byte[] readData);

    internal class BelmeRixDongleRequestPacketBuilder
    {
        const int PACKET_OPCODE_LENGTH_IN_BYTES = 2;
        const int PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES = 2;

        ReadNBytesSyncDelegate m_readNBytesDelegate;

        public BelmeRixDongleRequestPacketBuilder(ReadNBytesSyncDelegate readnBytesDelegate)
        {
            m_readNBytesDelegate = readnBytesDelegate;
        }
        public CyErr TryBuildDongleResponsePacket( out BelmeRixDongleRequestPacket packet )
        {
            packet = null;

            bool bRes = false;
            // Index into each freshly read buffer. BelmeRixWord.Create moves it forward.
            int startingIndex = 0;
            BelmeRixWord opCode = null;
            BelmeRixWord paramsLength = null;
            // Stays empty when the length is zero, so the packet never gets a null payload.
            Byte[] paramsPayload = { };

            try
            {
                // Header
                byte[] header;
                // Consumes the header bytes. The built packet still takes DEFAULT_HEADER from its
                // constructor, not the bytes read here.
                bRes = m_readNBytesDelegate(BelmeRixDongleRequestPacket.DEFAULT_HEADER.Length, out header);

                if (!bRes)
                {
                    return new CyErr("");
                }

                bRes = m_readNBytesDelegate(PACKET_OPCODE_LENGTH_IN_BYTES, out header);
                if (!bRes)
                {
                    return new CyErr("");
                }

                bRes = BelmeRixWord.Create(header, ref startingIndex, out opCode);
                if (!bRes)
                {
                    return new CyErr("");
                }
                // BelmeRixWord.Create moves startingIndex forward. It is reset to 0 so the next
                // freshly read buffer is parsed from its start.
                startingIndex = 0;

                // Parameter length
                bRes = m_readNBytesDelegate(PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES, out header);
                if (!bRes)
                {
                    return new CyErr("");
                }

                bRes = BelmeRixWord.Create(header, ref startingIndex, out paramsLength);
                if (!bRes)
                {
                    return new CyErr("");
                }
                startingIndex = 0;

                int paramsLengthInBytes = paramsLength.Value;
                // For example, a length value of 5 reads exactly 5 more bytes. A value of 0 skips
                // the read.
                if (paramsLengthInBytes > 0)
                {
                    // Parameters payload
                    bRes = m_readNBytesDelegate(paramsLengthInBytes, out paramsPayload);
                    if (!bRes)
                    {
                        return new CyErr("");
                    }
                }

                packet = new BelmeRixDongleRequestPacket(opCode, paramsLength, paramsPayload);
                return CyErr.OK;
            }
            catch (Exception ex)
            {
                // Exceptions from the delegate or from parsing become an error carrying the
                // exception, and the packet stays null.
                return new CyErr(ex);
            }
        }
    }
}
