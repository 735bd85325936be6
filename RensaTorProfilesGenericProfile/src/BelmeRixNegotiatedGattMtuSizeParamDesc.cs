/*
 * Describes the negotiated GATT MTU size as a read-only string property, in the same category as
 * the exchange flag and the requested size. Its default is a localized not-applicable text, and a
 * string type lets that text be shown in place of a number.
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
        /// <summary>
        /// Negotiated GATT MTU size shown as text, read-only.
        /// </summary>
        internal class BelmeRixNegotiatedGattMtuSizeParamDesc : BelmeRixParamDesc
        {
            public BelmeRixNegotiatedGattMtuSizeParamDesc()
                : base(typeof(string), ProtectedDefault, null, null, null, false, "Negotiated GATT MTU Size")
            {
                // Read-only is set after the base constructor, so it holds for every instance and
                // the grid never lets the user edit it.
                SetReadOnly(true);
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
                    return CyneRenResource.NegotiatedGattMtuSizeLocalizedParamName;
                }
            }

            protected override string ProtectedDesc
            {
                get
                {
                    return CyneRenResource.NegotiatedGattMtuSizeParamDesc;
                }
            }

            protected override System.Collections.ICollection ProtectedValues
            {
                get { return null; }
            }

            /// <summary>
            /// Static for the same reason as the other defaults: the base constructor call cannot
            /// use instance members.
            /// </summary>
            protected static object ProtectedDefault
            {
                get { return CyneRenResource.NegotiatedGattMtuSizeNotApplicable; }
            }
        }
    }
}
