/*
 * Shows a pairing passkey in a large bold monospace font in a small fixed dialog, and closes the
 * dialog when the pairing status changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Shows the passkey the user types on the peer during pairing; it closes when the pairing
    /// ends.
    /// </summary>
    public class BelmeRixPasskeyDisplayDlg : Form
    {
        private readonly Label m_passkeyLabel;

        public BelmeRixPasskeyDisplayDlg(BelmeRixPasskeyDisplayDlgInitInfo info)
        {
            Text = CyneRenResource.InitiatePairingRequestName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 90);

            m_passkeyLabel = new Label();
            m_passkeyLabel.Dock = DockStyle.Fill;
            m_passkeyLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_passkeyLabel.Font = new Font(FontFamily.GenericMonospace, 20f, FontStyle.Bold);
            // D6 pads to at least six digits, so a passkey of 4321 is shown as 004321.
            m_passkeyLabel.Text = info.Passkey.ToString("D6");
            Controls.Add(m_passkeyLabel);
        }

        /// <summary>
        /// Any status change closes the dialog, whatever the new status, since sender and e are
        /// ignored; Close is handed to the asynchronous UI helper rather than called directly.
        /// </summary>
        internal void PairingStatusChangedHandler(object sender, BelmeRixPairingStatusChangedEventArg e)
        {
            MelreLinUtils.SafeUpdateUIAsync(new RensaTor.Common.Compatibility.Net20.Action(Close));
        }
    }
}
