namespace RensaTor.Profiles.GenericProfile.GUI
{
    partial class BelmeRixPasskeyEntryDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.m_passkeyChanged = null;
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
            this.m_passkeyEntryDescLabel = new System.Windows.Forms.Label();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_OkButton = new System.Windows.Forms.Button();
            this.m_passkeyMaskedTxtBox = new System.Windows.Forms.MaskedTextBox();
            this.SuspendLayout();
            // 
            // m_passkeyEntryDescLabel
            // 
            this.m_passkeyEntryDescLabel.AutoSize = true;
            this.m_passkeyEntryDescLabel.Location = new System.Drawing.Point(12, 9);
            this.m_passkeyEntryDescLabel.Name = "m_passkeyEntryDescLabel";
            this.m_passkeyEntryDescLabel.Size = new System.Drawing.Size(169, 17);
            this.m_passkeyEntryDescLabel.TabIndex = 0;
            this.m_passkeyEntryDescLabel.Text = "Enter the 6-digit passkey:";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(201, 51);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 27);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_OkButton
            // 
            this.m_OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OkButton.AutoSize = true;
            this.m_OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OkButton.Location = new System.Drawing.Point(120, 51);
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.Size = new System.Drawing.Size(75, 27);
            this.m_OkButton.TabIndex = 2;
            this.m_OkButton.Text = "&OK";
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            // 
            // m_passkeyMaskedTxtBox
            // 
            this.m_passkeyMaskedTxtBox.AllowPromptAsInput = false;
            this.m_passkeyMaskedTxtBox.AsciiOnly = true;
            this.m_passkeyMaskedTxtBox.BeepOnError = true;
            this.m_passkeyMaskedTxtBox.HidePromptOnLeave = true;
            this.m_passkeyMaskedTxtBox.Location = new System.Drawing.Point(188, 6);
            this.m_passkeyMaskedTxtBox.Mask = "000000";
            this.m_passkeyMaskedTxtBox.Name = "m_passkeyMaskedTxtBox";
            this.m_passkeyMaskedTxtBox.Size = new System.Drawing.Size(88, 22);
            this.m_passkeyMaskedTxtBox.TabIndex = 1;
            this.m_passkeyMaskedTxtBox.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            // 
            // BelmeRixPasskeyEntryDlg
            // 
            this.AcceptButton = this.m_OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(288, 90);
            this.Controls.Add(this.m_passkeyMaskedTxtBox);
            this.Controls.Add(this.m_OkButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_passkeyEntryDescLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = false;
            this.Name = "BelmeRixPasskeyEntryDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Passkey Entry";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_passkeyEntryDescLabel;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_OkButton;
        private System.Windows.Forms.MaskedTextBox m_passkeyMaskedTxtBox;
    }
}
