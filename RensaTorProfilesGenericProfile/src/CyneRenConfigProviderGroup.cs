/*
 * A provider group shown under the resource display name and bound to one CyneRen controller,
 * whose GetNewCommandProviders yields exactly one BelmeRixMasterConfigProvider, built from the
 * tag, when the tag is a CyneRen.
 */
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile
{
    public class CyneRenConfigProviderGroup : BelmeRixCommandsProviderGroup
    {
        internal CyneRenConfigProviderGroup(CyneRen profileController)
            : base(Resource1.GenericProfileConfigProviderGroupDisplayName, profileController)
        {
        }

        /// <summary>
        /// Yields nothing when tagData is not a CyneRen, leaving the group without
        /// providers.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandsProvider> GetNewCommandProviders(object tagData)
        {
            CyneRen profileController = tagData as CyneRen;
            if (profileController != null)
            {
                yield return new BelmeRixMasterConfigProvider(profileController);
            }
        }
    }
}
