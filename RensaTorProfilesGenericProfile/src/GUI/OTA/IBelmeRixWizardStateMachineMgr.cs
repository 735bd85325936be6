using System;
using RensaTor.Profiles.GenericProfile.GUI.OTA.Properties;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// Interface for the wizard state machine
    /// </summary>
    internal interface IBelmeRixWizardStateMachineMgr : IDisposable
    {
        /// <summary>
        /// Holds the settings related to over-the-air update
        /// </summary>
        BelmeRixOtaUpdateSettings OtaUpdateSettings { get; }

        /// <summary>
        /// Method to update the status of a specific wizard button
        /// </summary>
        /// <param name="button"> Button whose status has to be updated </param>
        /// <param name="enabled"> Indicates whether the button has to be enabled or disabled </param>
        /// <param name="visible"> Indicates whether the button has to be visible or made invisible </param>
        void UpdateWizardButtonStatus(BelmeRixWizardButton button, bool enabled, bool visible);
    }
}
