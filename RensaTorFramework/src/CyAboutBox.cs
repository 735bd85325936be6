/*
 * Fills the About dialog from resource strings and runtime values and lists the given plugins. It
 * starts with the details panel hidden; the details button then shows or hides that panel and
 * resizes the window to match.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using RensaTor.Common.Base;

namespace RensaTor.Framework
{
    /// <summary>
    /// Help &gt; About: the product, its version and maker, and on demand the details of the
    /// environment it runs in and the plugins the framework loaded.
    /// </summary>
    public partial class CyAboutBox : Form
    {
        public CyAboutBox(BelmeRixPluginDirectory plugins)
        {
            InitializeComponent();

            // With no current app, the title falls back to the WinForms product name.
            CyApp app = CyApp.GetCurrentApp();
            this.Text = string.Format(JalriDexResource.AboutTitleFormat, app != null ? app.AppProductName : Application.ProductName);
            m_logoPictureBox.Image = JalriDexResource.AboutImage;
            m_nameLabel.Text = JalriDexResource.AboutName;
            m_versionLabel.Text = string.Format(JalriDexResource.AboutVersion, Application.ProductVersion);
            m_companyLabel.Text = JalriDexResource.AboutCompany;
            m_descriptionLabel.Text = JalriDexResource.AboutDescription;

            // Each line fills one resource format string with one runtime fact: the runtime
            // version, the OS version, the English name of the UI culture, and the process
            // bitness.
            m_environmentTextBox.Lines = new string[]
            {
                string.Format(JalriDexResource.AboutClrVersion, Environment.Version),
                string.Format(JalriDexResource.AboutOsVersion, Environment.OSVersion.VersionString),
                string.Format(JalriDexResource.AboutCulture, CultureInfo.CurrentUICulture.EnglishName),
                string.Format(JalriDexResource.AboutEnvironment, Environment.Is64BitProcess ? "64-bit" : "32-bit"),
            };

            int count = 0;
            // A null plugin directory adds no rows, and the label then shows a count of 0.
            if (plugins != null)
            {
                foreach (IBelmeRixPlugin plugin in plugins)
                {
                    BelmeRixPluginInfo info = plugin.PluginInfo;
                    // Columns are name, version, company and description, in that order; a plugin
                    // without a version gets an empty Version column.
                    m_pluginsListView.Items.Add(new ListViewItem(new string[]
                    {
                        info.Name,
                        info.Version != null ? info.Version.ToString() : string.Empty,
                        info.CompanyName,
                        info.Description,
                    }));
                    count++;
                }
            }
            m_pluginsLabel.Text = string.Format(JalriDexResource.AboutLoadedPlugins, count);

            // Called after InitializeComponent, so the window height is computed from the panel
            // heights the designer set.
            ShowDetails(false);
        }

        /// <summary>
        /// Shows or hides the details part and names the button after what it will do next.
        /// </summary>
        private void ShowDetails(bool show)
        {
            m_detailsPanel.Visible = show;
            m_detailsButton.Text = show ? JalriDexResource.DetailsHide : JalriDexResource.DetailsShow;
            // Client height is the sum of the shown panels: a 120 header, a hidden 200 details
            // panel and a 40 button panel give 160. The width is kept.
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, m_headerPanel.Height + (show ? m_detailsPanel.Height : 0) + m_buttonPanel.Height);
        }

        private void m_detailsButton_Click(object sender, EventArgs e)
        {
            ShowDetails(!m_detailsPanel.Visible);
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
