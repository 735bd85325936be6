/*
 * Describes the boolean setting that turns GATT MTU exchange on or off. It sits in the GATT MTU
 * exchange category with a localized name and description, and it defaults to true. The GATT MTU
 * settings group watches its value to decide whether the MTU size setting is editable.
 */
using System.Collections.Generic;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixExchangeGattMtuSizeParamDesc : BelmeRixParamDesc
        {
            public BelmeRixExchangeGattMtuSizeParamDesc()
                : base(typeof(bool), ProtectDefault, null, null, null, true, "Exchange GATT MTU Size")
            {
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
                    return CyneRenResource.ExchangeGattMtuSizeParamLocalizedName;
                }
            }

            protected override string ProtectedDesc
            {
                get
                {
                    return CyneRenResource.ExchangeGattMtuSizeParamDesc;
                }
            }

            protected override System.Collections.ICollection ProtectedValues
            {
                get { return null; }
            }

            /// <summary>
            /// This is static so that it can be passed to the base constructor before the instance
            /// exists. It returns a boxed true on every call.
            /// </summary>
            protected static object ProtectDefault
            {
                get { return true; }
            }
        }
    }
}
