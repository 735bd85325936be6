/*
 * Reads and writes the dongle event tagged 069A. The event is a command opcode word followed by
 * directed-advertisement records, and each record holds two device addresses and a one-byte RSSI.
 * Create reads the opcode and then calls the nested record's Create until the data ends or a
 * record fails to parse. GetBytes writes the same fields back in the same order. Any exception or
 * failed read makes Create return false with a null object.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Directed advertisements received while scanning.
    /// 
    /// Value : 0x069A
    /// </summary>
    [BelmeRixDongleCmd("069A")]
    public class BelmeRixEvtDirectAdvScanProgressResult : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Records are kept in the order they were read, and GetBytes writes them back in this
        /// order. No count is written, so the number of records is known only from where the bytes
        /// end.
        /// </summary>
        private List<BelmeRixDirectAdvScanProgressInfo> m_scanDevices;

        public BelmeRixEvtDirectAdvScanProgressResult(BelmeRixWord commandOpCode, List<BelmeRixDirectAdvScanProgressInfo> scanDevices)
            : base("EVT_DIRECT_ADV_SCAN_PROGRESS_RESULT", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_scanDevices = scanDevices;
        }

        /// <summary>
        /// Private, so only code in this class can make the empty instance that Create fills field
        /// by field through out arguments.
        /// </summary>
        private BelmeRixEvtDirectAdvScanProgressResult()
            : base("EVT_DIRECT_ADV_SCAN_PROGRESS_RESULT", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        /// <summary>
        /// Hands out the stored list itself, typed as IEnumerable, not a copy.
        /// </summary>
        public IEnumerable<BelmeRixDirectAdvScanProgressInfo> ScanDevices
        {
            get { return m_scanDevices; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDirectAdvScanProgressResult obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtDirectAdvScanProgressResult();
                // Reads the opcode word and moves index past it. A false result returns at once,
                // and the finally block still runs and sets obj to null.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // The records run to the end of the data; there is no count.
                BelmeRixDirectAdvScanProgressInfo item = null;
                obj.m_scanDevices = new List<BelmeRixDirectAdvScanProgressInfo>();
                // Stops at the end of data or at the first record that fails to parse. That
                // failure does not fail the event: the unparsed tail is dropped and the records
                // read so far are kept. With only the opcode present, the list is empty, not null.
                while (index < data.Length && BelmeRixDirectAdvScanProgressInfo.Create(data, ref index, out item))
                {
                    obj.m_scanDevices.Add(item);
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Runs on the early return above as well as after a caught exception, so a false
                // result never comes with an object.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            // Appends each record's bytes after the opcode. A null list given to the public
            // constructor makes this loop throw.
            foreach (BelmeRixDirectAdvScanProgressInfo item in m_scanDevices)
            {
                item.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }

        /// <summary>
        /// One directed advertisement: the address it was sent to, the sender and the RSSI.
        /// </summary>
        public class BelmeRixDirectAdvScanProgressInfo : BelmeRixProtocolCmdBase
        {
            private BelmeRixBdAddr m_localBDAddr;
            private BelmeRixBdAddr m_peerBDAddr;
            private BelmeRixByte m_rssi;

            public BelmeRixDirectAdvScanProgressInfo(BelmeRixBdAddr localBDAddr, BelmeRixBdAddr peerBDAddr, BelmeRixByte rssi)
            {
                m_localBDAddr = localBDAddr;
                m_peerBDAddr = peerBDAddr;
                m_rssi = rssi;
            }

            private BelmeRixDirectAdvScanProgressInfo()
            {
            }

            public BelmeRixBdAddr LocalBDAddr
            {
                get { return m_localBDAddr; }
            }

            public BelmeRixBdAddr PeerBDAddr
            {
                get { return m_peerBDAddr; }
            }

            public BelmeRixByte Rssi
            {
                get { return m_rssi; }
            }

            /// <summary>
            /// Reads the fields in order from data at index; on failure obj is null.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixDirectAdvScanProgressInfo obj)
            {
                bool result = false;
                obj = null;
                try
                {
                    // Reads the local address, then the peer address, then the RSSI byte. GetBytes
                    // below must keep this order for the bytes to read back the same.
                    obj = new BelmeRixDirectAdvScanProgressInfo();
                    result = BelmeRixBdAddr.Create(data, ref index, out obj.m_localBDAddr);
                    if (!result) return result;
                    result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                    if (!result) return result;
                    result = BelmeRixByte.Create(data, ref index, out obj.m_rssi);
                    if (!result) return result;
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    // False with a null obj here is what ends the loop in the event's Create.
                    if (!result)
                    {
                        obj = null;
                    }
                }
                return result;
            }

            public override void GetBytes(out byte[] bytes)
            {
                int index = 0;
                bytes = new byte[0];
                byte[] temp = null;
                m_localBDAddr.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
                m_peerBDAddr.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
                m_rssi.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }
    }
}
