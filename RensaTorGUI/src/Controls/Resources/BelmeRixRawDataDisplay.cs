/*
 * Shows a byte array in the designer's read-only text box as colon-separated, two-digit uppercase
 * hex; for example, {0x0A, 0xFF} becomes "0A:FF".
 */
using System.Windows.Forms;

namespace RensaTor.GUI.Controls.Resources
{
    public partial class BelmeRixRawDataDisplay : UserControl
    {
        public BelmeRixRawDataDisplay()
        {
            InitializeComponent();
        }

        public void DisplayRawData(byte[] data)
        {
            m_txtRawData.Text = "";

            if (data.Length > 0)
            {
                foreach (byte b in data)
                {
                    m_txtRawData.Text += ":" + b.ToString("X2");
                }
                // Drops the leading colon that the first byte's prefix adds; the length check
                // keeps empty input from reaching this call.
                m_txtRawData.Text = m_txtRawData.Text.Substring(1);
            }
        }

        public void Clear()
        {
            m_txtRawData.Text = "";
        }
    }
}
