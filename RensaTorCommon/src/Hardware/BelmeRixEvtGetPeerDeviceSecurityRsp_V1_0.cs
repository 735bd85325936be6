using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
#pragma warning disable 1591     // Disable missing xmlcomment warning

    /// <summary>
    /// Represents an event which is generated whenever the Central receives the security information of the remote device.
    /// </summary>
    [BelmeRixDongleCmd("0688", "1.0", "1.0")]
    public class BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0 : BelmeRixProtocolCmdBase
    {

        #region Private Data Members

        /// <summary>
        /// The GetPeerDeviceSecurity command opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

        /// <summary>
        /// Unique identifier of the logical connection with the remote device.
        /// </summary>
        private BelmeRixWord m_connectionHandle;

        /// <summary>
        /// The security level of the local device required on the link depending on current connectivity state.
        /// </summary>
        private BelmeRixByte m_securityLevel;

        /// <summary>
        /// Based on pairing of the local device. Bonding does not take Link Key distribution into account.
        /// </summary>
        private BelmeRixByte m_bonding;

        /// <summary>
        /// Encryption key size.
        /// </summary>
        private BelmeRixByte m_encryptionKeySize;

        /// <summary>
        /// Authentication response required or passkey required.
        /// </summary>
        private BelmeRixByte m_authenticationResponse;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the GetPeerDeviceSecurity command opcode.
        /// </summary>
        /// <value>
        /// The GetPeerDeviceSecurity command opcode.
        /// </value> 
        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        /// <summary>
        /// Gets the unique identifier of the logical connection with the remote device.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value> 
        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }


        /// <summary>
        /// Gets the security level of the local device required on the link depending on current connectivity state.
        /// </summary>
        /// <value>
        /// The security level.
        /// </value> 
        public BelmeRixByte SecurityLevel
        {
            get { return m_securityLevel; }
        }


        /// <summary>
        /// Gets the bonding.
        /// </summary>
        /// <value>
        /// The bonding.
        /// </value> 
        public BelmeRixByte Bonding
        {
            get { return m_bonding; }
        }


        /// <summary>
        /// Gets the size of the encryption key.
        /// </summary>
        /// <value>
        /// The size of the encryption key.
        /// </value> 
        public BelmeRixByte EncryptionKeySize
        {
            get { return m_encryptionKeySize; }
        }


        /// <summary>
        /// Gets the authentication response.
        /// </summary>
        /// <value>
        /// The authentication response. 
        /// </value> 
        public BelmeRixByte AuthenticationResponse
        {
            get { return m_authenticationResponse; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0"/> class.
        /// </summary>
        /// <param name="commandOpCode">The get peer device security command opcode.</param>
        /// <param name="connectionHandle">Unique identifier of the logical connection with the remote device.</param>
        /// <param name="securityLevel">The security level of the local device required on the link depending on current connectivity state.</param>
        /// <param name="bonding">Based on pairing of the local device. Bonding does not take Link Key distribution into account.</param>
        /// <param name="encryptionKeySize">Encryption key size.</param>
        /// <param name="authenticationResponse">Authentication response required or passkey required.</param>
        public BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0
            (
            BelmeRixWord commandOpCode,
            BelmeRixWord connectionHandle,
            BelmeRixByte securityLevel,
            BelmeRixByte bonding,
            BelmeRixByte encryptionKeySize,
            BelmeRixByte authenticationResponse
            )
            : base("EVT_GET_PEER_DEVICE_SECURITY_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0"/> class from being created.
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0"/> class from being created.
        /// </summary>
        public BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0()
            : base("EVT_GET_PEER_DEVICE_SECURITY_RESPONSE", "GAP") { }

        #endregion

        #region Create from Data Stream
        /// <summary>
        /// Create a <see cref="BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0"/> object from the data stream.
        /// </summary>
        /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0"/> object</param>
        /// <param name="index">Starting index in the byte stream</param>
        /// <param name="obj">Output parameter where the created object will be returned</param>
        /// <returns>True if successfuly created, else false</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                // The private constructor lets Create write each field through out arguments.
                obj = new BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0();
                // Unlike the local security event, a connection handle word comes right after the
                // opcode; the remaining fields follow in the same order, and each read advances
                // index.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode); if (!result) return result;
                // The handle must be read before the security fields, or every later field is
                // taken from the wrong bytes.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_bonding); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse); if (!result) return result;
                // Reached only when every field was read.
                result = true;
            }
            catch (Exception)
            {
                // Exceptions from the readers become a false result.
                result = false;
            }
            finally
            {
                // A failed parse yields null and false; index is left wherever the failing read
                // stopped.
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
            // Writes the fields in the order Create reads them, connection handle second.
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;

            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            // The handle must stay between the opcode and the security level to match Create.
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_securityLevel.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_bonding.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_encryptionKeySize.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);

            m_authenticationResponse.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }

        #endregion
    }

#pragma warning restore 1591
}
