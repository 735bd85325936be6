/*
 * Carries six byte-typed security settings for the local device. The command is built either from
 * values or, through Create, by parsing a byte array, and GetBytes writes the same six fields back
 * out. Create and GetBytes must keep the same field order, because each relies only on that order
 * and uses no tags or lengths. The attributes tie the class to a command identifier, a protocol
 * version and a request timeout.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the security the local device asks for when pairing (protocol 1.2 layout, with the
    /// pairing properties and the secure-connections-only mode).
    /// </summary>
    [BelmeRixDongleCmd("FE8D", "1.2", null)]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetLocalDeviceSecurity : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The order of these six fields is the wire order, used both by Create when reading and by
        /// GetBytes when writing.
        /// </summary>
        private BelmeRixByte m_securityLevel;
        private BelmeRixByte m_bonding;
        private BelmeRixByte m_encryptionKeySize;
        private BelmeRixByte m_authenticationResponse;
        private BelmeRixByte m_pairingProperties;
        private BelmeRixByte m_secureConnectionOnlyMode;

        public BelmeRixCmdSetLocalDeviceSecurity(BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte authenticationResponse, BelmeRixByte pairingProperties, BelmeRixByte secureConnectionOnlyMode)
            : base("CMD_SET_LOCAL_DEVICE_SECURITY", "GAP")
        {
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
            m_pairingProperties = pairingProperties;
            m_secureConnectionOnlyMode = secureConnectionOnlyMode;
        }

        /// <summary>
        /// This shorter form sets pairing properties and secure-connections-only mode to zero, so
        /// the serialized command still holds all six fields.
        /// </summary>
        public BelmeRixCmdSetLocalDeviceSecurity(BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte authenticationResponse)
            : this(securityLevel, bonding, encryptionKeySize, authenticationResponse, new BelmeRixByte(0), new BelmeRixByte(0))
        {
        }

        /// <summary>
        /// Used only by Create, which fills the fields straight through their out parameters; until
        /// then the fields are unset.
        /// </summary>
        private BelmeRixCmdSetLocalDeviceSecurity()
            : base("CMD_SET_LOCAL_DEVICE_SECURITY", "GAP")
        {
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

        public BelmeRixByte SecureConnectionOnlyMode
        {
            get { return m_secureConnectionOnlyMode; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetLocalDeviceSecurity obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // The object is made before any read so that each BelmeRixByte.Create call can
                // write into its field directly, with index moving forward after each read.
                obj = new BelmeRixCmdSetLocalDeviceSecurity();
                result = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel);
                // An early return still passes through finally, which nulls obj; index is not
                // rolled back and stays past the fields already read.
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_bonding);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_pairingProperties);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_secureConnectionOnlyMode);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // Any exception thrown while reading, for example from data that is too short, is
                // turned into a false return rather than passed to the caller.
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

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            // The array starts empty and ArrayResizeAndCopy grows it with each field, while index
            // marks where the next field goes.
            bytes = new byte[0];
            byte[] temp = null;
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
            // This is the last field written and must stay the last one read in Create, or the
            // layout will no longer round-trip.
            m_secureConnectionOnlyMode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
