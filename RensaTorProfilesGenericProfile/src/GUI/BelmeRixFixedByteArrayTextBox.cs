using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Masked text box that takes a fixed number of bytes as hex pairs separated by ':'. Setting
    /// Length rebuilds the mask.
    /// </summary>
    public class BelmeRixFixedByteArrayTextBox : MaskedTextBox
    {
        #region Members;
        private int m_length;
        private IContainer components;
        #endregion

        #region Public Properties
        [Browsable(false)]
        public int Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
                // The mask is rebuilt on every set, so text typed for the old length is
                // reformatted to the new one.
                SetMask();
            }
        }

        [Browsable(false)]
        public byte[] RawBytes
        {
            get
            {
                byte[] bytes = new byte[0];

                // Any text the conversion rejects leaves the result to the utility. Callers get an
                // empty or partial array and no exception.
                MelreLinUtils.TryConvertDataByteStringToRawBytes(Text, ':', out bytes);

                return bytes;
            }
        }
        #endregion

        #region Constructor
        public BelmeRixFixedByteArrayTextBox()
        {
            InitializeComponent();

            // Prompts and the ':' literals stay in Text so RawBytes always sees complete pairs,
            // with unfilled places read as '0'.
            TextMaskFormat = MaskFormat.IncludePromptAndLiterals;

            // Unfilled places show as '0', so an untouched box of Length 2 reads "00:00".
            PromptChar = '0';
        }
        #endregion
        #region Event Hooks
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys A-F come whatever the shift state, NumPad0-NumPad9 are the keypad digits and
            // D0-D9 the top-row digits. The mask '>' upper-cases letters typed in lowercase.
            if (((e.KeyCode >= Keys.A) && (e.KeyCode <= Keys.F)) ||                                 // Allow both lowercase and uppercase A->F
                ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9)) ||                     // Allow numeric keypad
                ((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) ||                               // Allow numbers
                ((e.KeyCode == Keys.Back) || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Return) ||
                (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End)))
            {
                e.Handled = false;
            }
            else
            {
                // disallow this key
                e.Handled = true;
                // Handled alone does not stop the character from reaching the mask;
                // SuppressKeyPress also drops the KeyPress.
                e.SuppressKeyPress = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A top-row key gives a digit or a symbol depending on Shift and the keyboard layout,
            // so the typed character is checked here: only hex digits and control characters
            // reach the mask. Base is skipped for the others, so the mask never places them.
            if (!char.IsControl(e.KeyChar) && !Uri.IsHexDigit(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }
        #endregion
        /// <summary>
        /// Builds one "&amp;&amp;" pair per byte. For Length 3 this gives
        /// "&gt;&amp;&amp;:&amp;&amp;:&amp;&amp;"; a Length of 0 or less leaves only "&gt;".
        /// </summary>
        private void SetMask()
        {
            StringBuilder mask = new StringBuilder(">");   // Upper-case 

            for (int i = 0; i < Length; ++i)
            {
                mask.Append("&&" + ':');
            }

            // Assign the mask
            Mask = mask.ToString().TrimEnd(':');
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
