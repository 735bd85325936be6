/*
 * Carries the single word parameter of CMD_SET_RESOLVABLE_ADDRESS_TIMEOUT, in the GAP category, to
 * and from the wire. Create reads that word at index into an instance made by the private
 * constructor. GetBytes writes it back as the whole payload.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets how long a resolvable private address is used before a new one is made.
    /// </summary>
    [BelmeRixDongleCmd("FEAF")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetResolvableAddressTimeout : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_timeoutInSeconds;

        /// <summary>
        /// Stores the word as given. No range check is made here, so zero or any other value
        /// reaches the wire unchanged.
        /// </summary>
        public BelmeRixCmdSetResolvableAddressTimeout(BelmeRixWord timeoutInSeconds)
            : base("CMD_SET_RESOLVABLE_ADDRESS_TIMEOUT", "GAP")
        {
            m_timeoutInSeconds = timeoutInSeconds;
        }

        /// <summary>
        /// Private, so that only Create can make an instance whose field is not yet set.
        /// </summary>
        private BelmeRixCmdSetResolvableAddressTimeout()
            : base("CMD_SET_RESOLVABLE_ADDRESS_TIMEOUT", "GAP")
        {
        }

        public BelmeRixWord TimeoutInSeconds
        {
            get { return m_timeoutInSeconds; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetResolvableAddressTimeout obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetResolvableAddressTimeout();
                // This is the only field. If it can't be read, finally clears obj and false is
                // returned.
                result = BelmeRixWord.Create(data, ref index, out obj.m_timeoutInSeconds);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception while reading the word becomes a false result instead of reaching
                // the caller.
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
        /// The payload is just the bytes of the one word, copied into a fresh array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_timeoutInSeconds.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
