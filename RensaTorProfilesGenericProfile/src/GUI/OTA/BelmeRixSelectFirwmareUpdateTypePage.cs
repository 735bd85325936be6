using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// This class implements the Select Firmware update type page of the wizard.
    /// </summary>
    public partial class BelmeRixSelectFirwmareUpdateTypePage : UserControl, IBelmeRixWizardPage
    {
        /// <summary>
        /// A map between the OTA update types and their corresponding radio buttons.
        /// </summary>
        Dictionary<RadioButton, BelmeRixOtaUpdateType> m_mapOtaUpdateType;

        /// <summary>
        /// Reference to the local copy of the BelmeRixOtaUpdateInfo instance.
        /// </summary>
        internal BelmeRixOtaUpdateInfo UpdateInfo { get; private set; }
        /// <summary>
        /// Reference to the instance of IBelmeRixWizardStateMachineMgr class.
        /// </summary>
        internal IBelmeRixWizardStateMachineMgr StateMachineMgr { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stateMachineMgr">Reference to the instance of the IBelmeRixWizardStateMachineMgr class.</param>
        /// <param name="info">Reference to the internal copy of the BelmeRixOtaUpdateInfo instance.</param>
        internal BelmeRixSelectFirwmareUpdateTypePage(IBelmeRixWizardStateMachineMgr stateMachineMgr, BelmeRixOtaUpdateInfo info)
        {
            this.InitializeComponent();

            this.UpdateInfo = info;
            this.StateMachineMgr = stateMachineMgr;

            // Init selects the radio button for the current UpdateInfo.UpdateType before the
            // handlers below are attached, so that initial selection does not write back into
            // UpdateInfo.
            Init();

            // Register for the events.
            m_appOnlyRadioBtn.CheckedChanged += new EventHandler(UpdateTypeCheckedChanged);
            m_appStackCombinedRadioBtn.CheckedChanged += new EventHandler(UpdateTypeCheckedChanged);
            m_appStackRadioBtn.CheckedChanged += new EventHandler(UpdateTypeCheckedChanged);
        }

        #region Event Handlers

        /// <summary>
        /// Handles the event, when the OTA update type radio buttons checked state changes.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event object.</param>
        void UpdateTypeCheckedChanged(object sender, EventArgs e)
        {
            // Checking one button unchecks the others, and CheckedChanged fires for both. Only the
            // newly checked button updates UpdateInfo.
            RadioButton theRadioBtn = sender as RadioButton;

            if (null != theRadioBtn &&
                theRadioBtn.Checked)
            {
                // Every button wired to this handler is a key in the map, so the indexer finds it.
                UpdateInfo.UpdateType = m_mapOtaUpdateType[theRadioBtn];
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Init function.
        /// </summary>
        void Init()
        {
            // Each update type has exactly one button. Adding a type needs an entry here and a
            // case in UpdatePage.
            m_mapOtaUpdateType = new Dictionary<RadioButton, BelmeRixOtaUpdateType>();
            m_mapOtaUpdateType.Add(m_appOnlyRadioBtn, BelmeRixOtaUpdateType.APP_ONLY_UPDATE);
            m_mapOtaUpdateType.Add(m_appStackCombinedRadioBtn, BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE);
            m_mapOtaUpdateType.Add(m_appStackRadioBtn, BelmeRixOtaUpdateType.APP_STACK_UPDATE);

            UpdatePage(Triggers.NEXT_BUTTON_CLICKED);
        }

        #endregion

        #region Interface methods and properties

        /// <summary>
        /// Gets the View associated with the Select Firmware update type page.
        /// </summary>
        public Control View { get { return this; } }
        /// <summary>
        /// Gets the Header associated with the Select Firmware update type page.
        /// </summary>
        public string Header { get { return CyneRenResource.WizardSelectFwUpdateTypePageHeader; } }
        /// <summary>
        /// Gets the Description associated with the Select Firmware update type page.
        /// </summary>
        public string Description { get { return CyneRenResource.WizardSelectFwUpdateTypePageDesc; } }
        /// <summary>
        /// Called by the wizard state machine manager whenever the page is activated, depending on the trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        public void UpdatePage(Triggers trigger)
        {
            // A type with no case leaves the current selection unchanged.
            switch (UpdateInfo.UpdateType)
            {
                case BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE:
                    m_appStackCombinedRadioBtn.Checked = true;
                    break;
                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    m_appStackRadioBtn.Checked = true;
                    break;
                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    m_appOnlyRadioBtn.Checked = true;
                    break;
            }
        }
        /// <summary>
        /// Called by the wizard state machine manager whenever the page is leaving, depending on the trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <returns>true to allow this page to leave, false - otherwise.</returns>
        public bool LeavePage(Triggers trigger)
        {
            // This stores the enum member name, such as "APP_ONLY_UPDATE", so renaming a member
            // changes the saved value. Leaving is never refused.
            StateMachineMgr.OtaUpdateSettings.FirmwareUpdateMode = UpdateInfo.UpdateType.ToString();
            return true;
        }

        #endregion
    }
}
