/*
 * Shows the dongle's local LTK, IRK and CSRK as colon-separated bytes in a read-only text box, and
 * asks the profile for new keys when the button is clicked. The click does not refresh the box
 * itself. The profile's KeysGenerated event does that through UpdateKeys, which reads
 * MasterGapSettings.SecurityKeyInfo again. The page attaches that handler when it is built and
 * detaches it when disposed.
 */
using System;
using System.Windows.Forms;
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// The Keys page: the local keys the dongle holds, and a button that has new ones generated.
    /// </summary>
    internal class BelmeRixKeysPageView : UserControl
    {
        private readonly CyneRen m_profile;
        private readonly TextBox m_keysTextBox;
        private readonly Button m_generateButton;

        public BelmeRixKeysPageView(CyneRen profile)
        {
            m_profile = profile;

            m_keysTextBox = new TextBox();
            m_keysTextBox.Multiline = true;
            m_keysTextBox.ReadOnly = true;
            m_keysTextBox.Dock = DockStyle.Fill;
            m_generateButton = new Button();
            m_generateButton.Text = CyneRenResource.GenerateKeysParamLocalizedName;
            m_generateButton.Dock = DockStyle.Bottom;
            m_generateButton.Click += m_generateButton_Click;
            Controls.Add(m_keysTextBox);
            Controls.Add(m_generateButton);

            // Attached before the first UpdateKeys so keys reported from now on reach the box;
            // Dispose detaches it so the profile stops calling into a page that is gone.
            m_profile.MasterGapSettings.KeysGenerated += MasterGapSettings_KeysGenerated;
            UpdateKeys();
        }

        private void m_generateButton_Click(object sender, EventArgs e)
        {
            BelmeRixSecurityKeysInfo keys = m_profile.MasterGapSettings.SecurityKeyInfo;
            // The current key flags are sent back unchanged, or 0 when no key info exists yet;
            // e.g. flags 0x03 in SecurityKeyInfo give a generate command carrying 0x03.
            byte keyFlags = keys != null ? (byte)keys.KeyFlags : (byte)0;
            // Nothing is redrawn here; the box changes only when KeysGenerated fires afterwards.
            m_profile.GenerateSecurityKeys(new BelmeRixCmdGenerateKeys(new BelmeRixByte(keyFlags)), false);
        }

        private void MasterGapSettings_KeysGenerated(object sender, BelmeRixGeneratedKeysEventArg e)
        {
            // The refresh goes through the shared UI helper instead of touching the text box
            // directly in the event's context.
            MelreLinUtils.SafeUpdateUI(new RensaTor.Common.Compatibility.Net20.Action(UpdateKeys));
        }

        private void UpdateKeys()
        {
            BelmeRixSecurityKeysInfo keys = m_profile.MasterGapSettings.SecurityKeyInfo;
            // With no key info the box is emptied rather than left showing earlier keys.
            if (keys == null)
            {
                m_keysTextBox.Text = string.Empty;
                return;
            }
            // {1} is the newline and is used twice, so each key sits on its own line.
            m_keysTextBox.Text = string.Format("LTK: {0}{1}IRK: {2}{1}CSRK: {3}",
                MelreLinUtils.GetRawDataBytesAsString(keys.LTK, ':'), Environment.NewLine,
                MelreLinUtils.GetRawDataBytesAsString(keys.IRK, ':'),
                MelreLinUtils.GetRawDataBytesAsString(keys.CSRK, ':'));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_profile.MasterGapSettings.KeysGenerated -= MasterGapSettings_KeysGenerated;
            }
            base.Dispose(disposing);
        }
    }
}
