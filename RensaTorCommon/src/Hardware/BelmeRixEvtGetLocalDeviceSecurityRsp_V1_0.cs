using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
#pragma warning disable 1591     // Disable missing xmlcomment warning

    /// <summary>
    /// Represents an event which is generated when the Central or the Peripheral receives the security requirements of the local device.
    /// </summary>
    [BelmeRixDongleCmd("0687", "1.0", "1.0")]
    public class BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0 : BelmeRixProtocolCmdBase
    {

        #region Private Data Members

        /// <summary>
        /// The GetLocalDeviceSecurity command opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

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
        /// Gets the get local device security command opcode.
        /// </summary>
        /// <value>
        /// The get local device security command opcode.
        /// </value> 
        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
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
        /// Infrastructure. Initializes a new instance of the <see cref="BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0"/> class.
        /// 
        /// </summary>
        /// <param name="commandOpCode">The get local device security command opcode.</param>
        /// <param name="securityLevel">The security level of the local device required on the link depending on current connectivity state.</param>
        /// <param name="bonding">Based on pairing of the local device. Bonding does not take Link Key distribution into account.</param>
        /// <param name="encryptionKeySize">Encryption key size.</param>
        /// <param name="authenticationResponse">Authentication response required or passkey required.</param>
        public BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0
            (
            BelmeRixWord commandOpCode,
            BelmeRixByte securityLevel,
            BelmeRixByte bonding,
            BelmeRixByte encryptionKeySize,
            BelmeRixByte authenticationResponse
            )
            : base("EVT_GET_LOCAL_DEVICE_SECURITY_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0"/> class from being created.
        /// Prevents a default instance of the <see cref="BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0"/> class from being created.
        /// </summary>
        public BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0()
            : base("EVT_GET_LOCAL_DEVICE_SECURITY_RESPONSE", "GAP") { }

        #endregion

        #region Create from Data Stream
        /// <summary>
        /// Create a <see cref="BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0"/> object from the data stream.
        /// </summary>
        /// <param name="data">The byte stream which contains the data of <see cref="BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0"/> object</param>
        /// <param name="index">Starting index in the byte stream</param>
        /// <param name="obj">Output parameter where the created object will be returned</param>
        /// <returns>True if successfuly created, else false</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                // The private constructor allows Create to fill the fields through out arguments.
                obj = new BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0();
                // The opcode word is followed by four single-byte fields, read in the order the
                // dongle sends them; each read advances index past its own bytes.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_bonding); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize); if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse); if (!result) return result;
                // Reached only when all five fields were read.
                result = true;
            }
            catch (Exception)
            {
                // Exceptions from the field readers become a false result rather than escaping.
                result = false;
            }
            finally
            {
                // On failure the partial object is discarded and null is returned; index is not
                // restored.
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
            // Appends the fields in the same order Create reads them, so the output can be read
            // back into an equal event.
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;

            // The opcode must stay first, matching the first read in Create.
            m_commandOpCode.GetBytes(out temp);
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
