using RensaTor.Common.Datatypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Reads one response frame from the stream, first skipping bytes until the 2-byte header shows
    /// up.
    /// </summary>
    internal class BelmeRixDongleResponsePacketBuilder
    {
        /// <summary>
        /// The header is read one byte at a time so the scan can resync after a mismatch.
        /// </summary>
        private const Int32 PACKET_HEADER_LENGTH_IN_BYTES = 1;
        private const Int32 PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES = 2;

        private byte[] m_rawPacket;

        private ReadNBytesSyncDelegate m_readNBytesDelegate;

        public BelmeRixDongleResponsePacketBuilder(ReadNBytesSyncDelegate readnBytesDelegate) 
        {
            m_readNBytesDelegate = readnBytesDelegate;
        }


        /// <summary>
        /// Returns false on any read failure or exception; packet is then null.
        /// </summary>
        public bool TryBuildDongleResponsePacket(out BelmeRixDongleResponsePacket packet)
        {
            packet = null;
            Boolean result = false;

            // List<byte> allows dynamic insertion and the need for r-reading if needed.
            List<byte> rawPacket = new List<byte>();

            try
            {
                m_rawPacket = new byte[3];                            

                Byte[] bytesRead;                
                
                // Bool variable to track if header bytes have been found.
                Boolean headerFound = false;
                
                // Starting index to begin search for the first header byte and build the packet from..
                Int32 startIndex = 0;

                // Read the raw packet until we find a header (try until we get first header byte).
                do
                {
                    // Start looking for the first header byte starting at index 0.
                    startIndex = 0;

                    // Discards bytes until one equals the first header byte; garbage before a
                    // frame is dropped this way.
                    do
                    {
                        result = m_readNBytesDelegate(PACKET_HEADER_LENGTH_IN_BYTES, out bytesRead);
                        if (result == false)
                        {
                            return result;
                        }                        
                    
                    } while(bytesRead[0] != BelmeRixDongleResponsePacket.DEFAULT_HEADER[startIndex]);

                    // Found the first header byte, signaling the start of the response packet.
                    startIndex++;

                    // for 2nd header byte search.
                    for (; startIndex < BelmeRixDongleResponsePacket.HEADER_LENGTH; ++startIndex)
                    {
                        result = m_readNBytesDelegate(PACKET_HEADER_LENGTH_IN_BYTES, out bytesRead);
                        if (result == false)
                        {
                            return result;
                        }

                        // On a mismatch a byte equal to the first header byte restarts the match
                        // from that byte; otherwise the outer loop starts over from the next byte.
                        if (bytesRead[0] != BelmeRixDongleResponsePacket.DEFAULT_HEADER[startIndex])
                        {
                            if (bytesRead[0] == BelmeRixDongleResponsePacket.DEFAULT_HEADER[0])
                            {
                                startIndex = 0;
                                continue;
                            }

                            // Need to abandon all this and start from the top..
                            break;
                        }
                    }

                    // If we reached the end of the header length without a problem,
                    // we have successfully found our 2 byte header.
                    if (startIndex == BelmeRixDongleResponsePacket.HEADER_LENGTH)
                    {
                        headerFound = true;
                    }

                } while (headerFound == false);
                
                // Add the 2 byte header to the packet.                
                rawPacket.AddRange(BelmeRixDongleResponsePacket.DEFAULT_HEADER);
                
                // Get the next (3rd, 4th) 2 bytes to figure out the params field length.
                result = m_readNBytesDelegate(PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES, out bytesRead);
                if (result == false)
                {
                    return result;
                }

                rawPacket.AddRange(bytesRead);

                BelmeRixWord paramsTotalLength = null;
                Int32 index = 0;
                result = BelmeRixWord.Create(bytesRead, ref index, ref paramsTotalLength);

                // The total length includes the 2 opcode bytes, so this read takes the opcode and
                // all parameters together.
                if (paramsTotalLength.Value > 0)
                {
                    // Read the actual complete params field now also.
                    result = m_readNBytesDelegate(paramsTotalLength.Value, out bytesRead);
                    if (result == false)
                    {
                        return result;
                    }

                    rawPacket.AddRange(bytesRead);
                }

                // Total length values 1 and 2 lead to a wrapped parameter length in the
                // constructor, which will then fail and return false.
                packet = new BelmeRixDongleResponsePacket(rawPacket.ToArray());
                return true;
            }
            catch(Exception )
            {
                // nothing to do, since this is an exception. Just return false.
                return false;
            }
        }
    }
}
