/*
 * Defines the L2CAP credit-based flow control messages exchanged with a dongle. Four register
 * requests each carry a connection handle and a local CID, and seven events are tagged with
 * BelmeRixDongleCmd codes. Every class derives from BelmeRixProtocolCmdBase and passes a fixed
 * message name and "L2CAP" to the base constructor. Parsing goes through each class's static
 * Create, which builds an empty instance with the private constructor and fills its fields in
 * sequence from a shared byte array, moving a caller-owned index forward. GetBytes emits the same
 * fields in the same order, so the two methods mirror each other field by field, and Create
 * reports failure as false with a null object instead of throwing.
 */
using System;
using System.Text;

namespace RensaTor.Common.Hardware
{
    #region Enhanced Credit Based Flow Control Commands

    /// <summary>
    /// BelmeRix Protocol Command for registering for CBFC Disconnect 
    /// Indication Notification.
    /// </summary>
    public class BelmeRixCmdRegisterForCbfcDisconnectIndication : BelmeRixProtocolCmdBase
    {
        
        /// <summary>
        /// Connection handle given by the caller. GetBytes writes it first and Create reads it
        /// first.
        /// </summary>
        private Datatypes.BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Local channel identifier, the second and last field of this request.
        /// </summary>
        private Datatypes.BelmeRixWord m_localCID;
        

        /// <summary>
        /// Builds the request for sending. The arguments are stored exactly as given, with no range
        /// or null checks, and only GetBytes turns them into bytes.
        /// </summary>
        public BelmeRixCmdRegisterForCbfcDisconnectIndication(Datatypes.BelmeRixWord connectionHandle, Datatypes.BelmeRixWord localCID)
            : base("CMD_REGISTER_CBFC_DISCONNECT_INDICATION_REQUEST", "L2CAP")
        {
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
        }

        /// <summary>
        /// Kept private so that only Create can produce an instance whose fields start unset.
        /// Create then fills each field directly through an out argument.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcDisconnectIndication()
            : base("CMD_REGISTER_CBFC_DISCONNECT_INDICATION_REQUEST", "L2CAP")
        {
        }

        /// <summary>
        /// The fields have getters only, so an instance's values are fixed once the constructor or
        /// Create has set them.
        /// </summary>
        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        /// <summary>
        /// Parses the request from data starting at index. It returns true with a filled obj, or
        /// false with obj null. index belongs to the caller and moves forward as each field is
        /// consumed, so consecutive messages can be read from one buffer.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCbfcDisconnectIndication obj)
        {
            // success starts false, so any path that leaves the try early, including an exception,
            // counts as failure in the finally block.
            bool success = false;

            // C# requires an out parameter to be assigned before any return, and null is the
            // failure value callers see.
            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCbfcDisconnectIndication();

                // Fields are read strictly in wire order, and each BelmeRixWord.Create advances index
                // past the bytes it consumed. Reordering these calls changes the byte layout
                // expected from the dongle. It also breaks the round trip with GetBytes, which
                // writes the same order.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                // Returning here still runs the finally block, which nulls obj, so a half-filled
                // instance never reaches the caller. For example, if the handle read succeeds but
                // the CID read fails, the method returns false with obj null. This method never
                // resets index to its starting value.
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                // Reached only when every field read has succeeded. Setting success here is what
                // marks the whole message as parsed.
                success = true;
            }
            catch (Exception)
            {
                // Any exception thrown while reading fields is swallowed here and reported to the
                // caller as a plain false.
                success = false;
            }
            finally
            {
                // Whichever path failed, obj is cleared here, so callers only need to test the
                // return value.
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Serializes the fields in the order Create reads them, growing bytes one field at a time.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            // Starts from an empty array rather than null, so the first ArrayResizeAndCopy call
            // has an array to work on. bytesWritten counts how much of it is filled.
            bytes = new byte[0];

            byte[] cmdBytes;
            
            // cmdBytes is reused for every field, and each field's GetBytes reassigns it through
            // out.
            m_connectionHandle.GetBytes(out cmdBytes);
            // bytesWritten is passed by ref so the next field lands after this one. It goes from 0
            // to the handle's length here, then to the sum of both lengths after the CID.
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
            
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for registering for CBFC Data Received 
    /// Notification.
    /// </summary>
    public class BelmeRixCmdRegisterForCbfcDataReceivedNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Same two-word layout as the disconnect registration. Only the message name passed to the
        /// base differs.
        /// </summary>
        private Datatypes.BelmeRixWord m_connectionHandle;
        private Datatypes.BelmeRixWord m_localCID;
        

        /// <summary>
        /// Stores the values for sending without checking them.
        /// </summary>
        public BelmeRixCmdRegisterForCbfcDataReceivedNotification(Datatypes.BelmeRixWord connectionHandle, Datatypes.BelmeRixWord localCID)
            : base("CMD_REGISTER_CBFC_DATA_RECEIVED_NOTIFICATION_REQUEST", "L2CAP")
        {
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
        }


        /// <summary>
        /// Used only by Create, which needs an instance whose fields it can fill one by one.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcDataReceivedNotification()
            : base("CMD_REGISTER_CBFC_DATA_RECEIVED_NOTIFICATION_REQUEST", "L2CAP")
        {
        }


        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }


        /// <summary>
        /// Parses the two words starting at index. It returns false with obj null on any failed
        /// read or exception, and index stays wherever the reads stopped.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCbfcDataReceivedNotification obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCbfcDataReceivedNotification();

                // The handle must be read before the CID, because GetBytes writes them in that
                // order and index only moves forward.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                // An early return on failure still passes through finally, so obj is nulled before
                // the caller sees it.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    // Clears the partly built instance on every failing path, so the out value is
                    // either complete or null.
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Output is the handle's bytes followed by the CID's bytes, with nothing between them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            // An empty starting array lets the first field be copied in with bytesWritten at 0.
            bytes = new byte[0];

            byte[] cmdBytes;

            m_connectionHandle.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            // After this copy, bytesWritten equals the total length of both fields.
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for registering for CBFC Rx Credit
    /// Indication.
    /// </summary>
    public class BelmeRixCmdRegisterForCbfcRxCreditIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Same handle and CID pair as the other register requests, read and written in the same
        /// order.
        /// </summary>
        private Datatypes.BelmeRixWord m_connectionHandle;
        private Datatypes.BelmeRixWord m_localCID;


        /// <summary>
        /// Keeps the two words as given. Nothing here checks that they refer to an open channel.
        /// </summary>
        public BelmeRixCmdRegisterForCbfcRxCreditIndication(Datatypes.BelmeRixWord connectionHandle, Datatypes.BelmeRixWord localCID)
            : base("CMD_REGISTER_CBFC_RX_CREDIT_INDICATION_REQUEST", "L2CAP")
        {
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
        }


        /// <summary>
        /// Leaves both fields unset until Create assigns them.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcRxCreditIndication()
            : base("CMD_REGISTER_CBFC_RX_CREDIT_INDICATION_REQUEST", "L2CAP")
        {
        }


        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }


        /// <summary>
        /// Reads the handle, then the CID, from data at index. A false return always comes with obj
        /// set to null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCbfcRxCreditIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCbfcRxCreditIndication();

                // A failure here returns before the CID is touched, so index has not moved past
                // the handle.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                // Failure on the second read still leaves index past the handle, because nothing
                // restores it.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                // Exceptions from the word parser become a false result rather than escaping to
                // the caller.
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Builds the output by appending each field's bytes and tracking the filled length in
        /// bytesWritten.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            // The handle is written first to match the read order in Create.
            m_connectionHandle.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for registering for CBFC Tx Credit
    /// Indication.
    /// </summary>
    public class BelmeRixCmdRegisterForCbfcTxCreditIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The same two fields as the other register requests, and the same wire order.
        /// </summary>
        private Datatypes.BelmeRixWord m_connectionHandle;
        private Datatypes.BelmeRixWord m_localCID;
        

        /// <summary>
        /// Holds the caller's handle and CID for later serialization.
        /// </summary>
        public BelmeRixCmdRegisterForCbfcTxCreditIndication(Datatypes.BelmeRixWord connectionHandle, Datatypes.BelmeRixWord localCID)
            : base("CMD_REGISTER_CBFC_TX_CREDIT_INDICATION_REQUEST", "L2CAP")
        {
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
        }


        /// <summary>
        /// Private, so an empty instance can only come from Create.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcTxCreditIndication()
            : base("CMD_REGISTER_CBFC_TX_CREDIT_INDICATION_REQUEST", "L2CAP")
        {
        }


        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        /// <summary>
        /// Fills the handle and then the CID from data at index. On failure it returns false and
        /// sets obj to null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCbfcTxCreditIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCbfcTxCreditIndication();

                // A failed handle read stops parsing at once, and the finally block discards obj.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                // The CID is the last field, so success here means the whole message has been
                // parsed.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    // Runs after the early returns too, which is why a partly parsed object is
                    // never handed out.
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Mirror of Create: handle bytes first, then CID bytes, written into one growing array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            m_connectionHandle.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            // bytesWritten ends as the sum of the two field lengths.
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Connection Indication Event.
    /// </summary>
    [BelmeRixDongleCmd("0500")]
    public class BelmeRixEvtCbfcConnectionIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The six fields are kept in wire order: handle, CID, PSM, MTU, MPS, credit. Create and
        /// GetBytes both follow this order.
        /// </summary>
        private Datatypes.BelmeRixWord m_connectionHandle;
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_localPSM;
        private Datatypes.BelmeRixWord m_mTU;
        private Datatypes.BelmeRixWord m_mPS;
        private Datatypes.BelmeRixWord m_credit;
        
        /// <summary>
        /// Allows an event instance to be built directly from values, for example to serialize it
        /// with GetBytes.
        /// </summary>
        public BelmeRixEvtCbfcConnectionIndication(Datatypes.BelmeRixWord connectionHandle, Datatypes.BelmeRixWord localCID, Datatypes.BelmeRixWord localPSM,
                                            Datatypes.BelmeRixWord mTU, Datatypes.BelmeRixWord mPS, Datatypes.BelmeRixWord credit)
            : base("EVT_CBFC_CONNECTION_INDICATION", "L2CAP")
        {
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
            m_localPSM = localPSM;
            m_mTU = mTU;
            m_mPS = mPS;
            m_credit = credit;
        }


        /// <summary>
        /// Gives Create an instance whose six fields are all still unset.
        /// </summary>
        private BelmeRixEvtCbfcConnectionIndication()
            : base("EVT_CBFC_CONNECTION_INDICATION", "L2CAP")
        {
        }
        
        

        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord LocalPSM
        {
            get { return m_localPSM; }
        }

        public Datatypes.BelmeRixWord MTU
        {
            get { return m_mTU; }
        }

        public Datatypes.BelmeRixWord MPS
        {
            get { return m_mPS; }
        }

        public Datatypes.BelmeRixWord Credit
        {
            get { return m_credit; }
        }

        /// <summary>
        /// Reads the six words in sequence from data at index. Any failed read aborts the parse,
        /// and obj comes back null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcConnectionIndication obj)
        {
            bool success = false;
            // Assigned before the try because an out parameter must be set on every path,
            // including the exception path.
            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcConnectionIndication();

                // Each read starts where the previous one left index. Swapping any two reads would
                // load values into the wrong fields, for example MTU into MPS.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localPSM);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_mTU);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_mPS);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_credit);
                // The credit word comes last. If it fails, the five earlier fields are thrown away
                // along with obj.
                if (!success) return success;

                // Only reached once all six words have parsed.
                success = true;
            }
            catch (Exception)
            {
                // Exceptions from any of the six reads are reported as false, never rethrown.
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the six words in the same order Create reads them, so parsing the output should
        /// give back the same fields.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            // The first copy runs with bytesWritten at 0. Each later copy starts at the running
            // total.
            m_connectionHandle.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localPSM.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_mTU.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_mPS.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            // The credit is appended last, and bytesWritten ends as the sum of all six field
            // lengths.
            m_credit.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Connection Confirmation Event.
    /// </summary>
    [BelmeRixDongleCmd("0501")]
    public class BelmeRixEvtCbfcConnectionConfirmation : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Command op code, the first field of this event on the wire and the first read by Create.
        /// </summary>
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixWord m_connectionHandle;
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_responseCode;
        private Datatypes.BelmeRixWord m_mTU;
        private Datatypes.BelmeRixWord m_mPS;
        private Datatypes.BelmeRixWord m_credit;

        /// <summary>
        /// Takes all seven words in wire order and stores them unchanged.
        /// </summary>
        public BelmeRixEvtCbfcConnectionConfirmation(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixWord connectionHandle,
                                                Datatypes.BelmeRixWord localCID, Datatypes.BelmeRixWord responseCode, Datatypes.BelmeRixWord mTU,
                                                Datatypes.BelmeRixWord mPS, Datatypes.BelmeRixWord credit)
            : base("EVT_CBFC_CONNECTION_CONFIRMATION", "L2CAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_localCID = localCID;
            m_responseCode = responseCode;
            m_mTU = mTU;
            m_mPS = mPS;
            m_credit = credit;
        }


        /// <summary>
        /// Lets Create start from an instance with all seven fields unset.
        /// </summary>
        private BelmeRixEvtCbfcConnectionConfirmation()
            : base("EVT_CBFC_CONNECTION_CONFIRMATION", "L2CAP")
        {
        }

        

        public Datatypes.BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public Datatypes.BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord ResponseCode
        {
            get { return m_responseCode; }
        }

        public Datatypes.BelmeRixWord MTU
        {
            get { return m_mTU; }
        }

        public Datatypes.BelmeRixWord MPS
        {
            get { return m_mPS; }
        }

        public Datatypes.BelmeRixWord Credit
        {
            get { return m_credit; }
        }

        /// <summary>
        /// Reads seven words in sequence: op code, handle, CID, response code, MTU, MPS, credit. It
        /// returns false with obj null if any read fails or throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcConnectionConfirmation obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcConnectionConfirmation();

                // The op code comes first here, before the handle, unlike the connection
                // indication event, which starts with the handle.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                // The response code sits between the CID and MTU, so inserting or removing it
                // would shift every later field.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_responseCode);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_mTU);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_mPS);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_credit);
                // The credit is the final word. Its success completes the parse.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    // Any failure discards the partly filled event, so callers never see a mix of
                    // parsed and unset fields.
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Emits the seven words in Create's order into one growing array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            // The op code is written first, matching the first read in Create.
            m_commandOpCode.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_connectionHandle.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_responseCode.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_mTU.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_mPS.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_credit.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Disconnect Indication Event.
    /// </summary>
    [BelmeRixDongleCmd("0502")]
    public class BelmeRixEvtCbfcDisconnectIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The only field of this event, so the whole payload is one local CID word.
        /// </summary>
        private Datatypes.BelmeRixWord m_localCID;
        
        /// <summary>
        /// Stores the CID for serialization.
        /// </summary>
        public BelmeRixEvtCbfcDisconnectIndication(Datatypes.BelmeRixWord localCID)
            : base("EVT_CBFC_DISCONNECT_INDICATION", "L2CAP")
        {
            m_localCID = localCID;
        }


        /// <summary>
        /// Unset instance for Create to fill.
        /// </summary>
        private BelmeRixEvtCbfcDisconnectIndication()
            : base("EVT_CBFC_DISCONNECT_INDICATION", "L2CAP")
        {
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        /// <summary>
        /// Parses one word from data at index. On success index moves past it, and on failure obj
        /// is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcDisconnectIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcDisconnectIndication();

                // With a single field, this read alone decides the result.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;
                
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// The output holds just the CID's bytes.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            // bytesWritten goes from 0 to the CID's length, and that is the final array size.
            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Disconnect Confirmation Event.
    /// </summary>
    [BelmeRixDongleCmd("0503")]
    public class BelmeRixEvtCbfcDisconnectConfirmation : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Three words in wire order: op code, CID, result.
        /// </summary>
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_result;
         
        /// <summary>
        /// Keeps the three words as given, for GetBytes.
        /// </summary>
        public BelmeRixEvtCbfcDisconnectConfirmation(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixWord localCID, 
            Datatypes.BelmeRixWord result)
            : base("EVT_CBFC_DISCONNECT_CONFIRMATION", "L2CAP")
        {
            m_commandOpCode = commandOpCode;
            m_localCID = localCID;
            m_result = result;
        }


        private BelmeRixEvtCbfcDisconnectConfirmation()
            : base("EVT_CBFC_DISCONNECT_CONFIRMATION", "L2CAP")
        {
        }

        

        public Datatypes.BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// Reads the op code, CID and result in sequence. A false return means obj is null and
        /// index may already have moved.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcDisconnectConfirmation obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcDisconnectConfirmation();

                // The op code is read before the CID, so a buffer laid out as CID first would be
                // misread.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_result);
                // The result is the last word, so once it succeeds nothing further is read from
                // data.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the op code, CID and result in that order, matching Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            // The first field is copied at offset 0 of the initially empty array.
            m_commandOpCode.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
            
            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_result.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC DataReceived Notification Event.
    /// </summary>
    [BelmeRixDongleCmd("0504")]
    public class BelmeRixEvtCbfcDataReceivedNotification : BelmeRixProtocolCmdBase
    {
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_result;
        /// <summary>
        /// Variable-length payload whose size handling is left to BelmeRixData&lt;UInt16&gt;.
        /// </summary>
        private Datatypes.BelmeRixData<UInt16> m_data;

        /// <summary>
        /// Two fixed words are followed by a variable-length data field whose length handling
        /// belongs to BelmeRixData&lt;UInt16&gt;.
        /// </summary>
        public BelmeRixEvtCbfcDataReceivedNotification(Datatypes.BelmeRixWord localCID, Datatypes.BelmeRixWord result, 
            Datatypes.BelmeRixData<UInt16> data)
            : base("EVT_CBFC_DATA_RECEIVIED_NOTIFICATION", "L2CAP")
        {
            m_localCID = localCID;
            m_result = result;
            m_data = data;
        }


        /// <summary>
        /// Gives Create an instance to fill, including the data field.
        /// </summary>
        private BelmeRixEvtCbfcDataReceivedNotification()
            : base("EVT_CBFC_DATA_RECEIVIED_NOTIFICATION", "L2CAP")
        {
        }

        

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord Result
        {
            get { return m_result; }
        }

        public Datatypes.BelmeRixData<UInt16> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Reads two fixed words and then the data field from data at index. Failure anywhere
        /// returns false with obj null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcDataReceivedNotification obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcDataReceivedNotification();

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_result);
                if (!success) return success;

                // Read last. Where it ends is decided by BelmeRixData<UInt16>.Create, which moves
                // index past whatever it consumed.
                success = Datatypes.BelmeRixData<UInt16>.Create(data, ref index, out obj.m_data);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the CID and result words, then the data field's own bytes, in the order Create
        /// reads them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_result.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            // The data field's byte length comes from its own GetBytes, so bytesWritten grows by
            // whatever that returns.
            m_data.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Rx Credit Indication Event.
    /// </summary>
    [BelmeRixDongleCmd("0505")]
    public class BelmeRixEvtCbfcRxCreditIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The CID and then the credit, in that wire order.
        /// </summary>
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_credit;

        public BelmeRixEvtCbfcRxCreditIndication(Datatypes.BelmeRixWord localCID, Datatypes.BelmeRixWord credit)
            : base("EVT_CBFC_RX_CREDIT_INDICATION", "L2CAP")
        {
            m_localCID = localCID;
            m_credit = credit;
        }


        private BelmeRixEvtCbfcRxCreditIndication()
            : base("EVT_CBFC_RX_CREDIT_INDICATION", "L2CAP")
        {
        }

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord Credit
        {
            get { return m_credit; }
        }

        /// <summary>
        /// Reads the CID and then the credit from data at index. A failed or throwing read gives
        /// false and a null obj.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcRxCreditIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcRxCreditIndication();

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                // If the credit read fails, the already parsed CID is discarded along with obj.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_credit);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the CID and then the credit, so bytesWritten ends as the sum of both lengths.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_credit.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    /// <summary>
    /// BelmeRix Protocol Command for CBFC Tx Credit Indication Event.
    /// </summary>
    [BelmeRixDongleCmd("0506")]
    public class BelmeRixEvtCbfcTxCreditIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Three words: CID, result, credit. Unlike the Rx credit event, a result word sits between
        /// the CID and the credit.
        /// </summary>
        private Datatypes.BelmeRixWord m_localCID;
        private Datatypes.BelmeRixWord m_result;
        private Datatypes.BelmeRixWord m_credit;

        public BelmeRixEvtCbfcTxCreditIndication(Datatypes.BelmeRixWord localCID,
            Datatypes.BelmeRixWord result, Datatypes.BelmeRixWord credit)
            : base("EVT_CBFC_TX_CREDIT_INDICATION", "L2CAP")
        {
            m_localCID = localCID;
            m_result = result;
            m_credit = credit;
        }


        private BelmeRixEvtCbfcTxCreditIndication()
            : base("EVT_CBFC_TX_CREDIT_INDICATION", "L2CAP")
        {
        }
        
        

        public Datatypes.BelmeRixWord LocalCID
        {
            get { return m_localCID; }
        }

        public Datatypes.BelmeRixWord Result
        {
            get { return m_result; }
        }

        public Datatypes.BelmeRixWord Credit
        {
            get { return m_credit; }
        }

        /// <summary>
        /// Reads the CID, result and credit in sequence. Any failure returns false with obj null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcTxCreditIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtCbfcTxCreditIndication();

                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!success) return success;

                // The result is read before the credit, so parsing a buffer laid out like the Rx
                // credit event would put its credit into Result.
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_result);
                if (!success) return success;
                
                success = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_credit);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        /// <summary>
        /// Emits the CID, result and credit in Create's order into one growing array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int bytesWritten = 0;

            bytes = new byte[0];

            byte[] cmdBytes;

            m_localCID.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            m_result.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);

            // The credit is appended last, completing the three-field payload.
            m_credit.GetBytes(out cmdBytes);
            ArrayResizeAndCopy(cmdBytes, 0, ref bytes, ref bytesWritten, cmdBytes.Length);
        }
    }

    #endregion
}
