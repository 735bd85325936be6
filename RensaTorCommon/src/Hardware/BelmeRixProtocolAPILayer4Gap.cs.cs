/*
 * Parses and rebuilds the payloads of GAP events sent from the dongle to the host, with one class
 * per event plus two nested entry classes for list-shaped payloads. Each class's static Create
 * builds an instance through its private or parameterless constructor. It then reads fields in a
 * fixed order from the shared data array, advancing the caller's index. On a failed read or any
 * exception it returns false and hands back a null object. GetBytes writes the same fields in the
 * same order, so Create and GetBytes must be changed together. The white-list and scan-progress
 * events read entries in a loop until an entry fails to parse, and they still report success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// "EVT_GET_WHITE_LIST_RESPONSE" Command, ID "0689"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
	[BelmeRixDongleCmd("0689")]
    public class BelmeRixEvtGetWhiteListRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Read first by Create and written first by GetBytes, so it always sits at the start of
        /// the payload.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Holds entries in the order they appeared in the data; after a successful Create it is a
        /// new list, which may be empty.
        /// </summary>
        private List<BelmeRixWhiteListInfo> m_whiteList;
        
        /// <summary>
        /// Stores both references as given: the list is not copied, so later changes to it show
        /// through WhiteList and GetBytes. GetBytes reads its Count, so it must not be null.
        /// </summary>
        public BelmeRixEvtGetWhiteListRsp(BelmeRixWord commandOpCode, List<BelmeRixWhiteListInfo> whiteList)
            :base("EVT_GET_WHITE_LIST_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_whiteList = whiteList;
        }

        /// <summary>
        /// Used by Create so the fields can be filled directly through out parameters before the
        /// instance is handed back.
        /// </summary>
        private BelmeRixEvtGetWhiteListRsp()
            :base("EVT_GET_WHITE_LIST_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        /// <summary>
        /// Returns the stored list itself, only typed as IEnumerable, so no copy is made on each
        /// access.
        /// </summary>
        public IEnumerable<BelmeRixWhiteListInfo> WhiteList
        {
            get
            {
                return m_whiteList;
            }
        }

        /// <summary>
        /// Reads the opcode, then repeatedly reads address entries until one fails. For example,
        /// with an opcode followed by exactly two entries, two are added, the third read fails, and
        /// the method returns true with a list of two. If only the opcode is present the list is
        /// empty and the result is still true. Only a failed opcode read or an exception yields
        /// false.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetWhiteListRsp obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetWhiteListRsp();
                // The out argument writes straight into the new instance's field, which is why the
                // instance is created before any read.
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                // Returning from inside try still runs the finally block, which nulls obj, so the
                // caller never sees a half-built event.
                if (!success) return success;
                
                BelmeRixWhiteListInfo whiteListIn = null;
                // Created before the loop so that a payload with no entries still produces an
                // empty list rather than null.
                obj.m_whiteList = new List<BelmeRixWhiteListInfo>();
                // The entry read sets whiteListIn to null whenever it fails, and that null ends
                // the loop. The index is not restored afterwards, so it keeps whatever position
                // the failed read left.
                do
                {
                    // Each entry read continues from the index the previous entry left, so entries
                    // must lie back to back with nothing between them.
                    success = BelmeRixWhiteListInfo.Create(data, ref index, out whiteListIn);
                    //  success = true and whiteListin == null, so term the loop
                    if(null != whiteListIn)
                    {
                        // An entry is added only when it is both non-null and reported as read, so
                        // a failed read never adds a null to the list.
                        if(success)
                        {
                            obj.m_whiteList.Add(whiteListIn);
                        }
                    }
                }while(success && (null != whiteListIn));

                // The loop always ends on a failed read, so success is false at this point; it is
                // forced to true because running out of entries is the normal end of the payload.
                success = true;
            }
            catch (Exception)
            {
                // Any exception thrown while reading, for instance by a field read running past
                // the data, is turned into a false result instead of reaching the caller.
                success = false;
            }
            finally
            {
                // Runs on every exit path, including the early return above, so obj is null
                // exactly when the result is false.
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Builds the payload from an empty array. ArrayResizeAndCopy gets both the array and
        /// bytesArrayIndex by ref so each call can extend the array and move the write position.
        /// Entries follow the opcode with no count or separator, which matches Create reading
        /// entries until one fails.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            // Copies the opcode's bytes starting at offset 0 of the piece into the output at the
            // current write position.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            // Writes entries in list order, so a round trip through Create gives the same order
            // back.
            for (int i = 0; i < m_whiteList.Count; i++ )
            {
                m_whiteList[i].GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            }
        }

        /// <summary>
        /// One white-list entry, holding a single peer address, parsed and written by itself inside
        /// the enclosing event's payload.
        /// </summary>
        public class BelmeRixWhiteListInfo : BelmeRixProtocolCmdBase
        {
            private BelmeRixBdAddr m_peerBDAddr;

            /// <summary>
            /// Keeps the address reference as given; GetBytes calls it without a null check, so it
            /// must not be null.
            /// </summary>
            public BelmeRixWhiteListInfo(BelmeRixBdAddr peerBDAddr)
            {
                m_peerBDAddr = peerBDAddr;
            }

            private BelmeRixWhiteListInfo()
            {
            }
        
            public BelmeRixBdAddr PeerBDAddr
            {
                get
                {
                    return m_peerBDAddr;
                }
            }

            /// <summary>
            /// Reads one address at the current index. On failure obj becomes null through the
            /// finally block, and the enclosing loop relies on that null to stop.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixWhiteListInfo obj)
            {
                bool success = false;
                obj = null;
                try
                {
                    obj = new BelmeRixWhiteListInfo();
                    // If this read fails, the early return still passes through the finally block
                    // below, which nulls obj.
                    success = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                    if (!success) return success;
                    success = true;
                }
                catch (Exception)
                {
                    success = false;
                }
                finally
                {
                    if (!success) obj = null;
                }
                return success;
            }

           /// <summary>
           /// Produces only the address bytes, with no header, so entries written one after another
           /// join seamlessly in the enclosing GetBytes.
           /// </summary>
           public override void GetBytes(out byte[] bytes)
            {
                 int bytesArrayIndex = 0;
                 bytes = new byte[0];
                 byte[] pBytes;

                 m_peerBDAddr.GetBytes(out pBytes);
                 BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            }
        };
    };

    /// <summary>
    /// "EVT_SCAN_PROGRESS_RESULT" Command, ID "068A"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("068A")]
    public class BelmeRixEvtScanProgressResult : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Same role as in the white-list event: the first field of the payload on both read and
        /// write.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Holds the scan entries in data order; Create replaces it with a new list, which may be
        /// empty.
        /// </summary>
        private List<BelmeRixScanProgressInfo> m_scanDevices;

        /// <summary>
        /// Stores the caller's list reference unchanged; GetBytes needs it to be non-null because
        /// it reads Count.
        /// </summary>
        public BelmeRixEvtScanProgressResult(BelmeRixWord commandOpCode, List<BelmeRixScanProgressInfo> scanDevices)
            : base("EVT_SCAN_PROGRESS_RESULT", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_scanDevices = scanDevices;
        }

        private BelmeRixEvtScanProgressResult()
            : base("EVT_SCAN_PROGRESS_RESULT", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        /// <summary>
        /// Exposes the stored list directly as IEnumerable, without copying it.
        /// </summary>
        public IEnumerable<BelmeRixScanProgressInfo> ScanDevices
        {
            get
            {
                return m_scanDevices;
            }
        }

        /// <summary>
        /// Same pattern as the white-list event: opcode first, then scan entries until one fails to
        /// parse. The result is true whenever the opcode was read and no exception occurred, even
        /// with zero entries.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtScanProgressResult obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtScanProgressResult();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                // A failed opcode read returns false, and the finally block then nulls obj.
                if (!success) return success;

                // Reused for every iteration; each entry read sets it to a new entry or to null.
                BelmeRixScanProgressInfo whiteListIn = null;
                obj.m_scanDevices = new List<BelmeRixScanProgressInfo>();
                do
                {
                    // Each entry contains a variable-length data block, so the start of the next
                    // entry depends on how far that block's read moved the index.
                    success = BelmeRixScanProgressInfo.Create(data, ref index, out whiteListIn);
                    //  success = true and whiteListin == null, so term the loop
                    if (null != whiteListIn)
                    {
                        // Adds only entries that were both returned and reported as read, so the
                        // list never contains null.
                        if (success)
                        {
                            obj.m_scanDevices.Add(whiteListIn);
                        }
                    }
                } while (success && (null != whiteListIn));

                // Overrides the false left by the final, loop-ending read, since reaching the end
                // of the entries is expected.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                // Guarantees that a false result always comes with a null obj, whichever path was
                // taken.
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Writes the opcode and then each entry's bytes with no count prefix, mirroring the read
        /// loop in Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            // The list must be non-null here; an empty list produces just the opcode bytes.
            for (int i = 0; i < m_scanDevices.Count; i++)
            {
                m_scanDevices[i].GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            }
        }

        /// <summary>
        /// One scan result entry: event type, peer address, signal byte and a data block, in that
        /// order on the wire.
        /// </summary>
        public class BelmeRixScanProgressInfo : BelmeRixProtocolCmdBase
        {
       	    /// <summary>
       	    /// Read first in each entry; the order of these four fields is the order Create reads
       	    /// and GetBytes writes.
       	    /// </summary>
       	    private BelmeRixByte m_advEventType;
            private BelmeRixBdAddr m_peerBDAddr;
            private BelmeRixByte m_rssi;
            private BelmeRixData<byte> m_eventData;

            /// <summary>
            /// Keeps all four references as given; GetBytes calls each without a null check.
            /// </summary>
            public BelmeRixScanProgressInfo(BelmeRixByte advEventType, BelmeRixBdAddr peerBDAddr, BelmeRixByte rssi, BelmeRixData<byte> eventData)
            {
                m_advEventType = advEventType;
                m_peerBDAddr = peerBDAddr;
                m_rssi = rssi;
                m_eventData = eventData;
            }

            private BelmeRixScanProgressInfo()
            {
            }

            public BelmeRixByte AdvEventType
            {
                get
                {
                    return m_advEventType;
                }
            }
            
            public BelmeRixBdAddr PeerBDAddr
            {
                get
                {
                    return m_peerBDAddr;
                }
            }

            public BelmeRixByte Rssi
            {
                get
                {
                    return m_rssi;
                }
            }

            public BelmeRixData<byte> EventData
            {
                get
                {
                    return m_eventData;
                }
            }

            /// <summary>
            /// Reads the three fixed fields, then the data block, each from where the last one
            /// stopped. Any failed field makes obj null and the result false, which also ends the
            /// enclosing loop.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixScanProgressInfo obj)
            {
                bool success = false;
                obj = null;
                try
                {
                    obj = new BelmeRixScanProgressInfo();
                    // The type byte comes first, so a shift in this order would misread every
                    // later field of the entry and of the entries that follow.
                    success = BelmeRixByte.Create(data, ref index, out obj.m_advEventType);
                    if (!success) return success;
                    // The address follows the type byte directly; a failed read returns at once,
                    // and the finally block clears obj.
                    success = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                    if (!success) return success;
                    // The signal byte comes after the address and before the data block.
                    success = BelmeRixByte.Create(data, ref index, out obj.m_rssi);
                    if (!success) return success;
                    // The event data block comes last. Its length is decided by how BelmeRixData
                    // parses it, so it has to stay after the fixed-size fields.
                    success = BelmeRixData<byte>.Create(data, ref index, out obj.m_eventData);
                    
                    // A failed data block read, for example at the end of the payload, returns
                    // false; the enclosing loop treats this as the last entry.
                    if (!success) return success;
                    success = true;
                }
                catch (Exception)
                {
                    success = false;
                }
                finally
                {
                    if (!success) obj = null;
                }
                return success;
            }

            /// <summary>
            /// Writes the four fields in exactly the order Create reads them; reordering either
            /// side breaks the round trip.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                int bytesArrayIndex = 0;
                bytes = new byte[0];
                byte[] pBytes;

                m_advEventType.GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

                m_peerBDAddr.GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

                m_rssi.GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

                // The data block goes last, as in Create, so whatever framing its own GetBytes
                // emits is what Create will later consume.
                m_eventData.GetBytes(out pBytes);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            }
        };
    };

    /// <summary>
    /// "EVT_GET_ADVERTISEMENT_DATA_RESPONSE" Command, ID "None"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    public class BelmeRixEvtGetAdvertisementDataRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The first field of this response; read and written before the data block.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Parsed by BelmeRixData, so the number of bytes it takes from the array is decided there,
        /// not here.
        /// </summary>
        private BelmeRixData<byte> m_advertisementData;
        
        /// <summary>
        /// Stores both values as given; GetBytes calls GetBytes on each, so neither may be null.
        /// </summary>
        public BelmeRixEvtGetAdvertisementDataRsp(BelmeRixWord commandOpCode, BelmeRixData<byte> advertisementData)
            :base("EVT_GET_ADVERTISEMENT_DATA_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_advertisementData = advertisementData;
        }

        private BelmeRixEvtGetAdvertisementDataRsp()
            :base("EVT_GET_ADVERTISEMENT_DATA_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }
        
        public BelmeRixData<byte> AdvertisementData
        {
            get
            {
                return m_advertisementData;
            }
        }

        /// <summary>
        /// Reads the opcode and then one data block. Unlike the list events, the result is false if
        /// the data block fails to read, and obj is cleared in that case.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetAdvertisementDataRsp obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetAdvertisementDataRsp();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                // Runs only after the opcode read succeeded, so the block starts right after the
                // opcode.
                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_advertisementData);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }


        /// <summary>
        /// Concatenates the opcode bytes and the data block bytes in the same order Create reads
        /// them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_advertisementData.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };


    /// <summary>
    /// "EVT_GET_SCAN_RESPONSE_DATA_RESPONSE" Command, ID "None"
    /// </summary>
    public class BelmeRixEvtGetScanResponseDataRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Read before the data block and written before it.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Its length on the wire is governed by BelmeRixData's own parsing and writing.
        /// </summary>
        private BelmeRixData<byte> m_scanResponseData;

        /// <summary>
        /// Keeps both references unchanged; a null argument would only surface when GetBytes runs.
        /// </summary>
        public BelmeRixEvtGetScanResponseDataRsp(BelmeRixWord commandOpCode, BelmeRixData<byte> scanResponseData)
            : base("EVT_GET_SCAN_RESPONSE_DATA_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_scanResponseData = scanResponseData;
        }

        private BelmeRixEvtGetScanResponseDataRsp()
            : base("EVT_GET_SCAN_RESPONSE_DATA_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public BelmeRixData<byte> ScanResponseData
        {
            get
            {
                return m_scanResponseData;
            }
        }

        /// <summary>
        /// Two sequential reads, opcode then data block; either failing, or any exception, gives
        /// false with obj null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetScanResponseDataRsp obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetScanResponseDataRsp();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                // Continues from the index the opcode read left, so the two fields are contiguous.
                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_scanResponseData);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Output layout matches Create: the opcode bytes immediately followed by the data block
        /// bytes.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_scanResponseData.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };

    /// <summary>
    /// "EVT_PASSKEY_ENTRY_REQUEST" Command, ID "068D"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("068D")]
    public class BelmeRixEvtPasskeyEntryRequest : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The first field on the wire; the connection handle follows it.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// The second field; Create reads it only after the opcode read succeeded.
        /// </summary>
        private BelmeRixWord m_connectionHandle;

        public BelmeRixEvtPasskeyEntryRequest(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle)
            : base("EVT_PASSKEY_ENTRY_REQUEST", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
        }

        private BelmeRixEvtPasskeyEntryRequest()
            : base("EVT_PASSKEY_ENTRY_REQUEST", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        /// <summary>
        /// Reads two consecutive values, opcode then handle; if the second read fails, the whole
        /// result is false and obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtPasskeyEntryRequest obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtPasskeyEntryRequest();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Writes opcode then handle, the same order as Create, so the bytes parse back into equal
        /// fields.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };

    /// <summary>
    /// "EVT_PASSKEY_DISPLAY_REQUEST" Command, ID "068E"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("068E")]
    public class BelmeRixEvtPasskeyDisplayRequest : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Read first; the handle and the display value follow in that order.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// A Dword-typed field read last, after the two Word fields.
        /// </summary>
        private BelmeRixDword m_displayData;

        /// <summary>
        /// Stores all three references as given; GetBytes needs each to be non-null.
        /// </summary>
        public BelmeRixEvtPasskeyDisplayRequest(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixDword displayData)
            : base("EVT_PASSKEY_DISPLAY_REQUEST", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_displayData = displayData;
        }

        private BelmeRixEvtPasskeyDisplayRequest()
            : base("EVT_PASSKEY_DISPLAY_REQUEST", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        public BelmeRixDword DisplayData
        {
            get
            {
                return m_displayData;
            }
        }

        /// <summary>
        /// Reads opcode, handle and display value in sequence. The first failure stops the parse,
        /// returns false and nulls obj, and the index is left wherever the failed read put it.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtPasskeyDisplayRequest obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtPasskeyDisplayRequest();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                // Read only when both Word fields succeeded, so it always starts right after the
                // handle.
                success = BelmeRixDword.Create(data, ref index, out obj.m_displayData);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Appends the three fields in read order; the output length is the sum of the three
        /// pieces.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_displayData.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };

    /// <summary>
    /// "EVT_ESTABLISH_CONNECTION_RESPONSE" Command, ID "068F"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("068F")]
    public class BelmeRixEvtEstablishConnectionRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The first field, followed by the connection handle.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;

        public BelmeRixEvtEstablishConnectionRsp(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle)
            : base("EVT_ESTABLISH_CONNECTION_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
        }

        private BelmeRixEvtEstablishConnectionRsp()
            : base("EVT_ESTABLISH_CONNECTION_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        /// <summary>
        /// Same two-field layout as the passkey entry request: opcode then handle. Either read
        /// failing gives false and a null obj.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtEstablishConnectionRsp obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtEstablishConnectionRsp();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;

        }

        /// <summary>
        /// Writes opcode then handle, mirroring Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };

    /// <summary>
    /// "EVT_CONNECTION_TERMINATED_NOTIFICATION" Command, ID "0690"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("0690")]
    public class BelmeRixEvtConnectionTerminatedNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Unlike most events here, this payload has no opcode field; the handle is the first value
        /// read.
        /// </summary>
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Read right after the handle and written right after it.
        /// </summary>
        private BelmeRixByte m_reason;

        /// <summary>
        /// Keeps both references as given; GetBytes calls each without a null check.
        /// </summary>
        public BelmeRixEvtConnectionTerminatedNotification(BelmeRixWord connectionHandle, BelmeRixByte reason)
            : base("EVT_CONNECTION_TERMINATED_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_reason = reason;
        }

        private BelmeRixEvtConnectionTerminatedNotification()
            : base("EVT_CONNECTION_TERMINATED_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        /// <summary>
        /// The HCI reason of the disconnection.
        /// </summary>
        public BelmeRixByte Reason
        {
            get { return m_reason; }
        }

        /// <summary>
        /// Reads the connection handle, then the reason.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtConnectionTerminatedNotification obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtConnectionTerminatedNotification();
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                success = BelmeRixByte.Create(data, ref index, out obj.m_reason);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Writes the connection handle and the reason, matching Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_reason.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };

    /// <summary>
    /// "EVT_SCAN_STOPPED_NOTIFICATION" Command, ID "0691"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("0691")]
    public class BelmeRixEvtScanStoppedNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Public and without parameters because the event carries no fields to fill.
        /// </summary>
        public BelmeRixEvtScanStoppedNotification()
            : base("EVT_SCAN_STOPPED_NOTIFICATION", "GAP")
        {
        }

        /// <summary>
        /// Consumes nothing: data and index are never touched, so the caller's index stays where it
        /// was. The result is true unless the constructor throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtScanStoppedNotification obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtScanStoppedNotification();
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }
    };

    /// <summary>
    /// "EVT_PAIRING_REQUEST_RECEIVED_NOTIFICATION" Command, ID "0692"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
    [BelmeRixDongleCmd("0692", "1.0", "1.0")]
    public class BelmeRixEvtPairingRequestReceivedNotification_V1_0 : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The first of five fields, read in the declared order of these members.
        /// </summary>
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_securityLevel;
        private BelmeRixByte m_bonding;
        private BelmeRixByte m_encryptionKeySize;
        private BelmeRixByte m_authenticationResponse;

        /// <summary>
        /// Stores all five references as given; GetBytes writes each, so none may be null.
        /// </summary>
        public BelmeRixEvtPairingRequestReceivedNotification_V1_0(BelmeRixWord connectionHandle, BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte authenticationResponse)
            : base("EVT_PAIRING_REQUEST_RECEIVED_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
        }

        /// <summary>
        /// Public here, unlike the private parameterless constructors of the other events, so
        /// callers can also create an empty instance. Its fields stay unset until Create fills
        /// them.
        /// </summary>
        public BelmeRixEvtPairingRequestReceivedNotification_V1_0()
            : base("EVT_PAIRING_REQUEST_RECEIVED_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        public BelmeRixByte SecurityLevel
        {
            get
            {
                return m_securityLevel;
            }
        }

        public BelmeRixByte Bonding
        {
            get
            {
                return m_bonding;
            }
        }

        public BelmeRixByte EncryptionKeySize
        {
            get
            {
                return m_encryptionKeySize;
            }
        }

        public BelmeRixByte AuthenticationResponse
        {
            get
            {
                return m_authenticationResponse;
            }
        }

        /// <summary>
        /// Reads one Word field and then four Byte fields in sequence. The first failed read ends
        /// the parse with false and a null obj, and later fields are not attempted.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtPairingRequestReceivedNotification_V1_0 obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtPairingRequestReceivedNotification_V1_0();
                // There is no opcode in this payload; the handle is the first value read.
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                success = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel);
                if (!success) return success;
                success = BelmeRixByte.Create(data, ref index, out obj.m_bonding);
                if (!success) return success;
                success = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize);
                if (!success) return success;
                // The last field; only after it is read is the result set to true.
                success = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Writes the five fields in the same order Create reads them, with no framing between
        /// them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;


            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_securityLevel.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_bonding.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_encryptionKeySize.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_authenticationResponse.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);

        }
    };

    /// <summary>
    /// "EVT_AUTHENTICATION_ERROR_NOTIFICATION" Command, ID "0693"
    /// Direction: "Bootloader --> SDK HOST" Command, "End Point" 
    /// </summary>
	[BelmeRixDongleCmd("0693")]
    public class BelmeRixEvtAuthenticationErrorNotificaion : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Read first, ahead of the handle and the status byte.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// The final field, read after the two Word fields.
        /// </summary>
        private BelmeRixByte m_status;

        /// <summary>
        /// Keeps all three references unchanged; GetBytes needs each of them to be non-null.
        /// </summary>
        public BelmeRixEvtAuthenticationErrorNotificaion(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixByte status)
            : base("EVT_AUTHENTICATION_ERROR_NOTIFICATION", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_status = status;
        }

        private BelmeRixEvtAuthenticationErrorNotificaion()
            : base("EVT_AUTHENTICATION_ERROR_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        public BelmeRixByte Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// Reads opcode, handle and status byte in order. Any failure or exception returns false,
        /// and the finally block nulls obj.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtAuthenticationErrorNotificaion obj)
        {
            bool success = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtAuthenticationErrorNotificaion();
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;
                // Reached only if both Word reads succeeded, so it reads the byte right after the
                // handle.
                success = BelmeRixByte.Create(data, ref index, out obj.m_status);
                if (!success) return success;
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success) obj = null;
            }
            return success;
        }

        /// <summary>
        /// Appends opcode, handle and status in Create's order; reordering here would break parsing
        /// of the bytes written.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesArrayIndex = 0;
            bytes = new byte[0];
            byte[] pBytes;

            m_commandOpCode.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_connectionHandle.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
            m_status.GetBytes(out pBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(pBytes, 0, ref bytes, ref bytesArrayIndex, pBytes.Length);
        }
    };
};
