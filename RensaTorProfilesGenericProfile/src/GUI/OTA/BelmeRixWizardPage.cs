using System;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// Indicates the type of event which has occurred in the OTA wizard page
    /// </summary>
    public enum Triggers
    {
        /// <summary>
        /// "Back" button has been clicked
        /// </summary>
        BACK_BUTTON_CLICKED,

        /// <summary>
        /// "Next" button has been clicked
        /// </summary>
        NEXT_BUTTON_CLICKED,

        /// <summary>
        /// "Cancel" button has been clicked
        /// </summary>
        CANCEL_BUTTON_CLICKED,

        /// <summary>
        /// Corresponding action has failed
        /// </summary>
        ACTION_FAILED,

        /// <summary>
        /// Corresponding action has succeeded
        /// </summary>
        ACTION_SUCCEEDED
    }

    /// <summary>
    /// Specifies the wizard page
    /// </summary>
    public interface IBelmeRixWizardPage : IDisposable
    {
        /// <summary>
        /// Specifies the area where the wizard page has to be loaded
        /// </summary>
        Control View { get; }

        /// <summary>
        /// Header of the wizard page
        /// </summary>
        string Header { get; }

        /// <summary>
        /// Description regarding the wizard page
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Method to update the wizard page
        /// </summary>
        /// <param name="trigger"> Specifies the event responsible for the update in the wizard page </param>
        void UpdatePage(Triggers trigger);

        /// <summary>
        /// Method to leave the wizard page and to switch to the next/previous page
        /// </summary>
        /// <param name="trigger"> Specifies the event responsible for leaving the current page </param>
        bool LeavePage(Triggers trigger);
    }
}
