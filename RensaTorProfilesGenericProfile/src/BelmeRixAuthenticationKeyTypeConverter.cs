using System;
using System.ComponentModel;
using System.Globalization;

using RensaTor.Common.Datatypes;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.GUI;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Serves as the type converter for Authentication Key types
        ///     which will always need to inherit from ClonableList of type byte
        ///
        internal class BelmeRixAuthenticationKeyTypeConverter : BelmeRixCloneableListTypeConverter<byte>
        {
            /// <summary>
            /// Text is split on the separator into bytes and then sized to exactly keySize bytes.
            /// </summary>
            private const string DEFAULT_INPUT = "00"; // default to input all zero if no input was detected
            private char m_splitChar;
            private int m_keySize;

            ///
            ///     Initializes a new instance of the BelmeRixAuthenticationKeyTypeConverter class.
            ///
            public BelmeRixAuthenticationKeyTypeConverter(int keySize)
                : this(':', keySize)
            {
            }

            ///
            ///     Initializes a new instance of the BelmeRixAuthenticationKeyTypeConverter class
            ///
            public BelmeRixAuthenticationKeyTypeConverter(char splitChar, int keySize)
                : base(splitChar, false)
            {
                m_splitChar = splitChar;
                m_keySize = keySize;

            }

            ///
            ///     Converts from string.
            ///
            ///     @param  context     The context.
            ///     @param  culture     The culture.
            ///     @param  value       The value.
            ///
            ///     @return Null if it fails, else the converted from object.
            ///
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value.GetType().Equals(typeof(string)))
                {
                    try
                    {
                        string dataSequence = ((string)value);
                        // Empty or null text becomes one zero byte, which is then padded out to
                        // keySize.
                        if (String.IsNullOrEmpty(dataSequence))
                        {
                            dataSequence = DEFAULT_INPUT;
                        }
                        byte[] populatingBuffer;

                        // we know the type is byte
                        bool convertSuccess = MelreLinUtils.TryConvertDataByteStringToRawBytes(dataSequence, m_splitChar, out populatingBuffer);
                        // A string that is not a byte sequence gives null and no exception.
                        if (!convertSuccess)
                        {
                            return null;
                        }

                        byte[] rawKey = new byte[m_keySize];
                        rawKey.Initialize();

                        // Copy into Raw Buffer
                        if (populatingBuffer.Length != m_keySize)
                        {
                            // Shorter input is right-aligned with leading zeros: with keySize 4,
                            // "01:02" gives 00 00 01 02.
                            if (populatingBuffer.Length < m_keySize)
                            {
                                for (int i = 0; i < populatingBuffer.Length; i++)
                                {
                                    rawKey[m_keySize - populatingBuffer.Length + i] = populatingBuffer[i];
                                }
                            }
                            else
                            {
                                // Longer input keeps the first keySize bytes and drops the rest:
                                // with keySize 2, "01:02:03" gives 01 02.
                                for (int i = 0; i < m_keySize; i++)
                                {
                                    rawKey[i] = populatingBuffer[i];
                                }
                            }
                        }
                        else
                        {
                            // Exact length uses the parsed array as it is.
                            rawKey = populatingBuffer;
                        }

                        return new BelmeRixClonableList<byte>(rawKey);
                    }
                    catch
                    {
                        // Any exception while converting gives null too.
                        return null;
                    }
                }
                else
                {
                    return base.ConvertFrom(context, culture, value);
                }
            }

            ///
            ///     Converts to an object.
            ///
            ///     @param  context         The context.
            ///     @param  culture         The culture.
            ///     @param  value           The value.
            ///     @param  destinationType Type of the destination.
            ///
            ///     @return The given data converted to an object.
            ///
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
