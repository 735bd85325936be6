/*
 * Reports the profiles a target supports, selects one by its info and returns the resulting
 * profile object. The only profile kind exposed is the generic central GATT client, read through
 * the As accessor once the matching Is flag is true.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoProfile
    {
        Boolean IsGenericGapCentralGattClientProfile { get; }
        IBelmeRixAutoGenericGapCentralGattClientProfile AsGenericGapCentralGattClientProfile { get; }
    }

    public interface IBelmeRixAutoProfileMgr
    {
        BelmeRixAutoErr GetSupportedProfiles(IBelmeRixAutoTarget target, out IEnumerable<IBelmeRixAutoProfileInfo> supportedProfiles);
        IBelmeRixAutoProfile SelectedProfile { get; }
        BelmeRixAutoErr SelectProfile(IBelmeRixAutoProfileInfo profileInfo, out IBelmeRixAutoProfile profile);
    }
}
