namespace RensaTor.Framework
{
    partial class CyAboutBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.m_headerPanel = new System.Windows.Forms.Panel();
            this.m_logoPictureBox = new System.Windows.Forms.PictureBox();
            this.m_nameLabel = new System.Windows.Forms.Label();
            this.m_versionLabel = new System.Windows.Forms.Label();
            this.m_companyLabel = new System.Windows.Forms.Label();
            this.m_descriptionLabel = new System.Windows.Forms.Label();
            this.m_detailsPanel = new System.Windows.Forms.Panel();
            this.m_pluginsListView = new System.Windows.Forms.ListView();
            this.m_pluginNameColumn = new System.Windows.Forms.ColumnHeader();
            this.m_pluginVersionColumn = new System.Windows.Forms.ColumnHeader();
            this.m_pluginCompanyColumn = new System.Windows.Forms.ColumnHeader();
            this.m_pluginDescriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.m_pluginsLabel = new System.Windows.Forms.Label();
            this.m_environmentTextBox = new System.Windows.Forms.TextBox();
            this.m_buttonPanel = new System.Windows.Forms.Panel();
            this.m_detailsButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_logoPictureBox)).BeginInit();
            this.m_detailsPanel.SuspendLayout();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_headerPanel
            // 
            this.m_headerPanel.Controls.Add(this.m_logoPictureBox);
            this.m_headerPanel.Controls.Add(this.m_nameLabel);
            this.m_headerPanel.Controls.Add(this.m_versionLabel);
            this.m_headerPanel.Controls.Add(this.m_companyLabel);
            this.m_headerPanel.Controls.Add(this.m_descriptionLabel);
            this.m_headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_headerPanel.Location = new System.Drawing.Point(0, 0);
            this.m_headerPanel.Name = "m_headerPanel";
            this.m_headerPanel.Size = new System.Drawing.Size(480, 120);
            this.m_headerPanel.TabIndex = 0;
            // 
            // m_logoPictureBox
            // 
            this.m_logoPictureBox.Location = new System.Drawing.Point(12, 12);
            this.m_logoPictureBox.Name = "m_logoPictureBox";
            this.m_logoPictureBox.Size = new System.Drawing.Size(96, 96);
            this.m_logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_logoPictureBox.TabIndex = 0;
            this.m_logoPictureBox.TabStop = false;
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.Location = new System.Drawing.Point(120, 12);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Size = new System.Drawing.Size(348, 20);
            this.m_nameLabel.TabIndex = 1;
            // 
            // m_versionLabel
            // 
            this.m_versionLabel.Location = new System.Drawing.Point(120, 36);
            this.m_versionLabel.Name = "m_versionLabel";
            this.m_versionLabel.Size = new System.Drawing.Size(348, 20);
            this.m_versionLabel.TabIndex = 2;
            // 
            // m_companyLabel
            // 
            this.m_companyLabel.Location = new System.Drawing.Point(120, 60);
            this.m_companyLabel.Name = "m_companyLabel";
            this.m_companyLabel.Size = new System.Drawing.Size(348, 20);
            this.m_companyLabel.TabIndex = 3;
            // 
            // m_descriptionLabel
            // 
            this.m_descriptionLabel.Location = new System.Drawing.Point(120, 84);
            this.m_descriptionLabel.Name = "m_descriptionLabel";
            this.m_descriptionLabel.Size = new System.Drawing.Size(348, 32);
            this.m_descriptionLabel.TabIndex = 4;
            // 
            // m_detailsPanel
            // 
            this.m_detailsPanel.Controls.Add(this.m_pluginsListView);
            this.m_detailsPanel.Controls.Add(this.m_pluginsLabel);
            this.m_detailsPanel.Controls.Add(this.m_environmentTextBox);
            this.m_detailsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_detailsPanel.Location = new System.Drawing.Point(0, 120);
            this.m_detailsPanel.Name = "m_detailsPanel";
            this.m_detailsPanel.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.m_detailsPanel.Size = new System.Drawing.Size(480, 220);
            this.m_detailsPanel.TabIndex = 1;
            // 
            // m_pluginsListView
            // 
            this.m_pluginsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pluginNameColumn,
            this.m_pluginVersionColumn,
            this.m_pluginCompanyColumn,
            this.m_pluginDescriptionColumn});
            this.m_pluginsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pluginsListView.FullRowSelect = true;
            this.m_pluginsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_pluginsListView.Name = "m_pluginsListView";
            this.m_pluginsListView.TabIndex = 2;
            this.m_pluginsListView.View = System.Windows.Forms.View.Details;
            // 
            // m_pluginNameColumn
            // 
            this.m_pluginNameColumn.Text = "Name";
            this.m_pluginNameColumn.Width = 140;
            // 
            // m_pluginVersionColumn
            // 
            this.m_pluginVersionColumn.Text = "Version";
            this.m_pluginVersionColumn.Width = 70;
            // 
            // m_pluginCompanyColumn
            // 
            this.m_pluginCompanyColumn.Text = "Company";
            this.m_pluginCompanyColumn.Width = 110;
            // 
            // m_pluginDescriptionColumn
            // 
            this.m_pluginDescriptionColumn.Text = "Description";
            this.m_pluginDescriptionColumn.Width = 130;
            // 
            // m_pluginsLabel
            // 
            this.m_pluginsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pluginsLabel.Name = "m_pluginsLabel";
            this.m_pluginsLabel.Size = new System.Drawing.Size(456, 22);
            this.m_pluginsLabel.TabIndex = 1;
            this.m_pluginsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_environmentTextBox
            // 
            this.m_environmentTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_environmentTextBox.Multiline = true;
            this.m_environmentTextBox.Name = "m_environmentTextBox";
            this.m_environmentTextBox.ReadOnly = true;
            this.m_environmentTextBox.Size = new System.Drawing.Size(456, 70);
            this.m_environmentTextBox.TabIndex = 0;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Controls.Add(this.m_detailsButton);
            this.m_buttonPanel.Controls.Add(this.m_okButton);
            this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(480, 40);
            this.m_buttonPanel.TabIndex = 2;
            // 
            // m_detailsButton
            // 
            this.m_detailsButton.Location = new System.Drawing.Point(12, 8);
            this.m_detailsButton.Name = "m_detailsButton";
            this.m_detailsButton.Size = new System.Drawing.Size(120, 24);
            this.m_detailsButton.TabIndex = 1;
            this.m_detailsButton.Click += new System.EventHandler(this.m_detailsButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(393, 8);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 24);
            this.m_okButton.TabIndex = 0;
            this.m_okButton.Text = "OK";
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // CyAboutBox
            // 
            this.AcceptButton = this.m_okButton;
            this.CancelButton = this.m_okButton;
            this.ClientSize = new System.Drawing.Size(480, 380);
            this.Controls.Add(this.m_detailsPanel);
            this.Controls.Add(this.m_headerPanel);
            this.Controls.Add(this.m_buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyAboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.m_headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_logoPictureBox)).EndInit();
            this.m_detailsPanel.ResumeLayout(false);
            this.m_detailsPanel.PerformLayout();
            this.m_buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_headerPanel;
        private System.Windows.Forms.PictureBox m_logoPictureBox;
        private System.Windows.Forms.Label m_nameLabel;
        private System.Windows.Forms.Label m_versionLabel;
        private System.Windows.Forms.Label m_companyLabel;
        private System.Windows.Forms.Label m_descriptionLabel;
        private System.Windows.Forms.Panel m_detailsPanel;
        private System.Windows.Forms.ListView m_pluginsListView;
        private System.Windows.Forms.ColumnHeader m_pluginNameColumn;
        private System.Windows.Forms.ColumnHeader m_pluginVersionColumn;
        private System.Windows.Forms.ColumnHeader m_pluginCompanyColumn;
        private System.Windows.Forms.ColumnHeader m_pluginDescriptionColumn;
        private System.Windows.Forms.Label m_pluginsLabel;
        private System.Windows.Forms.TextBox m_environmentTextBox;
        private System.Windows.Forms.Panel m_buttonPanel;
        private System.Windows.Forms.Button m_detailsButton;
        private System.Windows.Forms.Button m_okButton;
    }
}
