/*
 * Runs a four-page firmware-update wizard as a table-driven state machine, where each State maps
 * to a page index, a set of button settings and a dictionary from Triggers to the next State. The
 * constructor builds the shared update info and report info first, because the pages are created
 * from those same objects, then fills the tables and leaves the machine in NONE until Start moves
 * it to the update-type page. Button clicks and the progress page's completion event both become
 * triggers that MoveToNextState looks up. A TERMINATED target closes the wizard; any other target
 * goes through UpdateState, which pushes the buttons, asks the old page to let go, loads the new
 * page and only then records the new state. One lock guards the current state, the shared info
 * objects and each result added to the report.
 */
using System;
using System.Collections.Generic;

using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.GUI.OTA.Properties;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// The update-type and image pages receive this manager as `this`, giving them a reference back
    /// to it; Dispose releases every page the manager built.
    /// </summary>
    internal class BelmeRixFirmwareUpdateWizardStateMachineMgr : IBelmeRixWizardStateMachineMgr, IDisposable
    {
        #region enums

        /// <summary>
        /// NONE is 0 and the other states follow from 1 in declaration order; TERMINATED has no
        /// page, buttons or outgoing transitions, because reaching it closes the wizard instead.
        /// </summary>
        internal enum State : int
        {
            NONE = 0,
            SELECT_UPDATE_TYPE,
            SELECT_FIRMWARE_IMAGE,
            FIRMWARE_UPDATE_IN_PROGRESS,
            FIRMWARE_UPDATE_CANCELLED_OR_FAILED,
            FAILED_UPDATE_REPORT_PAGE,
            SUCCESS_UPDATE_REPORT_PAGE,
            TERMINATED
        }

        #endregion enums

        #region constants

        /// <summary>
        /// Index into m_pages; -1 marks a state with no page, which GetWizardPageFromState turns
        /// into null.
        /// </summary>
        private const int NONE_PAGE_INDEX = -1;
        private const int SELECT_FIRMWARE_UPDATE_TYPE_PAGE_INDEX = 0;
        private const int SELECT_FIRMWARE_IMAGE_PAGE_INDEX = 1;
        /// <summary>
        /// Shared by the in-progress and cancelled-or-failed states, so moving between those two
        /// keeps the same page instance and skips LeavePage and LoadPage.
        /// </summary>
        private const int FIRMWARE_UPDATE_PROGRESS_PAGE_INDEX = 2;
        /// <summary>
        /// Shared by both report states, so either outcome loads this one report page.
        /// </summary>
        private const int FIRMWARE_UPDATE_REPORT_PAGE_INDEX = 3;

        #endregion constants

        #region variables
        /// <summary>
        /// Guards m_currentState, reads of m_info and m_reportPageInfo, and each result added to
        /// the report info.
        /// </summary>
        private readonly Object m_lock = new Object();
        /// <summary>
        /// Pages in the exact order the index constants expect; Dispose clears the list and sets it
        /// to null.
        /// </summary>
        private List<IBelmeRixWizardPage> m_pages = null;
        private Dictionary<State, int> m_statePages = null;
        /// <summary>
        /// Button settings per state; NONE maps to a null holder and TERMINATED has no entry.
        /// </summary>
        private Dictionary<State, _ButtonStatusAndTextHolder> m_buttonStatusAndText = null;

        private IBelmeRixWizard m_wizard = null;
        private State m_currentState = State.NONE;
        /// <summary>
        /// Fixed BACK, NEXT, CANCEL order in which UpdateState pushes button settings to the
        /// wizard.
        /// </summary>
        private List<BelmeRixWizardButton> m_buttons = null;
 
        /// <summary>
        /// Outer key is the current state, inner key the trigger, value the state to move to.
        /// </summary>
        private Dictionary<State, Dictionary<Triggers, State>> m_stateMachine = null;

        private BelmeRixOtaUpdateInfo m_info = null;
        private BelmeRixFirmwareUpdateReportPage.Info m_reportPageInfo = null;

        private CyneRen m_profile = null;
        private BelmeRixBdAddr m_peerBdAddr = null;

        /// <summary>
        /// Held separately from m_pages so the constructor can subscribe to its completion event.
        /// </summary>
        private BelmeRixFirmwareUpdateProgressPage m_firmwareUpdatePage = null;
        #endregion variables

        #region properties

        /// <summary>
        /// Reads and writes go through m_lock; after construction only UpdateState assigns it.
        /// </summary>
        public State CurrentState
        {
            get
            {
                lock (m_lock)
                {
                    return m_currentState;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_currentState = value;
                }
            }
        }

        internal BelmeRixOtaUpdateInfo OtaUpdateInfo
        {
            get
            {
                lock (m_lock)
                {
                    return m_info;
                }
            }
        }

        internal BelmeRixFirmwareUpdateReportPage.Info ReportPageInfo
        {
            get
            {
                lock (m_lock)
                {
                    return m_reportPageInfo;
                }
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// InitUpdateInfo must run before InitPages because the pages are built around
        /// OtaUpdateInfo and ReportPageInfo; nothing is shown and no button is pushed to the wizard
        /// until Start is called.
        /// </summary>
        public BelmeRixFirmwareUpdateWizardStateMachineMgr(IBelmeRixWizard wizard,
            CyneRen profile, BelmeRixBdAddr peerBdAddr)
        {
            m_wizard = wizard;
            m_profile = profile;
            m_peerBdAddr = peerBdAddr;

            InitUpdateInfo();
            InitPages();

            InitButtonStatusAndText();
            InitStateMachine();
            m_buttons = new List<BelmeRixWizardButton>();
            m_buttons.Add(BelmeRixWizardButton.BACK_BUTTON);
            m_buttons.Add(BelmeRixWizardButton.NEXT_BUTTON);
            m_buttons.Add(BelmeRixWizardButton.CANCEL_BUTTON);
            m_currentState = State.NONE; 
        }

        #endregion constructors

        #region initialization

        private void InitUpdateInfo()
        {
            // Default when the stored mode is not a defined enum name.
            BelmeRixOtaUpdateType initUpdateType = BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE;
            // The stored mode must match a BelmeRixOtaUpdateType member name exactly. Any other text
            // falls back to the combined update.
            if (Enum.IsDefined(typeof(BelmeRixOtaUpdateType), OtaUpdateSettings.FirmwareUpdateMode))
            {
                initUpdateType = (BelmeRixOtaUpdateType)Enum.Parse(typeof(BelmeRixOtaUpdateType),
                    OtaUpdateSettings.FirmwareUpdateMode);
            }
            // A combined update uses the combined image path as its first image and every other
            // type uses the application image path; the stack path is passed in every case.
            m_info = new BelmeRixOtaUpdateInfo(
                    m_peerBdAddr,
                    initUpdateType,
                    (initUpdateType == BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE) ?
                    OtaUpdateSettings.CombinedFwImagePath : OtaUpdateSettings.AppFwImagePath,
                    OtaUpdateSettings.StackFwImagePath
                    );
            // The report info targets the same peer address as the update info.
            m_reportPageInfo = new BelmeRixFirmwareUpdateReportPage.Info(m_peerBdAddr);
        }

        private void InitPages()
        {
            //create firmware update page first and add event handler for OTA process completion event.
            m_firmwareUpdatePage = new BelmeRixFirmwareUpdateProgressPage(OtaUpdateInfo, m_profile);
            // The handler turns the page's results into ACTION_SUCCEEDED or ACTION_FAILED and
            // feeds that trigger into the state machine.
            m_firmwareUpdatePage.FirmwareUpdateCompleted +=
                new EventHandler<BelmeRixFirmwareUpdateProgressPage.ResultEventArgs>(firmwareUpdatePage_FirmwareUpdateCompleted);

            // Add order must match the index constants, from update type at 0 to report at 3.
            m_pages = new List<IBelmeRixWizardPage>();
            m_pages.Add(
                new BelmeRixSelectFirwmareUpdateTypePage(this, OtaUpdateInfo));
            m_pages.Add(
                new BelmeRixSelectFirmwareImagePage(this, OtaUpdateInfo));
            m_pages.Add(
                m_firmwareUpdatePage);
            m_pages.Add(
                new BelmeRixFirmwareUpdateReportPage(ReportPageInfo));
            // TERMINATED has no entry; MoveToNextState closes the wizard before a page lookup for
            // it could happen.
            m_statePages = new Dictionary<State, int>();
            m_statePages.Add(State.NONE, NONE_PAGE_INDEX);
            m_statePages.Add(State.SELECT_UPDATE_TYPE, SELECT_FIRMWARE_UPDATE_TYPE_PAGE_INDEX);
            m_statePages.Add(State.SELECT_FIRMWARE_IMAGE, SELECT_FIRMWARE_IMAGE_PAGE_INDEX);
            m_statePages.Add(State.FIRMWARE_UPDATE_IN_PROGRESS, FIRMWARE_UPDATE_PROGRESS_PAGE_INDEX);
            m_statePages.Add(State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED, FIRMWARE_UPDATE_PROGRESS_PAGE_INDEX);
            m_statePages.Add(State.FAILED_UPDATE_REPORT_PAGE, FIRMWARE_UPDATE_REPORT_PAGE_INDEX);
            m_statePages.Add(State.SUCCESS_UPDATE_REPORT_PAGE, FIRMWARE_UPDATE_REPORT_PAGE_INDEX);
        }

        private void InitButtonStatusAndText()
        {
            m_buttonStatusAndText = new Dictionary<State, _ButtonStatusAndTextHolder>();
            // No transition targets NONE, so UpdateState never looks up this null holder.
            m_buttonStatusAndText.Add(State.NONE, null);
            m_buttonStatusAndText.Add(State.SELECT_UPDATE_TYPE,
                new _ButtonStatusAndTextHolder(
                    false/*Back button visible*/, false/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    true/*Next button visible*/, true/*Next button status*/, CyneRenResource.OtaFwUpdtWizardNextBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardCancelBtnText));
            // On the image page the Next button carries the update label, since Next from here
            // starts the update.
            m_buttonStatusAndText.Add(State.SELECT_FIRMWARE_IMAGE,
                new _ButtonStatusAndTextHolder(
                    true/*Back button visible*/, true/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    true/*Next button visible*/, true/*Next button status*/, CyneRenResource.OtaFwUpdtWizardUpdateBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardCancelBtnText));
            // During the update Back is hidden, Next is shown but disabled, and Cancel is
            // relabeled as stop, so stopping is the only click that is accepted.
            m_buttonStatusAndText.Add(State.FIRMWARE_UPDATE_IN_PROGRESS,
                new _ButtonStatusAndTextHolder(
                    false/*Back button visible*/, false/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    true/*Next button visible*/, false/*Next button status*/, CyneRenResource.OtaFwUpdtWizardNextBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardStopBtnText));
            // After a stop or failure Next is enabled to reach the failed report, and Cancel
            // becomes a Close button that terminates.
            m_buttonStatusAndText.Add(State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED,
                new _ButtonStatusAndTextHolder(
                    false/*Back button visible*/, false/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    true/*Next button visible*/, true/*Next button status*/, CyneRenResource.OtaFwUpdtWizardNextBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardCloseBtnText));
            // Back is enabled on the failed report and returns to the cancelled-or-failed state on
            // the progress page.
            m_buttonStatusAndText.Add(State.FAILED_UPDATE_REPORT_PAGE,
                new _ButtonStatusAndTextHolder(
                    true/*Back button visible*/, true/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    false/*Next button visible*/, false/*Next button status*/, CyneRenResource.OtaFwUpdtWizardNextBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardCloseBtnText));
            // On the success report only the Close button is visible and enabled.
            m_buttonStatusAndText.Add(State.SUCCESS_UPDATE_REPORT_PAGE,
                new _ButtonStatusAndTextHolder(
                    false/*Back button visible*/, false/*Back button status*/, CyneRenResource.OtaFwUpdtWizardBackBtnText,
                    false/*Next button visible*/, false/*Next button status*/, CyneRenResource.OtaFwUpdtWizardNextBtnText,
                    true/*Cancel button visible*/, true/*Cancel button status*/, CyneRenResource.OtaFwUpdtWizardCloseBtnText));
        }


        private void InitStateMachine()
        {
            m_stateMachine = new Dictionary<State, Dictionary<Triggers, State>>();
            //NONE
            //NONE - BACK_BUTTON_CLICKED = SELECT_UPDATE_TYPE
            //NONE - NEXT_BUTTON_CLICKED = SELECT_UPDATE_TYPE
            //NONE - CANCEL_BUTTON_CLICKED = TERMINATED
            //NONE - ACTION_SUCCEEDED = SELECT_UPDATE_TYPE 
            //NONE - ACTION_FAILED = TERMINATED 
            Dictionary<Triggers, State> noneStateTranstions = null;
            // Start moves out of NONE by calling UpdateState directly, so these NONE entries are
            // only used if MoveToNextState runs before Start.
            noneStateTranstions = new Dictionary<Triggers, State>();
            noneStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.SELECT_UPDATE_TYPE);
            noneStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.SELECT_UPDATE_TYPE);
            noneStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            noneStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.SELECT_UPDATE_TYPE);
            noneStateTranstions.Add( Triggers.ACTION_FAILED, State.TERMINATED);
            m_stateMachine.Add(State.NONE, noneStateTranstions);
            //
            //
            //SELECT_UPDATE_TYPE
            //SELECT_UPDATE_TYPE - BACK_BUTTON_CLICKED = SELECT_UPDATE_TYPE
            //SELECT_UPDATE_TYPE - NEXT_BUTTON_CLICKED = SELECT_FIRMWARE_IMAGE
            //SELECT_UPDATE_TYPE - CANCEL_BUTTON_CLICKED = TERMINATED
            //SELECT_UPDATE_TYPE - ACTION_SUCCEEDED = SELECT_FIRMWARE_IMAGE
            //SELECT_UPDATE_TYPE - ACTION_FAILED = TERMINATED
            Dictionary<Triggers, State> selectUpdateTypeStateTranstions = null;
            selectUpdateTypeStateTranstions = new Dictionary<Triggers, State>();
            selectUpdateTypeStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.SELECT_UPDATE_TYPE);
            selectUpdateTypeStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.SELECT_FIRMWARE_IMAGE);
            selectUpdateTypeStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            selectUpdateTypeStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.SELECT_FIRMWARE_IMAGE);
            selectUpdateTypeStateTranstions.Add( Triggers.ACTION_FAILED, State.TERMINATED );
            m_stateMachine.Add(State.SELECT_UPDATE_TYPE, selectUpdateTypeStateTranstions);
            //
            //
            //SELECT_FIRMWARE_IMAGE
            //SELECT_FIRMWARE_IMAGE - BACK_BUTTON_CLICKED = SELECT_UPDATE_TYPE
            //SELECT_FIRMWARE_IMAGE - NEXT_BUTTON_CLICKED = FIRMWARE_UPDATE_IN_PROGRESS
            //SELECT_FIRMWARE_IMAGE - CANCEL_BUTTON_CLICKED = TERMINATED
            //
            //SELECT_FIRMWARE_IMAGE - ACTION_SUCCEEDED = FIRMWARE_UPDATE_IN_PROGRESS
            //SELECT_FIRMWARE_IMAGE - ACTION_FAILED = TERMINATED
            Dictionary<Triggers, State> selectFirmwareImageStateTranstions = null;
            selectFirmwareImageStateTranstions = new Dictionary<Triggers, State>();
            selectFirmwareImageStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.SELECT_UPDATE_TYPE);
            selectFirmwareImageStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.FIRMWARE_UPDATE_IN_PROGRESS);
            selectFirmwareImageStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            selectFirmwareImageStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.FIRMWARE_UPDATE_IN_PROGRESS);
            selectFirmwareImageStateTranstions.Add( Triggers.ACTION_FAILED, State.TERMINATED );
            m_stateMachine.Add(State.SELECT_FIRMWARE_IMAGE, selectFirmwareImageStateTranstions);
            //
            //
            //
            //FIRMWARE_UPDATE_IN_PROGRESS
            //FIRMWARE_UPDATE_IN_PROGRESS - BACK_BUTTON_CLICKED = FIRMWARE_UPDATE_IN_PROGRESS
            //FIRMWARE_UPDATE_IN_PROGRESS - NEXT_BUTTON_CLICKED = FIRMWARE_UPDATE_IN_PROGRESS
            //FIRMWARE_UPDATE_IN_PROGRESS - CANCEL_BUTTON_CLICKED = FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            //FIRMWARE_UPDATE_IN_PROGRESS - ACTION_SUCCEEDED = SUCCESS_UPDATE_REPORT_PAGE
            //FIRMWARE_UPDATE_IN_PROGRESS - ACTION_FAILED = FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            Dictionary<Triggers, State> updateInProgressStateTranstions = null;
            updateInProgressStateTranstions = new Dictionary<Triggers, State>();
            // Back and Next loop to the same state; with the same page, UpdateState only calls
            // UpdatePage again.
            updateInProgressStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.FIRMWARE_UPDATE_IN_PROGRESS);
            updateInProgressStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.FIRMWARE_UPDATE_IN_PROGRESS);
            updateInProgressStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED);
            // Success goes straight to the success report, while failure stays on the progress
            // page in the cancelled-or-failed state.
            updateInProgressStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.SUCCESS_UPDATE_REPORT_PAGE);
            updateInProgressStateTranstions.Add( Triggers.ACTION_FAILED, State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED);
            m_stateMachine.Add(State.FIRMWARE_UPDATE_IN_PROGRESS, updateInProgressStateTranstions);
            //
            //
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED - BACK_BUTTON_CLICKED = FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED - NEXT_BUTTON_CLICKED = FAILED_UPDATE_REPORT_PAGE
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED - CANCEL_BUTTON_CLICKED = TERMINATED
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED - ACTION_SUCCEEDED = FAILED_UPDATE_REPORT_PAGE
            //FIRMWARE_UPDATE_CANCELLED_OR_FAILED - ACTION_FAILED = FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            Dictionary<Triggers, State> updateCancelledOrFailedStateTranstions = null;
            updateCancelledOrFailedStateTranstions = new Dictionary<Triggers, State>();
            updateCancelledOrFailedStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED);
            updateCancelledOrFailedStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.FAILED_UPDATE_REPORT_PAGE);
            updateCancelledOrFailedStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            // For example, a completion event with all results OK that arrives after the user
            // pressed stop still leads to the failed report, because the state is already
            // cancelled-or-failed.
            updateCancelledOrFailedStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.FAILED_UPDATE_REPORT_PAGE);
            updateCancelledOrFailedStateTranstions.Add( Triggers.ACTION_FAILED, State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED);
            m_stateMachine.Add(State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED, updateCancelledOrFailedStateTranstions);
            //
            //
            //SUCCESS_UPDATE_REPORT_PAGE
            //SUCCESS_UPDATE_REPORT_PAGE - BACK_BUTTON_CLICKED = SUCCESS_UPDATE_REPORT_PAGE
            //SUCCESS_UPDATE_REPORT_PAGE - NEXT_BUTTON_CLICKED = SUCCESS_UPDATE_REPORT_PAGE
            //SUCCESS_UPDATE_REPORT_PAGE - CANCEL_BUTTON_CLICKED = TERMINATED
            //SUCCESS_UPDATE_REPORT_PAGE - ACTION_SUCCEEDED = SUCCESS_UPDATE_REPORT_PAGE
            //SUCCESS_UPDATE_REPORT_PAGE - ACTION_FAILED = TERMINATED
            Dictionary<Triggers, State> updateSuccessReportPageStateTranstions = null;
            updateSuccessReportPageStateTranstions = new Dictionary<Triggers, State>();
            updateSuccessReportPageStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.SUCCESS_UPDATE_REPORT_PAGE);
            updateSuccessReportPageStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.SUCCESS_UPDATE_REPORT_PAGE);
            updateSuccessReportPageStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            updateSuccessReportPageStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.SUCCESS_UPDATE_REPORT_PAGE);
            updateSuccessReportPageStateTranstions.Add( Triggers.ACTION_FAILED, State.TERMINATED);
            m_stateMachine.Add(State.SUCCESS_UPDATE_REPORT_PAGE, updateSuccessReportPageStateTranstions);
            //
            //
            //FAILED_UPDATE_REPORT_PAGE
            //FAILED_UPDATE_REPORT_PAGE - BACK_BUTTON_CLICKED = FIRMWARE_UPDATE_CANCELLED_OR_FAILED
            //FAILED_UPDATE_REPORT_PAGE - NEXT_BUTTON_CLICKED = FAILED_UPDATE_REPORT_PAGE
            //FAILED_UPDATE_REPORT_PAGE - CANCEL_BUTTON_CLICKED = TERMINATED
            //FAILED_UPDATE_REPORT_PAGE - ACTION_SUCCEEDED = FAILED_UPDATE_REPORT_PAGE
            //FAILED_UPDATE_REPORT_PAGE - ACTION_FAILED = TERMINATED
            Dictionary<Triggers, State> updateFailedReportPageStateTranstions = null;
            updateFailedReportPageStateTranstions = new Dictionary<Triggers, State>();
            // Leaving the failed report backwards changes the page, so the report page's LeavePage
            // can veto it.
            updateFailedReportPageStateTranstions.Add( Triggers.BACK_BUTTON_CLICKED, State.FIRMWARE_UPDATE_CANCELLED_OR_FAILED);
            updateFailedReportPageStateTranstions.Add( Triggers.NEXT_BUTTON_CLICKED, State.FAILED_UPDATE_REPORT_PAGE);
            updateFailedReportPageStateTranstions.Add( Triggers.CANCEL_BUTTON_CLICKED, State.TERMINATED);
            updateFailedReportPageStateTranstions.Add( Triggers.ACTION_SUCCEEDED, State.FAILED_UPDATE_REPORT_PAGE);
            updateFailedReportPageStateTranstions.Add( Triggers.ACTION_FAILED, State.TERMINATED);
            m_stateMachine.Add(State.FAILED_UPDATE_REPORT_PAGE, updateFailedReportPageStateTranstions); 
        }

        #endregion initialization

        #region public methods

        /// <summary>
        /// Returns false and does nothing once the machine has left NONE; the first move passes
        /// NEXT_BUTTON_CLICKED to the page without consulting the transition table.
        /// </summary>
        public bool Start()
        {
            bool success = false;
            if (CurrentState == State.NONE)
            {
                UpdateState(State.SELECT_UPDATE_TYPE, Triggers.NEXT_BUTTON_CLICKED);
                success = true;
            }
            return success;
        }

        public void UserButtonClicked(BelmeRixWizardButton button)
        {
            // Clicks on buttons that the current state's table marks disabled are ignored,
            // whatever the wizard itself shows.
            if (IsButtonEnabled(button))
            {
                // ACTION_FAILED serves only as a marker for a button with no mapping; such a
                // button leaves it unchanged and triggers nothing.
                Triggers btnTrigger = Triggers.ACTION_FAILED;
                switch (button)
                {
                    case BelmeRixWizardButton.NEXT_BUTTON:
                        btnTrigger = Triggers.NEXT_BUTTON_CLICKED;
                        break;
                    case BelmeRixWizardButton.BACK_BUTTON:
                        btnTrigger = Triggers.BACK_BUTTON_CLICKED;
                        break;
                    case BelmeRixWizardButton.CANCEL_BUTTON:
                        btnTrigger = Triggers.CANCEL_BUTTON_CLICKED;
                        break;
                }
                if (btnTrigger != Triggers.ACTION_FAILED)
                {
                    MoveToNextState(btnTrigger);
                }
            }
        }

        #endregion public methods

        #region private methdoss

        /// <summary>
        /// Returns without changing state if the old page refuses to be left; otherwise the new
        /// page is loaded if it differs, updated with the trigger, and the state is stored last.
        /// </summary>
        private void UpdateState(State newState, Triggers trigger)
        {
            IBelmeRixWizardPage oldPage = GetWizardPageFromState(CurrentState);
            IBelmeRixWizardPage newPage = GetWizardPageFromState(newState);

            //update button state
            _ButtonStatusAndTextHolder buttonHolder = m_buttonStatusAndText[newState];
            bool enabled = false;
            bool visible = false;
            String text = String.Empty;
            bool success;
            // Button settings for newState are pushed before the page decision below, including
            // when LeavePage then refuses.
            foreach (BelmeRixWizardButton button in m_buttons)
            {
                success = buttonHolder.TryGetStatusAndText(button, out enabled, out visible, out text);
                if (success)
                {
                    m_wizard.UpdateButtonStatus(button, enabled, visible);
                    m_wizard.UpdateButtonText(button, text); 
                }
            }

            //update wizard page
            if (newPage != null)
            {
                bool setCurrentState = false;
                // Two states that map to the same index give the same page object, so pageChanged
                // is false and neither LeavePage nor LoadPage runs.
                bool pageChanged = !newPage.Equals(oldPage);
                if (pageChanged && oldPage != null)
                {
                    // A false return from LeavePage vetoes the move, leaving CurrentState and the
                    // loaded page as they were.
                    if (oldPage.LeavePage(trigger))
                    {
                        setCurrentState = true;
                    }
                }
                else
                {
                    // Reached when the page is unchanged or when there is no old page, as on the
                    // first move out of NONE.
                    setCurrentState = true;
                }
                if (!setCurrentState)
                {
                    return;
                }
                if (pageChanged)
                {
                    m_wizard.LoadPage(newPage);
                }
                // Called on every accepted move; for example, a stop during the update goes from
                // in-progress to cancelled-or-failed on the same progress page, which receives
                // UpdatePage(CANCEL_BUTTON_CLICKED) with no reload.
                newPage.UpdatePage(trigger);

                if (setCurrentState)
                {
                    // Stored after LeavePage and UpdatePage, so anything those calls read through
                    // CurrentState still sees the old state.
                    CurrentState = newState;
                }
            }
        }

        private IBelmeRixWizardPage GetWizardPageFromState(State state)
        {
            // The indexer throws KeyNotFoundException for a state without a page entry, such as
            // TERMINATED.
            int index = m_statePages[state];
            if (index < 0)
            {
                return null;
            }
            return m_pages[index];
        }

        /// <summary>
        /// Reports the enabled flag from the current state's button settings, or false when the
        /// state has no entry; visibility is read but not used.
        /// </summary>
        private bool IsButtonEnabled(BelmeRixWizardButton button)
        {
            bool enabled = false;
            bool visible = false;
            _ButtonStatusAndTextHolder holder = null;
            if (m_buttonStatusAndText.TryGetValue(CurrentState, out holder))
            {
                string text= null;
                holder.TryGetStatusAndText(button, out enabled, out visible, out text);
            }
            return enabled;
        }

        private void MoveToNextState(Triggers trigger)
        {
            // A trigger without a transition from the current state is ignored.
            if (m_stateMachine.ContainsKey(CurrentState))
            {
                State nextState = State.NONE;
                if (m_stateMachine[CurrentState].TryGetValue(trigger, out nextState))
                {
                    if (nextState == State.TERMINATED)
                    {
                        // The wizard closes without calling LeavePage and without changing
                        // CurrentState.
                        m_wizard.CloseWizard();
                        return;
                    }
                    UpdateState(nextState, trigger);
                }
            }
        }
        #region event handlers

        private void firmwareUpdatePage_FirmwareUpdateCompleted(object sender, BelmeRixFirmwareUpdateProgressPage.ResultEventArgs e)
        {
            // The update type is copied when the update completes, so the report reflects the type
            // that was actually used.
            ReportPageInfo.UpdateType = OtaUpdateInfo.UpdateType;
            bool success = true;
            // An empty result set leaves success true and so counts as a successful update.
            foreach (KeyValuePair<string, CyErr> pair in e.Results)
            {
                lock (m_lock)
                {
                    ReportPageInfo.AddResult(pair.Key, pair.Value);
                }
                // Every result is still added to the report after the first failure; for example,
                // results A OK and B not OK record both entries and yield ACTION_FAILED.
                if (success && pair.Value.IsNotOK)
                {
                    success = false;
                }
            }
            // The resulting state depends on the current state: from in-progress, success leads to
            // the success report and failure to cancelled-or-failed.
            MoveToNextState(success ? Triggers.ACTION_SUCCEEDED : Triggers.ACTION_FAILED);
        }

        #endregion event handlers
        #endregion private methdoss

        public BelmeRixOtaUpdateSettings OtaUpdateSettings
        {
            // Settings are fetched through CyApp.AquireSettings on every access, and this class
            // keeps no copy.
            get { return CyApp.AquireSettings<BelmeRixOtaUpdateSettings>(); }
        }

        /// <summary>
        /// Lets pages change a button directly, outside the per-state table; the next UpdateState
        /// overwrites the change with the table's values.
        /// </summary>
        public void UpdateWizardButtonStatus(BelmeRixWizardButton button, bool enabled, bool visible)
        {
            if (m_wizard != null)
            {
                m_wizard.UpdateButtonStatus(button, enabled, visible);
            }
        }

        #region private class

        /// <summary>
        /// Per-state settings for the three wizard buttons, held as three dictionaries keyed by
        /// button.
        /// </summary>
        private class _ButtonStatusAndTextHolder
        {
            private Dictionary<BelmeRixWizardButton, bool> m_status;
            private Dictionary<BelmeRixWizardButton, bool> m_visibility;
            private Dictionary<BelmeRixWizardButton, String> m_text;
            /// <summary>
            /// Arguments come in visible, status, text order for each button, while the
            /// dictionaries store status, visibility and text separately.
            /// </summary>
            public _ButtonStatusAndTextHolder(bool backButtonVisible, bool backButtonStatus, String backButtonText,
                bool nextButtonVisible, bool nextButtonStatus, String nextButtonText,
                bool cancelButtonVisible, bool cancelButtonStatus, String cancelButtonText)
            {
                m_status = new Dictionary<BelmeRixWizardButton, bool>();
                m_text = new Dictionary<BelmeRixWizardButton, string>();
                m_visibility = new Dictionary<BelmeRixWizardButton, bool>();
                m_status.Add(BelmeRixWizardButton.BACK_BUTTON, backButtonStatus);
                m_status.Add(BelmeRixWizardButton.NEXT_BUTTON, nextButtonStatus);
                m_status.Add(BelmeRixWizardButton.CANCEL_BUTTON, cancelButtonStatus);
                m_visibility.Add(BelmeRixWizardButton.BACK_BUTTON, backButtonVisible);
                m_visibility.Add(BelmeRixWizardButton.NEXT_BUTTON, nextButtonVisible);
                m_visibility.Add(BelmeRixWizardButton.CANCEL_BUTTON, cancelButtonVisible);
                m_text.Add(BelmeRixWizardButton.BACK_BUTTON, backButtonText);
                m_text.Add(BelmeRixWizardButton.NEXT_BUTTON, nextButtonText);
                m_text.Add(BelmeRixWizardButton.CANCEL_BUTTON, cancelButtonText);
            }

            /// <summary>
            /// Returns true only when status, text and visibility are all found; the lookups stop
            /// at the first miss, leaving text null and visible false.
            /// </summary>
            public bool TryGetStatusAndText(BelmeRixWizardButton button, out bool status, out bool visible, out String text)
            {
                bool success = m_status.TryGetValue(button, out status);
                text = null;// default value
                if (success)
                {
                    success = m_text.TryGetValue(button, out text);
                }
                visible = false; // default
                if (success)
                {
                    success = m_visibility.TryGetValue(button, out visible);
                }
                return success;
            }
        }
        #endregion private class
        #region IDisposable implementation
        public void Dispose()
        {
            // Every page is released on the explicit path, so the finalizer call below has nothing
            // left to do.
            Dispose(wasUser: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Each page is disposed, including the progress page held in m_firmwareUpdatePage.
                foreach (var page in m_pages)
                {
                    page.Dispose();
                }
                m_pages.Clear();
                m_pages = null;
            }
        }

        ~BelmeRixFirmwareUpdateWizardStateMachineMgr()
        {
            // The finalizer path releases nothing, since the pages are managed objects with their
            // own cleanup.
            Dispose(wasUser: false);
        } 
        #endregion
    }
}
