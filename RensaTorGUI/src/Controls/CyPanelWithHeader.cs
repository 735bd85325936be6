using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// A panel with a caption bar on top. Content goes into InnerPanel, which fills the rest.
    /// </summary>
    public class CyPanelWithHeader : UserControl
    {
        /// <summary>
        /// Height of the caption bar; the designer files place InnerPanel right below it.
        /// </summary>
        private const int HEADER_HEIGHT = 24;

        private readonly Label m_header;
        private readonly Panel m_innerPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CyPanelWithHeader"/> class.
        /// </summary>
        public CyPanelWithHeader()
        {
            m_innerPanel = new Panel();
            m_innerPanel.Name = "InnerPanel";
            m_innerPanel.Dock = DockStyle.Fill;

            m_header = new Label();
            m_header.Name = "Header";
            m_header.Dock = DockStyle.Top;
            m_header.Height = HEADER_HEIGHT;
            m_header.AutoSize = false;
            m_header.TextAlign = ContentAlignment.MiddleLeft;
            m_header.Padding = new Padding(4, 0, 0, 0);
            m_header.BackColor = SystemColors.InactiveCaption;
            m_header.ForeColor = SystemColors.InactiveCaptionText;
            m_header.Font = new Font(this.Font, FontStyle.Bold);

            // The header is added last so that docking places it first, above the inner panel.
            this.Controls.Add(m_innerPanel);
            this.Controls.Add(m_header);
        }

        /// <summary>
        /// Gets or sets the text of the caption bar.
        /// </summary>
        [Category("Appearance")]
        public string Caption
        {
            get { return m_header.Text; }
            set { m_header.Text = value; }
        }

        /// <summary>
        /// Gets the panel that holds the content.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel InnerPanel
        {
            get { return m_innerPanel; }
        }
    }
}
