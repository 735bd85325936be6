/*
 * Exposes a commands provider group and an Execute call that takes a page name.
 */
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    interface IBelmeRixCommandsProviderGroupController
    {
        BelmeRixCommandsProviderGroup CommandsProviderGroup { get; }
        bool Execute(string insensitivePageName);
    }
}
