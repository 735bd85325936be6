/*
 * Defines the two property descriptors used for DLE settings. Both hold a ushort in the DLE
 * category, with a caller-supplied name and description. The octet descriptor can be editable, and
 * then a static validator rejects values outside CyneRenUtils.DLE_OCTET_MIN to DLE_OCTET_MAX. The
 * time descriptor is always read-only and is displayed through BelmeRixOctetToTimeConverter with a
 * microsecond unit. Neither descriptor allows a reset or offers standard values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixDleSettingInOctetParamDesc : BelmeRixParamDesc
        {
            private string m_paramName;
            private string m_paramDesc;

            /// <summary>
            /// insensitiveName goes to the base as the setting's key, while name and description
            /// feed ProtectedName and ProtectedDesc. A read-only setting gets no validator because
            /// it cannot be edited.
            /// </summary>
            public BelmeRixDleSettingInOctetParamDesc(string insensitiveName, string name, string description, ushort defaultValue, bool readOnly)
                : base(typeof(ushort), defaultValue, null, null,
                readOnly ? null : new CyPropValidator(Validator),
                false, insensitiveName)
            {
                m_paramName = name;
                m_paramDesc = description;
                SetReadOnly(readOnly);
            }

            /// <summary>
            /// Returns true with an empty message for values in range, and otherwise false with the
            /// localized DLE octet error. Both bounds are inclusive, so DLE_OCTET_MIN and
            /// DLE_OCTET_MAX themselves pass.
            /// </summary>
            private static bool Validator(PropertyDescriptor pd, object value, out string msg)
            {
                msg = String.Empty;
                bool valid = false;
                // This is a direct unbox, so value must already be a boxed ushort; any other type
                // throws InvalidCastException.
                ushort testOctetVal = (ushort)value;
                if ((testOctetVal < CyneRenUtils.DLE_OCTET_MIN) || (testOctetVal > CyneRenUtils.DLE_OCTET_MAX))
                {
                    msg = CyneRenResource.DleOctetInvalidErr;
                    valid = false;
                }
                else
                {
                    valid = true;
                }

                return valid;
            }

            /// <summary>
            /// Returning false means the property grid offers no reset for this setting.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return false;
            }

            protected override string ProtectedCategory
            {
                get { return CyneRenResource.DleCategoryName; }
            }

            protected override string ProtectedName
            {
                get { return m_paramName; }
            }

            protected override string ProtectedDesc
            {
                get { return m_paramDesc; }
            }

            protected override ICollection ProtectedValues
            {
                get { return null; }
            }
        }

        internal class BelmeRixDleSettingInTimeParamDesc : BelmeRixParamDesc
        {
            private string m_paramName;
            private string m_paramDesc;

            /// <summary>
            /// The converter argument is what makes the grid show the raw ushort with a µs suffix.
            /// </summary>
            public BelmeRixDleSettingInTimeParamDesc(string insensitiveName, string paramName, string paramDesc, ushort defaultValue)
                : base(
                typeof(ushort),
                defaultValue,
                null,
                new BelmeRixOctetToTimeConverter(),
                null,
                false,
                insensitiveName)
            {
                m_paramName = paramName;
                m_paramDesc = paramDesc;

                // The time setting is always read-only. Its value changes only when code calls
                // SetValue, as the DLE settings group does after an octet-to-time conversion.
                SetReadOnly(true);
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            protected override string ProtectedCategory
            {
                get { return CyneRenResource.DleCategoryName; }
            }

            protected override string ProtectedName
            {
                get { return m_paramName; }
            }

            protected override string ProtectedDesc
            {
                get { return m_paramDesc; }
            }

            protected override ICollection ProtectedValues
            {
                get { return null; }
            }
        }
    }
}
