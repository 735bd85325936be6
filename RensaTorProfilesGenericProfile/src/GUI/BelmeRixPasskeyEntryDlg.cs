/*
 * Lets the user type a six-digit passkey into a masked text box and reports each edit to
 * PasskeyChanged subscribers. After every text change the OK button is re-enabled or disabled by
 * whether the mask is complete. The new digit count is compared with the count stored from the
 * previous edit to decide which kind of change to report. Passkey is set only when OK is clicked,
 * so it stays 0 unless OK was pressed.
 */
using System;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public partial class BelmeRixPasskeyEntryDlg : NorleNo.Common.Base.Controls.CyDialog
    {
        private readonly object m_lock = new object();
        /// <summary>
        /// Number of digits in the box after the last TextChanged; the next edit is compared
        /// against it to tell entries from deletions.
        /// </summary>
        private int m_keyCount;

        #region Events
        #region PasskeyChanged
        /// <summary>
        /// Backing delegate for PasskeyChanged; subscribers are added and removed under m_lock so
        /// concurrent changes to the list do not overwrite each other.
        /// </summary>
        private event EventHandler<BelmeRixPasskeyChangedEventArgs> m_passkeyChanged;
        public event EventHandler<BelmeRixPasskeyChangedEventArgs> PasskeyChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_passkeyChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_passkeyChanged -= value;
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Gets the passkey entered by the user.
        /// if the user did not choose ok, the value will be zero
        /// </summary>
        /// <value>The passkey.</value>
        public uint Passkey { get; private set; }
        public BelmeRixPasskeyEntryDlg()
        {
            InitializeComponent();
            m_keyCount = 0;
            // Runs while the box is still empty, so OK starts disabled.
            UpdateOkButtonStatus();
            m_passkeyMaskedTxtBox.TextChanged += new EventHandler(m_passkeyMaskedTxtBox_TextChanged);
        }

        private void m_OkButton_Click(object sender, EventArgs e)
        {
            uint passkey;
            // With ExcludePromptAndLiterals the text holds just the typed digits.
            string numString = m_passkeyMaskedTxtBox.Text.Trim();
            numString = numString.Replace(m_passkeyMaskedTxtBox.PromptChar, '0');
            // If parsing fails, passkey is left at 0. OK is enabled only for a complete mask, so
            // the text is normally six digits, at most 999999, which fits a uint.
            uint.TryParse(numString, out passkey);
            Passkey = passkey;
        }

        private void UpdateOkButtonStatus()
        {
            m_OkButton.Enabled = m_passkeyMaskedTxtBox.MaskCompleted;
        }

        private void m_cancelButton_Click(object sender, EventArgs e)
        {
            // Passkey is not written here, so it keeps the value it already held.
            Close();
        }

        private void m_passkeyTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void m_passkeyTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void m_passkeyTxtBox_TextChanged(object sender, EventArgs e)
        {
            
        }

        void m_passkeyMaskedTxtBox_TextChanged(object sender, EventArgs e)
        {
            BelmeRixPasskeyChangedEventArgs eventInfo = null;
            UpdateOkButtonStatus();
            // Text excludes prompt characters, so its length is the number of digits entered so
            // far.
            int curCount = m_passkeyMaskedTxtBox.Text.Length;
            if(curCount == 0)
            {
                // Emptying the box always reports a count of 1, however many digits were removed.
                eventInfo = new BelmeRixPasskeyChangedEventArgs(BelmeRixPasskeyChangedEventArgs.KEY_CLEARED, 1);
            }
            else
            {
                // Example: going from 4 digits to 2 gives diff 2 and KEY_DELETED with count 2;
                // pasting into 1 digit to reach 3 gives diff -2 and KEY_ENTERED with count 2;
                // overwriting a digit keeps the length, gives 0 and raises nothing.
                int diff = m_keyCount - curCount;
                if(diff == 0)
                {
                    eventInfo = null;
                }
                else if(diff > 0)
                {
                    eventInfo = new BelmeRixPasskeyChangedEventArgs(BelmeRixPasskeyChangedEventArgs.KEY_DELETED, diff);
                }
                else
                {
                    eventInfo = new BelmeRixPasskeyChangedEventArgs(BelmeRixPasskeyChangedEventArgs.KEY_ENTERED, System.Math.Abs(diff));
                }
            }
            // Stored before handlers run, so the next edit compares against this count even if a
            // handler throws.
            m_keyCount = curCount;
            if(eventInfo != null && m_passkeyChanged != null)
            {
                m_passkeyChanged(this, eventInfo);
            }
        }
    }

    /// <summary>
    /// Describes one edit: KeyPressType holds one of the three constants below and Count how many
    /// digits the edit added or removed.
    /// </summary>
    public class BelmeRixPasskeyChangedEventArgs : EventArgs
    {
        public const byte KEY_ENTERED = 1;
        public const byte KEY_DELETED = 2;
        public const byte KEY_CLEARED = 3;

        #region properties
        public byte KeyPressType { get; private set; }
        public int Count { get; private set; }
        #endregion

        public BelmeRixPasskeyChangedEventArgs(byte keyPressType, int count)
        {
            KeyPressType = keyPressType;
            Count = count;
        }
    }
}
