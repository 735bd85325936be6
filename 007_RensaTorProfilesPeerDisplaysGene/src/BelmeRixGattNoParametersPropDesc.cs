using System;
using System.Collections.Generic;
using RensaTor.Profiles.GenericProfile;
using System.Collections;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Read-only placeholder parameter for commands that take no input.
    /// </summary>
    class BelmeRixGattNoParametersPropDesc : BelmeRixCommandParamDesc
    {
        /// <summary>
        /// Typed as string, with no editor, converter or value list; it is never edited, so the
        /// grid only shows the default text.
        /// </summary>
        public BelmeRixGattNoParametersPropDesc() : base(typeof(string), ProtectedDefault, null, null, null, true, "No Parameters")
        {
            SetReadOnly(true);
        }

        protected override string ProtectedCategory
        {
            get
            {
                // The category uses the primary-services discovery page name.
                return String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllPrimaryServicesPageName);
            }
        }

        protected override string ProtectedName
        {
            get
            {
                return Resource1.NoParametersParamName;
            }
        }

        protected override string ProtectedDesc
        {
            get
            {
                return Resource1.NoParametersParamDesc;
            }
        }

        protected override ICollection ProtectedValues
        {
            get
            {
                // No value list, so the grid offers no drop-down.
                return null;
            }
        }

        protected static object ProtectedDefault
        {
            get
            {
                return Resource1.NoParametersParamDefaultValue;
            }
        }
    }
}
