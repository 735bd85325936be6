namespace RensaTor.HostEmulator.GUI
{
    partial class BelmeRixHostEmulatorView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_logPanel = new RensaTor.GUI.Controls.CyPanelWithHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_logViewer = new RensaTor.GUI.Controls.BelmeRixLogViewer();
            this.belmeRixToolStrip1 = new RensaTor.GUI.Controls.BelmeRixToolStrip();
            this.m_clearLogButton = new System.Windows.Forms.ToolStripButton();
            this.m_saveLogButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.m_logPanel.InnerPanel.SuspendLayout();
            this.m_logPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.belmeRixToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.AutoScroll = true;
            this.splitContainer.Panel1MinSize = 250;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.m_logPanel);
            this.splitContainer.Size = new System.Drawing.Size(582, 405);
            this.splitContainer.SplitterDistance = 300;
            this.splitContainer.TabIndex = 4;
            // 
            // m_logPanel
            // 
            this.m_logPanel.AllowDrop = true;
            this.m_logPanel.Caption = "Log";
            this.m_logPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // m_logPanel.InnerPanel
            // 
            this.m_logPanel.InnerPanel.Controls.Add(this.panel1);
            this.m_logPanel.InnerPanel.Controls.Add(this.belmeRixToolStrip1);
            this.m_logPanel.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_logPanel.InnerPanel.Location = new System.Drawing.Point(0, 24);
            this.m_logPanel.InnerPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_logPanel.InnerPanel.Name = "InnerPanel";
            this.m_logPanel.InnerPanel.Size = new System.Drawing.Size(582, 77);
            this.m_logPanel.InnerPanel.TabIndex = 1;
            this.m_logPanel.Location = new System.Drawing.Point(0, 0);
            this.m_logPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_logPanel.Name = "m_logPanel";
            this.m_logPanel.Size = new System.Drawing.Size(582, 101);
            this.m_logPanel.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.m_logViewer);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(582, 50);
            this.panel1.TabIndex = 2;
            // 
            // m_logViewer
            // 
            this.m_logViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_logViewer.Location = new System.Drawing.Point(0, 0);
            this.m_logViewer.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_logViewer.Name = "m_logViewer";
            this.m_logViewer.Size = new System.Drawing.Size(582, 50);
            this.m_logViewer.TabIndex = 0;
            // 
            // belmeRixToolStrip1
            // 
            this.belmeRixToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.belmeRixToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_clearLogButton,
            this.m_saveLogButton});
            this.belmeRixToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.belmeRixToolStrip1.Name = "belmeRixToolStrip1";
            this.belmeRixToolStrip1.Size = new System.Drawing.Size(582, 27);
            this.belmeRixToolStrip1.TabIndex = 0;
            this.belmeRixToolStrip1.Text = "belmeRixToolStrip1";
            // 
            // m_clearLogButton
            // 
            this.m_clearLogButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_clearLogButton.Name = "m_clearLogButton";
            this.m_clearLogButton.Size = new System.Drawing.Size(92, 24);
            this.m_clearLogButton.Text = "&Clear Log";
            this.m_clearLogButton.Click += new System.EventHandler(this.toolStripBtnClear_Click);
            // 
            // m_saveLogButton
            // 
            this.m_saveLogButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_saveLogButton.Name = "m_saveLogButton";
            this.m_saveLogButton.Size = new System.Drawing.Size(89, 24);
            this.m_saveLogButton.Text = "&Save Log";
            this.m_saveLogButton.Click += new System.EventHandler(this.toolStripSaveLog_Click);
            // 
            // BelmeRixHostEmulatorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "BelmeRixHostEmulatorView";
            this.Size = new System.Drawing.Size(582, 405);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.m_logPanel.InnerPanel.ResumeLayout(false);
            this.m_logPanel.InnerPanel.PerformLayout();
            this.m_logPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.belmeRixToolStrip1.ResumeLayout(false);
            this.belmeRixToolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private RensaTor.GUI.Controls.CyPanelWithHeader m_logPanel;
        private RensaTor.GUI.Controls.BelmeRixToolStrip belmeRixToolStrip1;
        private System.Windows.Forms.ToolStripButton m_saveLogButton;
        private System.Windows.Forms.ToolStripButton m_clearLogButton;
        private System.Windows.Forms.Panel panel1;
        private RensaTor.GUI.Controls.BelmeRixLogViewer m_logViewer;
    }
}
