using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
#pragma warning disable 1591     // Disable missing xmlcomment warning

    /// <summary>
    /// Represents an event which is generated when the Peripheral receives the scan parameter request.
    /// </summary>
    [BelmeRixDongleCmd("0686")]
    public class BelmeRixEvtGetScanParametersRsp : BelmeRixProtocolCmdBase
    {

        #region Private Data Members

        /// <summary>
        /// The GetScanParameters command opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

        /// <summary>
        /// The Peripheral scanning procedure. Passive scanning or active scanning.
        /// </summary>
        private BelmeRixByte m_scanProcedureType;

        /// <summary>
        /// Scan Type passing Positive Response, Passive or Active scanning. 
        /// </summary>
        private BelmeRixByte m_scanType;

        /// <summary>
        /// The Scan interval to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        private BelmeRixWord m_scanInterval;

        /// <summary>
        /// The Scan Window to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        private BelmeRixWord m_scanWindow;

        /// <summary>
        /// The BD Address type of the Local Device, PUBLIC or PRIVATE.
        /// </summary>
        private BelmeRixByte m_localBDAddrType;

        /// <summary>
        /// The Scan filter policy/accept list that is used for the current scan.
        /// </summary>
        private BelmeRixByte m_scanFilterPolicy;

        /// <summary>
        /// The duration of the scan.
        /// </summary>
        private BelmeRixWord m_scanTimeout;

        /// <summary>
        /// The policy for advertisement packets that are received more than once 
        /// (advertisement packets are received frequently and therefore it can be desirable to filter out duplicates and control the behavior at the application layer).
        /// </summary>
        private BelmeRixByte m_duplicateFilterPolicy;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the get scan parameters command opcode.
        /// </summary>
        /// <value>
        /// The get scan parameters command opcode.
        /// </value> 
        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }


        /// <summary>
        /// Gets the Peripheral scanning procedure. Passive scanning or active scanning.
        /// </summary>
        /// <value>
        /// The type of the scan procedure.
        /// </value> 
        public BelmeRixByte ScanProcedureType
        {
            get { return m_scanProcedureType; }
        }

        /// <summary>
        /// Gets the Scan Type passing Positive Response, Passive or Active scanning. 
        /// </summary>
        /// <value>
        /// Type of the scan.
        /// </value> 
        public BelmeRixByte ScanType
        {
            get { return m_scanType; }
        }

        /// <summary>
        /// Gets the Scan interval to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        /// <value>
        /// The scan interval.
        /// </value> 
        public BelmeRixWord ScanInterval
        {
            get { return m_scanInterval; }
        }

        /// <summary>
        /// Gets the Scan Window to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.
        /// </summary>
        /// <value>
        /// The scan window.
        /// </value> 
        public BelmeRixWord ScanWindow
        {
            get { return m_scanWindow; }
        }

        /// <summary>
        /// Gets the BD Address type of the Local Device, PUBLIC or PRIVATE..
        /// </summary>
        /// <value>
        /// Type of the local BD addr.
        /// </value> 
        public BelmeRixByte LocalBDAddrType
        {
            get { return m_localBDAddrType; }
        }

        /// <summary>
        /// Gets the Scan filter policy/accept list that is used for the current scan.
        /// </summary>
        /// <value>
        /// The scan filter policy.
        /// </value> 
        public BelmeRixByte ScanFilterPolicy
        {
            get { return m_scanFilterPolicy; }
        }

        /// <summary>
        /// Gets the duration of the scan.
        /// </summary>
        /// <value>
        /// The scan timeout.
        /// </value> 
        public BelmeRixWord ScanTimeout
        {
            get { return m_scanTimeout; }
        }

        /// <summary>
        /// Gets the policy for advertisement packets that are received more than once 
        /// (advertisement packets are received frequently and therefore it can be desirable to filter out duplicates and control the behavior at the application layer).
        /// </summary>
        /// <value>
        /// The duplicate filter policy.
        /// </value> 
        public BelmeRixByte DuplicateFilterPolicy
        {
            get { return m_duplicateFilterPolicy; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixEvtGetScanParametersRsp"/> class.
        /// 
        /// </summary>
        /// <param name="commandOpCode">The get scan parameters command opcode.</param>
        /// <param name="scanProcedureType">The Peripheral scanning procedure. Passive scanning or active scanning.</param>
        /// <param name="scanType">Scan Type passing Positive Response, Passive or Active scanning.</param>
        /// <param name="scanInterval">The Scan interval to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.</param>
        /// <param name="scanWindow">The Scan Window to be used for the current scanning procedure. It can take values in the range 0x0004 to 0x4000.</param>
        /// <param name="localBDAddrType">The BD Address type of the Local Device, PUBLIC or PRIVATE.</param>
        /// <param name="scanFilterPolicy">The Scan filter policy/accept list that is used for the current scan.</param>
        /// <param name="scanTimeout">The duration of the scan.</param>
        /// <param name="duplicateFilterPolicy">The policy for advertisement packets that are received more than once 
        /// (advertisement packets are received frequently and therefore it can be desirable to filter out duplicates and control the behavior at the application layer).
        /// </param>
        public BelmeRixEvtGetScanParametersRsp
            (
            BelmeRixWord commandOpCode,
            BelmeRixByte scanProcedureType,
            BelmeRixByte scanType,
            BelmeRixWord scanInterval,
            BelmeRixWord scanWindow,
            BelmeRixByte localBDAddrType,
            BelmeRixByte scanFilterPolicy,
            BelmeRixWord scanTimeout,
            BelmeRixByte duplicateFilterPolicy
            )
            : base("EVT_GET_SCAN_PARAMETERS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_scanProcedureType = scanProcedureType;
            m_scanType = scanType;
            m_scanInterval = scanInterval;
            m_scanWindow = scanWindow;
            m_localBDAddrType = localBDAddrType;
            m_scanFilterPolicy = scanFilterPolicy;
            m_scanTimeout = scanTimeout;
            m_duplicateFilterPolicy = duplicateFilterPolicy;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetScanParametersRsp"/> class from being created.
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetScanParametersRsp"/> class from being created.
        /// </summary>
        private BelmeRixEvtGetScanParametersRsp()
            : base("EVT_GET_SCAN_PARAMETERS_RESPONSE", "GAP") { }

        #endregion

        #region Create from Data Stream
        /// <summary>
        /// Create a <see cref="BelmeRixEvtGetScanParametersRsp"/> object from the data stream.
        /// </summary>
        /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixEvtGetScanParametersRsp"/> object</param>
        /// <param name="index">Starting index in the byte stream</param>
        /// <param name="obj">Output parameter where the created object will be returned</param>
        /// <returns>True if successfuly created, else false</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetScanParametersRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                // The private constructor lets Create write each field directly through out
                // arguments.
                obj = new BelmeRixEvtGetScanParametersRsp();
                // Fields are read in the order the dongle sends them, each read moving index
                // forward; the byte-sized and word-sized fields are interleaved, so reordering or
                // changing a field's type misaligns everything after it.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_scanProcedureType); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_scanType); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_scanInterval); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_scanWindow); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_localBDAddrType); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_scanFilterPolicy); if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_scanTimeout); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_duplicateFilterPolicy); if (!result) return result;
                // Set only after the last field, so a stream that ends early never produces an
                // event.
                result = true;
            }
            catch (Exception)
            {
                // Exceptions from the readers, such as running off the end of data, become a false
                // result.
                result = false;
            }
            finally
            {
                // A failed parse returns null rather than a partly filled event; index is left
                // wherever the failing read stopped.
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
        /// Gets the Byte stream for this event object.
        /// Byte stream for this object
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Bytes are appended in the same order Create reads them, so the output parses back
            // into an equal event.
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;

            // The opcode goes first; every append below must keep the same order and field types
            // as Create.
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanProcedureType.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanType.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanInterval.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanWindow.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_localBDAddrType.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanFilterPolicy.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_scanTimeout.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            // The duplicate filter policy is the last field both here and in Create.
            m_duplicateFilterPolicy.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }

        #endregion
    }

#pragma warning restore 1591
}
