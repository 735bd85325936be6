/*
 * Describes the editable setting for the requested GATT MTU size as a ushort property. The base
 * descriptor gets the default from the shared utilities, no editor or converter, and a static
 * validator that checks each value entered in the grid. Category, name and description come from
 * localized resources. The category is the same one the exchange flag and negotiated size use, so
 * the three settings are listed together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        /// <summary>
        /// Requested GATT MTU size, default 512.
        /// </summary>
        public class BelmeRixGattMtuSizeParamDesc : BelmeRixParamDesc
        {
            /// <summary>
            /// The validator delegate is built from a static method because instance members cannot
            /// be used in the base constructor call. The last argument, "GATT MTU Size", is the
            /// insensitive name.
            /// </summary>
            public BelmeRixGattMtuSizeParamDesc()
                : base(typeof(ushort), CyneRenUtils.DEFAULT_GATT_MTU_SIZE, null, null, new CyPropValidator(Validator), false, "GATT MTU Size")
            {
            }

            private static bool Validator(PropertyDescriptor pd, object value, out string msg)
            {
                msg = String.Empty;
                bool valid = false;
                // Unboxing needs the value to be a boxed ushort, which matches the property type
                // given to the base.
                ushort testMtuSize = (ushort)value;
                // Accepted range is 23 to 512 inclusive; the default of 512 is at the top of this
                // range.
                if ((testMtuSize < CyneRenUtils.GATT_MTU_SIZE_MIN) || (testMtuSize > CyneRenUtils.GATT_MTU_SIZE_MAX))
                {
                    // On failure msg carries the localized error text; on success it stays empty.
                    // For example, 20 is below the minimum and gives false with the message, while
                    // 512 passes.
                    msg = CyneRenResource.GattMtuSizeInvalidErr;
                    valid = false;
                }
                else
                {
                    valid = true;
                }

                return valid;
            }

            protected override string ProtectedCategory
            {
                get
                {
                    return CyneRenResource.GattMtuExchangeCategoryName;
                }
            }

            protected override string ProtectedName
            {
                get
                {
                    return CyneRenResource.GattMtuSizeParamLocalizedName;
                }
            }

            protected override string ProtectedDesc
            {
                get
                {
                    return CyneRenResource.GatttMtuSizeParamDesc;
                }
            }

            protected override System.Collections.ICollection ProtectedValues
            {
                get { return null; }
            }
        }
    }
}
