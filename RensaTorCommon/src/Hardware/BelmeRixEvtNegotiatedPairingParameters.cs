/*
 * Holds the event that reports the parameters a pairing settled on, and turns it into bytes and
 * back. Create reads seven fields in a fixed order from a shared buffer, starting at the caller's
 * index: command op code, connection handle, state, security level, bonding, encryption key size
 * and pairing properties. GetBytes writes them in that same order. Reading stops at the first
 * field that fails or throws, and the finally then makes sure the caller gets null instead of a
 * partly filled object.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// The parameters a pairing procedure settled on.
    /// 
    /// Value : 0x06A1
    /// </summary>
    [BelmeRixDongleCmd("06A1")]
    public class BelmeRixEvtNegotiatedPairingParameters : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_state;
        private BelmeRixByte m_securityLevel;
        private BelmeRixByte m_bonding;
        private BelmeRixByte m_encryptionKeySize;
        private BelmeRixByte m_pairingProperties;

        public BelmeRixEvtNegotiatedPairingParameters(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixByte state, BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte pairingProperties)
            : base("EVT_NEGOTIATED_PAIRING_PARAMETERS", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_state = state;
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_pairingProperties = pairingProperties;
        }

        /// <summary>
        /// Only Create uses this constructor. It fills all seven fields through out arguments
        /// before the object is handed out.
        /// </summary>
        private BelmeRixEvtNegotiatedPairingParameters()
            : base("EVT_NEGOTIATED_PAIRING_PARAMETERS", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte State
        {
            get { return m_state; }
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

        public BelmeRixByte PairingProperties
        {
            get { return m_pairingProperties; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtNegotiatedPairingParameters obj)
        {
            bool result = false;
            obj = null;
            // A return inside the try still runs the finally, which sets obj to null whenever
            // result is false. A failure at any of the seven reads is therefore reported the same
            // way.
            try
            {
                obj = new BelmeRixEvtNegotiatedPairingParameters();
                // The two word-typed fields, op code and connection handle, come first. Each read
                // starts where the previous one ended.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                // The five byte-typed fields follow in a fixed order. If, say, the bonding read
                // fails, index keeps the advance made by the four reads before it, because nothing
                // puts it back.
                result = BelmeRixByte.Create(data, ref index, out obj.m_state);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_bonding);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_pairingProperties);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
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

        /// <summary>
        /// Writes the fields from an empty array onward in the order Create reads them. Moving or
        /// adding a field here needs the same change in Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_state.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_securityLevel.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_bonding.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_encryptionKeySize.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_pairingProperties.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
