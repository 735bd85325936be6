/*
 * Describes one read-only string parameter whose category, name, description and default all come
 * from TelbeVoResource strings. The parameter is filed under the discover-all-primary-services
 * page category. It offers no list of values.
 */
using System;
using System.Collections.Generic;
using RensaTor.Profiles.GenericProfile;
using System.Collections;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    class BelmeRixGattNoParametersPropDesc : RensaTor.Profiles.GenericProfile.ConfigurationProvider.BelmeRixParamDesc
    {
        /// <summary>
        /// ProtectedDefault has to be static because a constructor initializer runs before the
        /// instance exists and cannot read instance members.
        /// </summary>
        public BelmeRixGattNoParametersPropDesc() : base(typeof(string), ProtectedDefault, null, null, null, true, "No Parameters")
        {
            // Applied after the base constructor has run, so the parameter ends up read-only.
            SetReadOnly(true);
        }

        protected override string ProtectedCategory
        {
            get
            {
                // The page name is substituted into the shared category format string.
                return String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.DiscoverAllPrimaryServicesPageName);
            }
        }

        protected override string ProtectedName
        {
            get
            {
                return TelbeVoResource.NoParametersParamName;
            }
        }

        protected override string ProtectedDesc
        {
            get
            {
                return TelbeVoResource.NoParametersParamDesc;
            }
        }

        protected override ICollection ProtectedValues
        {
            get
            {
                return null;
            }
        }

        protected static object ProtectedDefault
        {
            get
            {
                return TelbeVoResource.NoParametersParamDefaultValue;
            }
        }
    }
}
