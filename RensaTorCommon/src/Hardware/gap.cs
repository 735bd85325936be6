using System;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// This API stops the scan that applies for all devices (central). 
    /// This API should only used when the device role is “Central”.     
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "10000")]
    [BelmeRixDongleCmd("FE94")]
    public class BelmeRixCmdStopScan : BelmeRixProtocolCmdBase
    {
        
        /// <summary>
        /// A constructor for sending stop scan command. 
        /// </summary>       
        public BelmeRixCmdStopScan()
            : base("CMD_STOP_SCAN", "GAP")
        {
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdStopScan obj)
        {
            // err doubles as the success flag; it is set to true only after the object has been
            // built.
            bool err = false;
            obj = null;
            try
            {
                // No parameter bytes are read for this command, so index is left where it was and
                // data is not inspected.
                obj = new BelmeRixCmdStopScan();                                
                err = true;    
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                // The finally block runs on every exit path, so a failure always leaves obj as
                // null rather than a half-built command.
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
    }
    /// <summary>
    /// This API registers to receive notifications when the scan started by calling BelmeRixCmdStartScan has stopped. The application will receive an event, anytime the scan stops.
    /// This command facilitates the completion of scanning of procedure if the application has to perform write operations to the attributes imported/exported by CYBL10X6X.
    /// This API should only used when the device role is “Central”
    /// </summary>   
    public class BelmeRixCmdRegisterForScanStoppedNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// A constructor for sending register for scan stopped notification command. 
        /// </summary>        
        public BelmeRixCmdRegisterForScanStoppedNotification()
            : base("CMD_REGISTER_FOR_SCAN_STOPPED_NOTIFICATION", "GAP")
        {
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForScanStoppedNotification obj)
        {
            // Same pattern as the stop-scan builder: no parameters are consumed and index is not
            // moved.
            bool err = false;
            obj = null;
            try
            {
                // This command carries no payload, so construction alone is the whole parse.
                obj = new BelmeRixCmdRegisterForScanStoppedNotification();                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
    }
    /// <summary>
    /// This API is an aggregated API specific to the peerBDaddr which provides access to the payload of the Advertisement event after the scan has been stopped.
    /// </summary>
    public class BelmeRixCmdGetAdvertisementData : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// This is set by the public constructor, or by Create when the command is rebuilt from
        /// bytes.
        /// </summary>
        BelmeRixBdAddr m_peerBDAddr; 
        /// <summary>
        /// A constructor for sending get advertisement data command.
        /// </summary>
        /// <param name="peerBDAddr">Peer Device Address</param>
        public BelmeRixCmdGetAdvertisementData(BelmeRixBdAddr peerBDAddr)
            : base("CMD_GET_ADVERTISEMENT_DATA", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }
        /// <summary>
        /// This parameterless constructor is private and used only by Create, which fills the
        /// address field afterwards through its out argument.
        /// </summary>
        BelmeRixCmdGetAdvertisementData()
            : base("CMD_GET_ADVERTISEMENT_DATA", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes peerBDAddr of the get advertisement data command
        /// </summary>
        public BelmeRixBdAddr PeerBDAddr
        {
            get
            {
                return m_peerBDAddr;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetAdvertisementData obj)
        {
            bool err = false;
            obj = null;
            try
            {
                // The object is created first so that BelmeRixBdAddr.Create can write straight into
                // its field.
                obj = new BelmeRixCmdGetAdvertisementData();
                // index is advanced by the address parser, so on success it points just past the
                // address bytes.
                err = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                // Returning here still runs the finally block, which clears obj because err is
                // false.
                if (!err)
                {
                    return err;
                }                
                // This is reached only when the address parsed, so setting true is redundant but
                // keeps the shape common to all builders.
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;       
        }

        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            // The output starts empty and grows as each parameter is appended at index.
            int index = 0;
            bytes = new byte[0];
            
            byte[] myBytes = null;            
            // The payload is just the peer address bytes as produced by BelmeRixBdAddr.
            m_peerBDAddr.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// This API is an aggregated API specific to the peerBDaddr which provides access to the payload of the Scan response data.
    /// </summary>
    public class BelmeRixCmdGetScanResponseData : BelmeRixProtocolCmdBase
    {
        BelmeRixBdAddr m_peerBDAddr;
        /// <summary>
        /// A constructor for sending get scan response data command
        /// </summary>
        /// <param name="peerBDAddr">Peer Device Address</param>
        public BelmeRixCmdGetScanResponseData(BelmeRixBdAddr peerBDAddr)
            : base("CMD_GET_SCAN_RESPONSE_DATA", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }
        /// <summary>
        /// Private constructor used only by Create; the address is filled in through the out
        /// argument.
        /// </summary>
        BelmeRixCmdGetScanResponseData()
            : base("CMD_GET_SCAN_RESPONSE_DATA", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes peerBDAddr of the get scan response data command
        /// </summary>
        public BelmeRixBdAddr PeerBDAddr
        {
            get
            {
                return m_peerBDAddr;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetScanResponseData obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetScanResponseData();
                // index moves past the address only through this call; the caller continues
                // reading from the updated index.
                err = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                // The early return relies on the finally block to null obj.
                if (!err)
                {
                    return err;
                }              
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;            
            // The payload is exactly the serialized peer address.
            m_peerBDAddr.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// This API is an aggregated API specific to the peerBDaddr which starts the connection procedure and establishes the connection
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "30000")]
    [BelmeRixDongleCmd("FE97")]
    public class BelmeRixCmdEstablishConnection : BelmeRixProtocolCmdBase 
    {
        BelmeRixBdAddr m_peerBDAddr;
        /// <summary>
        /// A constructor for sending establish connection command
        /// </summary>
        /// <param name="peerBDAddr">Peer Device Address</param>
        public BelmeRixCmdEstablishConnection(BelmeRixBdAddr peerBDAddr)
            : base("CMD_ESTABLISH_CONNECTION", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }
        /// <summary>
        /// Private constructor used only by Create before the address is parsed into the field.
        /// </summary>
        BelmeRixCmdEstablishConnection()
            : base("CMD_ESTABLISH_CONNECTION", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes peerBDAddr of the establish connection command
        /// </summary>
        public BelmeRixBdAddr PeerBDAddr
        {
            get
            {
                return m_peerBDAddr;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdEstablishConnection obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdEstablishConnection();
                // The address is parsed in place into the new object's field; a failure leaves obj
                // null via the finally block.
                err = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                if (!err)
                {
                    return err;
                }
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The payload is the peer address only; the timeout and command code come from the
            // class attributes, not from these bytes.
            m_peerBDAddr.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// This API terminates a connection indicated by the connection handle.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "30000")]
    [BelmeRixDongleCmd("FE98")]
    public class BelmeRixCmdTerminateConnection : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        /// <summary>
        /// A constructor for sending terminate connection command
        /// </summary>
        /// <param name="connectionHandle">Connection Handle</param>
        public BelmeRixCmdTerminateConnection(BelmeRixWord connectionHandle)
            : base("CMD_TERMINATE_CONNECTION", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }
        /// <summary>
        /// Private constructor used only by Create; the handle is assigned by the word parser.
        /// </summary>
        BelmeRixCmdTerminateConnection()
            : base("CMD_TERMINATE_CONNECTION", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the terminate connection command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdTerminateConnection obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdTerminateConnection();
                // The connection handle is the only parameter, read as one BelmeRixWord.
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    // The finally block turns this early false return into a null obj.
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The payload is the connection handle alone.
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// Register to receive notification when the device has been disconnected.
    /// </summary>
    public class BelmeRixCmdRegisterForDisconnectNotification : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        /// <summary>
        /// A constructor for sending register for disconnect notification command
        /// </summary>
        /// <param name="connectionHandle">Connection Handle</param>
        public BelmeRixCmdRegisterForDisconnectNotification(BelmeRixWord connectionHandle)
            : base("CMD_REGISTER_FOR_DISCONNECT_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdRegisterForDisconnectNotification()
            : base("CMD_REGISTER_FOR_DISCONNECT_NOTIFICATION", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the register for disconnect notification command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForDisconnectNotification obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRegisterForDisconnectNotification();
                // The single parameter is the connection handle, read as a BelmeRixWord at index.
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The serialized handle is the entire payload.
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// Register to receive notification when the peer central is requesting a pairing procedure.
    /// </summary>
    public class BelmeRixCmdRegisterForPairingRequestNotification : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        /// <summary>
        /// A constructor for sending register for pairing request notification command
        /// </summary>
        /// <param name="connectionHandle">Connection Handle</param>
        public BelmeRixCmdRegisterForPairingRequestNotification(BelmeRixWord connectionHandle)
            : base("CMD_REGISTER_FOR_PAIRING_REQUEST_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdRegisterForPairingRequestNotification()
            : base("CMD_REGISTER_FOR_PAIRING_REQUEST_NOTIFICATION", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the register for pairing request notification command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForPairingRequestNotification obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRegisterForPairingRequestNotification();
                // Only the connection handle is read; index advances by the word's size.
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            // The payload is the handle alone.
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// This API initiates pair command on a connected link, based on the connection handle.
    /// Based on the initiator and responder IO Capabilities, the pairing methods required for pairing procedure will be evaluated.
    /// </summary>
    [BelmeRixDongleCmd("FE99")]
    [BelmeRixDongleCmdRequestTimeout("True", "30000")]
    public class BelmeRixCmdInitiatePairingRequest : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        /// <summary>
        /// A constructor for sending initiate pairing request command
        /// </summary>
        /// <param name="connectionHandle">Connection Handle</param>
        public BelmeRixCmdInitiatePairingRequest(BelmeRixWord connectionHandle)
            : base("CMD_INITIATE_PAIRING_REQUEST", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdInitiatePairingRequest()
            : base("CMD_INITIATE_PAIRING_REQUEST", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the initiate pairing request command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdInitiatePairingRequest obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdInitiatePairingRequest();
                // The connection handle is the only field parsed.
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            // The payload is just the connection handle.
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }
    /// <summary>
    /// This API Terminates already initiated pairing sequence.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "30000")]
    [BelmeRixDongleCmd("FE9A")]
    public class BelmeRixCmdTerminatePairingRequest : BelmeRixProtocolCmdBase
    {
        BelmeRixBdAddr m_peerBdAddr;
        /// <summary>
        /// A constructor for sending terminate pairing request command
        /// </summary>
        /// <param name="peerBdAddr">Peer Device address</param>
        public BelmeRixCmdTerminatePairingRequest(BelmeRixBdAddr peerBdAddr)
            : base("CMD_TERMINATE_PAIRING_REQUEST", "GAP")
        {
            m_peerBdAddr = peerBdAddr;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdTerminatePairingRequest()
            : base("CMD_TERMINATE_PAIRING_REQUEST", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes peerBdAddr of the terminate pairing request command
        /// </summary>
        public BelmeRixBdAddr PeerBdAddr
        {
            get
            {
                return m_peerBdAddr;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdTerminatePairingRequest obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdTerminatePairingRequest();
                // This command identifies the pairing by peer address rather than by connection
                // handle.
                err = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBdAddr);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            // The payload is the peer address only.
            m_peerBdAddr.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }

    }
    /// <summary>
    /// This API is in response to a BELMERIX_EVT_GAP_PASSKEY_DISPLAY_REQUEST or BELMERIX_EVT_GAP_PASSKEY_ENTRY_REQUEST event to indicate to the stack if the 6-digit passkey was successfully displayed or entered; if not, indicates the reason for the device's inability to display ("1") or input ("0") a 6-digit passkey.
    /// </summary>
    [BelmeRixDongleCmd("FE9B")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdPairingPasskeyResponse : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        /// <summary>
        /// The passkey is carried as a 32-bit value; a 6-digit passkey fits, since 999999 is below
        /// 2^32.
        /// </summary>
        BelmeRixDword m_passkey;
        /// <summary>
        /// The status is a single byte, 0 or 1 as described on the constructor.
        /// </summary>
        BelmeRixByte m_responseStatus;
        /// <summary>
        /// A constructor for sending pairing passkey response command
        /// </summary>
        /// <param name="connectionHandle">Connection Handle</param>
        /// <param name="passkey">32-bit passkey; 6-digit passkey</param>
        /// <param name="responseStatus">One of the following possible value, valid only if BELMERIX_EVT_GAP_PASSKEY_DISPLAY_REQUEST has come:
        /// 
        /// 0: displayable; 
        /// 
        /// 1: non-displayable 
        /// 
        /// BELMERIX_EVT_GAP_PASSKEY_DISPLAY_RESPONSE for intimation of response (both 0 and 1).
        /// </param>
        public BelmeRixCmdPairingPasskeyResponse(BelmeRixWord connectionHandle, BelmeRixDword passkey, BelmeRixByte responseStatus)
            : base("CMD_PAIRING_PASSKEY_RESPONSE", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_passkey = passkey;
            m_responseStatus = responseStatus;
        }
        /// <summary>
        /// Private constructor used only by Create; all three fields are set there.
        /// </summary>
        BelmeRixCmdPairingPasskeyResponse()
            : base("CMD_PAIRING_PASSKEY_RESPONSE", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the pairing passkey response command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A read-only property which describes passkey of the pairing passkey response command
        /// </summary>
        public BelmeRixDword Passkey
        {
            get
            {
                return m_passkey;
            }
        }
        /// <summary>
        /// A read-only property which describes responseStatus of the pairing passkey response command
        /// </summary>
        public BelmeRixByte ResponseStatus
        {
            get
            {
                return m_responseStatus;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdPairingPasskeyResponse obj)
        {
            bool err = false;
            obj = null;
            try
            {
                // Fields are read as handle (word), passkey (dword), then status (byte). This
                // order must match GetBytes for a parsed command to re-encode to the same bytes.
                obj = new BelmeRixCmdPairingPasskeyResponse();
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    // Any of the three parse steps failing ends the parse, and the finally block
                    // clears obj.
                    return err;
                }                
                err = BelmeRixDword.Create(data, ref index, out obj.m_passkey);
                if (!err)
                {
                    return err;
                }                
                err = BelmeRixByte.Create(data, ref index, out obj.m_responseStatus);
                if (!err)
                {
                    return err;
                }
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Byte order is handle, passkey, status, mirroring Create. The status byte is written
            // even when only a passkey entry is being answered.
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            m_passkey.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            m_responseStatus.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }
    /// <summary>
    /// This API initiates Connection Parameters Update Command procedure of Connection Parameter Update procedure sequence
    /// </summary>
    [BelmeRixDongleCmd("FE9C")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdUpdateConnectionParameters : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;
        BelmeRixWord m_connectionIntervalMin;
        BelmeRixWord m_connectionIntervalMax;
        BelmeRixWord m_slaveLatency;
        BelmeRixWord m_supervisionTimeout;
        /// <summary>
        /// A constructor for sending update connection parameters command
        /// </summary>
        /// <param name="connectionHandle">
        /// Connection Handle
        /// 
        /// Valid Range: 0x0000 - 0x08000 
        /// 
        /// Default: 0x0000
        /// 
        /// Resolution: 1</param>
        /// <param name="connectionIntervalMin">
        /// Hexadecimal value of the tconn_interval_min for the connection.
        /// 
        /// Resolution: 1.25 ms
        /// 
        /// Range: 0x0006 - 0x0C80 
        /// 
        /// ([7.5ms,4s] ; multiple of 1.25ms)
        /// </param>
        /// <param name="connectionIntervalMax">
        /// Hexadecimal value of the tconn_interval_max for the connection.
        /// 
        /// Resolution: 1.25 ms
        /// 
        /// Range:0x0006 - 0x0C80 
        /// 
        /// ([7.5ms,4s] ; multiple of 1.25ms). 
        /// 
        /// Should not be less than the betweenconn_interval_min even when connection interval update has to be rejected.
        /// </param>
        /// <param name="slaveLatency">
        /// Hexadecimal value of the tslave_latency for the connection.
        /// 
        /// Resolution: 1
        /// 
        /// Range: 0x0000 - 0x01F3
        /// </param>
        /// <param name="supervisionTimeout">
        /// Hexadecimal value of the tsupervision_timeout for the connection.
        /// 
        /// Resolution: 10 ms
        /// 
        /// Range: 0x0000 - 0xC80 
        /// 
        /// ([100ms,32s] ; Multiple of 10ms)
        /// </param>
        public BelmeRixCmdUpdateConnectionParameters(BelmeRixWord connectionHandle, 
            BelmeRixWord connectionIntervalMin,
            BelmeRixWord connectionIntervalMax,
            BelmeRixWord slaveLatency,
            BelmeRixWord supervisionTimeout)
            : base("CMD_UPDATE_CONNECTION_PARAMETERS", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_connectionIntervalMin = connectionIntervalMin;
            m_connectionIntervalMax = connectionIntervalMax;
            m_slaveLatency = slaveLatency;
            m_supervisionTimeout = supervisionTimeout;
        }
        /// <summary>
        /// Private constructor used only by Create, which fills all five fields.
        /// </summary>
        BelmeRixCmdUpdateConnectionParameters()
            : base("CMD_UPDATE_CONNECTION_PARAMETERS", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes connectionHandle of the update connection parameters command
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }
        /// <summary>
        /// A read-only property which describes connectionIntervalMin of the update connection parameters command
        /// </summary>
        public BelmeRixWord ConnectionIntervalMin
        {
            get
            {
                return m_connectionIntervalMin;
            }
        }
        /// <summary>
        /// A read-only property which describes connectionIntervalMax of the update connection parameters command
        /// </summary>
        public BelmeRixWord ConnectionIntervalMax
        {
            get
            {
                return m_connectionIntervalMax;
            }
        }
        /// <summary>
        /// A read-only property which describes slaveLatency of the update connection parameters command
        /// </summary>
        public BelmeRixWord SlaveLatency
        {
            get
            {
                return m_slaveLatency;
            }
        }
        /// <summary>
        /// A read-only property which describes supervisionTimeout of the update connection parameters command
        /// </summary>
        public BelmeRixWord SupervisionTimeout
        {
            get
            {
                return m_supervisionTimeout;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdUpdateConnectionParameters obj)
        {
            bool err = false;
            obj = null;
            try
            {
                // The five words are read in a fixed order: handle, interval min, interval max,
                // latency, timeout. This must stay in step with GetBytes, or the values shift into
                // the wrong fields.
                obj = new BelmeRixCmdUpdateConnectionParameters();
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!err)
                {
                    // A failure on any field abandons the whole command; a partly filled object is
                    // never returned.
                    return err;
                }                
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMin);
                if (!err)
                {
                    return err;
                }                
                err = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMax);
                if (!err)
                {
                    return err;
                }                
                err = BelmeRixWord.Create(data, ref index, out obj.m_slaveLatency);
                if (!err)
                {
                    return err;
                }                
                err = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout);
                if (!err)
                {
                    return err;
                }
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            // The byte order is handle, interval min, interval max, latency, timeout, the same
            // order Create reads. For example, 0x0006 in an interval field means 6 × 1.25 ms = 7.5
            // ms, and 0x0C80 means 3200 × 1.25 ms = 4 s.
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            m_connectionHandle.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            m_connectionIntervalMin.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            m_connectionIntervalMax.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            // Latency is a plain count of connection events; the documented top value 0x01F3 is
            // 499.
            m_slaveLatency.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            // The timeout counts in 10 ms steps, so 0x0C80 = 3200 × 10 ms = 32 s.
            m_supervisionTimeout.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }

    /// <summary>
    /// This API cancels connection attempt for a given peer BD address (BD address is that of the device which is to be connected).
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "30000")]
    [BelmeRixDongleCmd("FE9D")]
    public class BelmeRixCmdCancelConnection : BelmeRixProtocolCmdBase
    {
        BelmeRixBdAddr m_peerBDAddr;
        /// <summary>
        /// A constructor for sending cancel connection command
        /// </summary>
        /// <param name="peerBDAddr">Peer Device Address</param>
        public BelmeRixCmdCancelConnection(BelmeRixBdAddr peerBDAddr)
            : base("CMD_CANCEL_CONNECTION", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdCancelConnection()
            : base("CMD_CANCEL_CONNECTION", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes peerBDAddr of the cancel connection command
        /// </summary>
        public BelmeRixBdAddr PeerBDAddr
        {
            get
            {
                return m_peerBDAddr;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCancelConnection obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdCancelConnection();
                // The peer address is the only parameter.
                err = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                if (!err)
                {
                    return err;
                }
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The payload is the serialized peer address.
            m_peerBDAddr.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }
    /// <summary>
    /// This API generates BD address for a specific device.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE86", "1.0", "1.0")]
    public class BelmeRixCmdGenerateBdAddr_V1_0 : BelmeRixProtocolCmdBase
    {
        BelmeRixByte m_bdAddrType;
        /// <summary>
        /// A constructor for sending generate BD address command
        /// </summary>
        /// <param name="bdAddrType">BD address type</param>
        public BelmeRixCmdGenerateBdAddr_V1_0(BelmeRixByte bdAddrType)
            : base("CMD_GENERATE_BD_ADDR", "GAP")
        {
            m_bdAddrType = bdAddrType;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdGenerateBdAddr_V1_0()
            : base("CMD_GENERATE_BD_ADDR", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes BD address type of the generate BD address command
        /// </summary>
        public BelmeRixByte BdAddrType
        {
            get
            {
                return m_bdAddrType;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGenerateBdAddr_V1_0 obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGenerateBdAddr_V1_0();
                // A single byte selecting the address type is the whole parameter set.
                err = BelmeRixByte.Create(data, ref index, out obj.m_bdAddrType);
                if (!err)
                {
                    return err;
                }
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The payload is one type byte.
            m_bdAddrType.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }

    }
    /// <summary>
    /// This API is in response to the BELMERIX_EVT_GAP_OOB_GENERATE_DATA event, with respect to the “Out of Band” Flag received as part of BELMERIX_EVT_GAP_ENHANCED_AUTH_REQUEST_IND event in case of Secure Pairing.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True")]
    [BelmeRixDongleCmd("FE87", "1.0", "1.0")]
    public class BelmeRixCmdSetOOBData_V1_0 : BelmeRixProtocolCmdBase
    {
        BelmeRixByte m_oobFlag;
        /// <summary>
        /// The key is kept as a length-carrying data block so it can be serialized even when empty.
        /// </summary>
        BelmeRixData<byte> m_oobKey;
        BelmeRixData<byte> m_oobData;
        /// <summary>
        /// A constructor for sending set OOB data command
        /// </summary>
        /// <param name="oobFlag">Represents the status of “OOB Availability” (1 = available at the device(and the payload published), 0 = not available at the device)</param>
        /// <param name="oobKey">Data sent to peer device. Not Implemented. Application can pass NULL</param>
        /// <param name="oobData">Data sent to peer device</param>
        public BelmeRixCmdSetOOBData_V1_0(BelmeRixByte oobFlag, BelmeRixData<byte> oobKey, BelmeRixData<byte> oobData)
            : base("CMD_SET_OOB_DATA", "GAP")
        {
            m_oobFlag = oobFlag;
            m_oobKey = oobKey ?? new BelmeRixData<byte>();
            m_oobData = oobData;
        }
        /// <summary>
        /// Private constructor used only by Create; the three fields are filled there in order.
        /// </summary>
        BelmeRixCmdSetOOBData_V1_0()
            : base("CMD_SET_OOB_DATA", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes OOB flag of the set OOB data command
        /// </summary>
        public BelmeRixByte OobFlag
        {
            get
            {
                return m_oobFlag;
            }
        }
        /// <summary>
        /// A read-only property which describes OOB key of the set OOB data command
        /// </summary>
        public BelmeRixData<byte> OobKey
        {
            get
            {
                return m_oobKey;
            }
        }
        /// <summary>
        /// A read-only property which describes OOB data of the set OOB data command
        /// </summary>
        public BelmeRixData<byte> OobData
        {
            get
            {
                return m_oobData;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetOOBData_V1_0 obj)
        {
            bool err = false;
            obj = null;
            try
            {
                // The fields are read in the same order that GetBytes writes them: flag, key, then
                // data. Changing the order on either side breaks round-tripping. An early return
                // still runs the finally block, so obj is cleared on any failure.
                obj = new BelmeRixCmdSetOOBData_V1_0();
                err = BelmeRixByte.Create(data, ref index, out obj.m_oobFlag);
                if (!err)
                {
                    return err;
                }
                // The key is parsed as a BelmeRixData block even when no key is meant to be sent, so
                // the byte stream must still hold its encoding.
                err = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobKey);
                if (!err)
                {
                    return err;
                }
                // The data block follows the key directly, starting at the index the key parse
                // left.
                err = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobData);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Wire layout is flag, key, data, matching the read order in Create. Each part is
            // appended at the running index, so the order here sets the byte order sent.
            int index = 0;
            bytes = new byte[0];
            byte[] myBytes = null;
            m_oobFlag.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            // The key block is written even if it carries nothing, keeping the data block at its
            // expected position.
            m_oobKey.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
            m_oobData.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }
    /// <summary>
    /// This API is in response to the BELMERIX_EVT_GAP_ENHANCED_KEY_GEN_REQUEST event, 
    /// with respect to the “Out of Band” key flags values received as part of BELMERIX_EVT_GAP_ENHANCED_AUTH_REQUEST_IND event in case of Secure Pairing
    /// </summary>
    [BelmeRixDongleCmd("FE95")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGenerateKeys : BelmeRixProtocolCmdBase
    {
        BelmeRixByte m_keyFlags;
        /// <summary>
        /// A constructor for sending generate keys command
        /// </summary>
        /// <param name="keyFlags">Key Flag</param>
        public BelmeRixCmdGenerateKeys(BelmeRixByte keyFlags)
            : base("CMD_GENERATE_KEYS", "GAP")
        {
            m_keyFlags = keyFlags;
        }
        /// <summary>
        /// Private constructor used only by Create.
        /// </summary>
        BelmeRixCmdGenerateKeys()
            : base("CMD_GENERATE_KEYS", "GAP")
        {
        }
        /// <summary>
        /// A read-only property which describes key flag of the generate keys command
        /// </summary>
        public BelmeRixByte KeyFlags
        {
            get
            {
                return m_keyFlags;
            }
        }
        /// <summary>
        /// A static builder method to parse command parameters
        /// </summary>       
        /// <returns>Return true if parsing succeed, return false while failed</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGenerateKeys obj)
        {
            bool err = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGenerateKeys();
                // One flags byte is the whole parameter set.
                err = BelmeRixByte.Create(data, ref index, out obj.m_keyFlags);
                if (!err)
                {
                    return err;
                }                
                err = true;
            }
            catch (Exception)
            {
                err = false;
            }
            finally
            {
                if (err == false)
                {
                    obj = null;
                }
            }
            return err;
        }
        /// <summary>
        /// Get command parameter in bytes array format
        /// </summary>
        /// <param name="bytes">Bytes Array</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];

            byte[] myBytes = null;
            // The payload is the single key-flags byte.
            m_keyFlags.GetBytes(out myBytes);
            ArrayResizeAndCopy(myBytes, 0, ref bytes, ref index, myBytes.Length);
        }
    }
}
