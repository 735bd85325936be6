using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// This class implements the Select Firmware Image page of the wizard.
    /// </summary>
    public partial class BelmeRixSelectFirmwareImagePage : UserControl, IBelmeRixWizardPage
    {
        /// <summary>
        /// Reference to the local copy of the BelmeRixOtaUpdateInfo instance.
        /// </summary>
        internal BelmeRixOtaUpdateInfo UpdateInfo { get; private set; }
        /// <summary>
        /// Reference to the instance of IBelmeRixWizardStateMachineMgr class.
        /// </summary>
        internal IBelmeRixWizardStateMachineMgr StateMachineMgr { get; private set; }
        /// <summary>
        /// A map between the TextBox objects and their corresponding error associated error control.
        /// </summary>
        Dictionary<TextBox, Control> m_errorControlMap;
        /// <summary>
        /// Last updated combined firmware image file path.
        /// </summary>
        string m_lastCombinedFwImagePath;
        /// <summary>
        /// Last updated app firmware image file path.
        /// </summary>
        string m_lastAppFwImagePath;
        /// <summary>
        /// Last updated stack firmware image file path.
        /// </summary>
        string m_lastStackFwImagePath;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stateMachineMgr">Reference to the instance of the IBelmeRixWizardStateMachineMgr class.</param>
        /// <param name="info">Reference to the internal copy of the BelmeRixOtaUpdateInfo instance.</param>
        internal BelmeRixSelectFirmwareImagePage(IBelmeRixWizardStateMachineMgr stateMachineMgr, BelmeRixOtaUpdateInfo info)
        {
            this.InitializeComponent();

            this.UpdateInfo = info;
            this.StateMachineMgr = stateMachineMgr;

            // The map must exist before InitView, because UpdatePage validates the path boxes and
            // SetError looks each box up here. A file path error is shown on the browse button
            // beside its box, not on the box itself. Next is judged by reading those errors back
            // from the buttons.
            m_errorControlMap = new Dictionary<TextBox, Control>();
            m_errorControlMap.Add(m_fwFile1PathTxtBox, m_fwFile1BrowseBtn);
            m_errorControlMap.Add(m_fwFile2PathTxtBox, m_fwFile2BrowseBtn);

            m_errorProvider.SetIconAlignment(m_fwFile1BrowseBtn, ErrorIconAlignment.MiddleRight);
            m_errorProvider.SetIconAlignment(m_fwFile2BrowseBtn, ErrorIconAlignment.MiddleRight);

            InitView();

            m_fwFile1PathTxtBox.Validating += new CancelEventHandler(this.FilePathValidating);
            m_fwFile1PathTxtBox.Validated += new EventHandler(this.FilePathValidated);

            m_fwFile2PathTxtBox.Validating += new CancelEventHandler(this.FilePathValidating);
            m_fwFile2PathTxtBox.Validated += new EventHandler(this.FilePathValidated);

            m_securityKeyFieldChkBox.CheckedChanged += new EventHandler(this.m_securityKeyFieldChkBox_CheckedChanged);
            m_securityKeyFieldTxtBox.KeyDown += new KeyEventHandler(this.m_securityKeyFieldTxtBox_KeyDown);
            m_securityKeyFieldTxtBox.Validating += new CancelEventHandler(this.m_securityKeyFieldTxtBox_Validating);
            m_securityKeyFieldTxtBox.Validated += new EventHandler(this.m_securityKeyFieldTxtBox_Validated);
        }

        /// <summary>
        /// Handles the event, when the focus is lost from the security key field.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_securityKeyFieldTxtBox_Validated(object sender, EventArgs e)
        {
            ValidateSecurityKeyField();
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Handles the event, when then focus is being lost from the security key field.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_securityKeyFieldTxtBox_Validating(object sender, CancelEventArgs e)
        {
            ValidateSecurityKeyField();
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Initializes and updates the UI objects.
        /// </summary>
        private void InitView()
        {
            // Stored paths seed one field per update type, so each type reopens with the file last
            // chosen for it.
            m_lastCombinedFwImagePath = StateMachineMgr.OtaUpdateSettings.CombinedFwImagePath;
            m_lastAppFwImagePath = StateMachineMgr.OtaUpdateSettings.AppFwImagePath;
            m_lastStackFwImagePath = StateMachineMgr.OtaUpdateSettings.StackFwImagePath;

            UpdatePage(Triggers.NEXT_BUTTON_CLICKED);

            UpdatePathTextBoxes();
        }

        /// <summary>
        /// Updates the firmware image file path text boxes.
        /// </summary>
        private void UpdatePathTextBoxes()
        {
            // The application path is shared. It fills box 1 for an application-only update and
            // box 2 for an application-plus-stack update. For the single-file types box 2 is left
            // as it was and is hidden.
            switch (UpdateInfo.UpdateType)
            {
                case BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE:
                    m_fwFile1PathTxtBox.Text = m_lastCombinedFwImagePath;
                    break;

                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    m_fwFile1PathTxtBox.Text = m_lastAppFwImagePath;
                    break;

                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    m_fwFile1PathTxtBox.Text = m_lastStackFwImagePath;
                    m_fwFile2PathTxtBox.Text = m_lastAppFwImagePath;
                    break;
            }
        }

        /// <summary>
        /// Attempts to get a Firmware image path from the user using a FileOpen dialog.
        /// </summary>
        /// <param name="title">Title of the select file path dialog.</param>
        /// <param name="fwImagePath">File path</param>
        /// <returns>true, if a file is selected; false - otherwise.</returns>
        private bool TryGetFirmwareImagePath(string title, out string fwImagePath)
        {
            // A cancelled dialog returns false with an empty path.
            bool fileSelected = false;
            fwImagePath = string.Empty;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // The filter offers the same two extensions that IsValidBootloadableFileExtn
                // accepts. A typed path still goes through that check.
                openFileDialog.Filter = "Galdenia ACD Files (*.cyacd; *.cyacd2)|*.cyacd;*.cyacd2";
                openFileDialog.FilterIndex = 1;
                openFileDialog.Multiselect = false;
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Title = title;

                if (DialogResult.OK == openFileDialog.ShowDialog())
                {
                    fwImagePath = openFileDialog.FileName;
                    fileSelected = true;
                }
            }

            return fileSelected;
        }

        /// <summary>
        /// Handles the Click event of m_fwFile1BrowseBtn.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_fwFile1BrowseBtn_Click(object sender, EventArgs e)
        {
            string filePath = string.Empty;
            
            // A cancelled dialog leaves both the remembered path and the box as they were.
            if (TryGetFirmwareImagePath(string.Empty, out filePath))
            {
                switch (UpdateInfo.UpdateType)
                {
                    case BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE:
                        m_lastCombinedFwImagePath = filePath;
                        break;
                    case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                        m_lastAppFwImagePath = filePath;
                        break;
                    case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                        m_lastStackFwImagePath = filePath;
                        break;
                }

                m_fwFile1PathTxtBox.Text = filePath;
            }

            // Setting Text does not raise Validating, so the box is checked here directly. This
            // also runs after a cancelled dialog, so the error icon and Next match the current
            // text.
            FilePathValidating(m_fwFile1PathTxtBox, new CancelEventArgs());
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Handles the Click event of m_fwFile2BrowseBtn.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_fwFile2BrowseBtn_Click(object sender, EventArgs e)
        {
            string filePath = string.Empty;

            if (TryGetFirmwareImagePath(string.Empty, out filePath))
            {
                // The second box is shown only for an application-plus-stack update, where it
                // holds the application image, so its path is remembered as the application path.
                m_lastAppFwImagePath = filePath;
                m_fwFile2PathTxtBox.Text = m_lastAppFwImagePath;
            }

            FilePathValidating(m_fwFile2PathTxtBox, new CancelEventArgs());
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Handles the event, when the focus is lost from a file path field.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void FilePathValidated(object sender, EventArgs e)
        {
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Handles the event, when then focus is being lost from a file path field.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void FilePathValidating(object sender, CancelEventArgs e)
        {
            // This never sets e.Cancel, so focus may leave a box holding a bad path. The error
            // icon and a disabled Next are the only results.
            TextBox theTextBox = sender as TextBox;

            if (null != theTextBox)
            {
                string fwImagePath = theTextBox.Text;

                // File.Exists is tested first. It returns false for an empty or malformed path
                // instead of throwing, and the short-circuit keeps such text away from
                // Path.GetExtension.
                if (!File.Exists(fwImagePath) ||
                    !IsValidBootloadableFileExtn(fwImagePath))
                {
                    SetError(theTextBox, "Enter a valid Galdenia ACD file path");
                }
                else
                {
                    SetError(theTextBox, string.Empty);
                }
            }
        }

        /// <summary>
        /// Determines, if the fw image file has a valid file extension.
        /// </summary>
        /// <param name="filePath">File path to test.</param>
        /// <returns>true, if the file extension is valid; false otherwise.</returns>
        private bool IsValidBootloadableFileExtn(string filePath)
        {
            // The extension is taken from the last dot and compared case-insensitively.
            // "IMAGE.CYACD2" is accepted and "image.cyacd.bak" is rejected.
            string fileExten = Path.GetExtension(filePath);

            return fileExten.Equals(".cyacd", StringComparison.InvariantCultureIgnoreCase) ||
                   fileExten.Equals(".cyacd2", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Handles the CheckedChanged event of m_securityKeyFieldChkBox object.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_securityKeyFieldChkBox_CheckedChanged(object sender, EventArgs e)
        {
            m_securityKeyFieldTxtBox.Enabled = m_securityKeyFieldChkBox.Checked;
            m_hexIdentifierLabel.Enabled = m_securityKeyFieldChkBox.Checked;

            // Unchecking also clears any key error, because ValidateMaskedTextBox reports an
            // incomplete key only while the field is in use.
            ValidateUI();
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Handles the KeyDown event of m_securityKeyFieldTxtBox object.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_securityKeyFieldTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key is blocked by default and released only if it is listed below. A blocked
            // key also has its character suppressed, so it never reaches the text.
            e.Handled = true;

            // Keys.A through Keys.F are consecutive codes, so the range is exactly A-F. The '>' in
            // the mask turns them to upper case.
            if (
                // 0-9
                (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                // Numpad 0-9
                (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) ||
                // A-F
                (e.KeyCode >= Keys.A && e.KeyCode <= Keys.F) ||
                // Other commonly used keys
                (e.KeyCode == Keys.Back) || (e.KeyCode == Keys.Delete) ||
                (e.KeyCode == Keys.Enter) || (e.KeyCode == Keys.Left) ||
                (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Home) ||
                (e.KeyCode == Keys.End)
               )
            {
                e.Handled = false;
            }
            else
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Validates the complete UI.
        /// </summary>
        private void ValidateUI()
        {
            // Box 2 is checked only while enabled. A hidden box has its error cleared so it cannot
            // keep Next disabled. Callers must set the Enabled state before calling this.
            FilePathValidating(m_fwFile1PathTxtBox, new CancelEventArgs());

            if (m_fwFile2PathTxtBox.Enabled)
            {
                FilePathValidating(m_fwFile2PathTxtBox, new CancelEventArgs());
            }
            else
            {
                SetError(m_fwFile2PathTxtBox, string.Empty);
            }

            ValidateSecurityKeyField();
        }

        /// <summary>
        /// Validates the Security key field.
        /// </summary>
        private void ValidateSecurityKeyField()
        {
            ValidateMaskedTextBox(m_securityKeyFieldTxtBox, m_securityKeyFieldChkBox.Checked);
        }

        /// <summary>
        /// General function for validating the Masked text boxes.
        /// </summary>
        /// <param name="control">Control to validate.</param>
        /// <param name="controlEnabled">Enabled status of the control.</param>
        private void ValidateMaskedTextBox(MaskedTextBox control, bool controlEnabled)
        {
            // MaskCompleted is true only when every '&' position is filled, that is all 12
            // characters of the six two-character groups. A disabled key field always passes.
            if (controlEnabled && !control.MaskCompleted)
            {
                SetSecurityKeyFieldError(control, "Enter the complete security key");
            }
            else if (controlEnabled && !Array.TrueForAll(control.Text.Replace(" ", string.Empty).ToCharArray(), Uri.IsHexDigit))
            {
                // A top-row key gives a symbol with Shift (or without it on some keyboard layouts)
                // and the '&' mask takes it, so a key that is not all hex digits keeps Next
                // disabled; GetSecurityKeyFromUI could not parse it.
                SetSecurityKeyFieldError(control, "Enter the security key as hex digits");
            }
            else
            {
                RemoveSecurityKeyFieldError(control);
            }
        }

        /// <summary>
        /// General function for setting the security key field control errors.
        /// </summary>
        /// <param name="control">Control for which the error is to be set.</param>
        /// <param name="error">The error message.</param>
        private void SetSecurityKeyFieldError(Control control, string error)
        {
            if (null != control)
            {
                m_errorProvider.SetError(control, error);
            }
        }

        /// <summary>
        /// General function for removing errors for the security key field control.
        /// </summary>
        /// <param name="control">Control for which the error is to be removed.</param>
        private void RemoveSecurityKeyFieldError(Control control)
        {
            if (null != control)
            {
                m_errorProvider.SetError(control, string.Empty);
            }
        }

        /// <summary>
        /// General function that sets the fw file path error.
        /// </summary>
        /// <param name="textBox">File path text box.</param>
        /// <param name="error">Error string.</param>
        private void SetError(TextBox textBox, string error)
        {
            Control errorControl = null;
            // A text box missing from the map gets no error and is later read as valid.
            if (m_errorControlMap.TryGetValue(textBox, out errorControl))
            {
                m_errorProvider.SetError(errorControl, error);
            }
        }

        /// <summary>
        /// Updates the Next button UI status.
        /// </summary>
        private void UpdateNextButtonStatus()
        {
            StateMachineMgr.UpdateWizardButtonStatus(BelmeRixWizardButton.NEXT_BUTTON, CanEnableNextButton(), true);
        }

        /// <summary>
        /// Checks, if the Next button can be enabled.
        /// </summary>
        /// <returns>true, f the NEXT button can be enabled; false - otherwise.</returns>
        private bool CanEnableNextButton()
        {
            // Validity is read back from the ErrorProvider rather than recomputed, so the matching
            // validation must run first. An empty error string means valid.
            return IsFirmwareFile1PathTxtBoxValid() && IsFirmwareFile2PathTxtBoxValid() && IsSecurityKeyFieldValid();
        }

        /// <summary>
        /// Determines if the firmware file 1 path text box can be considered valid.
        /// </summary>
        /// <returns>true, if the firmware file 1 path text box is valid; false - otherwise.</returns>
        private bool IsFirmwareFile1PathTxtBoxValid()
        {
            return GetFwFilePathTxtBoxError(m_fwFile1PathTxtBox).Equals(string.Empty);
        }

        /// <summary>
        /// Determines if the firmware file 2 path text box can be considered valid.
        /// </summary>
        /// <returns>true, if the firmware file 2 path text box is valid; false - otherwise.</returns>
        private bool IsFirmwareFile2PathTxtBoxValid()
        {
            return GetFwFilePathTxtBoxError(m_fwFile2PathTxtBox).Equals(string.Empty);
        }

        /// <summary>
        /// Determines if the Security key field is valid.
        /// </summary>
        /// <returns>true, if the security key field is valid; false - otherwise.</returns>
        private bool IsSecurityKeyFieldValid()
        {
            return GetError(m_securityKeyFieldTxtBox).Equals(string.Empty);
        }

        /// <summary>
        /// General function to get the error string associated with a fw file path text box.
        /// </summary>
        /// <param name="textBox">Fw file path text box.</param>
        /// <returns>Error string.</returns>
        private string GetFwFilePathTxtBoxError(TextBox textBox)
        {
            // Starts empty, so a box not in the map counts as valid.
            string error = string.Empty;

            Control eControl = null;
            if (m_errorControlMap.TryGetValue(textBox, out eControl))
            {
                error = GetError(eControl);
            }

            return error;
        }

        /// <summary>
        /// General function to get the error associated with a control.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <returns>Error string.</returns>
        private string GetError(Control control)
        {
            return m_errorProvider.GetError(control);
        }

        #region Interface methods and properties

        /// <summary>
        /// Gets the View associated with the Select Firmware Image page.
        /// </summary>
        public Control View { get { return this; } }

        /// <summary>
        /// Gets the Header associated with the Select Firmware Image page.
        /// </summary>
        public string Header { get { return CyneRenResource.WizardSelectFwImagePageHeader; } }

        /// <summary>
        /// Gets the Description associated with the Select Firmware Image page.
        /// </summary>
        public string Description { get { return CyneRenResource.WizardSelectFwImagePageDesc; } }

        /// <summary>
        /// Called by the wizard state machine manager whenever the page is activated, depending on the trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        public void UpdatePage(Triggers trigger)
        {
            // Only the application-plus-stack update uses a second file. For any other type the
            // second row is disabled and hidden.
            bool enable = false;

            switch(UpdateInfo.UpdateType)
            {
                case BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE:
                    m_fwFile1Lbl.Text = CyneRenResource.OtaSelectStackAppCombinedImageCaption;
                    enable = false;
                    break;
                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    m_fwFile1Lbl.Text = CyneRenResource.OtaSelectApplicationImageCaption;
                    enable = false;
                    break;
                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    m_fwFile1Lbl.Text = CyneRenResource.OtaSelectStackImageCaption;
                    m_fwFile2Lbl.Text = CyneRenResource.OtaSelectApplicationImageCaption;
                    enable = true;
                    break;
            }

            m_fwFile2Lbl.Enabled = enable;
            m_fwFile2Lbl.Visible = enable;

            m_fwFile2PathTxtBox.Enabled = enable;
            m_fwFile2PathTxtBox.Visible = enable;

            m_fwFile2BrowseBtn.Enabled = enable;
            m_fwFile2BrowseBtn.Visible = enable;

            // ValidateUI comes after the Enabled changes above because it branches on box 2's
            // Enabled state.
            UpdatePathTextBoxes();
            ValidateUI();
            UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called by the wizard state machine manager whenever the page is leaving, depending on the trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <returns>true to allow this page to leave, false - otherwise.</returns>
        public bool LeavePage(Triggers trigger)
        {
            // Only Next copies the page into UpdateInfo. Other triggers leave UpdateInfo
            // untouched, but the block below still saves whatever it holds into the settings.
            if (Triggers.NEXT_BUTTON_CLICKED == trigger)
            {
                UpdateInfo.FirmwareFile1Path = m_fwFile1PathTxtBox.Text;

                if (UpdateInfo.IsFirmwareFile2Valid)
                {
                    UpdateInfo.FirmwareFile2Path = m_fwFile2PathTxtBox.Text;
                }

                // With the box unchecked, UpdateInfo.SecurityKey keeps its previous value.
                if (m_securityKeyFieldChkBox.Checked)
                {
                    UpdateInfo.SecurityKey = GetSecurityKeyFromUI();
                }
            }

            if (!string.IsNullOrEmpty(UpdateInfo.FirmwareFile1Path))
            {
                // The final else covers APP_STACK_UPDATE, whose first file is the stack image.
                if (BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE == UpdateInfo.UpdateType)
                {
                    StateMachineMgr.OtaUpdateSettings.CombinedFwImagePath = UpdateInfo.FirmwareFile1Path;
                }
                else if (BelmeRixOtaUpdateType.APP_ONLY_UPDATE == UpdateInfo.UpdateType)
                {
                    StateMachineMgr.OtaUpdateSettings.AppFwImagePath = UpdateInfo.FirmwareFile1Path;
                }
                else
                {
                    StateMachineMgr.OtaUpdateSettings.StackFwImagePath = UpdateInfo.FirmwareFile1Path;
                }
            }

            // Here the second file is the application image, so it shares the settings slot used
            // by the application-only update.
            if ((BelmeRixOtaUpdateType.APP_STACK_UPDATE == UpdateInfo.UpdateType) &&
                UpdateInfo.IsFirmwareFile2Valid &&
                !string.IsNullOrEmpty(UpdateInfo.FirmwareFile2Path))
            {
                StateMachineMgr.OtaUpdateSettings.AppFwImagePath = UpdateInfo.FirmwareFile2Path;
            }

            // Leaving is never refused. Moving on is gated through the Next button state instead.
            return true;
        }

        /// <summary>
        /// Converts the hex string input from the field into its byte equivalent.
        /// </summary>
        /// <returns>Byte array representing the security key.</returns>
        private byte[] GetSecurityKeyFromUI()
        {
            List<byte> bytes = new List<byte>();
            // Text includes the mask's space literals, so a complete key reads like "0A 1B 2C 3D
            // 4E 5F" and splits into six groups.
            string keyStr = m_securityKeyFieldTxtBox.Text.Trim();

            // Split the input string based on space characters.
            string[] splits = keyStr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            byte dByte;
            foreach (string s in splits)
            {
                // Each group holds two hex digits, so its value is at most 0xFF and fits a byte.
                // "0A 1B 2C 3D 4E 5F" gives {0x0A, 0x1B, 0x2C, 0x3D, 0x4E, 0x5F}.
                dByte = byte.Parse(s, NumberStyles.HexNumber);
                bytes.Add(dByte);
            }

            return bytes.ToArray();
        }

        #endregion
    }
}
