/*
 * Reads one response frame through the supplied read delegate. It scans byte by byte until both
 * header bytes arrive in order, then reads the two-byte total length and that many further bytes.
 * It passes the assembled frame to the BelmeRixDongleResponsePacket parsing constructor. Any
 * failed read ends the attempt with false and a null packet; an exception is logged when a message
 * manager exists and also yields false.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    internal class BelmeRixDongleResponsePacketBuilder
    {
        #region Constants

        /// <summary>
        /// Header bytes are read and compared one at a time, so each delegate call during the scan
        /// asks for a single byte.
        /// </summary>
        private const int PACKET_HEADER_LENGTH_IN_BYTES = 1;
        private const int PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES = 2;

        #endregion

        #region Private data members

        private byte[] m_rawPacket;
        /// <summary>
        /// Called synchronously; a false return stops the build at once and is passed back to the
        /// caller.
        /// </summary>
        private ReadNBytesSyncDelegate m_readNBytesDelegate;

        #endregion

        #region Constructors

        public BelmeRixDongleResponsePacketBuilder(ReadNBytesSyncDelegate readnBytesDelegate)
        {
            m_readNBytesDelegate = readnBytesDelegate;
        }

        #endregion

        public bool TryBuildDongleResponsePacket(out BelmeRixDongleResponsePacket packet)
        {
            packet = null;
            bool bRes = false;

            System.Collections.Generic.List<byte> resPacketBytes = new System.Collections.Generic.List<byte>();

            try
            {
                m_rawPacket = new byte[
                    PACKET_HEADER_LENGTH_IN_BYTES + PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES];

                byte[] tmpBuf;

                bool bHeaderFound = false;
                int i = 0;
                do
                {
                    // A mismatching byte is dropped, and matching restarts at header position 0
                    // with the next byte read; the outer loop ends only on a full header or a
                    // failed read.
                    for (i = 0; i < BelmeRixDongleResponsePacket.HEADER_LENGTH; ++i)
                    {
                        bRes = m_readNBytesDelegate(PACKET_HEADER_LENGTH_IN_BYTES, out tmpBuf);
                        if (!bRes)
                        {
                            return bRes;
                        }
                        if (tmpBuf[0] != BelmeRixDongleResponsePacket.DEFAULT_HEADER[i])
                        {
                            break;
                        }
                    }

                    // i reaches HEADER_LENGTH only when the for loop ran to the end without a
                    // break.
                    if (i == BelmeRixDongleResponsePacket.HEADER_LENGTH)
                    {
                        bHeaderFound = true;
                    }

                } while (!bHeaderFound);

                // We got the right header, copy this response data to the packet buffer.
                resPacketBytes.AddRange(BelmeRixDongleResponsePacket.DEFAULT_HEADER);

                // Read the Params Total Length field.
                bRes = m_readNBytesDelegate(PARAMS_LENGTH_FIELD_LENGTH_IN_BYTES, out tmpBuf);
                if (!bRes)
                {
                    return bRes;
                }

                // Copy the Params Total Length field to the packet buffer.
                resPacketBytes.AddRange(tmpBuf);

                BelmeRixWord totalParamsLength;
                int offset = 0;
                // The decoded length counts the opcode plus params, so a value of 5 makes the next
                // read ask for 5 bytes.
                bRes = BelmeRixWord.Create(tmpBuf, ref offset, out totalParamsLength);

                // Read the parameters payload
                if (totalParamsLength.Value > 0)
                {
                    bRes = m_readNBytesDelegate(totalParamsLength.Value, out tmpBuf);
                    if (!bRes)
                    {
                        return bRes;
                    }

                    resPacketBytes.AddRange(tmpBuf);
                }

                // The collected bytes now follow the header, total length, opcode, params layout
                // that the packet constructor parses.
                packet = new BelmeRixDongleResponsePacket(resPacketBytes.ToArray());

                return true;
            }
            catch (System.Exception e)
            {
                if (RensaTor.Common.Base.CyApp.CurrentMsgMgr != null)
                {
                    RensaTor.Common.Base.CyApp.CurrentMsgMgr.LogFileWriteLine(e.Message);
                    RensaTor.Common.Base.CyApp.CurrentMsgMgr.LogFileWriteLine(e.StackTrace);
                }
            }
            // Reached only after an exception, because every path inside the try returns; packet
            // stays null since it is assigned only after parsing succeeds.
            return false;
        }
    }
}
