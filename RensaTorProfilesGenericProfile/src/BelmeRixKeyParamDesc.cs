/*
 * Describes an authentication key setting whose value is a BelmeRixClonableList<byte> of fixed
 * length. Its UI editor and type converter both use ':' as the separator and the same key size.
 * The category, name and description come from the constructor. The default is null, and no
 * standard values are offered.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.Common;

using RensaTor.Profiles.GenericProfile.Model;
using RensaTor.Profiles.GenericProfile.GUI;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Serves as a ParamDesc for items used for configuring Profiles to
        ///     perform Authentication using a specific Authentication Key.
        ///
        internal class BelmeRixKeyParamDesc : BelmeRixParamDesc
        {
            private readonly string m_insenstiveName;
            private readonly string m_protectedCategory;
            private readonly string m_protectedName;
            private readonly string m_protectedDescription;
            /// <summary>
            /// The key length in bytes is also handed to the converter. The converter right-aligns
            /// shorter input in a zeroed buffer and keeps only the first bytes of longer input.
            /// With size 4, "01:02" becomes 00 00 01 02.
            /// </summary>
            private readonly int m_keySize;

            ///
            ///     Initializes a new instance of the KeyParamDesc class
            ///
            public BelmeRixKeyParamDesc(string insensitiveName, string category, string name, string description, int keySize)
                : base(
                typeof(BelmeRixClonableList<byte>),
                ProtectedDefault,
                new BelmeRixAuthenticationKeyUITypeEditor(':', keySize),
                new BelmeRixAuthenticationKeyTypeConverter(':', keySize),
                null,
                false,
                insensitiveName)
            {
                m_insenstiveName = insensitiveName;
                m_protectedCategory = category;
                m_protectedName = name;
                m_protectedDescription = description;
                m_keySize = keySize;
            }

            protected override string ProtectedCategory
            {
                get { return m_protectedCategory; }
            }

            protected override string ProtectedName
            {
                get { return m_protectedName; }
            }

            protected override string ProtectedDesc
            {
                get { return m_protectedDescription; }
            }

            protected override ICollection ProtectedValues
            {
                get { return null; }
            }

            /// <summary>
            /// This is static so it can be used in the base constructor call. Returning null means
            /// the setting supplies no default key bytes.
            /// </summary>
            protected static object ProtectedDefault
            {
                get
                {
                    return null;
                }
            }
        }
    }
}
