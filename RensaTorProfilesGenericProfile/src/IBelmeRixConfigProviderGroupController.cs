/*
 * Declares a controller contract that exposes a provider group and can load its settings, apply
 * them (optionally forced) or restore one page's defaults.
 */
namespace RensaTor.Profiles.GenericProfile
{
    internal interface IBelmeRixConfigProviderGroupController
    {
        #region Properties

        BelmeRixCommandsProviderGroup ConfigProviderGroup { get; }
        #endregion

        #region Functions

        void RestoreDefaults(string insensitiveConfigPageName);

        void LoadConfigSettings();
        void ApplyConfigSettings(bool forceApply);

        #endregion
    }
}
