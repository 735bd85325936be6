using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
#pragma warning disable 1591     // Disable missing xmlcomment warning

    /// <summary>
    /// Represents an event which is generated when the Central is 
    /// connected to a Peripheral and receives the connection parameters.
    /// </summary>
    [BelmeRixDongleCmd("0685")]
    public class BelmeRixEvtGetConnectionParametersRsp : BelmeRixProtocolCmdBase
    {

        #region Private Data Members

        /// <summary>
        /// The GetConnectionParameters command opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

        /// <summary>
        /// The Connection Scan Interval for connection to the selected Peripheral.
        /// </summary>
        private BelmeRixWord m_connectionScanInterval;

        /// <summary>
        /// This is the Connection Scan Window used whilst connecting to the selected Peripheral. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        private BelmeRixWord m_connectionScanWindow;

        /// <summary>
        /// The Initiator Filter Policy used to initiate the connection to the Peripheral.
        /// </summary>
        private BelmeRixByte m_initiatorFilterPolicy;

        /// <summary>
        /// The BD address of the Peripheral device that the connection parameters were requested for.
        /// </summary> 
        private BelmeRixBdAddr m_peerBdAddr;

        /// <summary>
        /// The BD Address type of the Local Device, PUBLIC or PRIVATE.
        /// </summary>
        private BelmeRixByte m_localBDAddrType;

        /// <summary>
        /// The connection interval minimum of the connection. It can take values in the range 0x0006 to 0x0C80. Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.
        /// </summary>
        private BelmeRixWord m_connectionIntervalMin;

        /// <summary>
        /// The connection interval maximum of the connection. It can take values in the range 0x0006 to 0x0C80. Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.
        /// </summary>
        private BelmeRixWord m_connectionIntervalMax;

        /// <summary>
        /// The Slave Latency of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0x01F3.
        /// </summary>
        private BelmeRixWord m_slaveLatency;

        /// <summary>
        /// The Supervisor Timeout of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x000A to 0x0C80.
        /// </summary>
        private BelmeRixWord m_supervisionTimeout;

        /// <summary>
        /// The minimum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.
        /// </summary>
        private BelmeRixWord m_minimumCeLength;

        /// <summary>
        /// The maximum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.
        /// </summary>
        private BelmeRixWord m_maximumCeLength;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the get connection parameters command opcode.
        /// </summary>
        /// <value>
        /// The get connection parameters command opcode.
        /// </value> 
        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        /// <summary>
        /// Gets the Connection Scan Interval for connection to the selected Peripheral.
        /// </summary>
        /// <value>
        /// The connection scan interval.
        /// </value> 
        public BelmeRixWord ConnectionScanInterval
        {
            get { return m_connectionScanInterval; }
        }

        /// <summary>
        /// Gets This is the Connection Scan Window used whilst connecting to the selected Peripheral. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        /// <value>
        /// The connection scan window.
        /// </value> 
        public BelmeRixWord ConnectionScanWindow
        {
            get { return m_connectionScanWindow; }
        }

        /// <summary>
        /// Gets The Initiator Filter Policy used to initiate the connection to the Peripheral..
        /// </summary>
        /// <value>
        /// The initiator filter policy.
        /// </value> 
        public BelmeRixByte InitiatorFilterPolicy
        {
            get { return m_initiatorFilterPolicy; }
        }

        /// <summary>
        /// Gets The BD address of the Peripheral device that the connection parameters were requested for..
        /// </summary>
        /// <value>
        /// The peer bd addr.
        /// </value> 
        public BelmeRixBdAddr PeerBdAddr
        {
            get { return m_peerBdAddr; }
        }

        /// <summary>
        /// Gets The BD Address type of the Local Device, PUBLIC or PRIVATE..
        /// </summary>
        /// <value>
        /// Type of the local BD addr.
        /// </value> 
        public BelmeRixByte LocalBDAddrType
        {
            get { return m_localBDAddrType; }
        }

        /// <summary>
        /// Gets the connection interval minimum of the connection. It can take values in the range 0x0006 to 0x0C80. 
        /// Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.
        /// </summary>
        /// <value>
        /// The connection interval min.
        /// </value> 
        public BelmeRixWord ConnectionIntervalMin
        {
            get { return m_connectionIntervalMin; }
        }

        /// <summary>
        /// Gets the connection interval maximum of the connection. It can take values in the range 0x0006 to 0x0C80. 
        /// Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.
        /// </summary>
        /// <value>
        /// The connection interval max.
        /// </value> 
        public BelmeRixWord ConnectionIntervalMax
        {
            get { return m_connectionIntervalMax; }
        }

        /// <summary>
        /// Gets the Slave Latency of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0x01F3.
        /// </summary>
        /// <value>
        /// The slave latency.
        /// </value> 
        public BelmeRixWord SlaveLatency
        {
            get { return m_slaveLatency; }
        }

        /// <summary>
        /// Gets the Supervisor Timeout of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x000A to 0x0C80.
        /// </summary>
        /// <value>
        /// The supervision timeout.
        /// </value> 
        public BelmeRixWord SupervisionTimeout
        {
            get { return m_supervisionTimeout; }
        }

        /// <summary>
        /// Gets the minimum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.
        /// </summary>
        /// <value>
        /// The minimum ce length.
        /// </value> 
        public BelmeRixWord MinimumCeLength
        {
            get { return m_minimumCeLength; }
        }

        /// <summary>
        /// Gets the maximum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.
        /// </summary>
        /// <value>
        /// The maximum ce length.
        /// </value> 
        public BelmeRixWord MaximumCeLength
        {
            get { return m_maximumCeLength; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixEvtGetConnectionParametersRsp"/> class.
        /// 
        /// </summary>
        /// <param name="commandOpCode">The get connection parameters command opcode.</param>
        /// <param name="connectionScanInterval">The Connection Scan Interval for connection to the selected Peripheral.</param>
        /// <param name="connectionScanWindow">This is the Connection Scan Window used whilst connecting to the selected Peripheral. It can take values in the range 0x0004 to 0x4000.</param>
        /// <param name="initiatorFilterPolicy">The Initiator Filter Policy used to initiate the connection to the Peripheral.</param>
        /// <param name="peerBdAddr">The BD address of the Peripheral device that the connection parameters were requested for.</param>
        /// <param name="localBDAddrType">The BD Address type of the Local Device, PUBLIC or PRIVATE.</param>
        /// <param name="connectionIntervalMin">The connection interval minimum of the connection. It can take values in the range 0x0006 to 0x0C80. Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.</param>
        /// <param name="connectionIntervalMax">The connection interval maximum of the connection. It can take values in the range 0x0006 to 0x0C80. Values for the parameter are determined by the Initiator filter policy 
        /// passed in the request and whether the request was issued by a Central or a Peripheral if combined mode operation is used.</param>
        /// <param name="slaveLatency">The Slave Latency of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0x01F3.</param>
        /// <param name="supervisionTimeout">The Supervisor Timeout of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x000A to 0x0C80.</param>
        /// <param name="minimumCeLength">The minimum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.</param>
        /// <param name="maximumCeLength">The maximum length of the connection event of the connection. This is only valid if a Connection Interval min/max is set. It can take values in the range 0x0000 to 0xFFFF.</param>
        /// 
        public BelmeRixEvtGetConnectionParametersRsp
           (
           BelmeRixWord commandOpCode,
            BelmeRixWord connectionScanInterval,
            BelmeRixWord connectionScanWindow,
            BelmeRixByte initiatorFilterPolicy,
            BelmeRixBdAddr peerBdAddr,
            BelmeRixByte localBDAddrType,
            BelmeRixWord connectionIntervalMin,
            BelmeRixWord connectionIntervalMax,
            BelmeRixWord slaveLatency,
            BelmeRixWord supervisionTimeout,
            BelmeRixWord minimumCeLength,
            BelmeRixWord maximumCeLength
           )  : base("EVT_GET_CONNECTION_PARAMETERS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionScanInterval = connectionScanInterval;
            m_connectionScanWindow = connectionScanWindow;
            m_initiatorFilterPolicy = initiatorFilterPolicy;
            m_peerBdAddr = peerBdAddr;
            m_localBDAddrType = localBDAddrType;
            m_connectionIntervalMin = connectionIntervalMin;
            m_connectionIntervalMax = connectionIntervalMax;
            m_slaveLatency = slaveLatency;
            m_supervisionTimeout = supervisionTimeout;
            m_minimumCeLength = minimumCeLength;
            m_maximumCeLength = maximumCeLength;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetConnectionParametersRsp"/> class from being created.
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetConnectionParametersRsp"/> class from being created.
        /// </summary>
        private BelmeRixEvtGetConnectionParametersRsp()
            : base("EVT_GET_CONNECTION_PARAMETERS_RESPONSE", "GAP") { }

        #endregion

        #region Create from Data Stream
        /// <summary>
        /// Create a <see cref="BelmeRixEvtGetConnectionParametersRsp"/> object from the data stream.
        /// </summary>
        /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixEvtGetConnectionParametersRsp"/> object</param>
        /// <param name="index">Starting index in the byte stream</param>
        /// <param name="obj">Output parameter where the created object will be returned</param>
        /// <returns>True if successfuly created, else false</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetConnectionParametersRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                // The private constructor lets Create fill the fields one by one through out
                // arguments, so each read writes straight into the new object.
                obj = new BelmeRixEvtGetConnectionParametersRsp();
                // Fields are read in the exact order the dongle sends them, and each read advances
                // index past the bytes it used; moving or dropping a line shifts every later field
                // onto the wrong bytes.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionScanInterval); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionScanWindow); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_initiatorFilterPolicy); if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBdAddr); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_localBDAddrType); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMin); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMax); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_slaveLatency); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_minimumCeLength); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_maximumCeLength); if (!result) return result;
                // Reached only when every field was read, so a short or truncated stream never
                // yields a partly filled object.
                result = true;
            }
            catch (Exception)
            {
                // Any exception from a field reader, such as reading past the end of data, is
                // turned into a false result instead of escaping to the caller.
                result = false;
            }
            finally
            {
                // On failure the half-built object is dropped, so callers only ever see null with
                // false, never a partial event.
                if (!result)
                {
                    obj = null;
                }
            }

            // The index is not rolled back on failure, so after a false result it may point
            // partway into this event's bytes.
            return result;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the Byte stream for this event object.
        /// Byte stream for this object
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // GetBytes writes fields in the same order Create reads them, so bytes written here
            // can be read back into an equal event.
            int index = 0;
            // Starts empty and grows as each field is appended, with index tracking where the next
            // field goes.
            bytes = new byte[0];
            byte[] temp = null;

            // The opcode comes first to match the first field Create reads; the order of the
            // appends below must stay in step with Create.
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_connectionScanInterval.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_connectionScanWindow.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_initiatorFilterPolicy.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            // The peer address sits between the two single-byte fields, exactly as in Create; its
            // length comes from BelmeRixBdAddr, not from this class.
            m_peerBdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_localBDAddrType.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_connectionIntervalMin.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_connectionIntervalMax.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_slaveLatency.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_supervisionTimeout.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_minimumCeLength.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_maximumCeLength.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }

        #endregion
    }

#pragma warning restore 1591
}
