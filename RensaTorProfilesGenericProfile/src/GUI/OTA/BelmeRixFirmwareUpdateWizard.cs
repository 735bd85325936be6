/*
 * Hosts the firmware update wizard in a fixed-size dialog with header labels, a page panel and
 * three buttons. All navigation is handed to a BelmeRixFirmwareUpdateWizardStateMachineMgr. The
 * manager calls back through the IBelmeRixWizard methods to swap pages and to set button text,
 * enabled and visible state. Each button click is forwarded to it as a BelmeRixWizardButton value.
 * The manager is created last in the constructor, started in OnLoad and disposed with the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// The firmware update wizard: a header with the page's title and description, the page, and
    /// Back, Next and Cancel buttons that the state machine manager drives.
    /// </summary>
    internal class BelmeRixFirmwareUpdateWizard : Form, IBelmeRixWizard
    {
        /// <summary>
        /// Assigned only at the end of the constructor. The click lambdas read it when a click
        /// happens, by which time it is set.
        /// </summary>
        private readonly BelmeRixFirmwareUpdateWizardStateMachineMgr m_stateMachineMgr;
        private readonly Label m_headerLabel;
        private readonly Label m_descriptionLabel;
        private readonly Panel m_pagePanel;
        private readonly Button m_backButton;
        private readonly Button m_nextButton;
        private readonly Button m_cancelButton;

        public BelmeRixFirmwareUpdateWizard(CyneRen profile, BelmeRixBdAddr peerBdAddr)
        {
            Text = CyneRenResource.OtaUpdateGenericFwTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 380);

            m_headerLabel = new Label();
            m_headerLabel.Dock = DockStyle.Top;
            m_headerLabel.Height = 24;
            m_headerLabel.Font = new Font(Font, FontStyle.Bold);
            m_descriptionLabel = new Label();
            m_descriptionLabel.Dock = DockStyle.Top;
            m_descriptionLabel.Height = 32;
            m_pagePanel = new Panel();
            m_pagePanel.Dock = DockStyle.Fill;

            m_backButton = new Button();
            // The lambda captures this and reads m_stateMachineMgr at click time, not at the time
            // the handler is attached.
            m_backButton.Click += (sender, e) => m_stateMachineMgr.UserButtonClicked(BelmeRixWizardButton.BACK_BUTTON);
            m_nextButton = new Button();
            m_nextButton.Click += (sender, e) => m_stateMachineMgr.UserButtonClicked(BelmeRixWizardButton.NEXT_BUTTON);
            m_cancelButton = new Button();
            m_cancelButton.Click += (sender, e) => m_stateMachineMgr.UserButtonClicked(BelmeRixWizardButton.CANCEL_BUTTON);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            // With right-to-left flow the first control added sits rightmost, so the buttons read
            // Back, Next, Cancel from left to right.
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_nextButton);
            buttons.Controls.Add(m_backButton);

            // The fill panel is added first because the last-added control docks first. The header
            // therefore takes the very top, the description sits below it, the buttons take the
            // bottom, and the page panel gets what remains.
            Controls.Add(m_pagePanel);
            Controls.Add(buttons);
            Controls.Add(m_descriptionLabel);
            Controls.Add(m_headerLabel);

            // Created after every control exists and given this wizard, so any IBelmeRixWizard
            // call the manager makes finds the labels, panel and buttons in place.
            m_stateMachineMgr = new BelmeRixFirmwareUpdateWizardStateMachineMgr(this, profile, peerBdAddr);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starts the manager after base.OnLoad, so the form's own Load handlers have run
            // before the first page is loaded.
            m_stateMachineMgr.Start();
        }

        #region IBelmeRixWizard

        public void LoadPage(IBelmeRixWizardPage page)
        {
            m_headerLabel.Text = page.Header;
            m_descriptionLabel.Text = page.Description;
            // Removes the previous page's view before adding the new one. Controls.Clear detaches
            // controls without disposing them.
            m_pagePanel.Controls.Clear();
            // The page is forced to Fill so it occupies the whole panel whatever its own Dock
            // setting was.
            page.View.Dock = DockStyle.Fill;
            m_pagePanel.Controls.Add(page.View);
        }

        public void UpdateButtonStatus(BelmeRixWizardButton button, bool enabled, bool visible)
        {
            Button btn = GetButton(button);
            btn.Enabled = enabled;
            btn.Visible = visible;
        }

        public void UpdateButtonText(BelmeRixWizardButton button, string text)
        {
            GetButton(button).Text = text;
        }

        public void CloseWizard()
        {
            Close();
        }

        #endregion

        private Button GetButton(BelmeRixWizardButton button)
        {
            switch (button)
            {
                case BelmeRixWizardButton.BACK_BUTTON:
                    return m_backButton;
                case BelmeRixWizardButton.NEXT_BUTTON:
                    return m_nextButton;
                // Any value other than BACK_BUTTON and NEXT_BUTTON, including CANCEL_BUTTON, maps
                // to the cancel button.
                default:
                    return m_cancelButton;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The manager is disposed only on an explicit Dispose, not from the finalizer
                // path.
                m_stateMachineMgr.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
