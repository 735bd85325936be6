/*
 * Modal dialog that collects the two PSMs for a new L2CAP channel: a local PSM picked from the
 * registered ones, listed as four-digit hex strings, and a remote PSM typed in hex between 0x0001
 * and 0xFFFF, starting at 0x0080. The caller reads LocalPsm and RemotePsm after OK closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    /// <summary>
    /// A dialog that asks for the local PSM of a new L2CAP channel, one of the registered PSMs,
    /// and the peer's PSM to open it to.
    /// </summary>
    internal class BelmeRixL2CapPsmDlg : System.Windows.Forms.Form
    {
        #region Members
        private System.ComponentModel.IContainer components;
        #endregion Members

        #region Constructor / Destructor
        public BelmeRixL2CapPsmDlg(IEnumerable<ushort> registeredPsms)
        {
            InitializeComponent();
            label1.Text = TelbeVoResource.LocalPsmText + ":";
            label2.Text = TelbeVoResource.RemotePsmText + " (hex):";
            foreach (ushort psm in registeredPsms)
            {
                m_localPsmComboBox.Items.Add(string.Format("0x{0:X4}", psm));
            }
            // Selecting index 0 requires at least one registered PSM; with none, this assignment
            // throws.
            m_localPsmComboBox.SelectedIndex = 0;
        }
        #endregion Constructor / Destructor

        #region Properties
        public ushort LocalPsm
        {
            // Parses the selected text back as hex, so "0x0080" gives 128; Convert accepts the 0x
            // prefix with base 16.
            get { return Convert.ToUInt16((string)m_localPsmComboBox.SelectedItem, 16); }
        }

        public ushort RemotePsm
        {
            get { return (ushort)m_remotePsmUpDown.Value; }
        }
        #endregion Properties

        #region Disposal
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_localPsmComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_remotePsmUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_cancelBtn = new System.Windows.Forms.Button();
            this.m_okBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_remotePsmUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 21);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            // 
            // m_localPsmComboBox
            // 
            this.m_localPsmComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_localPsmComboBox.FormattingEnabled = true;
            this.m_localPsmComboBox.Location = new System.Drawing.Point(192, 18);
            this.m_localPsmComboBox.Name = "m_localPsmComboBox";
            this.m_localPsmComboBox.Size = new System.Drawing.Size(162, 24);
            this.m_localPsmComboBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 54);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            // 
            // m_remotePsmUpDown
            // 
            this.m_remotePsmUpDown.Hexadecimal = true;
            this.m_remotePsmUpDown.Location = new System.Drawing.Point(192, 52);
            this.m_remotePsmUpDown.Maximum = new decimal(new int[] { 0xFFFF, 0, 0, 0 });
            this.m_remotePsmUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_remotePsmUpDown.Name = "m_remotePsmUpDown";
            this.m_remotePsmUpDown.Size = new System.Drawing.Size(162, 22);
            this.m_remotePsmUpDown.TabIndex = 3;
            this.m_remotePsmUpDown.Value = new decimal(new int[] { 0x80, 0, 0, 0 });
            // 
            // m_cancelBtn
            // 
            this.m_cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelBtn.AutoSize = true;
            this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelBtn.Location = new System.Drawing.Point(295, 95);
            this.m_cancelBtn.Name = "m_cancelBtn";
            this.m_cancelBtn.Size = new System.Drawing.Size(75, 27);
            this.m_cancelBtn.TabIndex = 5;
            this.m_cancelBtn.Text = "&Cancel";
            this.m_cancelBtn.UseVisualStyleBackColor = true;
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okBtn.AutoSize = true;
            this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okBtn.Location = new System.Drawing.Point(214, 95);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(75, 27);
            this.m_okBtn.TabIndex = 4;
            this.m_okBtn.Text = "&OK";
            this.m_okBtn.UseVisualStyleBackColor = true;
            // 
            // BelmeRixL2CapPsmDlg
            // 
            this.AcceptButton = this.m_okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(382, 130);
            this.Controls.Add(this.m_okBtn);
            this.Controls.Add(this.m_cancelBtn);
            this.Controls.Add(this.m_remotePsmUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_localPsmComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BelmeRixL2CapPsmDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add L2CAP Channel";
            ((System.ComponentModel.ISupportInitialize)(this.m_remotePsmUpDown)).EndInit();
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

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_localPsmComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown m_remotePsmUpDown;
        private System.Windows.Forms.Button m_cancelBtn;
        private System.Windows.Forms.Button m_okBtn;
        #endregion Disposal
    } // class BelmeRixL2CapPsmDlg
} // namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
