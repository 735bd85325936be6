/*
 * Holds the response that carries a command op code followed by the entries of a resolving list,
 * and turns it into bytes and back. Create reads the op code, then has the nested item type parse
 * entries one after another until the buffer ends or an entry fails. GetBytes writes the op code
 * and then each entry in list order. Each entry is itself read and written field by field, in this
 * order: peer IRK data, local IRK data and the peer identity address.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Resolving List command.
    /// 
    /// Value : 0x06A0
    /// </summary>
    [BelmeRixDongleCmd("06A0")]
    public class BelmeRixEvtGetResolvingListRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Holds the list the public constructor was given, while Create always builds a new one.
        /// Items returns this same list typed as IEnumerable.
        /// </summary>
        private List<BelmeRixResolvingListItemInfo> m_items;

        public BelmeRixEvtGetResolvingListRsp(BelmeRixWord commandOpCode, List<BelmeRixResolvingListItemInfo> items)
            : base("EVT_GET_RESOLVING_LIST_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_items = items;
        }

        /// <summary>
        /// Only Create uses this constructor. It leaves the op code and the list unset until Create
        /// fills them.
        /// </summary>
        private BelmeRixEvtGetResolvingListRsp()
            : base("EVT_GET_RESOLVING_LIST_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public IEnumerable<BelmeRixResolvingListItemInfo> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetResolvingListRsp obj)
        {
            bool result = false;
            obj = null;
            // A return inside the try still runs the finally, which nulls obj whenever result is
            // false, as when the op code cannot be read.
            try
            {
                obj = new BelmeRixEvtGetResolvingListRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // The records run to the end of the data; there is no count.
                BelmeRixResolvingListItemInfo item = null;
                // An empty list is a valid result. If the op code is the last thing in data, the
                // loop never runs, and Create returns true with no items.
                obj.m_items = new List<BelmeRixResolvingListItemInfo>();
                // The index check runs first, so the item parser is not called at the end of the
                // buffer. The loop stops at the first entry that fails, and the response still
                // succeeds with the entries read before it. Index is not put back, so it keeps any
                // advance the failed entry made. For example, with two whole entries after the op
                // code and nothing else, both are added, index reaches data.Length and the loop
                // ends.
                while (index < data.Length && BelmeRixResolvingListItemInfo.Create(data, ref index, out item))
                {
                    obj.m_items.Add(item);
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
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
            // Writes the entries with no count in front of them, matching Create, which finds the
            // end of the list only from the end of the data.
            foreach (BelmeRixResolvingListItemInfo item in m_items)
            {
                item.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }

        /// <summary>
        /// One entry of the resolving list.
        /// </summary>
        public class BelmeRixResolvingListItemInfo : BelmeRixProtocolCmdBase
        {
            private BelmeRixData<byte> m_peerIrk;
            private BelmeRixData<byte> m_localIrk;
            private BelmeRixBdAddr m_peerIdAddr;

            public BelmeRixResolvingListItemInfo(BelmeRixData<byte> peerIrk, BelmeRixData<byte> localIrk, BelmeRixBdAddr peerIdAddr)
            {
                m_peerIrk = peerIrk;
                m_localIrk = localIrk;
                m_peerIdAddr = peerIdAddr;
            }

            /// <summary>
            /// Used only by Create. Unlike the outer response, it passes no name or group to the
            /// base type.
            /// </summary>
            private BelmeRixResolvingListItemInfo()
            {
            }

            public BelmeRixData<byte> PeerIrk
            {
                get { return m_peerIrk; }
            }

            public BelmeRixData<byte> LocalIrk
            {
                get { return m_localIrk; }
            }

            public BelmeRixBdAddr PeerIdAddr
            {
                get { return m_peerIdAddr; }
            }

            /// <summary>
            /// Reads the fields in order from data at index; on failure obj is null.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixResolvingListItemInfo obj)
            {
                bool result = false;
                obj = null;
                try
                {
                    obj = new BelmeRixResolvingListItemInfo();
                    // Both IRK fields are read by the same BelmeRixData<byte> parser, so that type
                    // alone decides how each one is laid out. The peer identity address comes
                    // after them.
                    result = BelmeRixData<byte>.Create(data, ref index, out obj.m_peerIrk);
                    if (!result) return result;
                    result = BelmeRixData<byte>.Create(data, ref index, out obj.m_localIrk);
                    if (!result) return result;
                    result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerIdAddr);
                    if (!result) return result;
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    if (!result)
                    {
                        obj = null;
                    }
                }
                return result;
            }

            /// <summary>
            /// Writes peer IRK, local IRK, then the peer identity address, the order Create reads
            /// them in.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                int index = 0;
                bytes = new byte[0];
                byte[] temp = null;
                m_peerIrk.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
                m_localIrk.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
                m_peerIdAddr.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }
    }
}
