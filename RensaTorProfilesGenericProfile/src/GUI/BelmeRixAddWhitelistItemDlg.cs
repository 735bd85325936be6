/*
 * A modal dialog that reads a peer Bluetooth device address and its address type for a whitelist
 * entry. The constructor fills the type combo box from a text-to-enum map and sets up the masked
 * text box, and the key filter lets only hex digits and editing keys reach that box. Clicking OK
 * parses the colon-separated hex groups into a ulong, stores a new address with the chosen type
 * and closes with an OK result. Otherwise the address stays the public, zero one made in the
 * constructor, and callers read PeerBdAddress after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using RensaTor.Common.Datatypes;
using RensaTor.Common;
using System.Diagnostics;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// A dialog to collect remote device bluetooth device address information and to collect
    /// the type of address should be added to the whitelist
    /// </summary>
    public class BelmeRixAddWhitelistItemDlg : System.Windows.Forms.Form
    {
        #region Members
        /// <summary>
        /// The control designer container controls
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// A mapping of ble address type strings to the according 
        /// Address Type enum
        /// </summary>
        private Dictionary<string, BelmeRixAutoBdAddrType> m_addrTypeMap;

        /// <summary>
        /// The BLE peer bluetooth addrss
        /// </summary>
        private BelmeRixBdAddr m_bdAddr;
        #endregion Members

        #region Constructor / Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixAddWhitelistItemDlg"/> class.
        /// </summary>
        public BelmeRixAddWhitelistItemDlg()
        {
            InitializeComponent();
            // Default result, so PeerBdAddress returns an address even if the dialog is cancelled;
            // its type also picks the combo box's initial entry.
            m_bdAddr = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.Public, 0x0);
            m_addrTypeMap = new Dictionary<string, BelmeRixAutoBdAddrType>();
            m_addrTypeMap.Add(CyneRenResource.PublicBdAddrTypeText, BelmeRixAutoBdAddrType.Public);
            m_addrTypeMap.Add(CyneRenResource.RandomAddressEnumText, BelmeRixAutoBdAddrType.Random);

            MelreLinUtils.PopulateComboBoxFromDictionary(m_bdAddrTypeComboBox, m_addrTypeMap);
            MelreLinUtils.SetComboBoxValue(m_bdAddrTypeComboBox, m_bdAddr.BluetoothDeviceAddressType);
            // Overwrite mode makes typed characters replace the preset zeros in place.
            m_bdAddrTxtBox.InsertKeyMode = InsertKeyMode.Overwrite;
            m_bdAddrTxtBox.KeyDown += new KeyEventHandler(m_bdAddrTxtBox_KeyDown);
        }
        #endregion Constructor / Destructor

        #region Event Handlers
        /// <summary>
        /// Handles the KeyDown event of the m_bdAddrTxtBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void m_bdAddrTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Letters A through F, digits from the top row or the keypad, and the keys for
            // deleting, moving the caret and Enter pass through. Enter lets the form's
            // AcceptButton fire OK. Every other key is marked handled and its KeyPress suppressed,
            // so it never reaches the mask.
            if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.F) ||      // alphabets
            (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) || // numpad number
            (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||      // number 
             e.KeyCode == Keys.Back ||
             e.KeyCode == Keys.Delete ||
             e.KeyCode == Keys.Enter ||
             e.KeyCode == Keys.Left || e.KeyCode == Keys.Right ||
             e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void m_okBtn_Click(object sender, EventArgs e)
        {
            string inputStr = m_bdAddrTxtBox.Text;
            // Empty entries are dropped, so consecutive colons do not yield blank groups; each
            // remaining group is trimmed and parsed as hex.
            string[] bytes = inputStr.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            List<byte> parsedBytes = new List<byte>();
            for (int i = 0; i < bytes.Length; i++)
            {
                string byteStr = bytes[i].Trim();
                byte b;
                // Parsing stops at the first group that is not hex. A blank group (the unfilled end
                // of a short input) keeps the bytes before it; a group holding a non-hex character
                // discards them, so nothing is kept and the message below is shown.
                if (!byte.TryParse(byteStr, NumberStyles.HexNumber, null, out b))
                {
                    if (byteStr.Length > 0)
                    {
                        parsedBytes.Clear();
                    }
                    break;
                }
                else
                {
                    parsedBytes.Add(b);
                }
            }

            // The first typed group becomes the most significant byte. For 12:34:56:78:9A:BC the
            // list is reversed to BC 9A 78 56 34 12, copied into the low six bytes of a zeroed
            // eight-byte buffer and, on a little-endian machine, read back as 0x123456789ABC; a
            // short input such as 12:34 gives 0x1234. The mask allows six groups, so the list fits
            // the buffer.
            if (parsedBytes.Count > 0)
            {
                // build a longer byte[] and then use BitConverter to get the 
                // ulong value.
                byte[] newBytes = BitConverter.GetBytes((ulong)0);
                parsedBytes.Reverse();
                for (int i = 0; i < parsedBytes.Count; i++)
                {
                    newBytes[i] = parsedBytes[i];
                }
                ulong synthDadr = BitConverter.ToUInt64(newBytes, 0);
                Debug.WriteLine(synthDadr.ToString("X12"));

                // The enum value is read back from the combo box, which the constructor filled
                // from m_addrTypeMap.
                BelmeRixAutoBdAddrType selectedType = MelreLinUtils.GetComboBoxValue<BelmeRixAutoBdAddrType>(m_bdAddrTypeComboBox);
                m_bdAddr = new BelmeRixBdAddr(selectedType, synthDadr);
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(CyneRenResource.InvalidBdAddr);
            }
        }
        #endregion Event Handlers

        #region Properties
        /// <summary>
        /// Gets the peer bluetooth device address to add to the whitelist
        /// </summary>
        /// <value>The peer BD address.</value>
        public BelmeRixBdAddr PeerBdAddress
        {
            // Holds the constructor's default until OK succeeds, so callers should check the
            // dialog result before using it.
            get { return m_bdAddr; }
        }
        #endregion Properties

        #region Disposal
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_bdAddrTxtBox = new System.Windows.Forms.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_bdAddrTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_cancelBtn = new System.Windows.Forms.Button();
            this.m_okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bluetooth device address:";
            // 
            // m_bdAddrTxtBox
            // 
            this.m_bdAddrTxtBox.HidePromptOnLeave = true;
            this.m_bdAddrTxtBox.Location = new System.Drawing.Point(192, 18);
            this.m_bdAddrTxtBox.Mask = ">&&:&&:&&:&&:&&:&&";
            this.m_bdAddrTxtBox.Name = "m_bdAddrTxtBox";
            this.m_bdAddrTxtBox.Size = new System.Drawing.Size(162, 22);
            this.m_bdAddrTxtBox.TabIndex = 1;
            this.m_bdAddrTxtBox.Text = "000000000000";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Bluetooth address type:";
            // 
            // m_bdAddrTypeComboBox
            // 
            this.m_bdAddrTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_bdAddrTypeComboBox.FormattingEnabled = true;
            this.m_bdAddrTypeComboBox.Location = new System.Drawing.Point(192, 50);
            this.m_bdAddrTypeComboBox.Name = "m_bdAddrTypeComboBox";
            this.m_bdAddrTypeComboBox.Size = new System.Drawing.Size(162, 24);
            this.m_bdAddrTypeComboBox.TabIndex = 3;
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
            this.m_okBtn.Location = new System.Drawing.Point(214, 95);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(75, 27);
            this.m_okBtn.TabIndex = 4;
            this.m_okBtn.Text = "&OK";
            this.m_okBtn.UseVisualStyleBackColor = true;
            this.m_okBtn.Click += new System.EventHandler(this.m_okBtn_Click);
            // 
            // BelmeRixAddWhitelistItemDlg
            // 
            this.AcceptButton = this.m_okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(382, 130);
            this.Controls.Add(this.m_okBtn);
            this.Controls.Add(this.m_cancelBtn);
            this.Controls.Add(this.m_bdAddrTypeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_bdAddrTxtBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BelmeRixAddWhitelistItemDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add to Whitelist";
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
        private System.Windows.Forms.MaskedTextBox m_bdAddrTxtBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_bdAddrTypeComboBox;
        private System.Windows.Forms.Button m_cancelBtn;
        private System.Windows.Forms.Button m_okBtn;
        #endregion Disposal
    } // class BelmeRixAddWhitelistItemDlg
} // namespace RensaTor.Profiles.GenericProfile.GUI
