/*
 * Builds and parses the command that sets the local device's identity address. The address is the
 * only payload. The public constructor stores it for sending, Create reads one address at index
 * into an instance from the private constructor, and GetBytes returns that address's bytes with
 * nothing added.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the identity address of the local device.
    /// </summary>
    [BelmeRixDongleCmd("FEB1")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetIdentitiyAddress : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_identityAddress;

        public BelmeRixCmdSetIdentitiyAddress(BelmeRixBdAddr identityAddress)
            : base("CMD_SET_IDENTITY_ADDRESS", "GAP")
        {
            m_identityAddress = identityAddress;
        }

        /// <summary>
        /// Lets Create make an instance before the address is known; the field is then filled
        /// through the out argument.
        /// </summary>
        private BelmeRixCmdSetIdentitiyAddress()
            : base("CMD_SET_IDENTITY_ADDRESS", "GAP")
        {
        }

        public BelmeRixBdAddr IdentityAddress
        {
            get { return m_identityAddress; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetIdentitiyAddress obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetIdentitiyAddress();
                // index is passed by ref, so the caller can continue parsing from wherever the
                // address reader leaves it.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_identityAddress);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // Exceptions count as a failed parse rather than escaping to the caller.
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
            bytes = new byte[0];
            byte[] temp = null;
            m_identityAddress.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
