/*
 * Hosts a toolbar and a table for a device list and hands both to a provider that supplies
 * buttons, columns and selection handling. The constructor builds and docks the table and routes
 * its current-cell changes to the provider. InitializeView then passes the toolbar and the table
 * to the provider, once only. The view owns the provider and disposes it along with itself.
 */
using RensaTor.Automation;
using RensaTor.GUI.Controls;
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixDeviceListView : UserControl
    {
        /// <summary>
        /// The contract a provider fulfils: fill the toolbar, set up the table's columns and rows,
        /// and react when the selected cell changes.
        /// </summary>
        public interface IBelmeRixDeviceListViewProvider : IDisposable
        {
            void RegisterToolbarItems(ToolStrip toolstrip);
            void InitTableView(CyTableView<CyTableViewRowSelector> tableView);
            void SelectedItemChanged(CyTableViewCellEventArgs e);
        }

        private IBelmeRixDeviceListViewProvider m_provider;
        private CyTableView<CyTableViewRowSelector> m_tableView;

        /// <summary>
        /// Guards reads and writes of m_initialized.
        /// </summary>
        private readonly object m_lock = new object();

        private bool IsInitialized
        {
            get
            {
                lock (m_lock)
                {
                    return m_initialized;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_initialized = value;
                }
            }
        }
        private bool m_initialized = false;

        /// <summary>
        /// The provider is stored before the cell-change handler is attached, so the handler can
        /// pass every change to it.
        /// </summary>
        public BelmeRixDeviceListView(IBelmeRixDeviceListViewProvider provider)
        {
            InitializeComponent();
            m_provider = provider;

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // The header fits two wrapped text lines plus a border. For example, a font height of
            // 16.0 with a 1-pixel border gives Ceiling(32.0) + 1 = 33 pixels.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling(Font.GetHeight() * 2) + SystemInformation.BorderSize.Height;

            m_tableView.CurrentCellChanged += m_tableView_CurrentCellChanged;

            m_devicelistViewPanel.Controls.Add(m_tableView);
        }

        /// <summary>
        /// Only the first call reaches the provider; later calls do nothing. Toolbar items are
        /// registered before the table is set up.
        /// </summary>
        public void InitializeView()
        {
            if(!IsInitialized)
            {
                IsInitialized = true;
                m_provider.RegisterToolbarItems(m_toolbar);
                m_provider.InitTableView(m_tableView);
            }
        }

        private void m_tableView_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            m_provider.SelectedItemChanged(e);
        }

        /// <summary>
        /// The handler is removed before the provider is disposed, so no cell change reaches a
        /// disposed provider. Because the view disposes the provider it was given, that provider
        /// must not serve another view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                m_tableView.CurrentCellChanged -= m_tableView_CurrentCellChanged;
                m_provider.Dispose();
                m_provider = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_toolbar = new BelmeRixToolStrip();
            this.m_devicelistViewPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_toolbar
            // 
            this.m_toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolbar.Location = new System.Drawing.Point(0, 0);
            this.m_toolbar.Name = "m_toolbar";
            this.m_toolbar.Size = new System.Drawing.Size(379, 25);
            this.m_toolbar.TabIndex = 1;
            this.m_toolbar.Text = "belmeRixToolStrip2";
            // 
            // m_devicelistViewPanel
            // 
            this.m_devicelistViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_devicelistViewPanel.Location = new System.Drawing.Point(0, 25);
            this.m_devicelistViewPanel.Name = "m_devicelistViewPanel";
            this.m_devicelistViewPanel.Size = new System.Drawing.Size(379, 141);
            this.m_devicelistViewPanel.TabIndex = 2;
            // 
            // BelmeRixDeviceListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_devicelistViewPanel);
            this.Controls.Add(this.m_toolbar);
            this.Name = "BelmeRixDeviceListView";
            this.Size = new System.Drawing.Size(379, 166);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Panel m_devicelistViewPanel;

        private BelmeRixToolStrip m_toolbar;
    }
}
