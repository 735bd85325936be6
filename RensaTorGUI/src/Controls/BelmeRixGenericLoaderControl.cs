using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Shows that something is in progress: a text above a running progress bar.
    /// </summary>
    public class BelmeRixGenericLoaderControl : UserControl
    {
        private readonly Label m_loaderLabel;
        private readonly ProgressBar m_progressBar;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixGenericLoaderControl"/> class.
        /// </summary>
        /// <param name="info">The loader info giving the first text.</param>
        public BelmeRixGenericLoaderControl(BelmeRixGenericLoaderInfo info)
        {
            m_loaderLabel = new Label();
            m_loaderLabel.Dock = DockStyle.Fill;
            m_loaderLabel.AutoSize = false;
            m_loaderLabel.TextAlign = ContentAlignment.MiddleCenter;

            m_progressBar = new ProgressBar();
            m_progressBar.Dock = DockStyle.Bottom;
            m_progressBar.Style = ProgressBarStyle.Marquee;
            m_progressBar.MarqueeAnimationSpeed = 30;

            this.Controls.Add(m_loaderLabel);
            this.Controls.Add(m_progressBar);

            this.LoaderText = info != null ? info.LoaderText : string.Empty;
        }

        /// <summary>
        /// Gets or sets the text shown above the progress bar.
        /// </summary>
        public string LoaderText
        {
            get { return m_loaderLabel.Text; }
            set { m_loaderLabel.Text = value; }
        }
    }
}
