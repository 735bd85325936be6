/*
 * Builds and parses the payload of a GATT characteristic-value read command: a connection handle
 * word followed by an attribute handle word. GetBytes appends the two words in that order. The
 * static Create reads them back in the same order from a byte buffer, advancing the caller's
 * index, and fills an instance made with the private constructor.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmd("FE06")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReadCharacteristicValue : BelmeRixProtocolCmdBase {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;


        /// <summary>
        /// FullName for this command reads "GATT.CMD_READ_CHARACTERISTIC_VALUE".
        /// </summary>
        public BelmeRixCmdReadCharacteristicValue(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle)
            : base("CMD_READ_CHARACTERISTIC_VALUE", "GATT") {
            m_connectionHandle = connectionHandle;
            m_attributeHandle = attributeHandle;
        }

        private BelmeRixCmdReadCharacteristicValue()
            : base("CMD_READ_CHARACTERISTIC_VALUE", "GATT") {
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
        #region static methods
        /// <summary>
        /// Reads two words starting at index and leaves index just past the attribute handle. It
        /// returns false with obj null if either read fails or an exception is thrown, without
        /// rewinding index.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadCharacteristicValue obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdReadCharacteristicValue();
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (status == false)
                    return status;
                status = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                if (status == false)
                    return status;
                status = true;
            }
            catch (Exception e1) {
                status = false;
            } finally {
                // The early returns leave status false, so obj is cleared here even when no
                // exception occurred.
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
            // The attribute handle is appended at an offset equal to the connection handle's
            // encoded length.
            bytes = new byte[0];
            m_connectionHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_attributeHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }
}
