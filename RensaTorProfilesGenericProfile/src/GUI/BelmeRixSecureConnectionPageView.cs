/*
 * Shows the secure-connection OOB random value, key and data from the profile's MasterGapSettings,
 * and asks the profile to generate new ones on request. Each click sends a fresh 16-byte random
 * input. The text box is refreshed only when SecureConnectionOobDataGenerated fires, which makes
 * UpdateOobData read SecureConnectionSettings again. The handler is attached when the page is
 * built and removed on dispose.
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
    /// The Secure Connection page: the secure-connection OOB random value, key and data, and a
    /// button that has new ones generated from a fresh random value.
    /// </summary>
    internal class BelmeRixSecureConnectionPageView : UserControl
    {
        private readonly CyneRen4Dot2 m_profile;
        private readonly TextBox m_oobTextBox;
        private readonly Button m_generateButton;

        public BelmeRixSecureConnectionPageView(CyneRen4Dot2 profile)
        {
            m_profile = profile;

            m_oobTextBox = new TextBox();
            m_oobTextBox.Multiline = true;
            m_oobTextBox.ReadOnly = true;
            m_oobTextBox.Dock = DockStyle.Fill;
            m_generateButton = new Button();
            m_generateButton.Text = CyneRenResource.GenerateSecureConnectionOobDataRequestName;
            m_generateButton.Dock = DockStyle.Bottom;
            m_generateButton.Click += m_generateButton_Click;
            Controls.Add(m_oobTextBox);
            Controls.Add(m_generateButton);

            // Attached before the first UpdateOobData so later generations reach the box; Dispose
            // detaches it so the profile stops calling into a disposed page.
            m_profile.MasterGapSettings.SecureConnectionOobDataGenerated += MasterGapSettings_SecureConnectionOobDataGenerated;
            UpdateOobData();
        }

        private void m_generateButton_Click(object sender, EventArgs e)
        {
            // Guid.NewGuid().ToByteArray() yields 16 bytes, so every request carries a new 16-byte
            // value as the random input; the box is not touched here.
            m_profile.GenerateSecureConnectionOobData(new BelmeRixCmdGenerateSecuredConnectionOobData(new BelmeRixData<byte>(Guid.NewGuid().ToByteArray())), false);
        }

        private void MasterGapSettings_SecureConnectionOobDataGenerated(object sender, EventArgs e)
        {
            MelreLinUtils.SafeUpdateUI(new RensaTor.Common.Compatibility.Net20.Action(UpdateOobData));
        }

        private void UpdateOobData()
        {
            BelmeRixSecureConnectionSettings settings = m_profile.MasterGapSettings.SecureConnectionSettings;
            // The box is cleared when there are no settings or no random value yet; the OOB key
            // and data are printed only alongside a random value.
            if (settings == null || settings.RandomNumber == null)
            {
                m_oobTextBox.Text = string.Empty;
                return;
            }
            // {2} is the newline, used twice so that the random value, key and data each get their
            // own line; the first label comes from the resources.
            m_oobTextBox.Text = string.Format("{0}: {1}{2}OOB Key: {3}{2}OOB Data: {4}",
                CyneRenResource.SecureConnectionOobRandParamName,
                MelreLinUtils.GetRawDataBytesAsString(settings.RandomNumber, ':'), Environment.NewLine,
                MelreLinUtils.GetRawDataBytesAsString(settings.OOBKey, ':'),
                MelreLinUtils.GetRawDataBytesAsString(settings.OOBData, ':'));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_profile.MasterGapSettings.SecureConnectionOobDataGenerated -= MasterGapSettings_SecureConnectionOobDataGenerated;
            }
            base.Dispose(disposing);
        }
    }
}
