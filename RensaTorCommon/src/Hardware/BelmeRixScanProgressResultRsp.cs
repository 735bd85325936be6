/*
 * Parses a scan report event in either of two layouts and flattens its devices into Records of one
 * shape. Create tries the scan progress result layout first and accepts it only if it consumes the
 * data to the last byte. Otherwise it rewinds and tries the directed advertising layout under the
 * same rule. The constructor is private, so each instance comes from a successful Create with both
 * the wrapped event and the record list set.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// A scan report as the start-scan request hands it on: the event it was read from (a scan
    /// progress result or a directed advertising scan progress result) and one record per
    /// advertisement in it.
    /// </summary>
    public class BelmeRixScanProgressResultRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// One advertisement of a scan report.
        /// </summary>
        public class Record
        {
            public BelmeRixBdAddr PeerBdAddr { get; private set; }
            public byte RSSI { get; private set; }
            public byte AdvertisementType { get; private set; }
            public byte[] EventData { get; private set; }
            public bool IsDirectRpaAdv { get; private set; }

            public Record(BelmeRixBdAddr peerBdAddr, byte rssi, byte advertisementType, byte[] eventData, bool isDirectRpaAdv)
            {
                PeerBdAddr = peerBdAddr;
                RSSI = rssi;
                AdvertisementType = advertisementType;
                EventData = eventData;
                IsDirectRpaAdv = isDirectRpaAdv;
            }
        }

        private BelmeRixProtocolCmdBase m_responsePacket;
        private List<Record> m_records;

        private BelmeRixScanProgressResultRsp()
            : base("EVT_SCAN_PROGRESS_RESULT", "GAP")
        {
        }

        public BelmeRixProtocolCmdBase ResponsePacket
        {
            get { return m_responsePacket; }
        }

        public IEnumerable<Record> Records
        {
            get { return m_records; }
        }

        /// <summary>
        /// Reads a scan progress result that fills the data exactly; failing that, a directed
        /// advertising scan progress result.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixScanProgressResultRsp obj)
        {
            obj = null;
            int start = index;
            try
            {
                BelmeRixEvtScanProgressResult scanResult;
                // The check index == data.Length requires the event to end exactly at the end of
                // the buffer. If the first layout parses but stops at byte 18 of a 20-byte buffer,
                // it is rejected and the directed layout is tried on the same bytes.
                if (BelmeRixEvtScanProgressResult.Create(data, ref index, out scanResult) && index == data.Length)
                {
                    obj = new BelmeRixScanProgressResultRsp();
                    obj.m_responsePacket = scanResult;
                    obj.m_records = new List<Record>();
                    foreach (BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo info in scanResult.ScanDevices)
                    {
                        obj.m_records.Add(new Record(info.PeerBDAddr, info.Rssi.Value, info.AdvEventType.Value, info.EventData.Data, false));
                    }
                    return true;
                }

                // The first attempt may have moved index, so it is reset before the second layout
                // reads from the same start.
                index = start;
                BelmeRixEvtDirectAdvScanProgressResult directResult;
                if (BelmeRixEvtDirectAdvScanProgressResult.Create(data, ref index, out directResult) && index == data.Length)
                {
                    obj = new BelmeRixScanProgressResultRsp();
                    obj.m_responsePacket = directResult;
                    obj.m_records = new List<Record>();
                    foreach (BelmeRixEvtDirectAdvScanProgressResult.BelmeRixDirectAdvScanProgressInfo info in directResult.ScanDevices)
                    {
                        // The directed layout carries no advertisement type or payload. Each of
                        // its records therefore gets DIRECTED_RPA_ADV, an empty array rather than
                        // null, and IsDirectRpaAdv set to true.
                        obj.m_records.Add(new Record(info.PeerBDAddr, info.Rssi.Value, (byte)BelmeRixAdvEventType.DIRECTED_RPA_ADV, new byte[0], true));
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                obj = null;
            }
            // Reached when neither layout fits or a read throws. Index goes back to where Create
            // began, so the caller can try another parser on the same bytes.
            index = start;
            return false;
        }

        public override void GetBytes(out byte[] bytes)
        {
            m_responsePacket.GetBytes(out bytes);
        }
    }
}
