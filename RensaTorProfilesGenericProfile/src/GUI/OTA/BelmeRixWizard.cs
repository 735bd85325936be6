namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// Available buttons in a wizard
    /// </summary>
    public enum BelmeRixWizardButton
    {
        /// <summary>
        ///  "Back" button in the wizard
        /// </summary>
        BACK_BUTTON = 0,

        /// <summary>
        /// "Next" button in the wizard
        /// </summary>
        NEXT_BUTTON = 1,

        /// <summary>
        /// "Cancel" button in the wizard
        /// </summary>
        CANCEL_BUTTON = 2
    }

    /// <summary>
    /// Interface for the wizard
    /// </summary>
    internal interface IBelmeRixWizard
    {
        /// <summary>
        /// Method to load the specific page in the wizard
        /// </summary>
        /// <param name="page"> Wizard page which has to be loaded on the wizard's main window </param>
        void LoadPage(IBelmeRixWizardPage page);

        /// <summary>
        /// Method to update the status of a specific button in the wizard
        /// </summary>
        /// <param name="button"> One of the available buttons whose status has to be changed </param>
        /// <param name="enabled"> Indicates whether the specific button is enabled or not </param>
        /// <param name="visible"> Indicates whether the specific button is visible or not </param>
        void UpdateButtonStatus(BelmeRixWizardButton button, bool enabled, bool visible);

        /// <summary>
        /// Method to update the text of a specific button in the wizard
        /// </summary>
        /// <param name="button"> One of the available buttons whose text has to be changed </param>
        /// <param name="text"> Text which has to be set for the button </param>
        void UpdateButtonText(BelmeRixWizardButton button, string text);

        /// <summary>
        /// Method to close the wizard
        /// </summary>
        void CloseWizard();
    }
}
