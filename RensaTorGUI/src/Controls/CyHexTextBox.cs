using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// A text box for raw bytes written as hex pairs, such as "0A:FF". Only hex digits, the split
    /// character and white space can be typed.
    /// </summary>
    public class CyHexTextBox : TextBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CyHexTextBox"/> class.
        /// </summary>
        public CyHexTextBox()
            : base()
        {
            SplitChar = ':';
        }

        /// <summary>
        /// Gets or sets the character written between two bytes.
        /// </summary>
        [CategoryAttribute("User Defined")]
        [DefaultValue(':')]
        public char SplitChar { get; set; }

        /// <summary>
        /// Shows the bytes as hex pairs separated by SplitChar.
        /// </summary>
        public void SetHexByteStream(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            if (data != null)
            {
                foreach (byte b in data)
                {
                    if (text.Length > 0)
                    {
                        text.Append(SplitChar);
                    }
                    text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
            }
            this.Text = text.ToString();
        }

        /// <summary>
        /// Reads the bytes from the text. Bytes are separated by SplitChar or white space; a group
        /// of more than two digits is read as pairs. Text that is not hex gives an empty array.
        /// </summary>
        public byte[] GetHexByteStream()
        {
            List<byte> bytes = new List<byte>();
            string[] groups = this.Text.Split(new char[] { SplitChar, ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string group in groups)
            {
                if (group.Length > 2 && (group.Length % 2) != 0)
                {
                    return new byte[0];
                }

                for (int i = 0; i < group.Length; i += 2)
                {
                    byte value;
                    string pair = group.Substring(i, Math.Min(2, group.Length - i));
                    if (!byte.TryParse(pair, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                    {
                        return new byte[0];
                    }
                    bytes.Add(value);
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Drops typed characters that cannot be part of the hex text.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            bool allowed = char.IsControl(c) || char.IsWhiteSpace(c) || c == SplitChar || Uri.IsHexDigit(c);
            if (!allowed)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
