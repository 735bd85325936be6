/*
 * Builds and parses the payload of a GATT characteristic-discovery command made of three words: a
 * connection handle, a start handle and an end handle. GetBytes concatenates the three words in
 * that order for sending. The static Create reads them back in the same order from a byte buffer,
 * advancing the caller's index, and fills the fields of an instance made with the private
 * constructor. The write order and the read order must stay identical for a round trip to
 * reproduce the same values.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    [BelmeRixDongleCmd("FE03")]
    public class BelmeRixCmdDiscoverAllCharacteristics : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_startHandle;
        private BelmeRixWord m_endHandle;


        public BelmeRixCmdDiscoverAllCharacteristics(BelmeRixWord connectionHandle, BelmeRixWord startHandle, BelmeRixWord endHandle)
            : base("CMD_DISCOVER_ALL_CHARACTERISTICS", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_startHandle = startHandle;
            m_endHandle = endHandle;
        }

        /// <summary>
        /// The private constructor exists so that Create can pass the private fields straight to
        /// BelmeRixWord.Create as out arguments.
        /// </summary>
        private BelmeRixCmdDiscoverAllCharacteristics()
            : base("CMD_DISCOVER_ALL_CHARACTERISTICS", "GATT") {
        }

        public BelmeRixWord ConnectionHandle {
            get {
                return m_connectionHandle;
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
        /// Consumes the connection handle, then the start handle, then the end handle, each
        /// BelmeRixWord.Create moving index forward. On a failed read or an exception it returns
        /// false with obj null. The index is not restored to its starting value.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdDiscoverAllCharacteristics obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdDiscoverAllCharacteristics();
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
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
                // The early returns leave status false, so this finally block is where obj is
                // cleared on a partial parse.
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
            // Each append resizes the array to its old length plus the piece, so the final length
            // is the sum of the three word encodings.
            bytes = new byte[0];
            m_connectionHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_startHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            m_endHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }
}
