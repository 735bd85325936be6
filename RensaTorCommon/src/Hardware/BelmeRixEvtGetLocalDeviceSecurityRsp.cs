/*
 * Reads and writes the local device security response: a command opcode word followed by five
 * one-byte fields giving security level, bonding, encryption key size, authentication response and
 * pairing properties. Create fills a blank instance field by field in that order and stops at the
 * first field that fails. GetBytes appends the same fields in the same order. The public
 * constructor builds an instance from given values, while the private one exists for Create.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Local Device Security command (protocol 1.2 layout).
    /// 
    /// Value : 0x0687
    /// </summary>
    [BelmeRixDongleCmd("0687", "1.2", null)]
    public class BelmeRixEvtGetLocalDeviceSecurityRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Fields are listed in wire order, and Create and GetBytes each walk them in this order,
        /// so a new field must be added at the same place in both.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixByte m_securityLevel;
        private BelmeRixByte m_bonding;
        private BelmeRixByte m_encryptionKeySize;
        private BelmeRixByte m_authenticationResponse;
        private BelmeRixByte m_pairingProperties;

        public BelmeRixEvtGetLocalDeviceSecurityRsp(BelmeRixWord commandOpCode, BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte authenticationResponse, BelmeRixByte pairingProperties)
            : base("EVT_GET_LOCAL_DEVICE_SECURITY_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
            m_pairingProperties = pairingProperties;
        }

        private BelmeRixEvtGetLocalDeviceSecurityRsp()
            : base("EVT_GET_LOCAL_DEVICE_SECURITY_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixByte SecurityLevel
        {
            get { return m_securityLevel; }
        }

        public BelmeRixByte Bonding
        {
            get { return m_bonding; }
        }

        public BelmeRixByte EncryptionKeySize
        {
            get { return m_encryptionKeySize; }
        }

        public BelmeRixByte AuthenticationResponse
        {
            get { return m_authenticationResponse; }
        }

        public BelmeRixByte PairingProperties
        {
            get { return m_pairingProperties; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetLocalDeviceSecurityRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // The object is created before any field is read so each parser can write straight
                // into its fields through out arguments.
                obj = new BelmeRixEvtGetLocalDeviceSecurityRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                // Each early return of false skips the remaining fields; because it leaves the try
                // block, the finally block still runs and clears obj.
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_bonding);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_pairingProperties);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any parser, for example when data is null, is turned into a
                // false result instead of reaching the caller.
                result = false;
            }
            finally
            {
                // Clearing obj on failure means a caller gets either a complete object or null,
                // never one with only some fields read.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            // Output begins empty, and each field's bytes are appended at index, giving the opcode
            // first and pairing properties last.
            bytes = new byte[0];
            byte[] temp = null;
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
            m_pairingProperties.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
