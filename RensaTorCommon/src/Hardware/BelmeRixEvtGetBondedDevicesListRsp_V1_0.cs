using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
#pragma warning disable 1591     // Disable missing xmlcomment warning

    /// <summary>
    /// Represents an event which is generated in response to GetBondedDevicesList command.
    /// </summary>
    [BelmeRixDongleCmd("0695", "1.0", "1.0")]
    public class BelmeRixEvtGetBondedDevicesListRsp_V1_0 : BelmeRixProtocolCmdBase
    {

        #region Private Data Members

        /// <summary>
        /// The GetBondedDevicesList command opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

        /// <summary>
        /// List of bonded device address list.
        /// </summary>
        private List<BelmeRixBondedDeviceInfo> m_bondedDevicesList;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the get bonded devices list command opcode.
        /// </summary>
        /// <value>
        /// The get bonded devices list command opcode.
        /// </value> 
        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        /// <summary>
        /// Gets the list of bonded device address list.
        /// </summary>
        /// <value>
        /// The bonded devices list.
        /// </value> 
        public IEnumerable<BelmeRixBondedDeviceInfo> BondedDevicesList
        {
            // Returns the stored list itself, so a caller who casts it back to List can change
            // this event's contents.
            get { return m_bondedDevicesList; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixEvtGetBondedDevicesListRsp_V1_0"/> class.
        /// 
        /// </summary>
        /// <param name="commandOpCode">The get bonded devices list command opcode.</param>
        /// <param name="bondedDevicesList">List of bonded device address list.</param>
        public BelmeRixEvtGetBondedDevicesListRsp_V1_0
                (
                    BelmeRixWord commandOpCode,
                    List<BelmeRixBondedDeviceInfo> bondedDevicesList
                ) : base("EVT_GET_BONDED_DEVICES_LIST_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            // The caller's list is kept, not copied, so later changes to it show up here and in
            // GetBytes.
            m_bondedDevicesList = bondedDevicesList;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetBondedDevicesListRsp_V1_0"/> class from being created.
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetBondedDevicesListRsp_V1_0"/> class from being created.
        /// </summary>
        public BelmeRixEvtGetBondedDevicesListRsp_V1_0()
            : base("EVT_GET_BONDED_DEVICES_LIST_RESPONSE", "GAP") { }

        #endregion

        #region Create from Data Stream
        /// <summary>
        /// Create a <see cref="BelmeRixEvtGetBondedDevicesListRsp_V1_0"/> object from the data stream.
        /// </summary>
        /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixEvtGetBondedDevicesListRsp_V1_0"/> object</param>
        /// <param name="index">Starting index in the byte stream</param>
        /// <param name="obj">Output parameter where the created object will be returned</param>
        /// <returns>True if successfuly created, else false</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetBondedDevicesListRsp_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetBondedDevicesListRsp_V1_0();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;

                // The stream has no device count, so entries are read one after another until a
                // read fails.
                BelmeRixBondedDeviceInfo tempBondedDeviceInfo = null;
                obj.m_bondedDevicesList = new List<BelmeRixBondedDeviceInfo>();

                do
                {
                    // Each entry is only a peer address, and a successful read advances index past
                    // it.
                    result = BelmeRixBondedDeviceInfo.Create(data, ref index, out tempBondedDeviceInfo);

                    if ((tempBondedDeviceInfo != null) && (result == true))
                    {
                        obj.m_bondedDevicesList.Add(tempBondedDeviceInfo);
                    }
                }
                while ((tempBondedDeviceInfo != null) && (result == true));

                // Any entries read so far are kept; a failed last read marks the end of the list,
                // not an error, so an incomplete trailing entry is silently dropped.
                result = true;
            }
            catch (Exception)
            {
                // Only an exception from the opcode read or from an entry read makes the whole
                // event fail.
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
        #endregion

        #region Overrides

        /// <summary>
        /// Gets the Byte stream for this command object.
        /// Byte stream for this object
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;

            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            // Entries are written back to back with no count in front, matching how Create reads
            // until the data runs out.
            for (int i = 0; i < m_bondedDevicesList.Count; ++i)
            {
                m_bondedDevicesList[i].GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
        }
        #endregion

        #region Bonded Device Info Implementation
        /// <summary>
        /// Infrastructure. Class for holding the bonded device info.
        /// </summary>
        public class BelmeRixBondedDeviceInfo : BelmeRixProtocolCmdBase
        {

            #region Private Data Members

            /// <summary>
            /// The peer BD addr.
            /// </summary>
            private BelmeRixBdAddr m_peerBDAddr;
            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the peer BD addr.
            /// </summary>
            /// <value>
            /// The peer BD addr.
            /// </value> 
            public BelmeRixBdAddr PeerBDAddr
            {
                get { return m_peerBDAddr; }
            }
            #endregion

            #region Constructors

            /// <summary>
            /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixBondedDeviceInfo"/> class.
            /// 
            /// </summary>
            /// <param name="peerBDAddr">The peer BD addr.</param>
            public BelmeRixBondedDeviceInfo
                (
                    BelmeRixBdAddr peerBDAddr
                )
            {
                m_peerBDAddr = peerBDAddr;
            }

            /// <summary>
            /// Prevents a default instance of the <see cref="BelmeRixBondedDeviceInfo"/> class from being created.
            /// 
            /// </summary>
            private BelmeRixBondedDeviceInfo() { }

            #endregion

            #region Create from Data Stream
            /// <summary>
            /// Create a <see cref="BelmeRixBondedDeviceInfo"/> object from the data stream.
            /// </summary>
            /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixBondedDeviceInfo"/> object</param>
            /// <param name="index">Starting index in the byte stream</param>
            /// <param name="obj">Output parameter where the created object will be returned</param>
            /// <returns>True if successfuly created, else false</returns>
            public static bool Create(byte[] data, ref int index, out BelmeRixBondedDeviceInfo obj)
            {
                bool result = false;
                obj = null;

                try
                {
                    // The private constructor lets Create fill the address through an out
                    // argument.
                    obj = new BelmeRixBondedDeviceInfo();

                    result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                    if (!result) return result;

                    // Reached only when the address was read in full.
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    // A failed read returns null, which the enclosing list reader takes as the end
                    // of the list.
                    if (!result)
                    {
                        obj = null;
                    }
                }

                return result;
            }
            #endregion

            #region Overrides

            /// <summary>
            /// Gets the Byte stream for this command object.
            /// Byte stream for this object
            /// </summary>
            /// <param name="bytes">The bytes.</param>
            public override void GetBytes(out byte[] bytes)
            {
                int index = 0;
                bytes = new byte[0];
                byte[] temp = null;

                m_peerBDAddr.GetBytes(out temp);
                ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            }
            #endregion
        }
        #endregion
    }

#pragma warning restore 1591
}
