/*
 * Modal WinForms dialog that collects one resolving list entry: a Bluetooth device address with
 * its type, plus two 16-byte keys. The fields sit in a two-column label/control table, and the
 * buttons are in a right-to-left panel at the bottom. The properties parse or format the text
 * boxes each time they are accessed. The OK click validates every field and closes with OK only
 * when all pass, so the properties are reliable only after OK. Callers can lock the address or the
 * peer key through the read-only flags.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Asks for a resolving list entry: the peer's identity address and type, the peer IRK and the
    /// local IRK (16 bytes each, hex octets joined by ':').
    /// </summary>
    public class BelmeRixAddToResolvingListDlg : Form
    {
        /// <summary>
        /// Both keys must parse to exactly this many bytes before OK is accepted.
        /// </summary>
        private const int IRK_SIZE = 16;

        private readonly TextBox m_peerIdAddrTextBox;
        private readonly ComboBox m_peerIdAddrTypeComboBox;
        private readonly TextBox m_peerIrkTextBox;
        private readonly TextBox m_localIrkTextBox;
        private readonly Button m_okButton;
        private readonly Button m_cancelButton;
        private readonly ErrorProvider m_errorProvider;

        public BelmeRixAddToResolvingListDlg()
        {
            Text = CyneRenResource.AddToResolvingListMenuText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoSize = true;

            m_peerIdAddrTextBox = new TextBox();
            m_peerIdAddrTypeComboBox = new ComboBox();
            m_peerIdAddrTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_peerIdAddrTypeComboBox.Items.Add(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS);
            m_peerIdAddrTypeComboBox.Items.Add(BelmeRixAutoBdAddrType.RANDOM_ADDRESS);
            // Preselecting the first type keeps SelectedItem non-null for the PeerIdAddr getter.
            m_peerIdAddrTypeComboBox.SelectedIndex = 0;
            m_peerIrkTextBox = new TextBox();
            m_localIrkTextBox = new TextBox();
            foreach (Control c in new Control[] { m_peerIdAddrTextBox, m_peerIdAddrTypeComboBox, m_peerIrkTextBox, m_localIrkTextBox })
            {
                c.Width = 330;
            }
            AddRow(table, CyneRenResource.PeerIdAddrColumnName, m_peerIdAddrTextBox);
            // The empty caption puts the type combo in its own row, directly under the address
            // box.
            AddRow(table, string.Empty, m_peerIdAddrTypeComboBox);
            AddRow(table, CyneRenResource.PeerIrkColumnName, m_peerIrkTextBox);
            AddRow(table, CyneRenResource.LocalIrkColumnName, m_localIrkTextBox);

            m_okButton = new Button();
            m_okButton.Text = "OK";
            // OK has no DialogResult of its own. The click handler sets it only after validation,
            // so bad input keeps the dialog open.
            m_okButton.Click += m_okButton_Click;
            m_cancelButton = new Button();
            m_cancelButton.Text = "Cancel";
            // Cancel closes the dialog through its DialogResult. It is also the form's
            // CancelButton, so Esc does the same.
            m_cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_okButton);

            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            m_errorProvider = new ErrorProvider();
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get
            {
                // When parsing fails, TryParse leaves addr at 0, so the getter yields address 0
                // instead of throwing. Read it only after OK has validated the text.
                ulong addr;
                TryParseBdAddr(m_peerIdAddrTextBox.Text, out addr);
                return new BelmeRixBdAddr((BelmeRixAutoBdAddrType)m_peerIdAddrTypeComboBox.SelectedItem, addr);
            }
            set
            {
                m_peerIdAddrTextBox.Text = CyneRenUtils.GetFormattedBdAddress(value, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT);
                m_peerIdAddrTypeComboBox.SelectedItem = value.BluetoothDeviceAddressType;
            }
        }

        public byte[] PeerIRK
        {
            // Returns null on a bad octet, or an array of any length. Only the OK click enforces
            // 16 bytes.
            get { return ParseKey(m_peerIrkTextBox.Text); }
            // The setter joins octets with ':', which ParseKey accepts as a separator.
            set { m_peerIrkTextBox.Text = MelreLinUtils.GetRawDataBytesAsString(value, ':'); }
        }

        public byte[] LocalIRK
        {
            get { return ParseKey(m_localIrkTextBox.Text); }
            set { m_localIrkTextBox.Text = MelreLinUtils.GetRawDataBytesAsString(value, ':'); }
        }

        public bool IsPeerIdAddrReadOnly
        {
            get { return m_peerIdAddrTextBox.ReadOnly; }
            set
            {
                // Locking the address also disables the type combo, so both stay fixed together.
                m_peerIdAddrTextBox.ReadOnly = value;
                m_peerIdAddrTypeComboBox.Enabled = !value;
            }
        }

        public bool IsPeerIrkReadOnly
        {
            get { return m_peerIrkTextBox.ReadOnly; }
            set { m_peerIrkTextBox.ReadOnly = value; }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            ulong addr;
            bool valid = true;
            // Old error marks are cleared first, and no check returns early, so every invalid
            // field is flagged in the same click.
            m_errorProvider.Clear();
            if (!TryParseBdAddr(m_peerIdAddrTextBox.Text, out addr))
            {
                m_errorProvider.SetError(m_peerIdAddrTextBox, CyneRenResource.ErrMsgBdAddrInvalid);
                valid = false;
            }
            foreach (TextBox keyBox in new TextBox[] { m_peerIrkTextBox, m_localIrkTextBox })
            {
                byte[] key = ParseKey(keyBox.Text);
                // An empty box splits into zero octets and fails the length test. For example,
                // "01:02" gives 2 bytes and fails, while 16 valid octets pass.
                if (key == null || key.Length != IRK_SIZE)
                {
                    m_errorProvider.SetError(keyBox, string.Format(CyneRenResource.InvalidOOBKeySizeFormat, IRK_SIZE));
                    valid = false;
                }
            }
            if (valid)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private static bool TryParseBdAddr(string text, out ulong addr)
        {
            // Removes every ':' and every lowercase "0x", then trims. "00:A0:50:12:34:56" becomes
            // "00A050123456". The length check runs after parsing, so a 14-digit value parses but
            // is rejected as longer than 48 bits.
            string hex = text.Replace(":", string.Empty).Replace("0x", string.Empty).Trim();
            return ulong.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out addr) && hex.Length <= 12;
        }

        private static byte[] ParseKey(string text)
        {
            // Splits on ':', space and '-', and drops empty entries. "01:02 03-04" gives four
            // octets, and "01::02" gives two.
            string[] octets = text.Split(new char[] { ':', ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] key = new byte[octets.Length];
            for (int i = 0; i < octets.Length; i++)
            {
                // Each octet is read as hex after removing "0x": "A" gives 0x0A. "1FF" overflows a
                // byte, so the whole key returns null.
                if (!byte.TryParse(octets[i].Replace("0x", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out key[i]))
                {
                    return null;
                }
            }
            return key;
        }
    }
}
