/*
 * Builds the request that switches address resolution off or on, and reads it back from a buffer.
 * Create and GetBytes handle only the one control field, so the payload is whatever bytes
 * BelmeRixByte writes for it.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Turns address resolution in the controller off (0) or on (1).
    /// </summary>
    [BelmeRixDongleCmd("FEB0")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdAddressResolutionControl : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_control;

        public BelmeRixCmdAddressResolutionControl(BelmeRixByte control)
            : base("CMD_ADDRESS_RESOLUTION_CONTROL", "GAP")
        {
            m_control = control;
        }

        /// <summary>
        /// Private, so only Create builds an instance with no control value; Create then fills that
        /// value through an out argument.
        /// </summary>
        private BelmeRixCmdAddressResolutionControl()
            : base("CMD_ADDRESS_RESOLUTION_CONTROL", "GAP")
        {
        }

        public BelmeRixByte Control
        {
            get { return m_control; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdAddressResolutionControl obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdAddressResolutionControl();
                result = BelmeRixByte.Create(data, ref index, out obj.m_control);
                // On false, the early return still passes through finally, which sets obj to null.
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // Any exception while reading ends as false with obj null.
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
            // The payload holds nothing but the control field's bytes.
            bytes = new byte[0];
            byte[] temp = null;
            m_control.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
