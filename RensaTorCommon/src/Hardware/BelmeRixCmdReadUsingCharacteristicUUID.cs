/*
 * Builds and parses the payload of a GATT read-by-characteristic-UUID command: a connection handle
 * word, a UUID, and then a start and an end handle word. GetBytes appends the four parts in that
 * order with ArrayResizeAndCopy. The static Create reads them back in the same order, moving the
 * caller's index past each part, and fills an instance made with the private constructor. The UUID
 * sits between the connection handle and the range, so the offsets of both range handles depend on
 * the UUID encoding's length when writing and when reading.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    [BelmeRixDongleCmd("FE07")]
    public class BelmeRixCmdReadUsingCharacteristicUUID : BelmeRixProtocolCmdBase {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixUUID m_characteristicUUID;
        private BelmeRixWord m_startHandle;
        private BelmeRixWord m_endHandle;


        /// <summary>
        /// The parameters are listed in wire order: connection handle, UUID, start handle, end
        /// handle.
        /// </summary>
        public BelmeRixCmdReadUsingCharacteristicUUID(BelmeRixWord connectionHandle, BelmeRixUUID characteristicUUID, BelmeRixWord startHandle, BelmeRixWord endHandle)
            : base("CMD_READ_USING_CHARACTERISTIC_UUID", "GATT") {
            m_connectionHandle = connectionHandle;
            m_characteristicUUID = characteristicUUID;
            m_startHandle = startHandle;
            m_endHandle = endHandle;
        }

        private BelmeRixCmdReadUsingCharacteristicUUID()
            : base("CMD_READ_USING_CHARACTERISTIC_UUID", "GATT") {
        }

        public BelmeRixWord ConnectionHandle {
            get {
                return m_connectionHandle;
            }
        }

        public BelmeRixUUID CharacteristicUUID {
            get {
                return m_characteristicUUID;
            }
        }

        public BelmeRixWord StartHandle {
            get {
                return m_startHandle;
            }
        }

        public BelmeRixWord EndHandle {
            get {
                return m_endHandle;
            }
        }
        #region static methods
        /// <summary>
        /// Reads four parts starting at index, and on success leaves index just past the end
        /// handle. If any read fails or throws, it returns false with obj null, and index stays
        /// wherever the last read left it.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadUsingCharacteristicUUID obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdReadUsingCharacteristicUUID();
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (status == false)
                    return status;
                // The UUID sits between the connection handle and the range, so the handles after
                // it depend on BelmeRixUUID.Create consuming exactly its bytes.
                status = BelmeRixUUID.Create(data, ref index, out obj.m_characteristicUUID);
                if (status == false)
                    return status;
                status = BelmeRixWord.Create(data, ref index, out obj.m_startHandle);
                if (status == false)
                    return status;
                status = BelmeRixWord.Create(data, ref index, out obj.m_endHandle);
                if (status == false)
                    return status;
                status = true;
            }
            catch (Exception e1) {
                status = false;
            } finally {
                // Each early return leaves status false, so this finally block is what clears obj
                // after a partial parse.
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
            // The array starts empty and grows by each part's length. If a word took two bytes,
            // the start handle would begin at 2 plus the UUID's length, with the end handle two
            // bytes later.
            bytes = new byte[0];
            m_connectionHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_characteristicUUID.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_startHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_endHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }
}
