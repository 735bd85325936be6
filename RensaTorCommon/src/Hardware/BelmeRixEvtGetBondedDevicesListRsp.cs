/*
 * Reads and writes the response listing bonded devices: a command opcode word followed by zero or
 * more device records, each a peer device address and a one-byte handle. Create reads the opcode,
 * then calls the nested record parser until the index reaches the end of data or a record fails to
 * parse. The number of records therefore comes from the data length, not from a count field.
 * GetBytes writes the opcode and then every record in list order, the same order Create reads
 * them.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Bonded Devices List command (protocol 1.2 layout).
    /// 
    /// Value : 0x0695
    /// </summary>
    [BelmeRixDongleCmd("0695", "1.2", null)]
    public class BelmeRixEvtGetBondedDevicesListRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Create always sets this to a new list, which is empty when nothing follows the opcode.
        /// The public constructor keeps the caller's list as given, and GetBytes enumerates it, so
        /// it must not be null when serializing.
        /// </summary>
        private List<BelmeRixBondedDeviceInfo> m_bondedDevicesList;

        public BelmeRixEvtGetBondedDevicesListRsp(BelmeRixWord commandOpCode, List<BelmeRixBondedDeviceInfo> bondedDevicesList)
            : base("EVT_GET_BONDED_DEVICES_LIST_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_bondedDevicesList = bondedDevicesList;
        }

        private BelmeRixEvtGetBondedDevicesListRsp()
            : base("EVT_GET_BONDED_DEVICES_LIST_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public IEnumerable<BelmeRixBondedDeviceInfo> BondedDevicesList
        {
            get { return m_bondedDevicesList; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetBondedDevicesListRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetBondedDevicesListRsp();
                // If the opcode cannot be read the method returns false at once; the finally block
                // still runs and sets obj to null.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // The records run to the end of the data; there is no count.
                BelmeRixBondedDeviceInfo item = null;
                obj.m_bondedDevicesList = new List<BelmeRixBondedDeviceInfo>();
                // The length check stops the loop when no bytes remain. A record that fails to
                // parse ends the loop without failing the whole response, because the record
                // parser returns false instead of throwing. For example, if two records parse and
                // the third is cut short, the list holds two and Create returns true.
                while (index < data.Length && BelmeRixBondedDeviceInfo.Create(data, ref index, out item))
                {
                    obj.m_bondedDevicesList.Add(item);
                }
                // Success here does not depend on how many records were read, so an opcode with
                // nothing after it gives an empty list.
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
            // The output starts empty, and each field's bytes are appended at index, which the
            // helper advances.
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            // Records go out back to back with no count in front, which is the layout Create
            // expects.
            foreach (BelmeRixBondedDeviceInfo item in m_bondedDevicesList)
            {
                item.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }

        /// <summary>
        /// One bonded device.
        /// </summary>
        public class BelmeRixBondedDeviceInfo : BelmeRixProtocolCmdBase
        {
            /// <summary>
            /// One record is a peer address followed by a one-byte handle; Create and GetBytes both
            /// use this order.
            /// </summary>
            private BelmeRixBdAddr m_peerBDAddr;
            private BelmeRixByte m_deviceHandle;

            public BelmeRixBondedDeviceInfo(BelmeRixBdAddr peerBDAddr, BelmeRixByte deviceHandle)
            {
                m_peerBDAddr = peerBDAddr;
                m_deviceHandle = deviceHandle;
            }

            private BelmeRixBondedDeviceInfo()
            {
            }

            public BelmeRixBdAddr PeerBDAddr
            {
                get { return m_peerBDAddr; }
            }

            public BelmeRixByte DeviceHandle
            {
                get { return m_deviceHandle; }
            }

            /// <summary>
            /// Reads the fields in order from data at index; on failure obj is null.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixBondedDeviceInfo obj)
            {
                bool result = false;
                obj = null;
                try
                {
                    obj = new BelmeRixBondedDeviceInfo();
                    // The address is read before the handle; a failure at either step returns
                    // false, and the finally block leaves obj null.
                    result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                    if (!result) return result;
                    result = BelmeRixByte.Create(data, ref index, out obj.m_deviceHandle);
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

            public override void GetBytes(out byte[] bytes)
            {
                int index = 0;
                bytes = new byte[0];
                byte[] temp = null;
                m_peerBDAddr.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
                m_deviceHandle.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }
    }
}
