/*
 * Builds and parses the payload of a GATT included-service search command made of three words: a
 * connection handle, a start handle and an end handle. GetBytes appends them in that order through
 * ArrayResizeAndCopy. The static Create reads them in the same order from a byte buffer, moving
 * the caller's index forward, and fills an instance made with the private constructor. The field
 * order in GetBytes and Create must match for a payload to round-trip.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    [BelmeRixDongleCmd("FE02")]
    public class BelmeRixCmdFindIncludedServices : BelmeRixProtocolCmdBase {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_startHandle;
        private BelmeRixWord m_endHandle;


        /// <summary>
        /// FullName for this command reads "GATT.CMD_FIND_INCLUDED_SERVICES".
        /// </summary>
        public BelmeRixCmdFindIncludedServices(BelmeRixWord connectionHandle, BelmeRixWord startHandle, BelmeRixWord endHandle)
            : base("CMD_FIND_INCLUDED_SERVICES", "GATT") {
            m_connectionHandle = connectionHandle;
            m_startHandle = startHandle;
            m_endHandle = endHandle;
        }

        private BelmeRixCmdFindIncludedServices()
            : base("CMD_FIND_INCLUDED_SERVICES", "GATT") {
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
        /// Reads the connection, start and end handle words from index, leaving index after the
        /// last one on success. It returns false with obj null if any read fails or throws, and
        /// index is not reset to where it began.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdFindIncludedServices obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdFindIncludedServices();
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
                // This finally runs after the early returns too, which is how a partly filled
                // object is discarded.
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
            // Growing from an empty array, the payload length is the sum of the three word
            // encodings.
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
