/*
 * Shows a read-only two-column table of details in a dialog, with the rows supplied by a
 * BelmeRixDeviceListItemDetailsViewProvider. The constructor builds the table, sizes its header
 * for two wrapped lines and adds the details and value columns. It then hands the table to the
 * provider to fill, and the Close button only closes the form.
 */
using System;
using System.Windows.Forms;
using RensaTor.GUI.Controls;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Provides a view of the advertising packet details
    /// </summary>
    public class BelmeRixDeviceListItemDetailsView : Form
    {
        private CyTableView<CyTableViewRowSelector> m_tableView;
        private BelmeRixDeviceListItemDetailsViewProvider m_provider;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_tableViewPanel;
        private System.Windows.Forms.Button m_closeBtn;

        public BelmeRixDeviceListItemDetailsView(BelmeRixDeviceListItemDetailsViewProvider provider)
        {
            InitializeComponent();

            m_provider = provider;

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Leaves room for two lines of wrapped header text plus one border: a font height of
            // 13.6 and a border height of 1 give ceil(27.2) + 1 = 29 pixels.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling( Font.GetHeight() * 2 ) +
                System.Windows.Forms.SystemInformation.BorderSize.Height;
            m_tableViewPanel.Controls.Add( m_tableView );

            // The details column sizes to its content, at least 125 pixels wide; the value column
            // fills the remaining width, at least 225 pixels.
            AddColumn( CyneRenResource.DetailsColumnName,
                CyTableViewSizeMode.AutoSize, 125 );
            AddColumn( CyneRenResource.ValueColumnName,
                CyTableViewSizeMode.Fill, 225 );

            // The provider receives the table only after both columns exist.
            m_provider.AddDetailsToTableView( m_tableView );
        }

        /// <summary>
        /// Every column built here is read-only, sorts automatically and has its header text
        /// aligned to the near edge.
        /// </summary>
        private void AddColumn( string text, CyTableViewSizeMode sizeMode, int minWidth )
        {
            var column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = System.Drawing.StringAlignment.Near;
            column.HeaderCell.AlwaysDisplayInactive = false;

            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = true;

            m_tableView.Columns.Add( column );
        }

        private void m_closeBtn_Click( object sender, EventArgs e )
        {
            Close();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableViewPanel = new System.Windows.Forms.Panel();
            this.m_closeBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_tableViewPanel
            // 
            this.m_tableViewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tableViewPanel.Location = new System.Drawing.Point(13, 13);
            this.m_tableViewPanel.Name = "m_tableViewPanel";
            this.m_tableViewPanel.Size = new System.Drawing.Size(557, 304);
            this.m_tableViewPanel.TabIndex = 0;
            // 
            // m_closeBtn
            // 
            this.m_closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeBtn.AutoSize = true;
            this.m_closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_closeBtn.Location = new System.Drawing.Point(495, 323);
            this.m_closeBtn.Name = "m_closeBtn";
            this.m_closeBtn.Size = new System.Drawing.Size(75, 27);
            this.m_closeBtn.TabIndex = 1;
            this.m_closeBtn.Text = "&Close";
            this.m_closeBtn.UseVisualStyleBackColor = true;
            this.m_closeBtn.Click += new System.EventHandler(this.m_closeBtn_Click);
            // 
            // BelmeRixDeviceListItemDetailsView
            // 
            this.AcceptButton = this.m_closeBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 355);
            this.Controls.Add(this.m_closeBtn);
            this.Controls.Add(this.m_tableViewPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "BelmeRixDeviceListItemDetailsView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Details";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
