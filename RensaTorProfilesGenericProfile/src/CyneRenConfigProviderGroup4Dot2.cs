/*
 * Provider group for the 4.2 generic profile that supplies a single
 * BelmeRixMasterConfigProvider4Dot2. The base class passes a Bundle of the profile and value
 * provider as tag data, and this class unpacks it to build the provider.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Serves as the collection of configuration providers used for
        ///     GenericProfile
        ///
        internal class CyneRenConfigProviderGroup4Dot2 : BelmeRixConfigProviderGroup
        {
            internal CyneRenConfigProviderGroup4Dot2(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
                : base(CyneRenResource.GenericProfileConfigProviderGroupDisplayName, profile, valueProvider)
            {   // Intentionally left empty.
            }

            protected override IEnumerable<CyneRenConfigProvider> GetNewGenericProfileConfigProviders(object tagData)
            {
                // Tag data that is not a Bundle, including null, yields no providers at all.
                Bundle bundle = tagData as Bundle;
                if (bundle is object)
                {
                    yield return new BelmeRixMasterConfigProvider4Dot2(bundle.Profile, bundle.ValueProvider);
                }
            }
        }
    }
}
