/*
 * Edits a fixed-length byte key as hex text in a borderless form meant to sit inside a drop-down,
 * with its settings taken from a BelmeRixAuthenticationKeyEditorInfo. The constructor builds a
 * mask with KeySize two-character groups, then shows the initial key padded to KeySize. OK parses
 * the text into m_currentKey and Cancel restores the initial key. Either way the form closes,
 * which also closes the host drop-down, and the caller then reads Result.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixAuthenticationKeyEditor : Form
    {
        /// <summary>
        /// Settings from the caller; every method reads them and only the constructor assigns this
        /// field.
        /// </summary>
        private BelmeRixAuthenticationKeyEditorInfo m_initInfo;
        /// <summary>
        /// Backs Result: set to the padded initial key at startup, replaced on OK only when the
        /// text parses, and set to the unpadded initial key on Cancel.
        /// </summary>
        private byte[] m_currentKey;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_keyNameLabel;
        private System.Windows.Forms.MaskedTextBox m_keyTxtBox;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_OkButton;

        public byte[] Result
        {
            get { return m_currentKey; }
        }

        public BelmeRixAuthenticationKeyEditor(BelmeRixAuthenticationKeyEditorInfo info)
        {
            InitializeComponent();
            // Lets the form be placed inside another control instead of opening as its own window.
            TopLevel = false;

            m_initInfo = info;

            m_keyNameLabel.Text = m_initInfo.KeyName;

            m_keyTxtBox.InsertKeyMode = InsertKeyMode.Insert;
            m_keyTxtBox.KeyDown += m_keyTxtBox_KeyDown;
            FormClosed += BelmeRixAuthenticationKeyEditor_FormClosed;

            // The mask is set before UpdateUI writes the text, so the hex string is laid into the
            // KeySize groups.
            UpdateMask();
            UpdateUI();
        }

        private void UpdateMask()
        {
            // '>' upper-cases every following character and each '&' is one required character:
            // for KeySize 3 and SplitChar '-', the loop builds '>&&-&&-&&-' and the trim leaves
            // '>&&-&&-&&'.
            StringBuilder maskBuilder = new StringBuilder(">");

            for (int i = 0; i < m_initInfo.KeySize; i++)
            {
                maskBuilder.Append("&&" + m_initInfo.SplitChar);
            }

            string mask = maskBuilder.ToString().TrimEnd(m_initInfo.SplitChar);

            m_keyTxtBox.Mask = mask;
        }

        private void UpdateUI()
        {
            byte[] uiKey = m_initInfo.InitialKey;

            // A shorter initial key is right-aligned in a zero-filled array of KeySize bytes, so
            // KeySize 4 and {0x12, 0x34} give {0x00, 0x00, 0x12, 0x34}.
            if (m_initInfo.InitialKey.Length != m_initInfo.KeySize)
            {
                uiKey = new byte[m_initInfo.KeySize];

                for (int i = 0; i < m_initInfo.InitialKey.Length; i++)
                {
                    uiKey[m_initInfo.KeySize - m_initInfo.InitialKey.Length + i] = m_initInfo.InitialKey[i];
                }
            }

            string uiKeyStr = MelreLinUtils.GetRawDataBytesAsString(uiKey);
            m_keyTxtBox.Text = uiKeyStr;
            m_currentKey = uiKey;
        }

        private void UpdateResult()
        {
            byte[] newKey = null;

            // Spaces become '0' and a trailing separator is dropped before parsing; if parsing
            // fails, m_currentKey keeps its earlier value.
            string displayValue = m_keyTxtBox.Text.Replace(' ', '0').TrimEnd(m_initInfo.SplitChar);

            bool validKey = MelreLinUtils.TryConvertDataByteStringToRawBytes(displayValue, m_initInfo.SplitChar, out newKey);

            if (validKey)
            {
                m_currentKey = newKey;
            }
        }

        private void m_keyTxtBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only hex letters A to F, both digit rows, and editing or navigation keys reach the
            // box; any other key is marked handled and suppressed so no character is typed.
            if ((e.KeyCode >= System.Windows.Forms.Keys.A && e.KeyCode <= System.Windows.Forms.Keys.F) ||
                (e.KeyCode >= System.Windows.Forms.Keys.NumPad0 && e.KeyCode <= System.Windows.Forms.Keys.NumPad9) ||
                (e.KeyCode >= System.Windows.Forms.Keys.D0 && e.KeyCode <= System.Windows.Forms.Keys.D9) ||
                (e.KeyCode == System.Windows.Forms.Keys.Back) ||
                (e.KeyCode == System.Windows.Forms.Keys.Delete) ||
                (e.KeyCode == System.Windows.Forms.Keys.Enter) ||
                (e.KeyCode == System.Windows.Forms.Keys.Left) ||
                (e.KeyCode == System.Windows.Forms.Keys.Right) ||
                (e.KeyCode == System.Windows.Forms.Keys.Home) ||
                (e.KeyCode == System.Windows.Forms.Keys.End))
            {
                /* Allow */
                e.Handled = false;
            }
            else
            {
                /* Swallow */
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void m_OkButton_Click(System.Object sender, System.EventArgs e)
        {
            UpdateResult();
            Close();
        }

        private void m_cancelButton_Click(System.Object sender, System.EventArgs e)
        {
            // Restores the key exactly as given in the info, without the padding UpdateUI applied.
            m_currentKey = m_initInfo.InitialKey;
            Close();

        }

        private void BelmeRixAuthenticationKeyEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormClosed -= BelmeRixAuthenticationKeyEditor_FormClosed;

            /* Must close the drop down window, since
             * we are hosting this dialog in one.
             */
            m_initInfo.Wfes.CloseDropDown();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_keyNameLabel = new System.Windows.Forms.Label();
            this.m_keyTxtBox = new System.Windows.Forms.MaskedTextBox();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_OkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_keyNameLabel
            // 
            this.m_keyNameLabel.AutoSize = true;
            this.m_keyNameLabel.Location = new System.Drawing.Point(7, 7);
            this.m_keyNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_keyNameLabel.Name = "m_keyNameLabel";
            this.m_keyNameLabel.Size = new System.Drawing.Size(28, 13);
            this.m_keyNameLabel.TabIndex = 0;
            this.m_keyNameLabel.Text = "Key:";
            // 
            // m_keyTxtBox
            // 
            this.m_keyTxtBox.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.m_keyTxtBox.Location = new System.Drawing.Point(9, 28);
            this.m_keyTxtBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_keyTxtBox.Name = "m_keyTxtBox";
            this.m_keyTxtBox.PromptChar = '0';
            this.m_keyTxtBox.Size = new System.Drawing.Size(263, 20);
            this.m_keyTxtBox.TabIndex = 1;
            this.m_keyTxtBox.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_cancelButton.Location = new System.Drawing.Point(216, 52);
            this.m_cancelButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(56, 24);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_OkButton
            // 
            this.m_OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OkButton.AutoSize = true;
            this.m_OkButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_OkButton.Location = new System.Drawing.Point(156, 52);
            this.m_OkButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.Size = new System.Drawing.Size(56, 24);
            this.m_OkButton.TabIndex = 3;
            this.m_OkButton.Text = "&OK";
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            // 
            // BelmeRixAuthenticationKeyEditor
            // 
            this.AcceptButton = this.m_OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(280, 84);
            this.Controls.Add(this.m_OkButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_keyTxtBox);
            this.Controls.Add(this.m_keyNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "BelmeRixAuthenticationKeyEditor";
            this.Text = "Authentication Key Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }


}
