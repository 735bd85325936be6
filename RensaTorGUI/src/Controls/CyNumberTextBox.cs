using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// A text box for a number between MinValue and MaxValue. Only characters of a number can be
    /// typed, and text that is not such a number is put back to the last valid text when the box
    /// loses the focus.
    /// </summary>
    public class CyNumberTextBox : TextBox
    {
        private string m_lastValidText = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="CyNumberTextBox"/> class.
        /// </summary>
        public CyNumberTextBox()
            : base()
        {
            MinValue = double.MinValue;
            MaxValue = double.MaxValue;
        }

        [CategoryAttribute("User Defined")]
        public double MinValue { get; set; }

        [CategoryAttribute("User Defined")]
        public double MaxValue { get; set; }

        /// <summary>
        /// Gets or sets whether only whole numbers are valid.
        /// </summary>
        [CategoryAttribute("User Defined")]
        [DefaultValue(false)]
        public bool RequireInteger { get; set; }

        /// <summary>
        /// Whether the text is a number within the limits (and whole, if required).
        /// </summary>
        private bool IsValid(string text)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                return false;
            }
            if (RequireInteger && Math.Floor(value) != value)
            {
                return false;
            }
            return value >= MinValue && value <= MaxValue;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (IsValid(this.Text))
            {
                m_lastValidText = this.Text;
            }
            base.OnTextChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            bool allowed = char.IsControl(c) || char.IsDigit(c) ||
                           (MinValue < 0 && format.NegativeSign.IndexOf(c) >= 0) ||
                           (!RequireInteger && format.NumberDecimalSeparator.IndexOf(c) >= 0);
            if (!allowed)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!IsValid(this.Text))
            {
                this.Text = m_lastValidText;
            }
            base.OnValidating(e);
        }
    }
}
