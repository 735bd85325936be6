/*
 * Holds the four one-byte parameters of the CMD_SET_LOCAL_DEVICE_SECURITY command and converts
 * them to and from the wire. A caller either builds a command with the four-argument constructor
 * and calls GetBytes, or passes received bytes to Create, which fills the fields of an instance
 * made by the public parameterless constructor. Create and GetBytes share one field order:
 * security level, bonding, encryption key size, authentication response. If that layout changes,
 * both methods must change together.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE8D", "1.0", "1.0")]
    public class BelmeRixCmdSetLocalDeviceSecurity_V1_0 : BelmeRixProtocolCmdBase
    {
        BelmeRixByte m_securityLevel;
        BelmeRixByte m_bonding;
        BelmeRixByte m_encryptionKeySize;
        BelmeRixByte m_authenticationResponse;

        /// <summary>
        /// Names the command CMD_SET_LOCAL_DEVICE_SECURITY in the GAP category and stores the four
        /// values as given, with no range check.
        /// </summary>
        public BelmeRixCmdSetLocalDeviceSecurity_V1_0(BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte encryptionKeySize, BelmeRixByte authenticationResponse) : base("CMD_SET_LOCAL_DEVICE_SECURITY", "GAP")
        {
            m_securityLevel = securityLevel;
            m_bonding = bonding;
            m_encryptionKeySize = encryptionKeySize;
            m_authenticationResponse = authenticationResponse;
        }

        /// <summary>
        /// Leaves all four fields unset. Create relies on this constructor and fills each field
        /// through an out argument, so GetBytes only has data to write once those fields are set.
        /// </summary>
        public BelmeRixCmdSetLocalDeviceSecurity_V1_0() : base("CMD_SET_LOCAL_DEVICE_SECURITY", "GAP")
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
        
        /// <summary>
        /// Reads the four fields one after another, each call moving index past what it consumed. A
        /// false result or any exception stops the parse, and the finally block then sets obj to
        /// null, so a caller never gets a half-filled command. index is not rewound here when a
        /// later field fails.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetLocalDeviceSecurity_V1_0 obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                // The object is made before parsing so that each field read can write straight
                // into its field through out.
                obj = new BelmeRixCmdSetLocalDeviceSecurity_V1_0();
                retVal = BelmeRixByte.Create(data, ref index, out obj.m_securityLevel);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_bonding);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_encryptionKeySize);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_authenticationResponse);
                if (!retVal)
                    return retVal;

                retVal = true;
			}
			catch (Exception)
			{
				// An exception from any field read counts as a failed parse instead of reaching
				// the caller.
				retVal = false;
			}
			finally
			{
				// Runs on every exit, including the early returns above, which is how each failure
				// path ends with obj set to null.
				if (!retVal)
				{
					obj = null;
				}
			}

			return retVal;
        }

        /// <summary>
        /// Starts from an empty array and appends each field's bytes in the same order Create reads
        /// them. index, passed by ref, carries the write position from one copy to the next.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] data = null;

            m_securityLevel.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_bonding.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_encryptionKeySize.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_authenticationResponse.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
