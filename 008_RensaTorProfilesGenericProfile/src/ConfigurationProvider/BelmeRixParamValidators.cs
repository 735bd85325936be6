using System;
using System.ComponentModel;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Wraps an inclusive UInt16 range check as a CyPropValidator. The multiplier and unit are used
    /// only to word the error message.
    /// </summary>
    public class BelmeRixParamRangeValidator
    {
        private readonly UInt16 m_rangeMin;
        private readonly UInt16 m_rangeMax;
        private readonly double m_multiplier;
        private readonly string m_unit;
        public CyPropValidator Validator { get; private set; }
        public BelmeRixParamRangeValidator(ushort rangeMin, ushort rangeMax, double multiplier, string unit)
        {
            m_rangeMin = rangeMin;
            m_rangeMax = rangeMax;
            m_multiplier = multiplier;
            m_unit = unit;
            // The delegate is bound once here, so callers can pass Validator directly to a
            // descriptor constructor.
            this.Validator = new CyPropValidator(RangeValidator);
        }

        private bool RangeValidator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // Unboxing needs the boxed value to be exactly UInt16. Any other boxed numeric type
            // throws InvalidCastException here rather than failing validation.
            var input = (UInt16)value;
            // Both bounds are inclusive, so the range limits themselves pass.
            if (input < m_rangeMin || input > m_rangeMax)
            {
                // The bounds are held in raw units, but the message shows them in the displayed
                // unit. With bounds 4 and 16384 and a multiplier of 0.625 it reads "between 2.5 …
                // and 10240 …", with the unit string after each number.
                msg = string.Format("Enter a value between {1} {0} and {2} {0}", m_unit, m_rangeMin * m_multiplier, m_rangeMax * m_multiplier);
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }

    /// <summary>
    /// Checks that a ulong fits in a 48-bit device address.
    /// </summary>
    public class BelmeRixBdAddrValidator
    {
        public CyPropValidator Validator { get; private set; }

        public BelmeRixBdAddrValidator()
        {
            Validator = new CyPropValidator(RangeValidator);
        }
        private bool RangeValidator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool result = false;
            // The value must be a boxed ulong. Any other boxed type throws on unboxing.
            var input = (ulong)value;
            // 281474976710655 is 2^48 - 1, the largest value that fits in a 48-bit device address.
            const ulong MIN_BDADDR = 0, MAX_BDADDR = 281474976710655;
            // The value is rejected only when it is above the 48-bit maximum.
            if (input < MIN_BDADDR || input > MAX_BDADDR)
            {
                msg = CyneRenResource.ErrMsgBdAddrInvalid;
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
