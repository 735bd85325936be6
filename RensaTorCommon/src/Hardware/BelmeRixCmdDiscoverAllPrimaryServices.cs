/*
 * Builds and parses the payload of a GATT primary-service discovery command whose only field is
 * the connection handle. GetBytes writes that one word. The static Create reads it from a byte
 * buffer at the caller's index and fills an instance made with the private constructor.
 */
using System;
using System.Text;

using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware {
    [BelmeRixDongleCmd("FE00")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdDiscoverAllPrimaryServices : BelmeRixProtocolCmdBase {
        private BelmeRixWord m_connectionHandle;


        /// <summary>
        /// With the base name and category, FullName reads
        /// "GATT.CMD_DISCOVER_ALL_PRIMARY_SERVICES".
        /// </summary>
        public BelmeRixCmdDiscoverAllPrimaryServices (BelmeRixWord connectionHandle)
            : base("CMD_DISCOVER_ALL_PRIMARY_SERVICES", "GATT") {
            m_connectionHandle = connectionHandle;
        }

        private BelmeRixCmdDiscoverAllPrimaryServices()
            : base("CMD_DISCOVER_ALL_PRIMARY_SERVICES", "GATT")
        {
        }

        public BelmeRixWord ConnectionHandle {
            get {
                return m_connectionHandle;
            }
        }
        #region static methods
        /// <summary>
        /// Reads one word at index and leaves index just after it. It returns false with obj null
        /// if the read fails or throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdDiscoverAllPrimaryServices obj) {
            bool status = false;
            obj = null;
            try {
                obj = new BelmeRixCmdDiscoverAllPrimaryServices();
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (status == false)
                    return status;
                status = true;
            }
            catch (Exception e1) {
                status = false;
            } finally {
                // A failed read returns early with status false, and this block then drops the
                // half-built object.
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
            // The payload is only the connection handle, so its length is whatever BelmeRixWord
            // writes.
            ArrayResizeAndCopy(subBytes, 0, ref bytes, ref index, subBytes.Length);
        }
        #endregion
    }


}
