/*
 * Shows the outcome of an over-the-air firmware update as a two-column list with one row per image
 * that the chosen update type involves. The code that runs the update fills an Info object with
 * AddResult, keyed by image title, and sets UpdateType. The page only reads that object. Each
 * UpdatePage call rebuilds the title label and every row from scratch, so calling it again after
 * more results arrive gives a current view.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// The last wizard page: the result of each image of the update type (Success, Fail with the
    /// error, or Not Run).
    /// </summary>
    internal class BelmeRixFirmwareUpdateReportPage : UserControl, IBelmeRixWizardPage
    {
        /// <summary>
        /// The results the progress page reported, by image title.
        /// </summary>
        public class Info
        {
            /// <summary>
            /// Keyed by the same resource strings that GetTitles returns. A result stored under any
            /// other title is kept but never displayed.
            /// </summary>
            private readonly Dictionary<string, CyErr> m_results = new Dictionary<string, CyErr>();

            public Info(BelmeRixBdAddr peerBdAddr)
            {
                PeerBdAddr = peerBdAddr;
            }

            public BelmeRixBdAddr PeerBdAddr { get; private set; }

            /// <summary>
            /// Read on every UpdatePage call, so a change made after construction shows the next
            /// time the page is updated.
            /// </summary>
            public BelmeRixOtaUpdateType UpdateType { get; set; }

            public void AddResult(string title, CyErr result)
            {
                // Uses indexer assignment, so a second result for the same title replaces the
                // first instead of throwing as Dictionary.Add would.
                m_results[title] = result;
            }

            internal bool TryGetResult(string title, out CyErr result)
            {
                return m_results.TryGetValue(title, out result);
            }
        }

        private readonly Info m_info;
        private readonly Label m_titleLabel;
        private readonly ListView m_resultsView;

        public BelmeRixFirmwareUpdateReportPage(Info info)
        {
            m_info = info;

            m_resultsView = new ListView();
            m_resultsView.View = System.Windows.Forms.View.Details;
            m_resultsView.FullRowSelect = true;
            m_resultsView.HeaderStyle = ColumnHeaderStyle.None;
            // Two equal columns: the image title and its result text. Headers are hidden, so the
            // captions are left empty.
            m_resultsView.Columns.Add(string.Empty, 260);
            m_resultsView.Columns.Add(string.Empty, 260);
            m_resultsView.Dock = DockStyle.Fill;
            m_titleLabel = new Label();
            m_titleLabel.Dock = DockStyle.Top;
            m_titleLabel.AutoSize = false;
            m_titleLabel.Height = 24;
            // The list is added before the label because WinForms docks the last-added control
            // first. This lets the label claim its top strip and the list fill the rest.
            Controls.Add(m_resultsView);
            Controls.Add(m_titleLabel);
        }

        #region IBelmeRixWizardPage

        public Control View
        {
            get { return this; }
        }

        public string Header
        {
            get { return CyneRenResource.WizardFwUpdateReportPageHeader; }
        }

        public string Description
        {
            get { return CyneRenResource.WizardFwUpdateReportPageDesc; }
        }

        public void UpdatePage(Triggers trigger)
        {
            m_titleLabel.Text = string.Format("{0} ({1})", GetUpdateTypeText(m_info.UpdateType),
                CyneRenUtils.GetFormattedBdAddress(m_info.PeerBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.HEX_FORMAT));
            // Cleared first so that repeated calls don't stack duplicate rows.
            m_resultsView.Items.Clear();
            foreach (string title in GetTitles(m_info.UpdateType))
            {
                CyErr result;
                // Stays "Not Run" when no result was recorded for this title. For example, in
                // APP_STACK_UPDATE with only the stack result added, the application row reads Not
                // Run.
                string text = CyneRenResource.OtaUpdtResultNotRun;
                if (m_info.TryGetResult(title, out result))
                {
                    // A failed result appends its message after the Fail text, formatted as "Fail:
                    // message".
                    text = result.IsOK ? CyneRenResource.OtaUpdtResultSuccess
                        : string.Format("{0}: {1}", CyneRenResource.OtaUpdtResultFail, result.Message);
                }
                m_resultsView.Items.Add(new ListViewItem(new string[] { title, text }));
            }
        }

        /// <summary>
        /// The report is the end of the flow, so leaving is never refused.
        /// </summary>
        public bool LeavePage(Triggers trigger)
        {
            return true;
        }

        #endregion

        private static string GetUpdateTypeText(BelmeRixOtaUpdateType updateType)
        {
            switch (updateType)
            {
                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    return CyneRenResource.OtaUpdtTypeAppOnly;
                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    return CyneRenResource.OtaUpdtTypeAppStack;
                // Every type other than the two separate-image types is labelled as the combined
                // image.
                default:
                    return CyneRenResource.OtaUpdtTypeAppStackCombined;
            }
        }

        private static IEnumerable<string> GetTitles(BelmeRixOtaUpdateType updateType)
        {
            switch (updateType)
            {
                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    return new string[] { CyneRenResource.OtaUpdtResultTitleApp };
                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    // The stack title comes first, so the stack row is listed above the
                    // application row.
                    return new string[] { CyneRenResource.OtaUpdtResultTitleStack, CyneRenResource.OtaUpdtResultTitleApp };
                default:
                    return new string[] { CyneRenResource.OtaUpdtResultTitleAppStackCombined };
            }
        }
    }
}
