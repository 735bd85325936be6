/*
 * Builds and parses the payload of a GATT primary-service-by-UUID discovery command: a connection
 * handle word followed by a service UUID. GetBytes appends the handle and then the UUID. The
 * static Create reads them in the same order from a byte buffer, advancing the caller's index, and
 * fills an instance built with the private constructor. Keeping the two orders identical is what
 * lets a payload written by GetBytes be parsed back by Create.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmd("FE01")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdDiscoverPrimaryServicesByUUID : BelmeRixProtocolCmdBase {
        #region attributes
        private BelmeRixWord m_connectionHandle;
        private BelmeRixUUID m_primaryServiceUUID;
        #endregion


        /// <summary>
        /// With the base values, FullName reads "GATT.CMD_DISCOVER_PRIMARY_SERVICES_BY_UUID".
        /// </summary>
        public BelmeRixCmdDiscoverPrimaryServicesByUUID(BelmeRixWord connectionHandle, BelmeRixUUID primaryServiceUUID)
            : base("CMD_DISCOVER_PRIMARY_SERVICES_BY_UUID", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_primaryServiceUUID = primaryServiceUUID;
        }

        private BelmeRixCmdDiscoverPrimaryServicesByUUID()
            : base("CMD_DISCOVER_PRIMARY_SERVICES_BY_UUID", "GATT")
        {
        }

        public BelmeRixWord ConnectionHandle {
            get {
                return m_connectionHandle;
            }
        }

        public BelmeRixUUID PrimaryServiceUUID {
            get {
                return m_primaryServiceUUID;
            }
        }

        #region static methods
        /// <summary>
        /// Reads the handle and then the UUID from index, leaving index after the UUID on success.
        /// It returns false with obj null if either read fails or throws. A successful handle read
        /// is not rolled back when the UUID read fails.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdDiscoverPrimaryServicesByUUID obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdDiscoverPrimaryServicesByUUID();
                status = BelmeRixWord.Create (data,ref index,out obj.m_connectionHandle);
                if (status == false)
                    return status;
                // The UUID is read straight after the handle, so its width is decided by
                // BelmeRixUUID.Create and not fixed here.
                status = BelmeRixUUID.Create (data,ref index,out obj.m_primaryServiceUUID);
                if (status == false)
                    return status;
                status = true;
            } catch (Exception e1) {
                status = false;
            } finally {
                // The early returns leave status false, so this block nulls obj on every
                // unsuccessful path.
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
            bytes = new byte[0];
            m_connectionHandle.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
            // The UUID is appended after the handle, so it starts at an offset equal to the
            // handle's encoded length.
            m_primaryServiceUUID.GetBytes(out subBytes);
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }
}
