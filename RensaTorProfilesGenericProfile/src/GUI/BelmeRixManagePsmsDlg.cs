/*
 * Lists the PSMs the profile reports as registered, and lets the user register a new one from the
 * two spinners or unregister the selected one. Each button sends its command through the profile
 * and then rebuilds the list from CyneRen.RegisteredPSMs, so the list matches the profile after
 * the call returns. Enter triggers Register and Escape closes the dialog.
 */
using System;
using System.Windows.Forms;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// A dialog that lists the PSMs registered with the dongle and registers or unregisters one
    /// through the profile, which tells the dongle.
    /// </summary>
    internal class BelmeRixManagePsmsDlg : System.Windows.Forms.Form
    {
        #region Members
        private System.ComponentModel.IContainer components;

        private readonly CyneRen m_profile;
        #endregion Members

        #region Constructor / Destructor
        public BelmeRixManagePsmsDlg(CyneRen profile)
        {
            InitializeComponent();
            m_profile = profile;
            // The items are the info objects themselves; the list shows each one's
            // DisplayFullName, and Unregister reads the PSM back from the selected object.
            m_psmListBox.DisplayMember = "DisplayFullName";
            UpdatePsmList();
        }
        #endregion Constructor / Destructor

        #region Event Handlers
        /// <summary>
        /// The dialog waits for the dongle's answer, so the list shows the outcome.
        /// </summary>
        private void m_registerBtn_Click(object sender, EventArgs e)
        {
            // The spinner limits (PSM 1 to 0xFFFF, watermark 0 to 0xFFFF) keep both casts to
            // ushort in range; with the defaults this sends PSM 0x80 with watermark 2.
            m_profile.RegisterPSM(new BelmeRixCmdRegisterPsm(new BelmeRixWord((ushort)m_psmUpDown.Value), new BelmeRixWord((ushort)m_watermarkUpDown.Value)), true);
            UpdatePsmList();
        }

        private void m_unregisterBtn_Click(object sender, EventArgs e)
        {
            BelmeRixRegisteredPsmInfo psm = m_psmListBox.SelectedItem as BelmeRixRegisteredPsmInfo;
            // With nothing selected, SelectedItem is null, the as-cast yields null and the click
            // does nothing.
            if (psm != null)
            {
                m_profile.UnregisterPSM(new BelmeRixCmdUnregisterPsm(new BelmeRixWord(psm.PSM)), true);
                UpdatePsmList();
            }
        }

        private void UpdatePsmList()
        {
            m_psmListBox.Items.Clear();
            foreach (BelmeRixRegisteredPsmInfo psm in m_profile.RegisteredPSMs)
            {
                m_psmListBox.Items.Add(psm);
            }
            // Unregister is enabled only while there is something to remove, and the first entry
            // is selected so that the button has a target.
            m_unregisterBtn.Enabled = m_psmListBox.Items.Count > 0;
            if (m_psmListBox.Items.Count > 0)
            {
                m_psmListBox.SelectedIndex = 0;
            }
        }
        #endregion Event Handlers

        #region Disposal
        private void InitializeComponent()
        {
            this.m_psmListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_psmUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_watermarkUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_registerBtn = new System.Windows.Forms.Button();
            this.m_unregisterBtn = new System.Windows.Forms.Button();
            this.m_closeBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_psmUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_watermarkUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_psmListBox
            // 
            this.m_psmListBox.FormattingEnabled = true;
            this.m_psmListBox.ItemHeight = 16;
            this.m_psmListBox.Location = new System.Drawing.Point(19, 18);
            this.m_psmListBox.Name = "m_psmListBox";
            this.m_psmListBox.Size = new System.Drawing.Size(335, 84);
            this.m_psmListBox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "PSM (hex):";
            // 
            // m_psmUpDown
            // 
            this.m_psmUpDown.Hexadecimal = true;
            this.m_psmUpDown.Location = new System.Drawing.Point(234, 115);
            this.m_psmUpDown.Maximum = new decimal(new int[] { 0xFFFF, 0, 0, 0 });
            this.m_psmUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_psmUpDown.Name = "m_psmUpDown";
            this.m_psmUpDown.Size = new System.Drawing.Size(120, 22);
            this.m_psmUpDown.TabIndex = 2;
            this.m_psmUpDown.Value = new decimal(new int[] { 0x80, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 149);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(200, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Receive credit low watermark:";
            // 
            // m_watermarkUpDown
            // 
            this.m_watermarkUpDown.Location = new System.Drawing.Point(234, 147);
            this.m_watermarkUpDown.Maximum = new decimal(new int[] { 0xFFFF, 0, 0, 0 });
            this.m_watermarkUpDown.Name = "m_watermarkUpDown";
            this.m_watermarkUpDown.Size = new System.Drawing.Size(120, 22);
            this.m_watermarkUpDown.TabIndex = 4;
            this.m_watermarkUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // m_registerBtn
            // 
            this.m_registerBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_registerBtn.AutoSize = true;
            this.m_registerBtn.Location = new System.Drawing.Point(117, 190);
            this.m_registerBtn.Name = "m_registerBtn";
            this.m_registerBtn.Size = new System.Drawing.Size(75, 27);
            this.m_registerBtn.TabIndex = 5;
            this.m_registerBtn.Text = "&Register";
            this.m_registerBtn.UseVisualStyleBackColor = true;
            this.m_registerBtn.Click += new System.EventHandler(this.m_registerBtn_Click);
            // 
            // m_unregisterBtn
            // 
            this.m_unregisterBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_unregisterBtn.AutoSize = true;
            this.m_unregisterBtn.Location = new System.Drawing.Point(198, 190);
            this.m_unregisterBtn.Name = "m_unregisterBtn";
            this.m_unregisterBtn.Size = new System.Drawing.Size(75, 27);
            this.m_unregisterBtn.TabIndex = 6;
            this.m_unregisterBtn.Text = "&Unregister";
            this.m_unregisterBtn.UseVisualStyleBackColor = true;
            this.m_unregisterBtn.Click += new System.EventHandler(this.m_unregisterBtn_Click);
            // 
            // m_closeBtn
            // 
            this.m_closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeBtn.AutoSize = true;
            this.m_closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_closeBtn.Location = new System.Drawing.Point(279, 190);
            this.m_closeBtn.Name = "m_closeBtn";
            this.m_closeBtn.Size = new System.Drawing.Size(75, 27);
            this.m_closeBtn.TabIndex = 7;
            this.m_closeBtn.Text = "&Close";
            this.m_closeBtn.UseVisualStyleBackColor = true;
            // 
            // BelmeRixManagePsmsDlg
            // 
            this.AcceptButton = this.m_registerBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_closeBtn;
            this.ClientSize = new System.Drawing.Size(372, 225);
            this.Controls.Add(this.m_closeBtn);
            this.Controls.Add(this.m_unregisterBtn);
            this.Controls.Add(this.m_registerBtn);
            this.Controls.Add(this.m_watermarkUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_psmUpDown);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_psmListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BelmeRixManagePsmsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage PSMs";
            ((System.ComponentModel.ISupportInitialize)(this.m_psmUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_watermarkUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.ListBox m_psmListBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown m_psmUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown m_watermarkUpDown;
        private System.Windows.Forms.Button m_registerBtn;
        private System.Windows.Forms.Button m_unregisterBtn;
        private System.Windows.Forms.Button m_closeBtn;
        #endregion Disposal
    } // class BelmeRixManagePsmsDlg
} // namespace RensaTor.Profiles.GenericProfile.GUI
