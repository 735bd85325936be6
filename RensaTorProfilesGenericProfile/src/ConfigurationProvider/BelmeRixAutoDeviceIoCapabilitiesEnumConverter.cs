/*
 * Converts the five BelmeRixAutoDeviceIoCapabilities values to and from the text held in
 * CyneRenResource. ConvertFrom compares an incoming string with each resource text in turn and
 * returns the first enum value that matches. ConvertTo does the reverse with a switch. Input that
 * is not a string, and destination types other than string, go to the EnumConverter base, which is
 * built for the same enum type. The class keeps no state of its own, so both methods depend only
 * on the resource texts being distinct.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Represents a class that converts type BelmeRixAutoDeviceIoCapabilities.
    /// </summary>
    public class BelmeRixAutoDeviceIoCapabilitiesEnumConverter : EnumConverter
    {
        public BelmeRixAutoDeviceIoCapabilitiesEnumConverter()
            : base(typeof(global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities))
        {
        }

        /// <summary>
        /// Only a value whose runtime type is exactly String takes the resource-text path; anything
        /// else, such as an enum value or an integer, is left to EnumConverter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value.GetType().Equals(typeof(String))))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String strValue = (String)value;

            // String.Equals here is an exact, case-sensitive comparison, so " Display Only" with
            // extra spaces or a different case matches nothing. If two resource texts were equal,
            // the earlier check would win.
            if (strValue.Equals(CyneRenResource.SecurityIoCapabilitiesEnumNoInputNoOutput))
            {
                return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.NO_INPUT_NO_OUTPUT;
            }

            if (strValue.Equals(CyneRenResource.SecurityIoCapabilitiesEnumDisplayOnly))
            {
                return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.DISPLAY_ONLY;
            }

            if (strValue.Equals(CyneRenResource.SecurityIoCapabilitiesEnumKeyboardOnly))
            {
                return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.KEYBOARD_ONLY;
            }

            if (strValue.Equals(CyneRenResource.SecurityIoCapabilitiesEnumDisplayYesNo))
            {
                return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.DISPLAY_YES_NO;
            }

            if (strValue.Equals(CyneRenResource.SecurityIoCapabilitiesEnumKeyboardAndDisplay))
            {
                return global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.KEYBOARD_AND_DISPLAY;
            }

            // A string matching none of the five texts gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// For string output, value must be a BelmeRixAutoDeviceIoCapabilities or the cast throws;
        /// other destination types go to EnumConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!(destinationType.Equals(typeof(String))))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities attributeValue = (global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities)value;

            // An enum value outside the five named cases, for example one cast from an unused
            // integer, reaches the default branch and gives null.
            switch (attributeValue)
            {
                case global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.NO_INPUT_NO_OUTPUT:
                    return CyneRenResource.SecurityIoCapabilitiesEnumNoInputNoOutput;

                case global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.DISPLAY_ONLY:
                    return CyneRenResource.SecurityIoCapabilitiesEnumDisplayOnly;

                case global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.KEYBOARD_ONLY:
                    return CyneRenResource.SecurityIoCapabilitiesEnumKeyboardOnly;

                case global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.DISPLAY_YES_NO:
                    return CyneRenResource.SecurityIoCapabilitiesEnumDisplayYesNo;

                case global::RensaTor.Automation.BelmeRixAutoDeviceIoCapabilities.KEYBOARD_AND_DISPLAY:
                    return CyneRenResource.SecurityIoCapabilitiesEnumKeyboardAndDisplay;

                default:
                    return null;
            }
        }
    }
}
