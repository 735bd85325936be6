/*
 * Builds and parses the payload of a GATT long characteristic-value read command: a connection
 * handle word, an attribute handle word and an offset word. GetBytes appends the three words in
 * that order. The static Create reads them back in the same order from a byte buffer, moving the
 * caller's index, and fills an instance built with the private constructor. The read order and the
 * write order must match or the offset and handles swap places in a round trip.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmd("FE08")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReadLongCharacteristicValue : BelmeRixProtocolCmdBase {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixWord m_offset;


        /// <summary>
        /// The command name given to the base ends in VALUES, so FullName reads
        /// "GATT.CMD_READ_LONG_CHARACTERISTIC_VALUES" even though the class name is singular.
        /// </summary>
        public BelmeRixCmdReadLongCharacteristicValue(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixWord offset)
            : base("CMD_READ_LONG_CHARACTERISTIC_VALUES", "GATT") {
            m_connectionHandle = connectionHandle;
            m_attributeHandle = attributeHandle;
            m_offset = offset;
        }

        private BelmeRixCmdReadLongCharacteristicValue()
            : base("CMD_READ_LONG_CHARACTERISTIC_VALUES", "GATT") {
        }

        public BelmeRixWord ConnectionHandle {
            get {
                return m_connectionHandle;
            }
        }

        public BelmeRixWord AttributeHandle {
            get {
                return m_attributeHandle;
            }
        }

        public BelmeRixWord Offset {
            get {
                return m_offset;
            }
        }
        #region static methods
        /// <summary>
        /// Reads the connection handle, the attribute handle and the offset from index, leaving
        /// index after the offset on success. It returns false with obj null if any read fails or
        /// throws, and words already read stay consumed.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadLongCharacteristicValue obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdReadLongCharacteristicValue();
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (status == false)
                    return status;
                status = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                if (status == false)
                    return status;
                status = BelmeRixWord.Create(data, ref index, out obj.m_offset);
                if (status == false)
                    return status;
                status = true;
            }
            catch (Exception e1) {
                status = false;
            } finally {
                // The early returns leave status false, so this block discards the partly filled
                // object.
                if (status == false) {
                    obj = null;
                }
            }
            return status;
        }
        #endregion

        #region public methods
        public override void GetBytes(out byte[] bytes) {
            int index = 0;
            byte[] subBytes = null;
            // The offset word is appended last, after both handles, matching the order Create
            // reads.
            bytes = new byte[0];
            m_connectionHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_attributeHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_offset.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }
}
