namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    partial class BelmeRixSelectFirmwareImagePage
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
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_fwFile1Lbl = new System.Windows.Forms.Label();
            this.m_fwFile1PathTxtBox = new System.Windows.Forms.TextBox();
            this.m_fwFile1BrowseBtn = new System.Windows.Forms.Button();
            this.m_fwFile2BrowseBtn = new System.Windows.Forms.Button();
            this.m_fwFile2PathTxtBox = new System.Windows.Forms.TextBox();
            this.m_fwFile2Lbl = new System.Windows.Forms.Label();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_securityKeyFieldTxtBox = new System.Windows.Forms.MaskedTextBox();
            this.m_securityKeyFieldChkBox = new System.Windows.Forms.CheckBox();
            this.m_hexIdentifierLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_fwFile1Lbl
            // 
            this.m_fwFile1Lbl.AutoSize = true;
            this.m_fwFile1Lbl.Location = new System.Drawing.Point(3, 38);
            this.m_fwFile1Lbl.Name = "m_fwFile1Lbl";
            this.m_fwFile1Lbl.Size = new System.Drawing.Size(191, 17);
            this.m_fwFile1Lbl.TabIndex = 0;
            this.m_fwFile1Lbl.Text = "Select the stack firmware file:";
            // 
            // m_fwFile1PathTxtBox
            // 
            this.m_fwFile1PathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_fwFile1PathTxtBox.Location = new System.Drawing.Point(6, 58);
            this.m_fwFile1PathTxtBox.Name = "m_fwFile1PathTxtBox";
            this.m_fwFile1PathTxtBox.Size = new System.Drawing.Size(507, 22);
            this.m_fwFile1PathTxtBox.TabIndex = 1;
            // 
            // m_fwFile1BrowseBtn
            // 
            this.m_fwFile1BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_fwFile1BrowseBtn.AutoSize = true;
            this.m_fwFile1BrowseBtn.Location = new System.Drawing.Point(519, 56);
            this.m_fwFile1BrowseBtn.Name = "m_fwFile1BrowseBtn";
            this.m_fwFile1BrowseBtn.Size = new System.Drawing.Size(30, 27);
            this.m_fwFile1BrowseBtn.TabIndex = 2;
            this.m_fwFile1BrowseBtn.Text = "...";
            this.m_fwFile1BrowseBtn.UseVisualStyleBackColor = true;
            this.m_fwFile1BrowseBtn.Click += new System.EventHandler(this.m_fwFile1BrowseBtn_Click);
            // 
            // m_fwFile2BrowseBtn
            // 
            this.m_fwFile2BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_fwFile2BrowseBtn.AutoSize = true;
            this.m_fwFile2BrowseBtn.Location = new System.Drawing.Point(519, 108);
            this.m_fwFile2BrowseBtn.Name = "m_fwFile2BrowseBtn";
            this.m_fwFile2BrowseBtn.Size = new System.Drawing.Size(30, 27);
            this.m_fwFile2BrowseBtn.TabIndex = 5;
            this.m_fwFile2BrowseBtn.Text = "...";
            this.m_fwFile2BrowseBtn.UseVisualStyleBackColor = true;
            this.m_fwFile2BrowseBtn.Click += new System.EventHandler(this.m_fwFile2BrowseBtn_Click);
            // 
            // m_fwFile2PathTxtBox
            // 
            this.m_fwFile2PathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_fwFile2PathTxtBox.Location = new System.Drawing.Point(6, 110);
            this.m_fwFile2PathTxtBox.Name = "m_fwFile2PathTxtBox";
            this.m_fwFile2PathTxtBox.Size = new System.Drawing.Size(507, 22);
            this.m_fwFile2PathTxtBox.TabIndex = 4;
            // 
            // m_fwFile2Lbl
            // 
            this.m_fwFile2Lbl.AutoSize = true;
            this.m_fwFile2Lbl.Location = new System.Drawing.Point(3, 90);
            this.m_fwFile2Lbl.Name = "m_fwFile2Lbl";
            this.m_fwFile2Lbl.Size = new System.Drawing.Size(226, 17);
            this.m_fwFile2Lbl.TabIndex = 3;
            this.m_fwFile2Lbl.Text = "Select the application firmware file:";
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errorProvider.ContainerControl = this;
            // 
            // m_securityKeyFieldTxtBox
            // 
            this.m_securityKeyFieldTxtBox.AllowPromptAsInput = false;
            this.m_securityKeyFieldTxtBox.AsciiOnly = true;
            this.m_securityKeyFieldTxtBox.BeepOnError = true;
            this.m_securityKeyFieldTxtBox.Enabled = false;
            this.m_securityKeyFieldTxtBox.HidePromptOnLeave = true;
            this.m_errorProvider.SetIconPadding(this.m_securityKeyFieldTxtBox, 5);
            this.m_securityKeyFieldTxtBox.Location = new System.Drawing.Point(210, 9);
            this.m_securityKeyFieldTxtBox.Mask = ">&& && && && && &&";
            this.m_securityKeyFieldTxtBox.Name = "m_securityKeyFieldTxtBox";
            this.m_securityKeyFieldTxtBox.Size = new System.Drawing.Size(128, 22);
            this.m_securityKeyFieldTxtBox.TabIndex = 9;
            // 
            // m_securityKeyFieldChkBox
            // 
            this.m_securityKeyFieldChkBox.AutoSize = true;
            this.m_securityKeyFieldChkBox.Location = new System.Drawing.Point(6, 10);
            this.m_securityKeyFieldChkBox.Name = "m_securityKeyFieldChkBox";
            this.m_securityKeyFieldChkBox.Size = new System.Drawing.Size(170, 21);
            this.m_securityKeyFieldChkBox.TabIndex = 8;
            this.m_securityKeyFieldChkBox.Text = "Requires security key:";
            this.m_securityKeyFieldChkBox.UseVisualStyleBackColor = true;
            // 
            // m_hexIdentifierLabel
            // 
            this.m_hexIdentifierLabel.AutoSize = true;
            this.m_hexIdentifierLabel.Enabled = false;
            this.m_hexIdentifierLabel.Location = new System.Drawing.Point(182, 12);
            this.m_hexIdentifierLabel.Name = "m_hexIdentifierLabel";
            this.m_hexIdentifierLabel.Size = new System.Drawing.Size(22, 17);
            this.m_hexIdentifierLabel.TabIndex = 10;
            this.m_hexIdentifierLabel.Text = "0x";
            // 
            // BelmeRixSelectFirmwareImagePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hexIdentifierLabel);
            this.Controls.Add(this.m_securityKeyFieldTxtBox);
            this.Controls.Add(this.m_securityKeyFieldChkBox);
            this.Controls.Add(this.m_fwFile2BrowseBtn);
            this.Controls.Add(this.m_fwFile2PathTxtBox);
            this.Controls.Add(this.m_fwFile2Lbl);
            this.Controls.Add(this.m_fwFile1BrowseBtn);
            this.Controls.Add(this.m_fwFile1PathTxtBox);
            this.Controls.Add(this.m_fwFile1Lbl);
            this.Name = "BelmeRixSelectFirmwareImagePage";
            this.Size = new System.Drawing.Size(598, 181);
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_fwFile1Lbl;
        private System.Windows.Forms.TextBox m_fwFile1PathTxtBox;
        private System.Windows.Forms.Button m_fwFile1BrowseBtn;
        private System.Windows.Forms.Button m_fwFile2BrowseBtn;
        private System.Windows.Forms.TextBox m_fwFile2PathTxtBox;
        private System.Windows.Forms.Label m_fwFile2Lbl;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.MaskedTextBox m_securityKeyFieldTxtBox;
        private System.Windows.Forms.CheckBox m_securityKeyFieldChkBox;
        private System.Windows.Forms.Label m_hexIdentifierLabel;
    }
}
